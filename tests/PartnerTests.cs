/*
 * Checks /Partner/Login163 against the running site and the partner verification service. A valid
 * call should register the user once under the name youdaoabc, sign in with a forms cookie and
 * redirect to the given url. A refused call redirects to the root, sets no cookie, adds no user
 * and writes a message to the site log.
 */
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
        /// <summary>
        /// The site's log file; AssertRefused reads only the text appended during its own request.
        /// </summary>
        static readonly string Log = Site.Root + "/run/site.log";

        static PartnerTests()
        {
            Site.Execute("DELETE FROM Users WHERE UserName = @p0", "youdaoabc");
        }

        /// <summary>
        /// The forms authentication cookie that the answer leaves set, null when none.
        /// </summary>
        static string AuthCookie(HttpResponseMessage response)
        {
            // A response can set the cookie more than once, so only the last one counts.
            var cookie = response.Headers.GetValues("Set-Cookie").LastOrDefault(c => c.StartsWith(".MONOAUTH="));
            // A value that starts with .MONOAUTH=; is an emptied cookie and counts as no sign-in.
            return cookie == null || cookie.StartsWith(".MONOAUTH=;") ? null : cookie;
        }

        static void AssertRefused(string sign, string logged)
        {
            // The log length is taken before the request, so the later check sees only what this
            // request wrote.
            int logLength = File.ReadAllText(Log).Length;

            var response = Site.Get("/Partner/Login163?username=zzz&ts=1&sign=" + sign);

            Assert.Equal("/", response.Headers.Location.OriginalString);
            Assert.Null(AuthCookie(response));
            Assert.Equal(0L, Site.Execute("SELECT COUNT(*) FROM Users WHERE UserName = @p0", "youdaozzz"));
            Assert.Contains(logged, File.ReadAllText(Log).Substring(logLength));
        }

        [Fact]
        public void RegistersThenSignsInThePartnerUser()
        {
            // The second pass checks that a repeat login reuses the existing user instead of
            // adding another.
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
            // Only a url under youdao.com is followed; the same path on another host goes to /.
            Assert.Equal("/", Site.Get(Login.Replace("youdao.com", "example.com")).Headers.Location.OriginalString);
        }

        [Fact]
        public void EmptySignIsRefused()
        {
            // The verification service answers 400 when sign is empty.
            AssertRefused("", "网易联合登录失败");
        }

        [Fact]
        public void UnreachableServiceIsRefused()
        {
            // Kills the verification process by the pid that site.sh wrote, so the site's call to
            // it fails.
            var stub = Process.GetProcessById(int.Parse(File.ReadAllText(Site.Root + "/run/stub.pid")));
            stub.Kill();
            stub.WaitForExit();
            try
            {
                AssertRefused("x", "请求失败");
            }
            finally
            {
                // Restarts the process even when the assertion fails, so later tests can still
                // reach it.
                Process.Start("bash", Site.Root + "/site.sh stub").WaitForExit();
            }
        }
    }
}
