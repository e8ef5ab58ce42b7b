using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVMETOR.ESHOP5.Tests
{
    internal static class SiteResponse
    {
        /// <summary>The body of an answer (Site.Send buffers it).</summary>
        public static string Text(this HttpResponseMessage response)
        {
            return response.Content.ReadAsStringAsync().Result;
        }
    }

    /// <summary>
    /// Over HTTP against the started site (./start.sh): the login page, the main frame behind the licence
    /// check (the operator cookie), and RightModule sending operators to the login or the no-right page.
    /// </summary>
    public class StartSiteTests
    {
        [Fact]
        public void Login_page_opens_with_the_login_form()
        {
            var response = Site.Send(HttpMethod.Get, "Login.aspx");
            string html = response.Text();
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Contains("id=\"os_id\"", html);
            Assert.Contains("id=\"pwd\"", html);
            Assert.Contains("/api/Login/Login", html);
        }

        [Fact]
        public void Login_page_shows_the_error_it_is_sent_with()
        {
            string html = Site.Get("Login.aspx?error=" + WebUtility.UrlEncode("操作员不存在!"));
            Assert.Contains("<div id=\"msg\">操作员不存在!</div>", html);
        }

        [Fact]
        public void Main_frame_and_home_open_with_the_operator_cookie()
        {
            var frame = Site.Send(HttpMethod.Get, "MainPage/MainFrame.aspx", Site.OperatorCookie());
            Assert.Equal(HttpStatusCode.OK, frame.StatusCode);
            Assert.Contains("<iframe id=\"main\" name=\"main\" src=\"Home.aspx\">", frame.Text());

            var home = Site.Send(HttpMethod.Get, "MainPage/Home.aspx", Site.OperatorCookie());
            Assert.Equal(HttpStatusCode.OK, home.StatusCode);
            Assert.Contains("欢迎使用", home.Text());
        }

        [Fact]
        public void A_page_behind_RightModule_sends_a_request_without_the_operator_cookie_to_the_login()
        {
            // ErroPage.aspx is not one of the login pages RightModule lets through; its "no right needed" entry in
            // web.config is checked only after the operator check.
            string html = Site.Get("ErroPage.aspx");
            Assert.Contains("<script>window.top.location.href='/Login.aspx';</script>", html);

            Assert.DoesNotContain("window.top.location", Site.Get("ErroPage.aspx", Site.OperatorCookie()));
        }

        [Fact]
        public void An_operator_without_a_grant_for_the_menu_is_sent_to_the_no_right_page()
        {
            var noGrant = Site.Send(HttpMethod.Get, "Do.aspx?menuId=E201", Site.OperatorCookie("1003"));
            Assert.Equal(HttpStatusCode.Found, noGrant.StatusCode);
            Assert.Equal("/NoRightPage.htm", noGrant.Headers.Location.OriginalString);

            // without a menuId RightModule uses the other casing, which nginx serves from the same file
            var noMenu = Site.Send(HttpMethod.Get, "Do.aspx", Site.OperatorCookie("1003"));
            Assert.Equal("/NORIGHTPAGE.HTM", noMenu.Headers.Location.OriginalString);

            foreach (string page in new[] { "NoRightPage.htm", "NORIGHTPAGE.HTM" })
            {
                var response = Site.Send(HttpMethod.Get, page);
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                Assert.Contains("您没有此功能的权限", response.Text());
            }

            // operator 1002 holds the seeded full-grant role: RightModule lets it through (Do.aspx, without a WeChat
            // code, then sends it to the login itself)
            var granted = Site.Send(HttpMethod.Get, "Do.aspx?menuId=E201", Site.OperatorCookie("1002"));
            Assert.Equal("/Login.aspx", granted.Headers.Location.OriginalString);
        }
    }

    /// <summary>
    /// The seeded menus (db/90_seed.sql) against the links of the main frame.
    /// </summary>
    [Collection("Database")]
    public class MenuSeedSiteTests
    {
        [Fact]
        public void Every_menu_the_main_frame_links_is_a_menu_row_with_its_page()
        {
            string html = Site.Get("MainPage/MainFrame.aspx", Site.OperatorCookie());
            var links = Regex.Matches(html, "<a href=\"\\.\\./([^\"?]+)\\?menuId=([^\"&]+)")
                .Cast<Match>().Select(m => new { Page = "~/" + m.Groups[1].Value, MenuId = m.Groups[2].Value }).ToList();
            Assert.NotEmpty(links);
            using (var rep = new EvmetorRepository())
            {
                var menus = rep.t_sys_menu.ToDictionary(m => m.menu_id);
                foreach (var link in links)
                {
                    Assert.True(menus.ContainsKey(link.MenuId), "no t_sys_menu row for " + link.MenuId);
                    t_sys_menu menu = menus[link.MenuId];
                    // several links may share a menu id (pageType variants): the row holds the first one's page; a module
                    // (its business navigation) has none
                    if (menu.menu_type != "MODU")
                        Assert.Equal(links.First(l => l.MenuId == link.MenuId).Page, menu.menu_code);
                    Assert.Contains(menus.Values, m => m.menu_type == "MODU" && m.menu_id[0] == link.MenuId[0]);
                }
            }
        }
    }

    /// <summary>
    /// Over HTTP: the login API's answers and EvmetorAuthorize on the report API.
    /// </summary>
    [Collection("Database")]
    public class LoginApiSiteTests
    {
        private static JObject Login(string operId, string pwd)
        {
            JObject answer = Site.PostJson("api/Login/Login", new { os_id = operId, pwd = pwd, opChkWx = false });
            Assert.True((bool)answer["success"], (string)answer["message"]);
            Assert.Equal(0, (int)answer["data"]["statu"]);
            return (JObject)answer["data"];
        }

        [Fact]
        public void A_wrong_password_is_refused_with_its_message()
        {
            Assert.Equal("输入的密码不正确，请重新输入！", (string)Login("1001", "wrong")["message"]);
        }

        [Fact]
        public void A_stopped_operator_is_refused_with_its_message()
        {
            string operId = "9" + Db.Unique(6);
            Db.Exec("insert into t_sys_operator (oper_id, oper_name, oper_pw, branch_no, oper_status) values ({0}, {1}, {2}, '0000', '停用')",
                operId, "停用测试", SIConverter.Encrypt("pw" + operId));
            try
            {
                Assert.Equal("该操作员已停用，不能登录！", (string)Login(operId, "pw" + operId)["message"]);
            }
            finally
            {
                Db.Exec("delete from t_sys_operator where oper_id = {0}", operId);
            }
        }

        [Fact]
        public void Operator_1001_with_the_right_password_gets_the_licence_refusal()
        {
            Assert.StartsWith("许可证服务拒绝", (string)Login("1001", "1001")["message"]);
        }

        [Fact]
        public void A_report_query_needs_the_operator_cookie()
        {
            const string filter = "{\"page\":1,\"rows\":20,\"start_date\":\"2026-01-01\",\"end_date\":\"2026-01-31\"}";
            var refused = Site.Send(HttpMethod.Post, "api/RptBranchSaleReport/Query", null, filter);
            Assert.Equal(HttpStatusCode.Unauthorized, refused.StatusCode);

            var answered = Site.Send(HttpMethod.Post, "api/RptBranchSaleReport/Query", Site.OperatorCookie(), filter);
            Assert.Equal(HttpStatusCode.OK, answered.StatusCode);
            JObject grid = JObject.Parse(answered.Text());
            Assert.NotNull(grid["rows"]);
            Assert.NotNull(grid["total"]);
        }
    }
}
