/*
 * Drives the member rule and plan pages: count-card plans, points rules, upgrade thresholds,
 * points gifts and their redemption, cumulative-spend gifts, marketing plans and member visits.
 * Each test first writes member types, members, items and base codes whose keys start with "M" +
 * u. It then works the page through PageClient, or posts to an AjaxPro method through Ajax, and
 * checks both the alerts and the stored rows through Scalar. Dispose deletes every table's rows
 * that carry the prefix after each test. Item categories are not prefixed, so the points-rule test
 * removes its own category in a finally block. Workbook builds an .xlsx in memory for the import
 * test.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVMETOR.ESHOP5.Tests
{
    /// <summary>
    /// Member rules and plans: count-card plans, points rules, upgrade rules, points gifts and their
    /// redemption, cumulative-spend gift plans, marketing plans and member visits, driven through their pages over
    /// member types, members and items the tests write.
    /// </summary>
    [Collection("Database")]
    public class MemberRuleTests : IDisposable
    {
        /// <summary>
        /// Set once per instance from Db.Unique(6); Code and the like pattern in Dispose both build
        /// on "M" + u.
        /// </summary>
        private readonly string u = Db.Unique(6);
        /// <summary>
        /// Code("A") is a member type, Code("V") and Code("W") are members, and Code("G") and
        /// Code("R") are items, so one kind letter can name rows in several tables.
        /// </summary>
        private string Code(string kind) { return "M" + u + kind; }
        /// <summary>
        /// Written in the same format as the date boxes expect and the alerts repeat.
        /// </summary>
        private static readonly string Today = DateTime.Today.ToString("yyyy-MM-dd");

        public void Dispose()
        {
            // Each table is matched on the column where the tests put an "M" + u value. Cumulative
            // masters match on sheet_memo and marketing masters on plan_name, because the pages
            // generate their sheet and plan numbers.
            string like = "M" + u + "%";
            // The order puts detail and stored rows before their plans, and members before their
            // types; items go last.
            foreach (string sql in new[]
            {
                "delete from t_rm_vip_storedinfo where server_no like {0}",
                "delete from t_rm_vip_stored where server_no like {0}",
                "delete from t_bd_base_code where code_id like {0}",
                "delete from t_rm_vip_reference where vip_type like {0}",
                "delete from t_rm_vip_set where vip_type like {0}",
                "delete from t_rm_vip_giveset where vip_type like {0}",
                "delete from t_rm_vip_good where item_no like {0}",
                "delete from t_rm_vip_acclist where card_id like {0}",
                "delete from t_rm_vip_visit where card_id like {0}",
                "delete from t_rm_vip_visit_cls where sub_no like {0}",
                "delete from t_rm_vipcumalativefullgift_detail where var_code like {0}",
                "delete from t_rm_vipcumalativefullgift_master where sheet_memo like {0}",
                "delete from t_vip_mk_plan_vip where card_id like {0}",
                "delete from t_vip_mk_plan_item where item_no like {0}",
                "delete from t_vip_mk_plan_master where plan_name like {0}",
                "delete from t_rm_vip_info where card_id like {0}",
                "delete from t_rm_vip_type where type_id like {0}",
                "delete from t_bd_item_info where item_no like {0}"
            })
            {
                Db.Exec(sql, like);
            }
        }

        private static T Scalar<T>(string sql, params object[] args)
        {
            using (var rep = new EvmetorRepository())
            {
                // FirstOrDefault gives default(T) when no row comes back: null for string and
                // decimal?, 0 for int and decimal.
                return rep.Database.SqlQuery<T>(sql, args).FirstOrDefault();
            }
        }

        private void AddType(string kind, string accFlag = "1", string area = null)
        {
            // The type name is "类型" + u + kind. The area is stored as an empty string when none is
            // given.
            Db.Exec("insert into t_rm_vip_type (type_id, type_name, acc_flag, branch_clsno) values ({0}, {1}, {2}, {3})",
                Code(kind), "类型" + u + kind, accFlag, area ?? "");
        }

        private void AddMember(string kind, string type, decimal points, string sex = "女")
        {
            // The card id and the card number are both Code(kind), and the card type is
            // Code(type). The points go into acc_num and now_acc_num, with dec_num at 0. The card
            // is valid from a year back to a year ahead, and the password is "123", which the
            // redemption test sends. oper_date is now, which lets the new-member search find the
            // card.
            Db.Exec("insert into t_rm_vip_info (card_id, card_no, card_type, vip_name, mobile, card_status, branch_no, oper_date, acc_num, dec_num, " +
                    "now_acc_num, vip_start_date, vip_end_date, pass, vip_sex, vip_tel) values ({0}, {1}, {2}, {3}, '13800000000', '0', '0000', {4}, {5}, 0, {5}, {6}, {7}, '123', {8}, '')",
                Code(kind), Code(kind), Code(type), "会员" + u + kind, DateTime.Now, points, DateTime.Today.AddYears(-1), DateTime.Today.AddYears(1), sex);
        }

        private void AddItem(string kind)
        {
            // Cost 5 and sale price 10. The name is "商品" + u + kind, which the cumulative test
            // looks for in its grid.
            Db.Exec("insert into t_bd_item_info (item_no, item_name, price, base_price, sale_price, sale_flag, combine_sta) values ({0}, {1}, 5, 5, 10, '0', '0')",
                Code(kind), "商品" + u + kind);
        }

        /// <summary>Calls an [AjaxMethod] of a page's class as its script does (AjaxPro, operator cookie).</summary>
        private static JToken Ajax(string type, string method, JObject args)
        {
            // type is the page class with "_" in place of "/", for example
            // "ProCode_Vip_ScoreToGoods".
            var request = new HttpRequestMessage(HttpMethod.Post, Site.Url + "/ajaxpro/" + type + ",EVMETOR.ESHOP5.Web.ashx");
            // Sent as a raw header, which works because UseCookies is off further down, as in the
            // lookup tests.
            request.Headers.Add("Cookie", Site.OperatorCookie());
            request.Headers.Add("X-AjaxPro-Method", method);
            request.Content = new StringContent(args.ToString(), Encoding.UTF8, "text/plain");
            using (var client = new HttpClient(new HttpClientHandler { UseCookies = false }))
            {
                var answer = JObject.Parse(client.SendAsync(request).Result.Content.ReadAsStringAsync().Result);
                // Success means "error" is absent or JSON null. The value token can be an object,
                // as DoScoreDec's answer is.
                Assert.True(answer["error"] == null || answer["error"].Type == JTokenType.Null, answer.ToString());
                return answer["value"];
            }
        }

        // Count-card plans.
        [Fact]
        public void Count_card_plan_is_saved_listed_and_deleted_unless_members_recharged_it()
        {
            // The 'JC' base code is the count service the plan belongs to. It is passed to the
            // detail page as server_id.
            Db.Exec("insert into t_bd_base_code (type_no, code_id, code_name) values ('JC', {0}, {1})", Code("T"), "计次" + u);
            var d = new PageClient().Open("ProCode/Vip/JCPlanDetail.aspx?server_id=" + Code("T") + "&Refreshid=x", "8111");
            Assert.Equal(HttpStatusCode.OK, d.Status);
            d.Set("txtplan_no", Code("P")).Set("txtplan_name", "洗车十次").Set("txtBranchList$txtNO", "ZFB1,ZFB2,ZFB3,ZFB4,ZFB5,")
             .Set("comsum_amt", "100").Set("txtcomsum_count", "10").Set("ddlValidDays", "30").Set("txtMemo", "m").Click("btnSave");
            Assert.Contains("保存成功！", d.Alerts);
            // The SQL joins branch, count, days and amount with "|" so one string checks them all.
            // The amount comes back with four decimals.
            Assert.Equal("ZFB1,ZFB2,ZFB3,ZFB4,ZFB5|10|30|100.0000", Scalar<string>("select branch_no || '|' || consum_count || '|' || valid_days || '|' || consum_amt " +
                "from t_rm_vip_storedinfo where server_no = {0} and server_id = {1} and stored_flag = '0'", Code("P"), Code("T")));

            // The same number again is refused; the head office may not hold a plan while its POS is off.
            d.Set("txtplan_no", Code("P")).Set("txtplan_name", "x").Set("txtBranchList$txtNO", "0001").Set("comsum_amt", "1")
             .Set("txtcomsum_count", "1").Set("ddlValidDays", "1").Click("btnSave");
            // The plan number P is now taken, so the second save is refused.
            Assert.Contains("该计次方案编号已存在，请重新输入！", d.Alerts);
            // Only the number and the branches change; the other boxes keep the values set just
            // before.
            d.Set("txtplan_no", Code("Q")).Set("txtBranchList$txtNO", "0000").Click("btnSave");
            Assert.Contains("总部不允许添加计次方案，请重新选择其它门店！", d.Alerts);

            var c = new PageClient().Open("ProCode/Vip/JCPlan.aspx", "8111");
            // Rows of a single cell are passed over before cell 1 is compared with the plan
            // number.
            var row = c.Rows("gvItemFabric").Single(r => r.Length > 1 && r[1] == Code("P"));
            // Cells 2 to 5 hold the name, the service name, the branches and the card kind.
            Assert.Equal(new[] { "洗车十次", "计次" + u, "ZFB1,ZFB2,ZFB3,ZFB4,ZFB5", "普通卡" }, row.Skip(2).Take(4).ToArray());

            // A recharge row for the plan in t_rm_vip_stored is what blocks the delete.
            Db.Exec("insert into t_rm_vip_stored (card_id, server_no, branch_no, consum_count) values ({0}, {1}, '0001', 10)", Code("V"), Code("P"));
            // The hidden field carries "plan number|branches", and the delete is posted under its
            // full control name.
            c.Set("hidClsNo", Code("P") + "|ZFB1,ZFB2,ZFB3,ZFB4,ZFB5").PostBack("ctl00$MPContent$btnDelete");
            Assert.Contains("该方案存在计次充值信息无法删除！", c.Alerts);
            Db.Exec("delete from t_rm_vip_stored where server_no = {0}", Code("P"));
            c.Set("hidClsNo", Code("P") + "|ZFB1,ZFB2,ZFB3,ZFB4,ZFB5").PostBack("ctl00$MPContent$btnDelete");
            Assert.Contains("删除成功！", c.Alerts);
            // The second delete removes the plan's stored-info row.
            Assert.Equal(0, Scalar<int>("select count(1) from t_rm_vip_storedinfo where server_no = {0}", Code("P")));
        }

        // Points rules per member type.
        [Fact]
        public void Points_rule_is_saved_per_tier_and_shown_again_with_its_category_rows()
        {
            AddType("A");
            // The category code is not cleared in Dispose, so the finally block below deletes it.
            Db.Exec("insert into t_bd_item_cls (item_clsno, item_clsname, comp_rate) values ({0}, '类别', 0)", Code("C"));
            // A reference row written before the page opens, for the tier the test then picks.
            Db.Exec("insert into t_rm_vip_reference (vip_type, sys_var_id, sys_var_value) values ({0}, 'pos_vip_policy', '0')", Code("A"));
            try
            {
                var c = new PageClient().Open("ProCode/Vip/ScoreRule.aspx", "8104");
                // The tier first shown keeps its stored special-price option off.
                Assert.DoesNotMatch(@"<input(?=[^>]*value=""Radio3"")(?=[^>]*checked)[^>]*>", c.Html);
                // Picking the tier posts back, and the page loads that tier's settings.
                c.Set("ddlviptype", Code("A")).PostBack("ddlviptype");
                c.Set("g1", "Radio1").Set("jfType", "rd1").Set("hidRDSel", "1").Set("tb5", "10").Set("tbfk", "2")
                 .Set("gs", "radScoreY").Set("txtScoreVal", "50").Click("btnSave");
                Assert.Contains("保存成功!", c.Alerts);
                // The three asserts tie boxes to stored rows: the chosen mode gives pos_record_vip
                // "1", tb5 gives pos_byonly_limit, and the scoring choice with 50 gives give type
                // 1.
                Assert.Equal("1", Scalar<string>("select sys_var_value from t_rm_vip_reference where vip_type = {0} and sys_var_id = 'pos_record_vip'", Code("A")));
                Assert.Equal("10", Scalar<string>("select sys_var_value from t_rm_vip_reference where vip_type = {0} and sys_var_id = 'pos_byonly_limit'", Code("A")));
                Assert.Equal("1|50", Scalar<string>("select give_flag || '|' || give_val from t_rm_vip_giveset where vip_type = {0} and give_type = '1'", Code("A")));

                // Earning by category: a category row is added once; the second time it is a duplicate.
                c.Set("hidRDSel", "4").Set("jfType", "rd4").Set("ProType$txtNO", Code("C")).Set("txtProMoney", "5").Set("txtVipNum", "2").Click("btnAdd1");
                // The category row stores the amount with four decimals and the count as given.
                Assert.Equal("5.0000|2", Scalar<string>("select vip_amt || '|' || vip_num from t_rm_vip_set where vip_type = {0} and jf_type = '4' and vip_item_cls = {1}", Code("A"), Code("C")));
                // The same category again: the other boxes still hold their earlier values, so
                // only the repeat causes the refusal.
                c.Set("hidRDSel", "4").Set("ProType$txtNO", Code("C")).Set("txtProMoney", "5").Click("btnAdd1");
                Assert.Contains("添加失败！该商品类别已存在列表中！", c.Alerts);
                // An empty amount is refused as zero.
                c.Set("hidRDSel", "4").Set("ProType$txtNO", Code("C")).Set("txtProMoney", "").Click("btnAdd1");
                Assert.Contains("添加失败！金额不能为零！", c.Alerts);

                // Saved under mode 4 with tb8 at 20. The fresh client below reads everything back
                // from storage.
                c.Set("hidRDSel", "4").Set("jfType", "rd4").Set("tb8", "20").Click("btnSave");
                var again = new PageClient().Open("ProCode/Vip/ScoreRule.aspx", "8104");
                again.Set("ddlviptype", Code("A")).PostBack("ddlviptype");
                // tbfk still shows the 2 from the first save.
                Assert.Equal("2", again.Value("tbfk"));
                Assert.Equal("20", again.Value("tb8"));
                // The category row is listed with the category in cell 0 and the count in cell 3.
                Assert.Contains(again.Rows("gv1"), r => r[0] == Code("C") && r[3] == "2");
                // A parent-card ratio that is no number is saved as 0, as the page's other rates are.
                again.Set("tbfk", "x").Click("btnSave");
                Assert.Contains("保存成功!", again.Alerts);
                // The non-number "x" is stored as "0".
                Assert.Equal("0", Scalar<string>("select sys_var_value from t_rm_vip_reference where vip_type = {0} and sys_var_id = 'pos_father_jf'", Code("A")));

                // A day list with an empty entry is refused.
                again.Set("g8", "Radio8").Set("tb2", "1,,15").Click("btnSave");
                // The day list has an empty entry between two commas, so the save is refused.
                Assert.Contains("每月第几天倍数积分：逗号前后没有设置天数，请重新设置！", again.Alerts);
            }
            finally
            {
                Db.Exec("delete from t_bd_item_cls where item_clsno = {0}", Code("C"));
            }
        }

        // Upgrade rules.
        [Fact]
        public void Upgrade_threshold_is_saved_per_tier_and_refused_when_another_tier_of_the_area_uses_it()
        {
            // Both tiers share the area "X" + u, which the same-threshold rule compares within.
            AddType("A", "1", "X" + u);
            AddType("B", "1", "X" + u);
            // The shared setting is saved first and written back in the finally block, or "0" if
            // there was none.
            string method = Scalar<string>("select sys_var_value from t_sys_system where sys_var_id = 'pos_vip_uptype'");
            try
            {
                var c = new PageClient().Open("ProCode/Vip/VipUpgrade.aspx", "8105");
                // rdoUpgrade "0" with 500 for tier A, passed with its area in the hidden field.
                c.Set("rdoUpgrade", "0").Set("txtTypeID", Code("A")).Set("hidBranchClsNo", "X" + u).Set("txtjifen", "500").Click("btnOK");
                Assert.Contains("保存成功", c.Alerts);
                Assert.Equal(500m, Scalar<decimal>("select up_num from t_rm_vip_type where type_id = {0}", Code("A")));
                // The list shows the threshold with two decimals in cell 4.
                Assert.Contains(c.Rows("gvList"), r => r[0] == Code("A") && r[4] == "500.00");

                // The same 500 for tier B in the same area is refused.
                c.Set("rdoUpgrade", "0").Set("txtTypeID", Code("B")).Set("hidBranchClsNo", "X" + u).Set("txtjifen", "500").Click("btnOK");
                Assert.Contains("相同区域不同会员等级不能存在相同的积分或消费额！", c.Alerts);
                // Read as decimal? so the null left in B's up_num is seen, rather than turned into
                // 0.
                Assert.Null(Scalar<decimal?>("select up_num from t_rm_vip_type where type_id = {0}", Code("B")));
            }
            finally
            {
                Db.Exec("update t_sys_system set sys_var_value = {0} where sys_var_id = 'pos_vip_uptype'", method ?? "0");
            }
        }

        // Points gifts.
        [Fact]
        public void Points_gift_is_added_listed_refused_twice_for_the_same_dates_and_deleted()
        {
            AddItem("G");
            // Ten days ahead, so the gift is valid from today to then.
            string end = DateTime.Today.AddDays(10).ToString("yyyy-MM-dd");
            var input = new PageClient().Open("ProCode/Vip/VipGoodsInput.aspx?type=0&refreshid=x", "8112");
            input.Set("txtVg$txtNO", Code("G")).Set("txtBranch$txtNO", "0000").Set("txtCount", "2").Set("txtAcc", "300")
                 .Set("txtDate$txtBeginTime", Today).Set("txtDate$txtEndTime", end).Click("btnSave");
            Assert.Contains("保存成功!", input.Alerts);
            // Count 2 and points 300, the points stored with four decimals.
            Assert.Equal("2|300.0000", Scalar<string>("select vg_num || '|' || vg_vip_num from t_rm_vip_good where item_no = {0} and branch_no = '0000'", Code("G")));

            // A range of one day that lies inside the saved range for the same gift and branch.
            var again = new PageClient().Open("ProCode/Vip/VipGoodsInput.aspx?type=0", "8112");
            again.Set("txtVg$txtNO", Code("G")).Set("txtBranch$txtNO", "0000").Set("txtCount", "1").Set("txtAcc", "100")
                 .Set("txtDate$txtBeginTime", end).Set("txtDate$txtEndTime", end).Click("btnSave");
            Assert.Contains("礼品已存在，请重新输入！", again.Alerts);
            // An end date before the begin date is refused.
            again.Set("txtDate$txtBeginTime", end).Set("txtDate$txtEndTime", Today).Click("btnSave");
            Assert.Contains("结束日期不能小于开始日期！", again.Alerts);

            var list = new PageClient().Open("ProCode/Vip/VipGoods.aspx", "8112");
            var row = list.Rows("gvItemGift").Single(r => r.Length > 1 && r[1] == Code("G"));
            // Cell 6 holds the branch, and cells 7 and 8 the dates; the delete sends the dates
            // back exactly as listed.
            Assert.Equal("0000", row[6]);
            list.Set("hidVgNo", Code("G")).Set("hidBranchNo", "0000").Set("hidbdate", row[7]).Set("hidedate", row[8]).Click("btnDelete");
            Assert.Contains("删除成功！", list.Alerts);
            // No row for the gift is left.
            Assert.Equal(0, Scalar<int>("select count(1) from t_rm_vip_good where item_no = {0}", Code("G")));
        }

        // Redeeming points for a gift.
        [Fact]
        public void Redemption_lowers_the_points_by_the_gift_cost_writes_the_flow_counts_it_on_the_gift_and_is_refused_when_points_are_short()
        {
            AddType("A");
            // The member starts with 500 points.
            AddMember("V", "A", 500);
            AddItem("G");
            // A gift for branch 'ALL', valid for five days, with count 5 and a cost of 300 points.
            Db.Exec("insert into t_rm_vip_good (item_no, branch_no, vg_bdate, vg_edate, vg_num, vg_vip_num) values ({0}, 'ALL', {1}, {2}, 5, 300)",
                Code("G"), DateTime.Today, DateTime.Today.AddDays(5));

            var c = new PageClient().Open("ProCode/Vip/ScoreToGoods.aspx", "8113");
            c.Set("txtCondition", Code("V")).Click("btnQuery");
            // The page shows the points with two decimals.
            Assert.Equal("500.00", c.Value("now_acc_num"));
            Assert.Contains(c.Rows("gvList"), r => r[1] == Code("G"));

            // Each call sends the member, the password, the gift flag, the item string, the points
            // used and a memo. The item string is one entry ended by "|": the gift code, an empty
            // field, quantity 1 and 300 points.
            Func<string, string, JToken> redeem = (score, items) => Ajax("ProCode_Vip_ScoreToGoods", "DoScoreDec", new JObject
            {
                ["prm"] = new JObject { ["VipNo"] = Code("V"), ["VipPwd"] = "123", ["IsCbGood"] = "true", ["ItemStr"] = items, ["UseScore"] = score, ["Memo"] = u }
            });
            var done = redeem("300", Code("G") + ",,1,300|");
            // Statues 1 marks a redemption that went through.
            Assert.Equal(1, (int)done["Statues"]);
            // Traced: 500 earned, 300 used, and 500 - 300 = 200 left.
            Assert.Equal(new[] { 500m, 300m, 200m }, Scalar<string>("select acc_num || '|' || dec_num || '|' || now_acc_num from t_rm_vip_info where card_id = {0}",
                Code("V")).Split('|').Select(decimal.Parse).ToArray());
            // The flow row records -300, the 200 left and a quantity of 1.
            Assert.Equal(new[] { -300m, 200m, 1m }, Scalar<string>("select acc_num || '|' || remain_acc || '|' || item_qty from t_rm_vip_acclist where card_id = {0} and item_no = {1}",
                Code("V"), Code("G")).Split('|').Select(decimal.Parse).ToArray());
            // The gift's sold count goes up by the one redeemed.
            Assert.Equal(1m, Scalar<decimal>("select sold_qty from t_rm_vip_good where item_no = {0}", Code("G")));

            // The same 300 against the 200 left is refused with Statues 5.
            var shortOf = redeem("300", Code("G") + ",,1,300|");
            Assert.Equal(5, (int)shortOf["Statues"]);
            Assert.Equal("当前积分不足冲减！", (string)shortOf["Message"]);
            // A wrong password, with no gift and 10 points.
            var wrongPwd = Ajax("ProCode_Vip_ScoreToGoods", "DoScoreDec", new JObject
            {
                ["prm"] = new JObject { ["VipNo"] = Code("V"), ["VipPwd"] = "999", ["IsCbGood"] = "false", ["UseScore"] = "10" }
            });
            Assert.Equal("输入的密码不正确，请重新输入！", (string)wrongPwd["Message"]);
            // dec_num is still 300, so neither refusal changed the points.
            Assert.Equal(300m, Scalar<decimal>("select dec_num from t_rm_vip_info where card_id = {0}", Code("V")));

            // Queried again: 200 points left, and the 300-point gift is no longer offered.
            c.Click("btnQuery");
            // The gift costs 300, more than the 200 left.
            Assert.Equal("200.00", c.Value("now_acc_num"));
            Assert.DoesNotContain(c.Rows("gvList"), r => r[1] == Code("G"));
        }

        // Cumulative-spend gift plans.
        [Fact]
        public void Cumulative_gift_plan_saves_its_range_and_gift_items_and_needs_both()
        {
            AddItem("R");
            AddItem("G");
            string end = DateTime.Today.AddDays(30).ToString("yyyy-MM-dd");
            var c = new PageClient().Open("ProCode/Vip/VipCumalativeFullGiftSet.aspx", "8114");
            Assert.Equal(HttpStatusCode.OK, c.Status);
            // The dates, the branch, the quantities and the memo are set, but neither grid has a
            // row yet.
            c.Set("txtBeginAndEnd$txtBeginTime", Today).Set("txtBeginAndEnd$txtEndTime", end).Set("txtBranchList", "0000")
             .Set("txtBuyQty", "3").Set("txtGiftQty", "1").Set("txtMemo", "M" + u).Click("btnSave");
            // Saving with an empty range grid is refused.
            Assert.Contains("累积买满范围明细中不存在有效数据！请输入！", c.Alerts);

            // The grid event argument sets cell 1 of row 0 to the range item's code, and the page
            // fills in the item's name.
            c.PostBack("ctl00$MPContent$gvList", "CellEdit$0$1$" + Code("R"));
            Assert.Contains(c.Rows("gvList"), r => r.Contains("商品" + u + "R"));
            // The same event on the gift grid adds the gift item.
            c.PostBack("ctl00$MPContent$gvListSend", "CellEdit$0$1$" + Code("G"));
            c.Click("btnSave");
            Assert.Contains("保存成功！", c.Alerts);
            // The page makes the sheet number, so the sheet is found by its memo.
            string sheet = Scalar<string>("select sheet_no from t_rm_vipcumalativefullgift_master where sheet_memo = {0}", "M" + u);
            Assert.StartsWith("LJ", sheet);
            // Range flag I, buy 3, gift 1, and not yet approved.
            Assert.Equal("I|3.0000|1.0000|0", Scalar<string>("select range_flag || '|' || buy_qty || '|' || gift_qty || '|' || approve_flag " +
                "from t_rm_vipcumalativefullgift_master where sheet_no = {0}", sheet));
            using (var rep = new EvmetorRepository())
            {
                // Ordered by var_code: the gift item is stored with value 2 and the range item
                // with 0.
                Assert.Equal(new[] { Code("G") + "2", Code("R") + "0" }, rep.Database.SqlQuery<string>(
                    "select var_code || var_value from t_rm_vipcumalativefullgift_detail where sheet_no = {0} order by var_code", sheet).ToArray());
            }

            // Approved, the plan opens read-only: no editable cells, no buttons to add or delete rows.
            Db.Exec("update t_rm_vipcumalativefullgift_master set approve_flag = '1' where sheet_no = {0}", sheet);
            // Approval is set directly in the table, and the sheet is reopened with operType=3.
            var approved = new PageClient().Open("ProCode/Vip/VipCumalativeFullGiftSet.aspx?operType=3&sheet_no=" + sheet, "8114");
            Assert.Contains(approved.Rows("gvList"), r => r.Contains(Code("R")));
            Assert.DoesNotContain("txtitem_no", approved.Html);
            Assert.DoesNotContain("ImgGridInsertSend", approved.Html);
        }

        // Marketing plans.
        [Fact]
        public void Marketing_plan_finds_new_members_and_saves_them_with_its_gift_items()
        {
            AddType("A");
            AddMember("V", "A", 0);
            AddItem("G");
            var c = new PageClient().Open("ProCode/Vip/VipMarkPlanInfo.aspx", "8115");
            Assert.Equal(HttpStatusCode.OK, c.Status);
            // A new-member plan looks for members registered in the last 30 days.
            c.Set("txtCardType$txtNO", Code("A")).Click("btnVipQuery");
            // The member written just now lies within the 30 days; cell 1 holds its card id.
            Assert.Equal(new[] { Code("V") }, c.Rows("gvVipInfo").Select(r => r[1]).ToArray());

            // The hidden fields carry the chosen card and item. Without a plan name the save is
            // refused.
            c.Set("pageSelectVip", Code("V")).Set("pageSelectItem", Code("G")).Set("txtNumGiftValidDay", "2").Click("btnSave");
            Assert.Contains("方案名称不能为空！", c.Alerts);
            c.Set("plan_name", "M" + u).Click("btnSave");
            Assert.Contains("保存成功！", c.Alerts);
            // The plan is found by its name, and the page numbers it with the "MK" prefix.
            string plan = Scalar<string>("select plan_no from t_vip_mk_plan_master where plan_name = {0}", "M" + u);
            Assert.StartsWith("MK", plan);
            // Plan type, send type and send count, joined into one string.
            Assert.Equal("1|1000|2", Scalar<string>("select plan_type || '|' || send_type || '|' || send_num from t_vip_mk_plan_master where plan_no = {0}", plan));
            Assert.Equal(Code("V"), Scalar<string>("select card_id from t_vip_mk_plan_vip where plan_no = {0}", plan));
            Assert.Equal(2, Scalar<int>("select send_num from t_vip_mk_plan_item where plan_no = {0} and item_no = {1}", plan, Code("G")));
            // find_cond stores the search as JSON. Spaces are removed before matching, so only the
            // cardType pair is compared.
            Assert.Contains("\"cardType\":\"" + Code("A") + "\"", Scalar<string>("select find_cond from t_vip_mk_plan_master where plan_no = {0}", plan).Replace(" ", ""));

            // Opened again, the plan lists its own members; approved, its boxes are read-only.
            Db.Exec("update t_vip_mk_plan_master set approve_flag = '1' where plan_no = {0}", plan);
            var again = new PageClient().Open("ProCode/Vip/VipMarkPlanInfo.aspx?operType=3&plan_no=" + plan, "8115");
            // The name box shows the stored name.
            Assert.Equal("M" + u, again.Value("plan_name"));
            // The grid lists the plan's stored members, not a fresh search.
            Assert.Equal(new[] { Code("V") }, again.Rows("gvVipInfo").Select(r => r[1]).ToArray());
            // Posted names are cut to the part after the last '$'. plan_name is not among them,
            // because an approved plan's box is not posted.
            Assert.DoesNotContain("plan_name", again.Form().Keys.Select(k => k.Substring(k.LastIndexOf('$') + 1)));
        }

        /// <summary>A one-sheet .xlsx workbook whose first column holds these texts, one a row.</summary>
        private static byte[] Workbook(params string[] cells)
        {
            // Prefix of the Open XML namespace and relationship URIs used by every part below.
            const string ns = "http://schemas.openxmlformats.org/";
            // The five parts of a minimal package: content types, package relationships, the
            // workbook, its relationships and one sheet. Cells are inline strings, so no
            // shared-string part is needed. With the texts "a" and "b", the rows are r="1" with
            // cell A1 and r="2" with cell A2.
            var parts = new[]
            {
                Tuple.Create("[Content_Types].xml", "<Types xmlns=\"" + ns + "package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>" +
                    "<Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/>" +
                    "<Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>"),
                Tuple.Create("_rels/.rels", "<Relationships xmlns=\"" + ns + "package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + ns +
                    "officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>"),
                Tuple.Create("xl/workbook.xml", "<workbook xmlns=\"" + ns + "spreadsheetml/2006/main\" xmlns:r=\"" + ns + "officeDocument/2006/relationships\">" +
                    "<sheets><sheet name=\"Sheet1\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>"),
                Tuple.Create("xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"" + ns + "package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + ns +
                    "officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>"),
                Tuple.Create("xl/worksheets/sheet1.xml", "<worksheet xmlns=\"" + ns + "spreadsheetml/2006/main\"><sheetData>" +
                    string.Concat(cells.Select((c, i) => "<row r=\"" + (i + 1) + "\"><c r=\"A" + (i + 1) + "\" t=\"inlineStr\"><is><t>" + c + "</t></is></c></row>")) +
                    "</sheetData></worksheet>")
            };
            using (var stream = new MemoryStream())
            {
                // The archive is disposed before ToArray so the zip directory is written into the
                // stream.
                using (var zip = new ZipArchive(stream, ZipArchiveMode.Create))
                {
                    foreach (var part in parts)
                    {
                        // UTF-8 with no byte order mark, since each part is written as plain XML
                        // text.
                        using (var writer = new StreamWriter(zip.CreateEntry(part.Item1).Open(), new UTF8Encoding(false)))
                        {
                            writer.Write(part.Item2);
                        }
                    }
                }
                // Returns the complete package bytes for an upload body.
                return stream.ToArray();
            }
        }

        [Fact]
        public void Marketing_plan_member_list_takes_the_cards_of_an_imported_workbook()
        {
            AddType("A");
            // Two members exist, but the workbook lists only W.
            AddMember("V", "A", 0);
            AddMember("W", "A", 0);
            var c = new PageClient().Open("ProCode/Vip/VipMarkPlanInfo.aspx", "8115");
            // A file upload needs a multipart body, so the form is rebuilt by hand from every
            // field of the page as loaded.
            var content = new MultipartFormDataContent();
            foreach (var field in c.Form())
                content.Add(new StringContent(field.Value), field.Key);
            // The file name field and the import button's text are posted as the browser would.
            content.Add(new StringContent("cards.xlsx"), "ctl00$MPContent$hideFileName");
            content.Add(new StringContent("导入会员"), "ctl00$MPContent$btnImport");
            // The workbook holds W's card and a card number that does not exist.
            content.Add(new ByteArrayContent(Workbook(Code("W"), "NOSUCH" + u)), "ctl00$MPContent$fileUploadItemNo", "cards.xlsx");
            // Posted to the page's own URL, with the operator cookie and the page as Referer.
            var request = new HttpRequestMessage(HttpMethod.Post, c.Url) { Content = content };
            request.Headers.Add("Cookie", Site.OperatorCookie());
            request.Headers.Referrer = new Uri(c.Url);
            using (var client = new HttpClient(new HttpClientHandler { UseCookies = false }))
            {
                string html = client.SendAsync(request).Result.Content.ReadAsStringAsync().Result;
                // The import's completion message says that invalid cards are dropped.
                Assert.Contains("导入完成,无效的会员号会自动舍弃", html);
                // Cuts out the member grid's table. Singleline lets .*? cross lines, and the lazy
                // match stops at the first </table>.
                string grid = System.Text.RegularExpressions.Regex.Match(html, @"<table\b[^>]*id=""[^""]*gvVipInfo""[^>]*>.*?</table>",
                    System.Text.RegularExpressions.RegexOptions.Singleline).Value;
                // Only W is listed: V was never in the workbook, and the unknown card is dropped.
                Assert.Contains(">" + Code("W") + "<", grid);
                Assert.DoesNotContain(">" + Code("V") + "<", grid);
            }
        }

        // Member visits.
        [Fact]
        public void Visit_is_planned_for_chosen_members_recorded_and_not_planned_twice()
        {
            AddType("A");
            // A male member of tier A.
            AddMember("V", "A", 0, "男");
            // The visit subject as a base code of its own type.
            Db.Exec("insert into t_bd_base_code (type_no, code_id, code_name) values ('VipBackVisitSubject', {0}, '回访')", Code("S"));
            // Two detail rows for the subject, shown later on the detail page.
            Db.Exec("insert into t_rm_vip_visit_cls (sub_no, row_id, detail_content) values ({0}, 1, '服务态度'), ({0}, 2, '商品质量')", Code("S"));

            // The member dialog: find the member, tick it, confirm; the visit page takes the chosen members.
            var c = new PageClient().Open("ProCode/Visit/AddVisit.aspx?Refreshid=hidBtn", "8201");
            // Searches the member dialog by card id.
            c.Set("txtVipNo", Code("V")).Click("btnSelectVip");
            var rows = c.Rows("gvVipInfo");
            Assert.Equal(Code("V"), rows.Single()[1]);
            // The row checkbox's name is taken from the HTML, since the grid generates it.
            string box = System.Text.RegularExpressions.Regex.Match(c.Html, @"name=""([^""]*gvVipInfo[^""]*chkColor)""").Groups[1].Value;
            // Ticking the box and confirming records the choice for the visit page.
            c.Set(box, "on").Click("btnSelectOK");

            // The same client opens the visit page, so the choice made in the dialog carries over.
            // Clicking hidBtn, the button named as Refreshid above, loads the chosen members.
            c.Open("ProCode/Visit/AddVip.aspx", "8202").Click("hidBtn");
            // The chosen member is listed with its card id in cell 0.
            Assert.Equal(Code("V"), c.Rows("gvVipInfo3").Single()[0]);
            c.Set("ucVisitSubject$txtNO", Code("S")).Set("txtVisitDate", Today).Click("btnSave");
            Assert.Contains("会员回访记录新增成功！", c.Alerts);
            // The new visit is stored with status '0'.
            decimal visit = Scalar<decimal>("select visit_id from t_rm_vip_visit where card_id = {0} and visit_subject = {1} and visit_status = '0'", Code("V"), Code("S"));
            // The same member on the same date is refused. The alert lists the cards, each
            // followed by a comma.
            c.Set("ucVisitSubject$txtNO", Code("S")).Set("txtVisitDate", Today).Click("btnSave");
            Assert.Contains("会员[" + Code("V") + ",]在" + Today + "已有回访记录，请重新选择会员", c.Alerts);

            // The detail page is opened for the visit and its subject.
            var d = new PageClient().Open("ProCode/Visit/VisitDetail.aspx?visitId=" + visit + "&sub_no=" + Code("S"), "8203");
            Assert.Contains("服务态度", d.Text);
            // The member is shown as name, then card id in brackets.
            Assert.Contains("会员" + u + "V (" + Code("V") + ")", d.Text);
            // 251 characters of this text already exceed the page's limit, so the save is refused.
            d.Set("txtConent", new string('长', 251)).Click("btnSave");
            Assert.Contains("您输入的内容过长！最多只能输入500个字符！", d.Alerts);
            d.Set("rdoStatus", "1").Set("rdoAdvice1", "2").Set("rdoAdvice2", "1").Set("txtConent", "满意").Click("btnSave");
            Assert.Contains("保存成功！", d.Alerts);
            // The status, both ratings and the content are stored as posted.
            Assert.Equal("1|2|1|满意", Scalar<string>("select visit_status || '|' || satisfaction_degree_1 || '|' || satisfaction_degree_2 || '|' || visit_content " +
                "from t_rm_vip_visit where visit_id = {0}", visit));
        }
    }
}
