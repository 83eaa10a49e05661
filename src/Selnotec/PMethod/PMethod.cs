using System.Web;

namespace Selnotec.PMethod
{
    public class StringOper
    {
        /// <summary>
        /// Makes s safe inside a SQL string: isDel removes single quotes, otherwise they are doubled.
        /// </summary>
        public static string SqlSafeString(string s, bool isDel)
        {
            return s.Replace("'", isDel ? "" : "''");
        }
    }

    public class Users
    {
        /// <summary>
        /// The address of the current request's client.
        /// </summary>
        public static string getUserHostAddress()
        {
            return HttpContext.Current.Request.UserHostAddress;
        }
    }
}
