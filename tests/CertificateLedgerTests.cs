/*
 * Sets up branches, an item, members, certificate types and stock flows with direct SQL, then
 * drives the pages through PageClient, their AjaxPro methods through Ajax, and the report APIs
 * through Site.PostJson, and checks what each leaves in the tables. Every test id derives from u:
 * branches B + u + n, the item I + u, members V + u + n and the certificate code Q plus the first
 * three characters of u, which is how Dispose finds them. Certificates are issued by calling the
 * batch page's CreateData method as its script does, not by clicking. Scalar here uses Single, so
 * a query that returns no row or several rows throws instead of giving a default.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVMETOR.ESHOP5.Tests
{
    /// <summary>
    /// Gift certificates (ProCode/Prc: the type detail GiftCertificateSetDetail.aspx, menu 3201; the batch issue
    /// GiftCertificateBatch.aspx, 3203; the query RptGiftQury.aspx, 3202), a sales target (ProCode/Rpt/AddTarget.aspx),
    /// the stock ledger recalculation (ProCode/Rpt/JxcBalance.aspx, D501) and the month close (ProCode/Rpt/MonthBalance.aspx,
    /// D502), over branches, items, members and flows the test writes.
    /// </summary>
    [Collection("Database")]
    public class CertificateLedgerTests : IDisposable
    {
        /// <summary>
        /// Five characters long; the certificate code uses only its first three, e.g. a suffix
        /// 12345 gives code Q123 while branch 1 is B123451.
        /// </summary>
        private readonly string u = Db.Unique(5);
        private string Branch(int n) { return "B" + u + n; }
        private string Item { get { return "I" + u; } }
        private string Member(int n) { return "V" + u + n; }
        private string CertCode { get { return "Q" + u.Substring(0, 3); } }
        /// <summary>
        /// The yyyy-MM-dd form is used for both page date boxes and the Ajax date arguments.
        /// </summary>
        private static string Day(DateTime d) { return d.ToString("yyyy-MM-dd"); }

        public void Dispose()
        {
            // Issued certificates go first, then the type's branch, goods and generation tables,
            // then the type itself.
            Db.Exec("delete from t_rm_gift_certificate where cert_code = {0}", CertCode);
            foreach (string table in new[] { "t_rm_giftcert_sendbranch", "t_rm_giftcert_usebranch", "t_rm_giftcert_goods", "t_rm_giftcert_genset", "t_rm_giftcert_baseinfo" })
                Db.Exec("delete from " + table + " where cert_code = {0}", CertCode);
            Db.Exec("delete from t_rm_vip_info where card_id like {0}", "V" + u + "%");
            Db.Exec("delete from t_da_sale_target where code_id like {0}", "B" + u + "%");
            Db.Exec("delete from t_da_jxc_daysum where branch_no like {0}", "B" + u + "%");
            Db.Exec("delete from t_da_jxc_month where branch_no like {0}", "B" + u + "%");
            Db.Exec("delete from t_im_flow where branch_no like {0}", "B" + u + "%");
            Db.Exec("delete from t_rm_saleflow where branch_no like {0}", "B" + u + "%");
            // The recalculation stores its start day under the key branch + "_rerundate", so
            // branch ids match here too.
            Db.Exec("delete from t_sys_system where sys_var_id like {0}", "B" + u + "%");
            // The recalculation's log row records the branch in oper_value, which is why it is
            // matched there.
            Db.Exec("delete from t_sys_operator_log where oper_value like {0}", "B" + u + "%");
            Db.Exec("delete from t_bd_item_info where item_no = {0}", Item);
            // Branches are removed last, after every flow, sum and target that names them.
            Db.Exec("delete from t_bd_branch_info where branch_no like {0}", "B" + u + "%");
        }

        private void AddBranches(int count)
        {
            // Each branch has 0000 as header and is open; IsClose is quoted because a quoted
            // identifier keeps its mixed case.
            for (int n = 1; n <= count; n++)
                Db.Exec("insert into t_bd_branch_info (branch_no, branch_name, branch_header, trade_type, \"IsClose\") values ({0}, {1}, '0000', '3', '0')",
                        Branch(n), "券测试店" + n);
        }

        private void AddItem()
        {
            // The item's code and sub-code are the same, with a price of 5.
            Db.Exec("insert into t_bd_item_info (item_no, item_subno, item_name, unit_no, price, base_price, sale_flag) values ({0}, {0}, '账测试商品', '件', 5, 5, '0')", Item);
        }

        /// <summary>A certificate type written as the detail page saves it: amount 50, valid for 30 days, members may take limitAll.</summary>
        private void AddCertType(int limitAll)
        {
            // Validity runs from today to today plus 30 days with no issue, use or goods limits;
            // only the per-member total limitget_all varies between tests.
            Db.Exec("insert into t_rm_giftcert_baseinfo (cert_code, cert_type, cert_amt, memo, send_status, pre_nums, validity_type, begin_date, end_date, " +
                    "start_day, validity_day, week, limit_sendbranch, limit_usebranch, limit_goods, limit_goodstype, limituse_day, limitget_day, limitget_all, " +
                    "consume_amt, limit_use_num, cert_clsno) values ({0}, '1', 50, '测试券', '1', 0, '1', {1}, {2}, 0, 0, '1111111', '0', '0', '0', 'I', 0, 0, {3}, 0, 0, '00')",
                    CertCode, DateTime.Today, DateTime.Today.AddDays(30), limitAll);
        }

        private void AddMembers()
        {
            for (int n = 1; n <= 3; n++)
                Db.Exec("insert into t_rm_vip_info (card_id, card_no, vip_name, mobile, branch_no) values ({0}, {0}, {1}, '13900000000', '0000')", Member(n), "券会员" + u + n);
        }

        /// <summary>Calls a page's [AjaxMethod] as its script does (AjaxPro, operator cookie); returns the answer's value.</summary>
        private static JToken Ajax(string type, string method, JObject args)
        {
            // The AjaxPro address is the page class, with path separators as underscores (e.g.
            // ProCode_Prc_GiftCertificateBatch), followed by the web assembly; the method name
            // goes in the X-AjaxPro-Method header.
            var request = new HttpRequestMessage(HttpMethod.Post, Site.Url + "/ajaxpro/" + type + ",EVMETOR.ESHOP5.Web.ashx");
            request.Headers.Add("Cookie", Site.OperatorCookie());
            request.Headers.Add("X-AjaxPro-Method", method);
            request.Content = new StringContent(args.ToString(), Encoding.UTF8, "text/plain");
            // With UseCookies off, the handler sends the hand-set Cookie header as written; the
            // long timeout covers slow calls such as the month close.
            using (var client = new HttpClient(new HttpClientHandler { UseCookies = false }) { Timeout = TimeSpan.FromMinutes(3) })
            {
                var answer = JObject.Parse(client.SendAsync(request).Result.Content.ReadAsStringAsync().Result);
                // Any error in the answer fails the test with the whole answer as message, so
                // callers only see the value.
                Assert.True(answer["error"] == null || answer["error"].Type == JTokenType.Null, answer.ToString());
                return answer["value"];
            }
        }

        /// <summary>
        /// Numbers run from prefix + 001 in steps of 1, so prefix G + u yields G + u + 001, 002,
        /// 003; the answer is the page's message or code as a string.
        /// </summary>
        private string CreateCertificates(string prefix, string members, string qty, string perMember)
        {
            return (string)Ajax("ProCode_Prc_GiftCertificateBatch", "CreateData", new JObject
            {
                ["certCode"] = CertCode, ["certAmt"] = "50", ["certDescirbe"] = "测试券", ["strPre"] = prefix, ["strBeginNo"] = "001",
                ["selCardIDs"] = members, ["strStep"] = "1", ["strQty"] = qty, ["strRandom"] = "0", ["strbeginDt"] = Day(DateTime.Today),
                ["strendDt"] = Day(DateTime.Today.AddDays(30)), ["giftStatus"] = "0", ["giftType"] = "", ["perVipNums"] = perMember, ["ucBranchNo"] = ""
            });
        }

        private static T Scalar<T>(string sql, params object[] args)
        {
            using (var rep = new EvmetorRepository())
            {
                // Single throws for zero or several rows, so a count query must return one row and
                // a value query must match exactly one.
                return rep.Database.SqlQuery<T>(sql, args).Single();
            }
        }

        /// <summary>The type detail page for a new type, its base fields filled in (amount 20, valid today to +30 days, hand-typed numbers).</summary>
        private PageClient NewType()
        {
            // An empty parCertCode opens the page for a new type under menu 3201.
            var c = new PageClient().Open("ProCode/Prc/GiftCertificateSetDetail.aspx?parCertCode=", "3201");
            Assert.Equal(200, (int)c.Status);
            return c.Set("txtCertCode", CertCode).Set("txtDescrible", "门店券" + u).Set("txtCertVal", "20")
                .Set("txtBeginAndEnd$txtBeginTime", Day(DateTime.Today)).Set("txtBeginAndEnd$txtEndTime", Day(DateTime.Today.AddDays(30)))
                .Set("gen", "rdoHand");
        }

        [Fact]
        public void Certificate_type_is_saved_with_its_issue_and_use_branches_and_limited_goods()
        {
            AddBranches(2);
            AddItem();
            var c = NewType();
            // The branch and item pickers hand their choice to the hidden fields and click the list's hidden button.
            c.Set("hidNewSelBranchNo", Branch(1) + "|" + Branch(2)).Set("hidNewSelBranchName", "券测试店1|券测试店2").Click("hidSBBtnSelectNewBranch");
            // Only branch 2 is chosen as a use branch, which the saved use-branch row and the
            // reloaded list then show.
            c.Set("hidNewSelBranchNo", Branch(2)).Set("hidNewSelBranchName", "券测试店2").Click("hidUBBtnSelectNewBranch");
            c.Set("hidNewGoodsNo", Item).Click("hidGoodsBtnSelectNew");
            // Column 1 of the issue-branch grid holds the branch number, in the order chosen.
            Assert.Equal(new[] { Branch(1), Branch(2) }, c.Rows("gvSBList").Select(r => r[1]).ToArray());
            // The limit boxes are ticked only at save time; the lists were filled before.
            c.Set("chkLimitSendBranch", "on").Set("chkLimitUseBranch", "on").Set("chkLimitGoods", "on").Click("btnSave");
            Assert.Contains("保存成功！", c.Alerts);

            Assert.Equal("门店券" + u, Scalar<string>("select memo from t_rm_giftcert_baseinfo where cert_code = {0} and limit_sendbranch = '1' and limit_goods = '1'", CertCode));
            // Generation settings are written to their own table alongside the base row.
            Assert.Equal("0", Scalar<string>("select gen_type from t_rm_giftcert_genset where cert_code = {0}", CertCode));
            Assert.Equal(Branch(2), Scalar<string>("select branch_no from t_rm_giftcert_usebranch where cert_code = {0}", CertCode));
            Assert.Equal(Item, Scalar<string>("select code_id from t_rm_giftcert_goods where cert_code = {0}", CertCode));

            // Opened again for the code: the lists are read back and the code can no longer be changed.
            var again = new PageClient().Open("ProCode/Prc/GiftCertificateSetDetail.aspx?parCertCode=" + CertCode, "3201");
            Assert.Equal(new[] { Branch(1), Branch(2) }, again.Rows("gvSBList").Select(r => r[1]).ToArray());
            Assert.Equal("券测试店2", again.Rows("gvUBList").Single()[2]);
            Assert.Equal("账测试商品", again.Rows("gvGoodsList").Single()[2]);
            // The code box of a reopened type is rendered disabled, so the code cannot be changed.
            Assert.Contains("disabled", System.Text.RegularExpressions.Regex.Match(again.Html, "<input[^>]*txtCertCode[^>]*>").Value);
        }

        [Fact]
        public void A_new_type_under_a_taken_code_and_a_limited_type_without_branches_are_refused()
        {
            // Limiting issue branches with none chosen is refused, and the count below shows
            // nothing was written.
            var c = NewType().Set("chkLimitSendBranch", "on").Click("btnSave");
            Assert.Contains("限定发放门店需选择相应门店！", c.Alerts);
            Assert.Equal(0, Scalar<int>("select count(1)::int from t_rm_giftcert_baseinfo where cert_code = {0}", CertCode));

            // A type saved directly under the same code makes the page's own save refuse it.
            AddCertType(0);
            Assert.Contains("已存在对应的编码，请重新输入！", NewType().Click("btnSave").Alerts);
        }

        [Fact]
        public void Batch_issues_one_certificate_to_each_of_three_members_found_on_the_page()
        {
            AddCertType(0);
            AddMembers();
            // giftType prefills the type code, and the branch box shows [0000]0000.
            var c = new PageClient().Open("ProCode/Prc/GiftCertificateBatch.aspx?giftType=" + CertCode, "3203");
            Assert.Equal(CertCode, c.Value("txtCertCodeAll"));
            Assert.Equal("[0000]0000", c.Value("txtBranchAll"));
            // The search on the shared name prefix finds exactly the three members; column 2 is
            // the card id.
            c.Set("txtVipSearch", "券会员" + u).Click("btnVipSearch");
            string[] members = c.Rows("gvVipInfo").Select(r => r[2]).ToArray();
            Assert.Equal(new[] { Member(1), Member(2), Member(3) }, members);

            // Three certificates for three members, one each, asks for quantity 3: any other quantity is refused first ("9").
            Assert.Equal("9", CreateCertificates("G" + u, string.Join(",", members), "2", "1"));
            // Three members, one each, with quantity 3 succeeds; the wrong quantity before it
            // wrote nothing that would block this.
            Assert.Equal("生成成功！", CreateCertificates("G" + u, string.Join(",", members), "3", "1"));
            for (int n = 1; n <= 3; n++)
            {
                // Certificate n goes to member n, numbered G + u + 00n from begin number 001.
                Assert.Equal(Member(n), Scalar<string>("select card_id from t_rm_gift_certificate where giftcert_no = {0}", "G" + u + "00" + n));
            }
            // All three carry the type's amount 50, issue branch 0000 and status 0.
            Assert.Equal(3, Scalar<int>("select count(1)::int from t_rm_gift_certificate where cert_code = {0} and gift_money = 50 and send_branch = '0000' and status = '0'", CertCode));
        }

        [Fact]
        public void Batch_refuses_members_who_already_hold_as_many_certificates_as_the_type_allows()
        {
            // Each member may hold at most one certificate of this type.
            AddCertType(1);
            AddMembers();
            Assert.Equal("生成成功！", CreateCertificates("G" + u, Member(1), "1", "1"));
            // Member 1 already holds one, so the whole batch is refused and member 2 gets none
            // either, leaving the count at 1.
            string answer = CreateCertificates("H" + u, Member(2) + "," + Member(1), "2", "1");
            Assert.Equal("当前会员[" + Member(1) + "]批量生成礼券数量与以往已发布的礼券数总和已超出预设会员限领礼券总张数，请重新选择！", answer);
            Assert.Equal(1, Scalar<int>("select count(1)::int from t_rm_gift_certificate where cert_code = {0}", CertCode));
        }

        [Fact]
        public void Query_lists_the_issued_certificates_by_number_and_status_and_prints_them()
        {
            AddCertType(0);
            AddMembers();
            Assert.Equal("生成成功！", CreateCertificates("G" + u, Member(1) + "," + Member(2) + "," + Member(3), "3", "1"));
            // Marks the second certificate as used so the status filter has something to exclude.
            Db.Exec("update t_rm_gift_certificate set status = '1', pay_date = getdate() where giftcert_no = {0}", "G" + u + "002");

            var c = new PageClient().Open("ProCode/Prc/RptGiftQury.aspx", "3202");
            Assert.Equal(200, (int)c.Status);
            // The search takes the number prefix and matches all three certificates.
            c.Set("txtGiftNo", "G" + u).PostBack("ctl00$btnQuery");
            var rows = c.Rows("gvRpt").Where(r => r[1] != "").ToList();      // the footer row holds the sums
            Assert.Equal(new[] { "G" + u + "001", "G" + u + "002", "G" + u + "003" }, rows.Select(r => r[1]).OrderBy(n => n).ToArray());
            // Column 5 is the member's card and column 7 the status, 已使用 for the one marked used.
            Assert.Contains(rows, r => r[1] == "G" + u + "002" && r[5] == Member(2) && r[7] == "已使用");

            // Status 0 leaves only the two unused certificates.
            c.Set("rblStatus", "0").PostBack("ctl00$btnQuery");
            Assert.Equal(new[] { "G" + u + "001", "G" + u + "003" }, c.Rows("gvRpt").Where(r => r[1] != "").Select(r => r[1]).OrderBy(n => n).ToArray());

            // Printing answers with script that opens the report page, whose address is asserted
            // before it is opened.
            c.PostBack("ctl00$btnPrint");
            Assert.Contains("RdlcDoc/ReportShow.aspx?ReportName=RptQuery&menuId=3202", c.Html);
            // Opened with the query page as referer, as its script would.
            c.Open("RdlcDoc/ReportShow.aspx?ReportName=RptQuery&menuId=3202", null, c.Url);
            Assert.Contains("礼券查询", c.Text);
            // Two certificate rows, the count of the last status-0 query rather than all three.
            Assert.Equal(2, c.Rows("gvReport").Count(r => r.Any(v => v.StartsWith("G" + u))));
        }

        [Fact]
        public void Sales_target_of_a_branch_for_a_year_is_saved_and_read_back()
        {
            AddBranches(1);
            // For a yearly target the stored year_month is the four-digit year.
            string year = DateTime.Today.ToString("yyyy");
            var c = new PageClient().Open("ProCode/Rpt/AddTarget.aspx?action=0&plantype=0&targettype=0&timetype=1&yearmonth=&codeid=");
            Assert.Equal(200, (int)c.Status);
            c.Set("txtBranchNO$txtNO", Branch(1)).Set("txtBranchNO$txtName", "券测试店1").Set("txtSaleAmt", "12000").Set("txtProfitAmt", "3000")
                .Set("txtMemo", "年度目标").Click("btnSave");
            // A successful save answers with the callback to the opener, not an alert.
            Assert.Contains("OpenTargetCallback(true)", c.Html);
            // The target is stored against the branch code with plan_type 0 and time_type 1.
            Assert.Equal(12000m, Scalar<decimal>("select sale_amt from t_da_sale_target where code_id = {0} and year_month = {1} and plan_type = '0' and time_type = '1'",
                Branch(1), year));

            // action=1 with the year and branch reopens the saved target for editing.
            var edit = new PageClient().Open("ProCode/Rpt/AddTarget.aspx?action=1&plantype=0&targettype=0&timetype=1&yearmonth=" + year + "&codeid=" + Branch(1));
            Assert.Equal(Branch(1), edit.Value("txtBranchNO$txtNO"));
            Assert.Equal("12000", edit.Value("txtSaleAmt"));
            Assert.Equal("3000", edit.Value("txtProfitAmt"));
            Assert.Equal(year, edit.Value("txtYearMonth"));

            // The same branch and year once more as a new target is refused.
            var twice = new PageClient().Open("ProCode/Rpt/AddTarget.aspx?action=0&plantype=0&targettype=0&timetype=1&yearmonth=&codeid=");
            // A second new target for the same branch and year is refused regardless of amounts.
            twice.Set("txtBranchNO$txtNO", Branch(1)).Set("txtSaleAmt", "1").Set("txtProfitAmt", "1").Click("btnSave");
            Assert.Contains("已添加有相同销售目标，请重新选择！", twice.Alerts);
        }

        [Fact]
        public void Recalculation_rebuilds_the_day_sums_from_the_flows_and_the_reports_show_them()
        {
            AddBranches(1);
            AddItem();
            DateTime d1 = DateTime.Today.AddDays(-2), d2 = DateTime.Today.AddDays(-1);
            // Before the recalculation: an older day that closes with 4 at cost 4, and a day in the range that no flow backs.
            Db.Exec("insert into t_da_jxc_daysum (oper_date, branch_no, item_no, cost_price, init_qty, init_amt, end_qty, end_amt) values ({0}, {1}, {2}, 4, 0, 0, 4, 16)",
                    DateTime.Today.AddDays(-5), Branch(1), Item);
            // Day −3 is inside the range with no flow behind it; had it survived, day 1 would open
            // with 99 instead of 4.
            Db.Exec("insert into t_da_jxc_daysum (oper_date, branch_no, item_no, cost_price, init_qty, end_qty, end_amt) values ({0}, {1}, {2}, 4, 4, 99, 396)",
                    DateTime.Today.AddDays(-3), Branch(1), Item);
            // Day 1: 10 received at 5.00; day 2: 2 moved out, 3 sold for 27.00 and 1 of them returned.
            Db.Exec("insert into t_im_flow (voucher_no, item_no, price, oper_date, branch_no, trans_no, db_no, real_qty, cost_price, sheet_amt) " +
                    "values ('PI1', {0}, 5, {1}, {2}, 'PI', '+', 10, 5, 50)", Item, d1.AddHours(9), Branch(1));
            Db.Exec("insert into t_im_flow (voucher_no, item_no, price, oper_date, branch_no, trans_no, db_no, real_qty, cost_price, sheet_amt) " +
                    "values ('MO1', {0}, 5, {1}, {2}, 'MO', '-', 2, null, 10)", Item, d2.AddHours(9), Branch(1));
            // Sale with sell_way A; the next row with B is the return, so net sale is 3 − 1 = 2
            // and amount 27 − 9 = 18.
            Db.Exec("insert into t_rm_saleflow (flow_no, flow_id, branch_no, item_no, sale_price, cost_price, sale_qnty, sale_money, sell_way, oper_date) " +
                    "values ({0}, 1, {1}, {2}, 9, 5, 3, 27, 'A', {3})", "F" + u + "1", Branch(1), Item, d2.AddHours(10));
            Db.Exec("insert into t_rm_saleflow (flow_no, flow_id, branch_no, item_no, sale_price, cost_price, sale_qnty, sale_money, sell_way, oper_date) " +
                    "values ({0}, 1, {1}, {2}, 9, 5, 1, 9, 'B', {3})", "F" + u + "2", Branch(1), Item, d2.AddHours(11));

            var c = new PageClient().Open("ProCode/Rpt/JxcBalance.aspx", "D501");
            // The recalculation restarts at day −3 for this branch only.
            c.Set("ddrbranch_no", Branch(1)).Set("txtRERUN_DATE", Day(DateTime.Today.AddDays(-3))).Click("btnJxc");
            Assert.Contains("重算成功，请重新周结或月结本期数据。", c.Alerts);
            // The start day is kept per branch in the system table.
            Assert.Equal(Day(DateTime.Today.AddDays(-3)), Scalar<string>("select sys_var_value from t_sys_system where sys_var_id = {0}", Branch(1) + "_rerundate"));
            // Exactly one log row records the recalculation for this branch.
            Assert.Equal(1, Scalar<int>("select count(1)::int from t_sys_operator_log where oper_value = {0} and table_name = 't_da_jxc_daysum'", Branch(1)));

            // The report filter spans day −3 to today, so day −5 is outside it.
            var filter = new { page = 1, rows = 20, start_date = Day(DateTime.Today.AddDays(-3)), end_date = Day(DateTime.Today), branch_no = Branch(1) };
            var days = Site.PostJson("api/RptItemDailyVariationAnalysis/Query", filter, Site.OperatorCookie());
            Assert.True((bool)days["success"], (string)days["message"]);
            var rows = days["rows"].ToList();
            Assert.Equal(new[] { d1, d2 }, rows.Select(r => (DateTime)r["oper_date"]).ToArray());     // the unbacked day is gone
            // Day 1 opens with 4 from day −5, receives 10 and closes with 14.
            Assert.Equal(new[] { 4m, 10m, 14m }, new[] { (decimal)rows[0]["begin_qty"], (decimal)rows[0]["purchase_qty"], (decimal)rows[0]["end_qty"] });
            // Day 2 opens with 14, moves out 2 and sells a net 2 for 18, closing with 14 − 2 − 2 =
            // 10.
            Assert.Equal(new[] { 14m, 2m, 2m, 18m, 10m }, new[] { (decimal)rows[1]["begin_qty"], (decimal)rows[1]["move_out_qty"],
                (decimal)rows[1]["sale_qty"], (decimal)rows[1]["sale_amt"], (decimal)rows[1]["end_qty"] });
            // Moving average cost (16 + 50) / 14 = 4.7143: the move out and the net sale of 2 each cost 9.43.
            Assert.Equal(66m, (decimal)rows[0]["end_amt"]);
            // 10 left at 4.7143 each is 47.14.
            Assert.Equal(47.14m, (decimal)rows[1]["end_amt"]);
            // Profit on day 2 is the net retail 18 less the 9.43 cost of the 2 sold, 8.57.
            Assert.Equal(8.57m, Scalar<decimal>("select avg_profit_amt from t_da_jxc_daysum where branch_no = {0} and oper_date = {1}", Branch(1), d2));
            // The day before the range keeps its closing amount of 16.
            Assert.Equal(16m, Scalar<decimal>("select end_amt from t_da_jxc_daysum where branch_no = {0} and oper_date = {1}", Branch(1), DateTime.Today.AddDays(-5)));

            // The day's retail in the day sums is what the branch sales report totals from the sale flows.
            var sales = Site.PostJson("api/RptBranchSaleReport/Query", filter, Site.OperatorCookie());
            Assert.True((bool)sales["success"], (string)sales["message"]);
            var sale = sales["rows"].Single();
            Assert.Equal(d2, (DateTime)sale["oper_date"]);
            // The branch sales report reads the sale flows, yet gives the same net quantity and
            // amount as the rebuilt day sum.
            Assert.Equal((decimal)rows[1]["sale_qty"], (decimal)sale["sale_qty"]);
            Assert.Equal((decimal)rows[1]["sale_amt"], (decimal)sale["sale_amt"]);
        }

        [Fact]
        public void Recalculation_refuses_a_start_more_than_thirty_days_back_and_a_branch_without_flows()
        {
            AddBranches(1);
            var c = new PageClient().Open("ProCode/Rpt/JxcBalance.aspx", "D501");
            // A start 31 days back is refused by the span check.
            c.Set("ddrbranch_no", Branch(1)).Set("txtRERUN_DATE", Day(DateTime.Today.AddDays(-31))).Click("btnJxc");
            Assert.Contains("注意：重算日期跨度不能大于30天，否则将影响用户的正常操作", c.Alerts);
            // A branch with no flows in range has nothing to recalculate.
            c.Set("ddrbranch_no", Branch(1)).Set("txtRERUN_DATE", Day(DateTime.Today.AddDays(-3))).Click("btnJxc");
            Assert.Contains("重算失败或无数据需要重算!", c.Alerts);
            // A refused recalculation stores no start day.
            Assert.Equal(0, Scalar<int>("select count(1)::int from t_sys_system where sys_var_id = {0}", Branch(1) + "_rerundate"));
        }

        [Fact]
        public void Month_close_writes_the_month_from_the_day_sums_and_a_closed_month_is_reported_as_closed()
        {
            AddBranches(1);
            AddItem();
            // The period of last month as the page computes it from the month-end day.
            string monthly = DateTime.Today.AddMonths(-1).ToString("yyyyMM");
            var c = new PageClient().Open("ProCode/Rpt/MonthBalance.aspx", "D502");
            // Counting the month fills the begin and end boxes, and the end day falls in the typed
            // month.
            c.Set("txtmonth", monthly).Click("btnmonthCount");
            DateTime begin = DateTime.Parse(c.Value("ddrbegin")), end = DateTime.Parse(c.Value("ddrend"));
            Assert.Equal(monthly, end.ToString("yyyyMM"));

            // A day before the month closing with 5 at 20 supplies the month's opening balance.
            Db.Exec("insert into t_da_jxc_daysum (oper_date, branch_no, item_no, cost_price, end_qty, end_amt) values ({0}, {1}, {2}, 4, 5, 20)",
                    begin.AddDays(-3), Branch(1), Item);
            // First day of the month: 10 received for 50 and 3 sold for 30, with cost 14 and
            // profit 16, closing with 12 at 56.
            Db.Exec("insert into t_da_jxc_daysum (oper_date, branch_no, item_no, cost_price, init_qty, init_amt, purchase_qty, purchase_amt, retail_qty, retail_amt, " +
                    "sale_cost_amt, avg_profit_amt, end_qty, end_amt) values ({0}, {1}, {2}, 4.6667, 5, 20, 10, 50, 3, 30, 14, 16, 12, 56)", begin, Branch(1), Item);
            // Last day: 2 moved out for 9.33, closing with 10 at 46.67.
            Db.Exec("insert into t_da_jxc_daysum (oper_date, branch_no, item_no, cost_price, init_qty, init_amt, dist_out_qty, dist_out_amt, end_qty, end_amt) " +
                    "values ({0}, {1}, {2}, 4.6667, 12, 56, 2, 9.33, 10, 46.67)", end, Branch(1), Item);
            // A day after the month selling 1 more must not count: the month shows 3 sold and 10
            // left, not 4 and 9.
            Db.Exec("insert into t_da_jxc_daysum (oper_date, branch_no, item_no, cost_price, init_qty, init_amt, retail_qty, retail_amt, end_qty, end_amt) " +
                    "values ({0}, {1}, {2}, 4.6667, 10, 46.67, 1, 10, 9, 42)", end.AddDays(1), Branch(1), Item);

            var args = new JObject { ["monthly"] = monthly, ["branchNo"] = Branch(1) };
            // Before the close the check reports the month as open.
            Assert.False((bool)Ajax("ProCode_Rpt_MonthBalance", "BeforeCheck", args));
            var close = new JObject { ["monthly"] = monthly, ["beginTime"] = Day(begin), ["endTime"] = Day(end), ["branchNo"] = Branch(1) };
            // The answer is script-style text, not JSON, so only its start is compared.
            Assert.StartsWith("{typevalue:1,success:'月结成功！'", (string)Ajax("ProCode_Rpt_MonthBalance", "MonthSum", close));

            var month = Site.PostJson("api/RptMonthJXCBranchSumAnalysis/Query", new { page = 1, rows = 20, start_month = end.ToString("yyyy-MM"),
                end_month = end.ToString("yyyy-MM"), branch_no = Branch(1) }, Site.OperatorCookie());
            Assert.True((bool)month["success"], (string)month["message"]);
            var row = month["rows"].Single();
            // Opening 5, in 10, out 2, sale 3, closing 10, sales 30, profit 16 and closing amount
            // 46.67, all taken from the days within the month.
            Assert.Equal(new[] { 5m, 10m, 2m, 3m, 10m, 30m, 16m, 46.67m }, new[] { "begin_qty", "in_qty", "out_qty", "sale_qty", "end_qty", "sale_amt", "profit_amt", "end_amt" }
                .Select(k => (decimal)row[k]).ToArray());

            // Closed: the page asks before closing it again; closing again rewrites the month instead of adding to it.
            Assert.True((bool)Ajax("ProCode_Rpt_MonthBalance", "BeforeCheck", args));
            // The confirmation text is already in the markup the page returned before the close;
            // the Ajax check decides when it is shown.
            Assert.Contains("已月结，确定重新月结吗？", c.Html);
            Assert.StartsWith("{typevalue:1", (string)Ajax("ProCode_Rpt_MonthBalance", "MonthSum", close));
            // Closing again leaves a single month row for the branch.
            Assert.Equal(1, Scalar<int>("select count(1)::int from t_da_jxc_month where branch_no = {0}", Branch(1)));
        }

        [Fact]
        public void Batch_page_of_the_menu_opens_for_no_type_and_issues_certificates_of_a_named_type_ending_on_its_end_date()
        {
            // The menu row (as the main frame links it) names the page with no type: the page answers with no type.
            string page = Scalar<string>("select menu_code from t_sys_menu where menu_id = '3203'").TrimStart('~', '/');
            var menu = new PageClient().Open(page, "3203");
            Assert.Equal(System.Net.HttpStatusCode.OK, menu.Status);
            // Opened without giftType, the page shows no type code.
            Assert.Equal("", menu.Value("txtCertCodeAll"));

            // Opened for the type the user names, it issues certificates of that type with the values it shows.
            AddCertType(0);
            var c = new PageClient().Open(page + "?giftType=" + CertCode, "3203");
            // The end box shows the type's end date, today plus 30 days.
            Assert.Equal(DateTime.Today.AddDays(30), DateTime.Parse(c.Value("txtValidDateAll$txtEndTime")));
            // The arguments are read from the page's own boxes, so what is issued is what the page
            // shows; begin number 1 without padding gives number G + u + 1.
            Assert.Equal("生成成功！", (string)Ajax("ProCode_Prc_GiftCertificateBatch", "CreateData", new JObject
            {
                ["certCode"] = c.Value("txtCertCodeAll"), ["certAmt"] = c.Value("txtCertValAll"), ["certDescirbe"] = c.Value("txtDescribleAll"),
                ["strPre"] = "G" + u, ["strBeginNo"] = "1", ["selCardIDs"] = "", ["strStep"] = "1", ["strQty"] = "1", ["strRandom"] = "0",
                ["strbeginDt"] = c.Value("txtValidDateAll$txtBeginTime"), ["strendDt"] = c.Value("txtValidDateAll$txtEndTime"),
                ["giftStatus"] = "0", ["giftType"] = "", ["perVipNums"] = "", ["ucBranchNo"] = ""
            }));
            // Joins code and end date (style 120 gives yyyy-mm-dd in the first ten characters) to
            // check both in one query.
            Assert.Equal(CertCode + "|" + Day(DateTime.Today.AddDays(30)), Scalar<string>(
                "select cert_code + '|' + convert(varchar(10), end_date, 120) from t_rm_gift_certificate where giftcert_no = {0}", "G" + u + "1"));
        }

        [Fact]
        public void Sales_target_year_box_hands_a_typed_year_to_the_field_the_save_reads()
        {
            var c = new PageClient().Open("ProCode/Rpt/AddTarget.aspx?action=0&plantype=0&targettype=0&timetype=1&yearmonth=&codeid=");
            // Only the year box's onchange handler is checked; the handler itself is not run here.
            Assert.Contains("onchange=\"setYearMonthText()\"", Regex.Match(c.Html, "<input[^>]*txtYearMonth[^>]*>").Value);
        }
    }
}
