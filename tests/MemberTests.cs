/*
 * Tests member cards and stored value over HTTP, plus recharge bonus rules through the page's
 * AjaxPro methods. Every instance has its own suffix u: cards are "M" + u + n, the card type is
 * "T" + u, directly written bonus rules carry u in memo, and Dispose deletes by these keys.
 * AddCard writes the type once and a card whose balance is stored encrypted with SIConverter,
 * Balance decrypts it and Status reads the raw status code; CardOperate and Recharge open pages
 * with a card already found. Assertions check page alerts and fields, then the tables the pages
 * wrote.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVMETOR.ESHOP5.Tests
{
    /// <summary>
    /// Members and stored value: the member list (ProCode/Vip/VipInfo.aspx, menu 8101), the card operations
    /// (CardOperate.aspx, 8107), the card change (CardChange.aspx, 8106), the stored-value top-up and reversal
    /// (ProCode/VIP/ValueCardRecharge.aspx 8108, ValueCardRefund.aspx 8109), the recharge bonus rules
    /// (VipRechargePresent.aspx, 8110) and the SMS page (ProCode/Sms/SendOne.aspx, 8601, against the provider stand-in),
    /// over member types, cards and rules the test writes.
    /// </summary>
    [Collection("Database")]
    public class MemberTests : IDisposable
    {
        private readonly string u = Db.Unique(6);
        /// <summary>
        /// Card(1) is "M" + u + "1"; every card shares the "M" + u prefix that Dispose deletes by.
        /// </summary>
        private string Card(int n) { return "M" + u + n; }
        private string Type { get { return "T" + u; } }

        public void Dispose()
        {
            // Flow and special-saving rows go before the cards they belong to.
            foreach (string table in new[] { "t_rm_vip_savelist", "t_rm_vip_acclist", "t_rm_vip_specsav", "t_rm_vip_info" })
                Db.Exec("delete from " + table + " where card_id like {0}", "M" + u + "%");
            Db.Exec("delete from t_rm_vip_type where type_id = {0}", Type);
            // Rules written directly carry memo u; the rule made through the Ajax page has no
            // memo, so it is matched by its range 3600 to 3699.
            Db.Exec("delete from t_rm_vip_saveset where memo = {0} or (start_amt = 3600 and end_amt = 3699)", u);
            // Message memos are "主题" or "主题2" followed by u, so a contains match finds both.
            Db.Exec("delete from t_ms_mess_flow where memo like {0}", "%" + u + "%");
        }

        /// <summary>A stored-value card type (saving_flag 1), and a card of it with a balance and points.</summary>
        private void AddCard(int n, string status, decimal balance, decimal points = 0, string type = null)
        {
            // The not-exists guard lets AddCard run several times per test while writing the type
            // once; the type is stored value (saving_flag 1) with acc_flag 0.
            Db.Exec("insert into t_rm_vip_type (type_id, type_name, saving_flag, acc_flag) select {0}, {1}, '1', '0' " +
                    "where not exists (select 1 from t_rm_vip_type where type_id = {0})", Type, "储值卡" + u);
            // residual_amt holds SIConverter.Encrypt of the balance text, acc_num and now_acc_num
            // both receive the points, card_no is "N" plus the card id, and type overrides the
            // card type when given.
            Db.Exec("insert into t_rm_vip_info (card_id, card_no, card_type, vip_name, mobile, card_status, branch_no, oper_date, residual_amt, " +
                    "acc_num, now_acc_num) values ({0}, {1}, {2}, {3}, '13800001111', {4}, '0000', {5}, {6}, {7}, {7})",
                    Card(n), "N" + Card(n), type ?? Type, "会员" + u + n, status, DateTime.Today, SIConverter.Encrypt(balance.ToString()), points);
        }

        private static T Single<T>(string sql, params object[] args)
        {
            using (var rep = new EvmetorRepository())
            {
                // Single throws unless exactly one row matches, so each read also asserts that the
                // row is unique.
                return rep.Database.SqlQuery<T>(sql, args).Single();
            }
        }

        private decimal Balance(int n)
        {
            // Decrypts residual_amt and parses it: 88.5m is stored as the encrypted text "88.5"
            // and read back as 88.5.
            return decimal.Parse(SIConverter.Decrypt(Single<string>("select residual_amt from t_rm_vip_info where card_id = {0}", Card(n))));
        }

        private string Status(int n)
        {
            return Single<string>("select card_status from t_rm_vip_info where card_id = {0}", Card(n));
        }

        /// <summary>Calls an [AjaxMethod] of the recharge bonus page as its script does (AjaxPro, operator cookie).</summary>
        private static string RechargePresent(string method, JObject args, string branchNo = "0000")
        {
            // The address is the AjaxPro handler named after the page class and assembly; the
            // method goes in the X-AjaxPro-Method header and the arguments as a JSON body.
            var request = new HttpRequestMessage(HttpMethod.Post, Site.Url + "/ajaxpro/ProCode_Vip_VipRechargePresent,EVMETOR.ESHOP5.Web.ashx");
            // UseCookies is false below so the handler sends this hand-made Cookie header as
            // written instead of cookies from its own container.
            request.Headers.Add("Cookie", Site.OperatorCookie("1001", branchNo));
            request.Headers.Add("X-AjaxPro-Method", method);
            request.Content = new StringContent(args.ToString(), Encoding.UTF8, "text/plain");
            using (var client = new HttpClient(new HttpClientHandler { UseCookies = false }))
            {
                var answer = JObject.Parse(client.SendAsync(request).Result.Content.ReadAsStringAsync().Result);
                // An answer with a non-null error fails the test and shows the whole answer.
                Assert.True(answer["error"] == null || answer["error"].Type == JTokenType.Null, answer.ToString());
                // The methods answer "0" on success and a message otherwise.
                return (string)answer["value"];
            }
        }

        /// <summary>
        /// Every rule starts yesterday and applies to all branches ("ALL") with a send count of 1,
        /// gift and voucher fields empty and cert_type "0".
        /// </summary>
        private JObject Rule(string start, string end, string send, string endDate)
        {
            return new JObject
            {
                ["start_amt"] = start, ["end_amt"] = end, ["begin_date"] = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"), ["end_date"] = endDate,
                ["send_amt"] = send, ["branch_no"] = "ALL", ["send_acc"] = "", ["send_cnt"] = "1", ["GiftCert"] = "", ["send_gift_qty"] = "",
                ["send_gift_cnt"] = "", ["cert_type"] = "0", ["certbags_id"] = "", ["certbags_sale_num"] = ""
            };
        }

        private static PageClient CardOperate(string cardId)
        {
            var c = new PageClient().Open("ProCode/Vip/CardOperate.aspx", "8107");
            Assert.Equal(HttpStatusCode.OK, c.Status);
            // The card is typed into the lookup box and queried, so the page shows its status and
            // balance.
            return c.Set("txtVipInfoNO$txtNO", cardId).Click("btnQuery");
        }

        /// <summary>The top-up page with the card found and the amount typed (the amount box posts back and fills the bonus).</summary>
        private static PageClient Recharge(string cardId, string amount)
        {
            var c = new PageClient().Open("ProCode/VIP/ValueCardRecharge.aspx", "8108");
            Assert.Equal(HttpStatusCode.OK, c.Status);
            // The card is found first; the amount box then posts back on its own, which fills the
            // bonus and the pay amount.
            c.Set("cardid", cardId).Click("btnQ");
            return c.Set("recharge_amt", amount).PostBack("recharge_amt");
        }

        [Fact]
        public void Member_list_finds_a_member_by_keyword_with_its_balance_and_deletes_one_without_business()
        {
            AddCard(1, "0", 88.5m);
            AddCard(2, "0", 0);
            var c = new PageClient().Open("ProCode/Vip/VipInfo.aspx", "8101");
            Assert.Equal(HttpStatusCode.OK, c.Status);
            c.Set("txtCardID", "会员" + u).Click("btnQuery");
            var rows = c.Rows("gvVipInfoList");
            // The keyword matches both names, listed card 1 then card 2; column 3 is the name, 4
            // the type name, 8 the status text and 9 the decrypted balance.
            Assert.Equal(new[] { Card(1), Card(2) }, rows.Select(r => r[1]).ToArray());
            Assert.Equal("会员" + u + "1", rows[0][3]);
            Assert.Equal("储值卡" + u, rows[0][4]);
            Assert.Equal("正常", rows[0][8]);
            Assert.Equal(88.5m, decimal.Parse(rows[0][9]));

            // Card 2 has no business and is deleted; the Exec that follows deletes 0 rows, showing
            // it is already gone.
            c.Set("hidCardID", Card(2)).PostBack("ctl00$MPContent$btnDelete");
            Assert.Contains("删除成功!", c.Alerts);
            Assert.Equal(0, Db.Exec("delete from t_rm_vip_info where card_id = {0}", Card(2)));
        }

        [Fact]
        public void Member_list_sorted_by_balance_orders_the_amounts()
        {
            // As text the amounts would sort "3031", "31", "3282", "3569"; the expected order 31,
            // 3031, 3282, 3569 shows the sort compares decrypted numbers.
            decimal[] balances = { 3569, 3031, 31, 3282 };
            for (int i = 0; i < balances.Length; i++) AddCard(i + 1, "0", balances[i]);
            var c = new PageClient().Open("ProCode/Vip/VipInfo.aspx", "8101").Set("txtCardID", "会员" + u).Click("btnQuery");
            c.PostBack("gvVipInfoList", "Sort$residual_amt");
            Assert.Equal(new[] { 31m, 3031m, 3282m, 3569m }, c.Rows("gvVipInfoList").Select(r => decimal.Parse(r[9])).ToArray());
        }

        [Fact]
        public void Member_list_refuses_to_delete_a_card_with_business()
        {
            AddCard(1, "0", 0);
            // One GS row in t_rm_vip_acclist is enough business to block the delete; the card
            // keeps status "0".
            Db.Exec("insert into t_rm_vip_acclist (flow_no, card_id, oper_type, oper_date) values ('PT-TEST', {0}, 'GS', getdate())", Card(1));
            var c = new PageClient().Open("ProCode/Vip/VipInfo.aspx", "8101");
            c.Set("txtCardID", Card(1)).Set("hidCardID", Card(1)).PostBack("ctl00$MPContent$btnDelete");
            Assert.Contains("会员卡[" + Card(1) + "]已有业务发生，不能删除!", c.Alerts);
            Assert.Equal("0", Status(1));
        }

        [Fact]
        public void Card_reported_lost_then_restored_changes_its_status_and_writes_each_operation()
        {
            AddCard(1, "0", 30);
            var c = CardOperate(Card(1));
            Assert.Equal("正常", c.Value("card_status"));
            Assert.Equal(30m, decimal.Parse(c.Value("residual_amt")));

            // GS sets status "2"; the card is found again before the second GS, which is refused
            // because the card is already lost.
            c.Click("btnGS");
            Assert.Contains("挂失操作成功！", c.Alerts);
            Assert.Equal("挂失", c.Value("card_status"));
            Assert.Equal("2", Status(1));

            c = CardOperate(Card(1)).Click("btnGS");
            Assert.Contains("此卡已挂失，不需要挂失", c.Alerts);

            // HF returns status "0", and the account list holds GS then HF in flow_id order.
            c.Click("btnHF");
            Assert.Contains("恢复操作成功！", c.Alerts);
            Assert.Equal("0", Status(1));
            using (var rep = new EvmetorRepository())
            {
                Assert.Equal(new[] { "GS", "HF" }, rep.Database.SqlQuery<string>("select oper_type from t_rm_vip_acclist where card_id = {0} order by flow_id",
                                                                                 Card(1)).ToArray());
            }
            // The balance stays through loss and restore.
            Assert.Equal(30m, Balance(1));
        }

        [Fact]
        public void Card_with_a_balance_is_not_returned_or_voided_and_an_empty_one_is_voided()
        {
            AddCard(1, "0", 10);
            // A balance of 10 blocks both TK and ZF and the status stays "0"; the empty card 2 is
            // voided to status "3" with one ZF row.
            var c = CardOperate(Card(1)).Click("btnTK");
            Assert.Contains("此卡有余额,请先退余额！", c.Alerts);
            c = CardOperate(Card(1)).Click("btnZF");
            Assert.Contains("此卡有余额,请先退余额！", c.Alerts);
            Assert.Equal("0", Status(1));

            AddCard(2, "0", 0);
            c = CardOperate(Card(2)).Click("btnZF");
            Assert.Contains("作废操作成功！", c.Alerts);
            Assert.Equal("3", Status(2));
            Assert.Equal("ZF", Single<string>("select oper_type from t_rm_vip_acclist where card_id = {0}", Card(2)));
        }

        [Fact]
        public void Card_change_moves_the_balance_and_points_to_the_new_card_and_voids_the_old()
        {
            // Old card: balance 50 and 12 points; new card: balance 5 and no points.
            AddCard(1, "0", 50, 12);
            AddCard(2, "0", 5);
            var c = new PageClient().Open("ProCode/Vip/CardChange.aspx", "8106");
            Assert.Equal(HttpStatusCode.OK, c.Status);
            c.Set("txtVipInfoNO$txtNO", Card(1)).Click("btnQuery");
            Assert.Equal(50m, decimal.Parse(c.Value("residual_amt")));

            c.Set("txtCondition2", Card(2)).Click("btnGetNewCard");
            Assert.Contains("操作成功,新卡ID为[" + Card(2) + "]!", c.Alerts);
            // New card: 5 + 50 = 55 and 0 + 12 = 12 points; old card: balance 0, points 0, status
            // "3", with HK rows of -50 and +50 recording the move.
            Assert.Equal(55m, Balance(2));
            Assert.Equal(12m, Single<decimal>("select acc_num from t_rm_vip_info where card_id = {0}", Card(2)));
            Assert.Equal(0m, Balance(1));
            Assert.Equal("3", Status(1));
            Assert.Equal(0m, Single<decimal>("select acc_num from t_rm_vip_info where card_id = {0}", Card(1)));
            Assert.Equal(-50m, Single<decimal>("select save_amt from t_rm_vip_savelist where card_id = {0} and oper_type = 'HK'", Card(1)));
            Assert.Equal(50m, Single<decimal>("select save_amt from t_rm_vip_savelist where card_id = {0} and oper_type = 'HK'", Card(2)));
        }

        [Fact]
        public void Card_change_refuses_a_new_card_of_another_type()
        {
            AddCard(1, "0", 50);
            // A second stored-value type; the new card of that type is refused and the old card
            // keeps its balance and status. The type is deleted in finally, the card by Dispose.
            Db.Exec("insert into t_rm_vip_type (type_id, type_name, saving_flag) values ({0}, '其他', '1')", "X" + u);
            try
            {
                AddCard(2, "0", 0, 0, "X" + u);
                var c = new PageClient().Open("ProCode/Vip/CardChange.aspx", "8106");
                c.Set("txtVipInfoNO$txtNO", Card(1)).Set("txtCondition2", Card(2)).Click("btnGetNewCard");
                Assert.Contains("新旧卡的卡类型不一致，不能换卡!", c.Alerts);
                Assert.Equal(50m, Balance(1));
                Assert.Equal("0", Status(1));
            }
            finally
            {
                Db.Exec("delete from t_rm_vip_type where type_id = {0}", "X" + u);
            }
        }

        [Fact]
        public void Top_up_under_a_bonus_rule_adds_the_amount_and_the_bonus_writes_its_flow_and_prints_its_receipt()
        {
            AddCard(1, "0", 10);
            // Rule for amounts 100 to 199.99 with a bonus of 20, valid from yesterday to tomorrow.
            Db.Exec("insert into t_rm_vip_saveset (branch_no, start_amt, end_amt, begin_date, end_date, send_amt, send_cnt, memo) " +
                    "values ('ALL', 100, 199.99, {0}, {1}, 20, 1, {2})", DateTime.Today.AddDays(-1), DateTime.Today.AddDays(1), u);

            // 100 is in range, so the page fills a bonus of 20.00 and a pay amount of 100.
            var c = Recharge(Card(1), "100");
            Assert.Equal("20.00", c.Value("txtSendAmt"));
            Assert.Equal("100", c.Value("pay_amt"));
            c.Click("btnAdd");
            Assert.Contains("充值成功！", c.Alerts);
            // 10 + 100 + 20 = 130.
            Assert.Equal(130m, Balance(1));
            Assert.Equal(130m, decimal.Parse(c.Value("residual_amt")));

            using (var rep = new EvmetorRepository())
            {
                var flow = rep.Database.SqlQuery<SaveFlow>("select flow_no, oper_type, save_amt, send_amt, pay_amt, pay_way from t_rm_vip_savelist " +
                                                          "where card_id = {0}", Card(1)).Single();
                // One CZ row records the amount, the bonus, the pay amount and pay way RMB; the
                // flow number starts with "PT0000".
                Assert.Equal("CZ", flow.oper_type);
                Assert.Equal(100m, flow.save_amt);
                Assert.Equal(20m, flow.send_amt);
                Assert.Equal(100m, flow.pay_amt);
                Assert.Equal("RMB", flow.pay_way);
                Assert.StartsWith("PT0000", flow.flow_no);
            }
            // The receipt the page offers to print after the top-up.
            c.Click("btnPosCardPrint");
            // The receipt page shows the card id and the balance after the bonus.
            Assert.Contains("会员编号: " + Card(1), c.Html);
            Assert.Contains("卡内余额: 130", c.Html);
            // Below the rule's range there is no bonus.
            Assert.Equal("0.00", Recharge(Card(1), "99").Value("txtSendAmt"));
        }

        [Fact]
        public void Special_top_up_shows_and_prints_the_stored_balance_its_bonus_made()
        {
            AddCard(1, "0", 0);
            // Rule for 3100 to 3199.99 with a bonus of 31; 3120 falls in it.
            Db.Exec("insert into t_rm_vip_saveset (branch_no, start_amt, end_amt, begin_date, end_date, send_amt, send_cnt, memo) " +
                    "values ('ALL', 3100, 3199.99, {0}, {1}, 31, 1, {2})", DateTime.Today.AddDays(-1), DateTime.Today.AddDays(1), u);
            // Ticking the special box posts back; sale scope, class and period are then set before
            // saving.
            var c = Recharge(Card(1), "3120").Set("chkIsSpecial", "on").PostBack("chkIsSpecial");
            c.Set("ddlSaleItems", "C").Set("txtClass$txtNO", "01").Set("txtSpecialStartDate", DateTime.Today.ToString("yyyy-MM-dd"))
             .Set("txtSpecialEndDate", DateTime.Today.AddDays(30).ToString("yyyy-MM-dd")).Click("btnAdd");
            Assert.Contains("充值成功！", c.Alerts);
            // Only the bonus 31 reaches residual_amt; the 3120 paid does not.
            Assert.Equal(31m, Balance(1));
            Assert.Equal(31m, decimal.Parse(c.Value("residual_amt")));
            Assert.Contains("卡内余额: 31", c.Click("btnPosCardPrint").Html);
        }

        [Fact]
        public void Top_up_paid_by_Alipay_opens_its_payment_dialog_and_credits_nothing_until_paid()
        {
            AddCard(1, "0", 10);
            // With pay type ZFB the page emits the payment dialog address instead of crediting:
            // the balance stays 10 and no saving row is written.
            var c = Recharge(Card(1), "50").Set("ddlPayType", "ZFB").Click("btnAdd");
            Assert.Contains("CommonPage/ZfbPay.aspx?menuId=8108", c.Html);
            Assert.Equal(10m, Balance(1));
            Assert.Equal(0, Single<int>("select count(1) from t_rm_vip_savelist where card_id = {0}", Card(1)));
        }

        [Fact]
        public void Top_up_on_a_lost_card_is_refused()
        {
            // Status "2" is the lost status GS sets; the top-up is refused without a saving row.
            AddCard(1, "2", 10);
            var c = Recharge(Card(1), "50").Click("btnAdd");
            Assert.Contains("会员卡状态不正常，不允许充值！", c.Alerts);
            Assert.Equal(10m, Balance(1));
            Assert.Equal(0, Single<int>("select count(1) from t_rm_vip_savelist where card_id = {0}", Card(1)));
        }

        [Fact]
        public void Reversal_of_a_top_up_takes_the_amount_back_and_is_refused_beyond_the_balance()
        {
            AddCard(1, "0", 0);
            // A top-up of 80 on an empty card, as the reversal below starts from it.
            Recharge(Card(1), "80").Click("btnAdd");
            Assert.Equal(80m, Balance(1));

            var c = new PageClient().Open("ProCode/VIP/ValueCardRefund.aspx", "8109");
            Assert.Equal(HttpStatusCode.OK, c.Status);
            c.Set("cardid", Card(1)).Click("btnQ");
            var rows = c.Rows("gvList");
            Assert.Single(rows);
            // The reversal page lists the top-up; column 2 is its flow number and column 11 what
            // can still be reversed.
            Assert.Equal(80m, decimal.Parse(rows[0][11]));

            // 90 is more than the balance of 80, so it is refused and the balance is unchanged.
            c.Set("recharge_amt", "90").Set("pay_amt", "90").Click("btnAdd");
            Assert.Contains("反充金额不能大于卡内余额！", c.Alerts);
            Assert.Equal(80m, Balance(1));

            string flowNo = rows[0][2];
            // The listed top-up is ticked and 30 reversed, leaving 80 - 30 = 50, written as an FC
            // row of -30 that refers to the top-up's flow number.
            c.Set("chkSel", "on").Set("recharge_amt", "30").Set("pay_amt", "30").Click("btnAdd");
            Assert.Contains("反充值成功！", c.Alerts);
            Assert.Equal(50m, Balance(1));
            Assert.Equal(-30m, Single<decimal>("select save_amt from t_rm_vip_savelist where card_id = {0} and oper_type = 'FC' and ref_flow_no = {1}",
                                               Card(1), flowNo));
            // What is left of the top-up to reverse.
            Assert.Equal(50m, decimal.Parse(c.Rows("gvList").Single()[11]));
        }

        [Fact]
        public void Recharge_bonus_rule_is_saved_and_listed_and_a_duplicate_or_past_rule_is_refused()
        {
            string end = DateTime.Today.AddMonths(1).ToString("yyyy-MM-dd");
            // Range 3600 to 3699 with a bonus of 33, ending a month from today.
            var rule = Rule("3600", "3699", "33", end);
            Assert.Equal("0", RechargePresent("AddRecharegBranch", rule));
            // The rule's flow_id is found by its range, which no other test here uses.
            int flowId = Single<int>("select flow_id from t_rm_vip_saveset where start_amt = 3600 and end_amt = 3699");

            var c = new PageClient().Open("ProCode/Vip/VipRechargePresent.aspx", "8110");
            Assert.Equal(HttpStatusCode.OK, c.Status);
            var row = c.Rows("gvVipRecharge").Single(r => r[0] == flowId.ToString());
            // Branch "ALL" is shown as its all-branches text, and column 5 holds the bonus.
            Assert.Equal("全部机构", row[2]);
            Assert.Equal(33m, decimal.Parse(row[5]));

            // The same rule again is refused, the expected text including its leading space, and a
            // rule that ended yesterday is refused too.
            Assert.Equal(" 该充值优惠已存在，请无需再添加！", RechargePresent("AddRecharegBranch", rule));
            Assert.Equal("结束日期不能小于当前日期", RechargePresent("AddRecharegBranch",
                Rule("1", "2", "1", DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"))));

            // Updating needs the rule's flow_id; the bonus changes from 33 to 44.
            rule["flow_id"] = flowId.ToString();
            rule["send_amt"] = "44";
            Assert.Equal("0", RechargePresent("UpRecharegBranch", rule));
            Assert.Equal(44m, Single<decimal>("select send_amt from t_rm_vip_saveset where flow_id = {0}", flowId));
            // A rule for every branch is deleted at the head office only.
            Assert.Equal("分店无权限删除该充值优惠!", RechargePresent("DelRechareg", new JObject { ["flow_id"] = flowId.ToString() }, "0001"));
            // Called with branch "0001" just before, the delete is refused; with the default
            // "0000" it succeeds and removes the row.
            Assert.Equal("0", RechargePresent("DelRechareg", new JObject { ["flow_id"] = flowId.ToString() }));
            Assert.Equal(0, Single<int>("select count(1) from t_rm_vip_saveset where flow_id = {0}", flowId));
        }

        [Fact]
        public void Sms_reaches_the_provider_with_the_number_and_text_and_is_logged_as_sent()
        {
            var c = new PageClient().Open("ProCode/Sms/SendOne.aspx", "8601");
            Assert.Equal(HttpStatusCode.OK, c.Status);
            // The signature box comes filled, and the logged message has it appended in brackets
            // to the text.
            Assert.Equal("会员中心", c.Value("txtEnd"));
            c.Set("txtMemo", "主题" + u).Set("txtMobile", "13912345678").Set("txtContent", "会员日快乐").PostBack("ctl00$MPContent$btnSend");
            Assert.Contains("发送成功！", c.Alerts);
            using (var rep = new EvmetorRepository())
            {
                var sent = rep.Database.SqlQuery<MessFlow>("select region, mobile, mess from t_ms_mess_flow where memo = {0}", "主题" + u).Single();
                // region "1" marks the message as sent.
                Assert.Equal(new[] { "1", "13912345678", "会员日快乐[会员中心]" }, new[] { sent.region, sent.mobile, sent.mess });
            }
        }

        [Fact]
        public void Sms_to_a_number_the_provider_refuses_is_logged_for_the_queue_and_an_empty_number_is_not_sent()
        {
            var c = new PageClient().Open("ProCode/Sms/SendOne.aspx", "8601");
            // The page's check takes the first eleven digits; the provider refuses the whole number.
            c.Set("txtMemo", "主题" + u).Set("txtMobile", "13912345678x").Set("txtContent", "会员日快乐").PostBack("ctl00$MPContent$btnSend");
            // The provider's error code -3 is shown, and the message is still logged, with region
            // "0".
            Assert.Contains(c.Alerts, a => a.StartsWith("短信发送失败：服务商返回错误代码 -3"));
            Assert.Equal("0", Single<string>("select region from t_ms_mess_flow where memo = {0}", "主题" + u));

            c = new PageClient().Open("ProCode/Sms/SendOne.aspx", "8601");
            // An empty number is refused before anything is logged.
            c.Set("txtMemo", "主题2" + u).Set("txtMobile", "").Set("txtContent", "会员日快乐").PostBack("ctl00$MPContent$btnSend");
            Assert.Contains("请输入正确的手机号码！", c.Alerts);
            Assert.Equal(0, Single<int>("select count(1) from t_ms_mess_flow where memo = {0}", "主题2" + u));
        }

        [Fact]
        public void Sms_through_a_plain_text_provider_is_sent_again_and_again()
        {
            // Each answer is read and let go, so the provider's connections do not run out.
            Db.Exec("update t_sys_system set sys_var_value = '吉信通' where sys_var_id = 'mess_supplier'");
            // The provider setting changed just above is set back in finally, whatever the sends
            // do.
            try
            {
                for (int i = 0; i < 3; i++)
                {
                    var c = new PageClient().Open("ProCode/Sms/SendOne.aspx", "8601");
                    // Numbers 13912345670 to 13912345672, one per send.
                    c.Set("txtMemo", "主题" + u).Set("txtMobile", "1391234567" + i).Set("txtContent", "第" + i + "条").PostBack("ctl00$MPContent$btnSend");
                    Assert.Contains("发送成功！", c.Alerts);
                }
                // All three sends were logged as sent.
                Assert.Equal(3, Single<int>("select count(1) from t_ms_mess_flow where memo = {0} and region = '1'", "主题" + u));
            }
            finally
            {
                Db.Exec("update t_sys_system set sys_var_value = '久宁短信' where sys_var_id = 'mess_supplier'");
            }
        }

        /// <summary>
        /// Result shapes for SqlQuery, which maps columns to properties by name, so the property
        /// names follow the selected columns.
        /// </summary>
        private class MessFlow
        {
            public string region { get; set; }
            public string mobile { get; set; }
            public string mess { get; set; }
        }

        private class SaveFlow
        {
            public string flow_no { get; set; }
            public string oper_type { get; set; }
            public decimal save_amt { get; set; }
            public decimal send_amt { get; set; }
            public decimal pay_amt { get; set; }
            public string pay_way { get; set; }
        }
    }
}
