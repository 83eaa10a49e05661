/*
 * Handles a partner sign-in callback. Login163 sends the incoming username, ts and sign, plus an
 * encoded return address, to a verification URL read from app settings. A trimmed reply of "200"
 * counts as success. On success it ends the current session and logs in the account derived from
 * the username, registering that account first when the lookup finds none. UpperUrlEncode builds
 * the percent-encoded strings, and GetWebPage fetches the verification reply, returning "Error" on
 * any failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using System.Net;
using System.IO;
using System.Text;
using log4net;

using Selnotec.www.Rules.Cooperate;//联合登录操作类
using Selnotec.PMethod;
using Selnotec.login.Rules.Users;//登录操作类

using Selnotec.www.DatasInfo.DataLayer.DataClasses;//数据和业务操作的类
using Selnotec.www.Rules.Users;
/*
 联合登录方法整理
 */
/// <summary>
/// 联合登陆代码
/// </summary>
public class PartnerController : Controller
{
    //定义静态log4net　Logger变量，方便记录debug、error等信息
    public static log4net.ILog Logger = LogManager.GetLogger(typeof(PartnerController));

    #region unionLogin

     /// <summary>
    /// 联合登录163
    /// </summary>
    /// <returns></returns>
    public ActionResult Login163()
    {
        var un = Request.QueryString["username"];
        var ts = Request.QueryString["ts"];
        var sign = Request.QueryString["sign"];
        var url = Request.QueryString["url"];
        // Only a return address that starts with the fixed prefix, compared case-insensitively, is
        // kept. Anything else, including a missing one, falls back to the site root.
        if (string.IsNullOrEmpty(url) || !url.ToLower().StartsWith("http://gouwu.youdao.com/fanxian/"))
        {
            url = "/";
        }
        StringBuilder r_urlSB=new StringBuilder();
        StringBuilder qsSB = new StringBuilder();

        // r_url is this same action's address, with the http scheme and the request host. It
        // carries the encoded return address when that is not the root, so the verifier can send
        // the user back here.
        r_urlSB.Append(Url.RouteUrl(null, RouteData.Values, "http", Request.Url.Host));
        if (!url.Equals("/"))
        {
            r_urlSB.AppendFormat("?url={0}", UpperUrlEncode(url));
        }
        qsSB.AppendFormat("username={0}&ts={1}&sign={2}&r_url={3}", un, ts, sign, UpperUrlEncode(r_urlSB.ToString()));
        // The finished query is encoded once more as a whole, so r_url ends up encoded twice
        // inside qs.
        string qs = UpperUrlEncode(qsSB.ToString());
        string sUrl = string.Format("{0}?qs={1}", System.Configuration.ConfigurationManager.AppSettings["163VerifyURL"], qs);
        var res_str = GetWebPage(sUrl, Encoding.UTF8);
        // GetWebPage yields "Error" on failure, so only a body that is exactly "200" after
        // trimming counts as verified.
        if (res_str.Trim().Equals("200"))
        {
            string src = "youdao";
            // The account name is the fixed source tag followed by the partner username, so the
            // same partner user always maps to the same local account name.
            string email = string.Format("{0}{1}", src, un);

            //验证该邮箱地址是否已经被注册:
            int userid = HP.GetUserIdByEmail(email);
            //注销: 
            UserLogin.LoginOut();
            // A positive id is treated as an existing account, which is logged in directly without
            // registering.
            if (userid > 0)//用户已经存在直接登录
            {
                UserLogin.UserLoginMethod(userid);
                return Redirect(url);
            }
            string username1 = StringOper.SqlSafeString(email, true);
            string password = HP.RndNum(6);

            #region//创建用户登录

            var u = new Selnotec.www.DatasInfo.DataLayer.DataClasses.Users() { UserType = 0, UserName = username1, UserPwd = password, WebSourceUserName = src  };
            bool bresult = Selnotec.www.Rules.Users.Users.Reg(u);
            // If registration fails nobody is logged in, but the user is still redirected to the
            // return address below.
            if (bresult)
            {
                UserLogin.UserLoginMethod(u.UserName, password, Selnotec.PMethod.Users.getUserHostAddress());
            }
            #endregion
        }
        else
        {
            Logger.Info("网易联合登录失败！原因：验证网易传递的参数串时失败！");
        }
        return Redirect(url);
    }

    /// <summary>
    /// Encodes one character at a time and upper-cases only the characters that changed, so "a/b"
    /// gives "a%2Fb". Aggregate has no seed, so an empty input throws InvalidOperationException.
    /// </summary>
    static string UpperUrlEncode(IEnumerable<char> url)
    {
        return url.Select(c => new { c = c.ToString(), t = HttpUtility.UrlEncode(c.ToString()) })
                .Select(p => p.c.Equals(p.t) ? p.c : p.t.ToUpper())
                .Aggregate((x, y) => x + y);
    }

    #region 网易验证地址方法

    /// <summary>
    /// 根据传递来的url，获取其地址url返回给用户的状态参数
    /// </summary>
    /// <param name="sUrl"></param>
    /// <param name="enc"></param>
    /// <returns></returns>
    private static string GetWebPage(string sUrl, Encoding enc)
    {
        HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(sUrl);
        HttpWebResponse rep;

        try
        {
            // A failed request is logged and mapped to "Error". This includes a protocol error
            // status, which GetResponse reports as a WebException.
            rep = (HttpWebResponse)req.GetResponse();
        }
        catch (Exception ex)
        {
            Logger.Error(string.Format("{0}请求失败！\r\nMessage:{1}\r\nSource:{2}", sUrl, ex.Message, ex.StackTrace));
            return "Error";
        }

        // The body is decoded with the encoding the caller passes in.
        if (rep.StatusCode == HttpStatusCode.OK)
        {
            StreamReader sr = new StreamReader(rep.GetResponseStream(), enc);
            string res = sr.ReadToEnd();
            sr.Close();
            rep.Close();

            return res;
        }

        return "Error";
    }

    #endregion

    #endregion

}
