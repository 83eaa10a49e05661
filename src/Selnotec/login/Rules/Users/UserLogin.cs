using System;
using System.Web.Security;
using Selnotec.www.DatasInfo;

namespace Selnotec.login.Rules.Users
{
    /// <summary>
    /// 登录操作类: forms authentication, the ticket's name is the user id.
    /// </summary>
    public class UserLogin
    {
        public static void LoginOut()
        {
            FormsAuthentication.SignOut();
        }

        public static void UserLoginMethod(int userId)
        {
            FormsAuthentication.SetAuthCookie(userId.ToString(), false);
        }

        /// <summary>
        /// Signs in only when name and password match, and records ip as the last login IP.
        /// </summary>
        public static void UserLoginMethod(string userName, string password, string ip)
        {
            int userId = Convert.ToInt32(DbHelper.ExecuteScalar("UPDATE Users SET LastLoginIP = @p2 WHERE UserName = @p0 AND UserPwd = @p1; SELECT UserId FROM Users WHERE UserName = @p0 AND UserPwd = @p1", userName, password, ip));
            if (userId > 0)
            {
                UserLoginMethod(userId);
            }
        }
    }
}
