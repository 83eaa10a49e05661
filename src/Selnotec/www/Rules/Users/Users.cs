using System;
using Selnotec.www.DatasInfo;

namespace Selnotec.www.Rules.Users
{
    public class Users
    {
        /// <summary>
        /// Stores a new user; false when the name is taken.
        /// </summary>
        public static bool Reg(DatasInfo.DataLayer.DataClasses.Users user)
        {
            return Convert.ToInt32(DbHelper.ExecuteScalar("INSERT OR IGNORE INTO Users (UserType, UserName, UserPwd, WebSourceUserName) VALUES (@p0, @p1, @p2, @p3); SELECT changes()",
                user.UserType, user.UserName, user.UserPwd, user.WebSourceUserName)) == 1;
        }
    }
}
