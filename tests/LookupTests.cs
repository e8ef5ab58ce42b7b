/*
 * Drives the code-and-name lookup control, its popup and the operator log page over HTTP, against
 * rows each test inserts for itself. Every key a test writes starts with a fixed letter and then
 * the instance's u. xUnit builds a fresh instance for each test and disposes it afterwards, so
 * Dispose can clear all of those rows with like patterns. AddOperator and AddLog seed the tables,
 * QueryLog fills and submits the log page's query form, and SelectNoWin posts straight to the
 * control's AjaxPro endpoint. The tests then compare grid cells, row script and alerts with the
 * values written.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVMETOR.ESHOP5.Tests
{
    /// <summary>
    /// The code+name lookup (Controls/UCBaseCode.ascx with its popup CommonPage/UCBaseCode.aspx), the date range
    /// (Controls/UCTime.ascx) and the operator log page (ProCode/Adm/OperatorLog.aspx, menu E303) that hosts both:
    /// its query, delete and print, over operators and operator log rows the test writes.
    /// </summary>
    [Collection("Database")]
    public class LookupTests : IDisposable
    {
        /// <summary>
        /// Used to open the log page and as the Referer when the popups and the print page are
        /// opened.
        /// </summary>
        private const string Page = "ProCode/Adm/OperatorLog.aspx";
        /// <summary>
        /// Set once per instance from Db.Unique(6). Oper and both like patterns in Dispose build on
        /// "L" + u, so a change to the prefix must be made in all three places.
        /// </summary>
        private readonly string u = Db.Unique(6);
        /// <summary>
        /// For example, n = 1 gives "L" + u + "1". The bare prefix "L" + u matches every operator
        /// of the instance, which the several-match case of the code-box test relies on.
        /// </summary>
        private string Oper(int n) { return "L" + u + n; }

        public void Dispose()
        {
            // Log rows are deleted before the operators they name, the reverse of the order in
            // which tests write them.
            Db.Exec("delete from t_sys_operator_log where oper_id like {0}", "L" + u + "%");
            Db.Exec("delete from t_sys_operator where oper_id like {0}", "L" + u + "%");
            // The sheet row written by the sheet popup test has its own "DO" prefix and is removed
            // by exact key.
            Db.Exec("delete from t_im_sheet_master where sheet_no = {0}", "DO" + u);
        }

        private void AddOperator(int n, string name)
        {
            // Every operator goes into branch '0000', the same branch AddLog writes on its log
            // rows.
            Db.Exec("insert into t_sys_operator (oper_id, oper_name, branch_no) values ({0}, {1}, '0000')", Oper(n), name);
        }

        private decimal AddLog(int n, DateTime operDate, string value)
        {
            // Writes one update-type log row for operator n at the given time.
            Db.Exec("insert into t_sys_operator_log (oper_id, branch_no, oper_date, oper_module, oper_memo, oper_type, oper_value, table_name) " +
                    "values ({0}, '0000', {1}, '操作员', '修改操作员', 'U', {2}, 't_sys_operator')", Oper(n), operDate, value);
            using (var rep = new EvmetorRepository())
            {
                // The insert supplies no flow_id, so the stored value is read back by oper_value.
                // Callers keep each value distinct, because Single throws if two rows share it.
                return rep.Database.SqlQuery<decimal>("select flow_id from t_sys_operator_log where oper_value = {0}", value).Single();
            }
        }

        /// <summary>The operator log page, queried for the operator code in its operator box and the given dates.</summary>
        private static PageClient QueryLog(string operCode, string begin, string end)
        {
            // Opened under menu E303, and the status is checked before the form is used.
            var c = new PageClient().Open(Page, "E303");
            Assert.Equal(HttpStatusCode.OK, c.Status);
            // The "$" names reach the inner boxes of the operator lookup and the date range
            // controls. The print test passes empty strings for both dates.
            return c.Set("txtOperId$txtNO", operCode).Set("ucDate$txtBeginTime", begin).Set("ucDate$txtEndTime", end).Click("btnQuery");
        }

        /// <summary>Calls an [AjaxMethod] of the lookup control as its script does (AjaxPro, operator cookie).</summary>
        private static string SelectNoWin(string code, string ucType)
        {
            // The AjaxPro handler URL names the control's class, with "_" in place of "/", and its
            // assembly.
            var request = new HttpRequestMessage(HttpMethod.Post, Site.Url + "/ajaxpro/Controls_UCBaseCode,EVMETOR.ESHOP5.Web.ashx");
            // The operator cookie is set as a raw header; the handler at the using block below has
            // UseCookies off, so its own cookie container does not replace this header.
            request.Headers.Add("Cookie", Site.OperatorCookie());
            // AjaxPro picks the method to run from this header.
            request.Headers.Add("X-AjaxPro-Method", "SelectNoWin");
            // The body is a JSON object of the method's parameters. The x_ ids are the element ids
            // that the returned script is expected to write to or click, and the tests look for
            // them in that script.
            request.Content = new StringContent(new JObject
            {
                ["strNo"] = code, ["txtNoID"] = "x_txtNO", ["txtNameID"] = "x_txtName", ["btnID"] = "x_btnOpen",
                ["ucBaseType"] = ucType, ["pageName"] = "Default", ["hidbuttonid"] = ""
            }.ToString(), Encoding.UTF8, "text/plain");
            using (var client = new HttpClient(new HttpClientHandler { UseCookies = false }))
            {
                // Blocks on the async calls, so the test stays synchronous.
                var answer = JObject.Parse(client.SendAsync(request).Result.Content.ReadAsStringAsync().Result);
                // AjaxPro answers with "error" and "value". Here success means "error" is absent
                // or JSON null, and the whole answer becomes the failure message.
                Assert.True(answer["error"] == null || answer["error"].Type == JTokenType.Null, answer.ToString());
                // The value is script text for the page to run.
                return (string)answer["value"];
            }
        }

        [Fact]
        public void Popup_finds_a_written_operator_by_code_and_by_name_and_returns_it_to_the_caller()
        {
            // The two names have different prefixes, so a search by the first name can match only
            // operator 1.
            AddOperator(1, "查找" + u);
            AddOperator(2, "其他" + u);
            // As the operator box opens it: the type, the page and the caller's boxes.
            var c = new PageClient().Open("CommonPage/UCBaseCode.aspx?UCBaseType=User&BtnID=x_hidQuery&PageName=Default&HidButtonID=" +
                                          "&FilterCondition=&txtShow=x_txtShow&txtNO=x_txtNO&txtOtherID=&txtName=x_txtName", null, Site.Url + "/" + Page);
            // The popup is opened the way the operator box opens it, with the log page as Referer.
            Assert.Equal(HttpStatusCode.OK, c.Status);

            // The search is posted through the hidden hidQuery button.
            c.Set("txtQuery", "查找" + u).Click("hidQuery");
            var rows = c.Rows("gvBaseCode");
            Assert.Single(rows);
            // Cell 0 is skipped; cells 1 and 2 hold the code and the name.
            Assert.Equal(new[] { Oper(1), "查找" + u }, rows[0].Skip(1).Take(2).ToArray());
            // A click on the row writes the code, the name and "[code]name" into the caller's boxes.
            string onclick = WebUtility.HtmlDecode(Regex.Match(c.Html, @"<tr onclick=""([^""]*" + Oper(1) + @"[^""]*)""").Groups[1].Value);
            Assert.Contains("getElementById('x_txtNO').value='" + Oper(1) + "'", onclick);
            Assert.Contains("getElementById('x_txtName').value='查找" + u + "'", onclick);
            Assert.Contains("var retStr='[" + Oper(1) + "]'", onclick);

            // The same box also matches by code: Oper(2) finds only the second operator.
            c.Set("txtQuery", Oper(2)).Click("hidQuery");
            Assert.Equal(new[] { Oper(2), "其他" + u }, c.Rows("gvBaseCode").Single().Skip(1).Take(2).ToArray());

            // Opened for the role page with no name box, a click on the row still writes the code and closes the popup.
            var role = new PageClient().Open("CommonPage/UCBaseCode.aspx?UCBaseType=User&BtnID=x_hidQuery&PageName=Role&HidButtonID=" +
                                             "&FilterCondition=&txtShow=&txtNO=x_txtNO&txtOtherID=&txtName=", null, Site.Url + "/" + Page);
            // A search by operator 1's name should produce a row whose click script names Oper(1).
            role.Set("txtQuery", "查找" + u).Click("hidQuery");
            // The row is found by the onclick attribute that contains Oper(1), and HTML entities
            // are decoded before the script is matched.
            onclick = WebUtility.HtmlDecode(Regex.Match(role.Html, @"<tr onclick=""([^""]*" + Oper(1) + @"[^""]*)""").Groups[1].Value);
            Assert.Contains("getElementById('x_txtNO').value='" + Oper(1) + "'", onclick);
            Assert.Contains("parent.close();", onclick);
        }

        [Fact]
        public void Sheet_popup_takes_a_mistyped_date_as_no_date()
        {
            // A sheet row with today's date, so only the sheet number and the begin date decide
            // whether it is found.
            Db.Exec("insert into t_im_sheet_master (sheet_no, trans_no, branch_no, oper_date) values ({0}, 'DO', '0000', {1})", "DO" + u, DateTime.Now);
            var c = new PageClient().Open("CommonPage/UCBaseCode.aspx?UCBaseType=BillNO&BtnID=x_hidQuery&PageName=Default&HidButtonID=" +
                                          "&FilterCondition=&txtShow=x_txtShow&txtNO=x_txtNO&txtOtherID=&txtName=x_txtName", null, Site.Url + "/" + Page);
            // The begin date cannot be parsed as a date.
            c.Set("txtQuery", "DO" + u).Set("txtBeginDate", "2026-13-45").Click("hidQuery");
            Assert.Equal(HttpStatusCode.OK, c.Status);
            // The sheet is still listed, so the bad date set no limit. Cell 1 holds the sheet
            // number.
            Assert.Equal("DO" + u, c.Rows("gvBaseCode").Single()[1]);
        }

        [Fact]
        public void Code_box_fills_the_name_of_one_match_and_opens_the_popup_for_several_or_none()
        {
            AddOperator(1, "甲" + u);
            AddOperator(2, "乙" + u);

            // The exact code matches one operator, so the script fills both the code box and the
            // name box.
            string one = SelectNoWin(Oper(1), "User");
            Assert.Contains("getElementById('x_txtNO').value='" + Oper(1) + "'", one);
            Assert.Contains("getElementById('x_txtName').value='甲" + u + "'", one);

            // The code is a prefix of both operators: the name is cleared and the popup opens.
            string several = SelectNoWin("L" + u, "User");
            Assert.Contains("getElementById('x_txtName').value=''", several);
            Assert.Contains("getElementById('x_btnOpen').click()", several);
            // In the several-match case the script names neither operator.
            Assert.DoesNotContain(Oper(1), several);

            // No such code: the code box is cleared too.
            string none = SelectNoWin("L" + u + "9", "User");
            // This code matches no operator, so the script clears the code box as well.
            Assert.Contains("getElementById('x_txtNO').value=''", none);
        }

        [Fact]
        public void Date_range_limits_the_operator_log_rows_and_takes_in_the_whole_last_day()
        {
            // A day two days back, so every row written below lies in the past.
            DateTime day = DateTime.Today.AddDays(-2);
            // Traced against a begin of day and an end of day + 1. This row falls at 23:00 the day
            // before the begin, so it is left out. Row 2 falls at midnight on the begin day and is
            // kept. Row 3 falls at 23:59:59 on the end day and is kept. Row 4 falls at midnight
            // after the end day and is left out.
            AddLog(1, day.AddDays(-1).AddHours(23), "V" + u + "1");
            AddLog(1, day, "V" + u + "2");
            AddLog(1, day.AddDays(1).AddHours(23).AddMinutes(59).AddSeconds(59), "V" + u + "3");
            AddLog(1, day.AddDays(2), "V" + u + "4");

            var c = QueryLog(Oper(1), day.ToString("yyyy-MM-dd"), day.AddDays(1).ToString("yyyy-MM-dd"));
            // Cell 9 holds oper_value. The values are sorted because only the set of rows is under
            // test here, not their order.
            var values = c.Rows("gvRpt").Select(r => r[9]).OrderBy(v => v).ToArray();
            Assert.Equal(new[] { "V" + u + "2", "V" + u + "3" }, values);
        }

        [Fact]
        public void Operator_log_shows_the_written_rows_and_deletes_the_chosen_one()
        {
            // Five minutes back, so the second row, one minute later, still lies before the query
            // runs.
            DateTime now = DateTime.Now.AddMinutes(-5);
            decimal keep = AddLog(1, now, "V" + u + "1");
            decimal gone = AddLog(1, now.AddMinutes(1), "V" + u + "2");
            // Same time, other operator: this row must not appear in a query for Oper(1).
            AddLog(2, now, "V" + u + "3");

            // Today to today takes in both of operator 1's rows.
            var c = QueryLog(Oper(1), DateTime.Today.ToString("yyyy-MM-dd"), DateTime.Today.ToString("yyyy-MM-dd"));
            var rows = c.Rows("gvRpt");
            // Newest first; only the operator typed in the operator box.
            Assert.Equal(new[] { gone.ToString(), keep.ToString() }, rows.Select(r => r[1]).ToArray());
            // Cell 2 holds the operator code, and cell 9 the logged value.
            Assert.Equal(Oper(1), rows[0][2]);
            Assert.Equal("V" + u + "2", rows[0][9]);

            // The flow id of the row to delete goes into hidFlowId before the delete button is
            // clicked.
            c.Set("hidFlowId", gone.ToString()).Click("btnDelect");
            Assert.Contains("删除成功！", c.Alerts);
            // After the delete the grid, queried again, keeps only the older row.
            Assert.Equal(new[] { keep.ToString() }, c.Rows("gvRpt").Select(r => r[1]).ToArray());
            Assert.Equal(0, Db.Exec("delete from t_sys_operator_log where flow_id = {0}", gone));
        }

        [Fact]
        public void Print_fills_the_print_page_with_every_row_of_the_query()
        {
            // Before any row exists for Oper(1), even empty dates find nothing, and printing is
            // refused with an alert.
            var empty = QueryLog(Oper(1), "", "").Click("btnPrint");
            Assert.Contains("当前列表无数据，不能打印！", empty.Alerts);

            DateTime start = DateTime.Now.AddHours(-1);
            // Writes 21 rows one second apart. The two-digit suffix gives values from "V" + u +
            // "00" to "V" + u + "20".
            for (int i = 0; i < 21; i++)
                AddLog(1, start.AddSeconds(i), "V" + u + i.ToString("00"));
            var c = QueryLog(Oper(1), "", "");
            // The grid shows 20 of the 21 rows.
            Assert.Equal(20, c.Rows("gvRpt").Count);

            c.Click("btnPrint");
            // The print click puts the report URL for menu E303 into the page.
            Assert.Contains("RdlcDoc/ReportShow.aspx?ReportName=BasicCode&menuId=E303", c.Html);
            // The same browser (session) opens the print page.
            c.Open("RdlcDoc/ReportShow.aspx?ReportName=BasicCode&menuId=E303", null, Site.Url + "/" + Page);
            Assert.Equal(HttpStatusCode.OK, c.Status);
            Assert.Contains("操作日志", c.Text);
            var printed = c.Rows("gvReport");
            // The report holds all 21 rows of the query, not only the 20 shown in the grid.
            Assert.Equal(21, printed.Count);
            Assert.Contains(printed, r => r.Contains("V" + u + "00") && r.Contains(Oper(1)));
        }
    }
}
