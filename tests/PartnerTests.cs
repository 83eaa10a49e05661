using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Xunit;

namespace Selnotec.Tests
{
    public class PartnerTests
    {
        const string Login = "/Partner/Login163?username=abc&ts=1&sign=x&url=http://gouwu.youdao.com/fanxian/a";

        static PartnerTests()
        {
            Site.Execute("DELETE FROM Users WHERE UserName = @p0", "youdaoabc");
        }

        /// <summary>
        /// The forms authentication ticket that the answer leaves set, null when none.
        /// </summary>
        static string AuthCookie(HttpResponseMessage response)
        {
            var cookie = response.Headers.GetValues("Set-Cookie").LastOrDefault(c => c.StartsWith(".MONOAUTH="));
            return cookie == null || cookie.StartsWith(".MONOAUTH=;") ? null : cookie;
        }

        /// <summary>
        /// Asks url and checks that it redirects to the site root, nobody is signed in or registered and what is logged.
        /// </summary>
        static void AssertRefused(string url, string logged)
        {
            long logLength = new FileInfo(Site.Root + "/run/site.log").Length;

            var response = Site.Get(url);

            Assert.Equal("/", response.Headers.Location.OriginalString);
            Assert.Null(AuthCookie(response));
            Assert.Equal(0L, Site.Execute("SELECT COUNT(*) FROM Users WHERE UserName = @p0", "youdaozzz"));
            using (var log = new StreamReader(Site.Root + "/run/site.log"))
            {
                log.BaseStream.Seek(logLength, SeekOrigin.Begin);
                Assert.Contains(logged, log.ReadToEnd());
            }
        }

        [Fact]
        public void RegistersThenSignsInThePartnerUser()
        {
            for (int i = 0; i < 2; i++)
            {
                var response = Site.Get(Login);

                Assert.Equal(HttpStatusCode.Found, response.StatusCode);
                Assert.Equal("http://gouwu.youdao.com/fanxian/a", response.Headers.Location.OriginalString);
                Assert.NotNull(AuthCookie(response));
                Assert.Equal(1L, Site.Execute("SELECT COUNT(*) FROM Users WHERE UserName = @p0 AND UserType = @p1 AND WebSourceUserName = @p2", "youdaoabc", 0, "youdao"));
            }
        }

        [Fact]
        public void RedirectsToRootForUrlOutsideThePartner()
        {
            var response = Site.Get(Login.Replace("http://gouwu.youdao.com/fanxian/a", "http://example.com/fanxian/a"));

            Assert.Equal("/", response.Headers.Location.OriginalString);
            Assert.NotNull(AuthCookie(response));
        }

        [Fact]
        public void EmptySignIsRefused()
        {
            AssertRefused("/Partner/Login163?username=zzz&ts=1&sign=", "网易联合登录失败");
        }

        [Fact]
        public void UnreachableServiceIsRefused()
        {
            var stub = Process.GetProcessById(int.Parse(File.ReadAllText(Site.Root + "/run/stub.pid")));
            stub.Kill();
            stub.WaitForExit();
            try
            {
                AssertRefused("/Partner/Login163?username=zzz&ts=1&sign=x", "请求失败");
            }
            finally
            {
                Process.Start("bash", Site.Root + "/site.sh stub").WaitForExit();
            }
        }
    }
}
