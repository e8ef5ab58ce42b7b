using System;
using System.Net;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVMETOR.ESHOP5.Tests
{
    /// <summary>
    /// Over HTTP: the WeChat scan login. An operator is bound through api/WeiXin/BindWeiXinUser (the WeChat
    /// service, system value wx_service_domain, answers the binding QR content); the WeChat side sends the scanning
    /// user back to Do.aspx with its code, which Do.aspx has the same service check, then logs the operator in through
    /// api/Login/Login, up to the licence check.
    /// </summary>
    public class WeiXinLoginTests
    {
        /// <summary>The code that the binding QR content of the operator carries, bound for shop code WXTEST.</summary>
        private static string BindingCode(string operId)
        {
            string answer = Site.Get("api/WeiXin/BindWeiXinUser?operId=" + operId, Site.OperatorCookie() + "&WxSysCode=WXTEST");
            JObject bind = JObject.Parse(answer);
            Assert.True((bool)bind["State"], answer);
            string content = (string)bind["Data"];
            return content.Substring(content.IndexOf("code=", StringComparison.Ordinal) + "code=".Length);
        }

        /// <summary>Scans with the code: Do.aspx sends the user to the login page, which shows the error it is sent with.</summary>
        private static string ScanToLoginError(string code)
        {
            var scan = Site.Send(HttpMethod.Get, "Do.aspx?code=" + code);
            Assert.Equal(HttpStatusCode.Found, scan.StatusCode);
            // as a browser reads it: the header's bytes as UTF-8 (Mono sends the redirect's Chinese unencoded, and its
            // HttpClient reads each byte as a character)
            string location = Encoding.UTF8.GetString(Encoding.GetEncoding("ISO-8859-1").GetBytes(scan.Headers.Location.OriginalString));
            Assert.StartsWith("/Login.aspx?error=", location);
            string html = Site.Get(location);
            int at = html.IndexOf("<div id=\"msg\">", StringComparison.Ordinal) + "<div id=\"msg\">".Length;
            return WebUtility.HtmlDecode(html.Substring(at, html.IndexOf("</div>", at, StringComparison.Ordinal) - at));
        }

        [Fact]
        public void A_bound_operator_who_scans_is_logged_in_up_to_the_licence_refusal()
        {
            // the password Do.aspx decrypts from the operator's row is the one the login accepts: the refusal comes from
            // the licence server, past the password check
            Assert.StartsWith("许可证服务拒绝", ScanToLoginError(BindingCode("1002")));
        }

        [Fact]
        public void A_scan_for_an_operator_deleted_after_binding_is_refused()
        {
            string operId = "8" + Db.Unique(6);
            Db.Exec("insert into t_sys_operator (oper_id, oper_name, oper_pw, branch_no, oper_status) values ({0}, {1}, '', '0000', '正常')",
                operId, "扫码测试");
            string code;
            try
            {
                code = BindingCode(operId);
            }
            finally
            {
                Db.Exec("delete from t_sys_operator where oper_id = {0}", operId);
            }
            Assert.Equal("操作员不存在!", ScanToLoginError(code));
        }

        [Fact]
        public void A_code_the_WeChat_service_does_not_know_leaves_the_user_on_the_way_to_the_login()
        {
            var scan = Site.Send(HttpMethod.Get, "Do.aspx?code=abc");
            Assert.Equal(HttpStatusCode.OK, scan.StatusCode);
            // nobody is logged in: RightModule's script takes the user to the login page
            Assert.Contains("<script>window.top.location.href='/Login.aspx';</script>", scan.Text());
        }
    }
}
