// Stand-in for the partner's (163) union login verification service, a sign-in service that cannot be
// reached here. It answers GET <address>?qs=...: qs is decoded, and the body is 200 when username, ts,
// sign and r_url are all present and not empty, 400 otherwise. Usage: mono PartnerVerify.exe <port>
using System.Linq;
using System.Net;
using System.Text;
using System.Web;

class PartnerVerify
{
    static void Main(string[] args)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
        listener.Start();
        while (true)
        {
            var context = listener.GetContext();
            var qs = HttpUtility.ParseQueryString(context.Request.QueryString["qs"] ?? "");
            bool verified = new[] { "username", "ts", "sign", "r_url" }.All(name => !string.IsNullOrEmpty(qs[name]));
            byte[] body = Encoding.UTF8.GetBytes(verified ? "200" : "400");
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
