/*
 * Runs SQL against SQLite, opening a new connection for each call and closing it when the call
 * ends. CreateCommand binds each argument by position as @p0, @p1 ..., so the SQL text must name
 * its parameters that way. ExecuteDataTable and ExecuteScalar dispose both the command and its
 * connection.
 */
using System.Configuration;
using System.Data;
using System.IO;
using System.Web.Hosting;
using Mono.Data.Sqlite;

namespace Selnotec.www.DatasInfo
{
    /// <summary>
    /// SQLite access through the connection string "Selnotec"; args are passed as @p0, @p1 ...
    /// </summary>
    public static class DbHelper
    {
        private static SqliteCommand CreateCommand(string sql, object[] args)
        {
            var conn = new SqliteConnection(ConfigurationManager.ConnectionStrings["Selnotec"].ConnectionString);
            conn.Open();
            var cmd = new SqliteCommand(sql, conn);
            for (int i = 0; i < args.Length; i++)
            {
                // args[2] becomes @p2, so a caller lists values in the order their names count up.
                cmd.Parameters.AddWithValue("@p" + i, args[i]);
            }
            return cmd;
        }

        public static DataTable ExecuteDataTable(string sql, params object[] args)
        {
            using (var cmd = CreateCommand(sql, args))
            using (cmd.Connection)
            {
                var dt = new DataTable();
                new SqliteDataAdapter(cmd).Fill(dt);
                return dt;
            }
        }

        public static object ExecuteScalar(string sql, params object[] args)
        {
            using (var cmd = CreateCommand(sql, args))
            using (cmd.Connection)
            {
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Creates the tables of App_Data/Schema.sql that are missing.
        /// </summary>
        public static void CreateDatabase()
        {
            // The whole file runs as one command; the scalar result is discarded.
            ExecuteScalar(File.ReadAllText(HostingEnvironment.MapPath("~/App_Data/Schema.sql")));
        }
    }
}
