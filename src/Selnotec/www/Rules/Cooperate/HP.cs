using System;
using System.Text;
using Selnotec.www.DatasInfo;

namespace Selnotec.www.Rules.Cooperate
{
    /// <summary>
    /// 联合登录用到的方法
    /// </summary>
    public class HP
    {
        private static readonly Random random = new Random();

        /// <summary>
        /// The id of the user whose UserName is email, 0 when there is none.
        /// </summary>
        public static int GetUserIdByEmail(string email)
        {
            return Convert.ToInt32(DbHelper.ExecuteScalar("SELECT UserId FROM Users WHERE UserName = @p0", email));
        }

        /// <summary>
        /// n random digits.
        /// </summary>
        public static string RndNum(int n)
        {
            var sb = new StringBuilder();
            lock (random)
            {
                for (int i = 0; i < n; i++)
                {
                    sb.Append(random.Next(10));
                }
            }
            return sb.ToString();
        }
    }
}
