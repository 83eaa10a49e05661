/*
 * Gives the tests one shared way to reach the running site on port 8400 and its SQLite file. The
 * static constructor polls /Help/Transfer once a second for up to about two minutes, so any test
 * that touches Site waits for the application to come up. Get turns a failed connection into a 503
 * response so that polling can go on. Tests run one at a time because they share the database and
 * the site.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Selnotec.Tests
{
    /// <summary>
    /// The site that site.sh started (no cookie store, no redirects followed) and its database.
    /// </summary>
    public static class Site
    {
        /// <summary>
        /// Root is the folder above the one holding this source file, found through CallerFilePath.
        /// </summary>
        public static readonly string Root = Path.GetFullPath(Path.GetDirectoryName(SourceFile()) + "/..");
        /// <summary>
        /// Cookies are sent by hand as headers and redirects are not followed, so tests can read
        /// Set-Cookie and Location themselves.
        /// </summary>
        static readonly HttpClient Client = new HttpClient(new HttpClientHandler { UseCookies = false, AllowAutoRedirect = false }) { BaseAddress = new Uri("http://127.0.0.1:8400") };

        static Site()
        {
            // The first request starts the application, which makes the database.
            for (int i = 0; !Get("/Help/Transfer").IsSuccessStatusCode; i++)
            {
                // Gives up after 120 failed polls, roughly two minutes.
                Assert.True(i < 120, "the site did not start");
                Thread.Sleep(1000);
            }
        }

        static string SourceFile([CallerFilePath] string file = "") { return file; }

        public static object Execute(string sql, params object[] args)
        {
            using (var conn = new SqliteConnection("Data Source=" + Root + "/src/App_Data/Selnotec.db"))
            {
                conn.Open();
                var cmd = new SqliteCommand(sql, conn);
                for (int i = 0; i < args.Length; i++)
                {
                    cmd.Parameters.AddWithValue("@p" + i, args[i]);
                }
                return cmd.ExecuteScalar();
            }
        }

        public static void Insert(string table, params object[] values)
        {
            // Values bind as @p0, @p1 ... in column order, so the count of values must equal the
            // table's count of columns.
            Execute("INSERT INTO " + table + " VALUES (" + string.Join(",", values.Select((v, i) => "@p" + i)) + ")", values);
        }

        public static HttpResponseMessage Get(string url, string header = null, string value = null)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, url);
            if (header != null)
            {
                request.Headers.Add(header, value);
            }
            try
            {
                return Client.SendAsync(request).Result;
            }
            catch (AggregateException)
            {
                // Covers a connection that cannot be made; an HTTP error status still comes back
                // as a normal response.
                return new HttpResponseMessage(System.Net.HttpStatusCode.ServiceUnavailable);
            }
        }

        public static string Post(string url, string form)
        {
            return Client.PostAsync(url, new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded")).Result.Body();
        }

        public static string Body(this HttpResponseMessage response)
        {
            return response.Content.ReadAsStringAsync().Result;
        }
    }
}
