/*
 * Drives the WeChat web pages through PageClient the way a user does: it opens a page under a menu
 * id, sets fields, posts back or clicks, and reads grids, alerts and values. Scalar then checks
 * the database directly. Each test writes its own branches, orders, item, member type and
 * registrations, with keys built from one per-instance suffix. Dispose, which xUnit calls after
 * each test, deletes those rows by the suffix, along with the system values the tests set. Two
 * tests also check the running site's order API and files fetched over HTTP.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using Xunit;

namespace EVMETOR.ESHOP5.Tests
{
    /// <summary>
    /// The WeChat pages (ProCode/Weixin): the orders (WOrderBillQuery.aspx, menu 4501, with the order detail
    /// WOrderBillDetail.aspx), the members registered through WeChat (WVipInfo.aspx, 4503), the mall pictures of an item
    /// (WItemPicInfo.aspx), the mall settings (WShopSetting.aspx, 4504) and the Youzan shop (YZSystemSettingNew.aspx, 4505),
    /// over orders, registrations and branches the test writes.
    /// </summary>
    [Collection("Database")]
    public class WeiXinPageTests : IDisposable
    {
        /// <summary>
        /// One suffix per test instance; every key below is a letter, this suffix and sometimes a
        /// number, which is what Dispose's like patterns match.
        /// </summary>
        private readonly string u = Db.Unique(6);
        private string Branch(int n) { return "B" + u + n; }
        private string Order(int n) { return "W" + u + n; }
        private string Card(int n) { return "V" + u + n; }
        private string VipType { get { return "T" + u; } }
        private string Item { get { return "I" + u; } }

        /// <summary>A 1x1 PNG picture.</summary>
        private static readonly byte[] Png = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg==");

        public void Dispose()
        {
            // Order lines go before their orders, and card rows are removed from both the member
            // file and the WeChat registrations.
            Db.Exec("delete from t_order_bill_weixin_detail where sheet_no like {0}", "W" + u + "%");
            Db.Exec("delete from t_order_bill_weixin where sheet_no like {0}", "W" + u + "%");
            Db.Exec("delete from t_rm_vip_info where card_id like {0}", "V" + u + "%");
            Db.Exec("delete from t_rm_vip_info_weixin where card_id like {0}", "V" + u + "%");
            Db.Exec("delete from t_rm_vip_type where type_id = {0}", VipType);
            Db.Exec("delete from t_bd_item_info_weixin where item_no = {0}", Item);
            Db.Exec("delete from t_bd_item_info where item_no = {0}", Item);
            Db.Exec("delete from t_bd_branch_info where branch_no like {0}", "B" + u + "%");
            // Any operator log row whose oper_value holds the suffix anywhere is removed too.
            Db.Exec("delete from t_sys_operator_log where oper_value like {0}", "%" + u + "%");
            // These system values are deleted whoever set them, so a setting one test saves does
            // not carry into the next.
            Db.Exec("delete from t_sys_system where sys_var_id in ('pos_startweixin', 'worder_crossbranch_query', 'yz_appid', 'yz_appsecert', 'yz_branchno', 'yz_token')");
        }

        /// <summary>
        /// Opens and disposes a repository for each call; FirstOrDefault returns default(T) when
        /// the query yields no row.
        /// </summary>
        private static T Scalar<T>(string sql, params object[] args)
        {
            using (var rep = new EvmetorRepository())
            {
                return rep.Database.SqlQuery<T>(sql, args).FirstOrDefault();
            }
        }

        private void AddBranches()
        {
            // Two open branches under header 0000; the double quotes keep the mixed-case column
            // name IsClose as written.
            for (int n = 1; n <= 2; n++)
                Db.Exec("insert into t_bd_branch_info (branch_no, branch_name, branch_header, trade_type, \"IsClose\") values ({0}, {1}, '0000', '3', '0')",
                        Branch(n), "微店" + n);
        }

        /// <summary>Order n of branch n, placed now: two lines of the test's item (3 at 10 paying 27, 1 at 5 paying 5).</summary>
        private void AddOrder(int n)
        {
            // The order is placed at DateTime.Now so a query for today finds it. sheet_amt 32
            // equals the line payments 27 + 5. Status 0 and pay type 1 are shown on the pages as
            // 未处理 and 已付款.
            Db.Exec("insert into t_order_bill_weixin (sheet_no, branch_no, oper_date, sheet_amt, order_status, orderman, ordertel, send_address, pay_type, \"IsDownload\") " +
                    "values ({0}, {1}, {2}, 32, '0', {3}, '13800000000', '滨江路1号', '1', '0')", Order(n), Branch(n), DateTime.Now, "下单人" + u);
            Db.Exec("insert into t_order_bill_weixin_detail (sheet_no, item_no, real_qty, price, sub_amt) values ({0}, {1}, 3, 10, 27), ({0}, {1}, 1, 5, 5)",
                    Order(n), Item);
        }

        private PageClient OpenOrders(string branchNo = "0000")
        {
            // Operator 1001 logged in at the given branch, 0000 unless one is passed.
            return new PageClient("1001", branchNo).Open("ProCode/Weixin/WOrderBillQuery.aspx", "4501");
        }

        /// <summary>The grid's rows that show an order or line (the footer row holds the sums).</summary>
        private static string[][] Lines(PageClient page, string grid, int keyColumn)
        {
            // The footer row has an empty key column, so filtering on it leaves only order or line
            // rows.
            return page.Rows(grid).Where(r => r[keyColumn] != "").ToArray();
        }

        [Fact]
        public void An_order_found_by_its_number_is_exported_printed_viewed_and_cancelled_once()
        {
            AddBranches();
            // The item row gives the detail grid and the print their item name 微店商品.
            Db.Exec("insert into t_bd_item_info (item_no, item_subno, item_name, unit_no, price, base_price, sale_flag) values ({0}, {0}, '微店商品', '件', 10, 6, '0')", Item);
            AddOrder(1);
            AddOrder(2);
            // With pos_startweixin set to 1 the page is expected to show btnDelete.
            Db.Exec("insert into t_sys_system (sys_var_id, sys_var_value) values ('pos_startweixin', '1')");

            var page = OpenOrders();
            Assert.Contains("btnDelete", page.Html);
            // The exact order number leaves order 1 alone; columns 2, 4, 5, 7, 10 and 11 hold
            // number, branch number, branch name, orderer, status and pay state.
            page.Set("txtOrderNo", Order(1)).PostBack("btnQuery");
            var row = Assert.Single(Lines(page, "gvOrder", 2));
            Assert.Equal(new[] { Order(1), Branch(1), "微店1", "下单人" + u, "未处理", "已付款" }, new[] { row[2], row[4], row[5], row[7], row[10], row[11] });

            page.PostBack("btnExport");
            // The export postback answers with a script calling Export('path'); the file at that
            // path starts with PK, the zip signature an xlsx workbook carries.
            var export = Regex.Match(page.Html, @"Export\('([^']*)'\)");
            Assert.True(export.Success, page.Text);
            var workbook = Site.Send(HttpMethod.Get, export.Groups[1].Value).Content.ReadAsByteArrayAsync().Result;
            Assert.Equal("PK", System.Text.Encoding.ASCII.GetString(workbook, 0, 2));

            page.PostBack("btnPrint");
            Assert.Contains("RdlcDoc/ReportShow.aspx?ReportName=BasicCode&menuid=4501", page.Html);
            // The printed report lists the one order the query found as its single row.
            var report = page.Open("RdlcDoc/ReportShow.aspx?ReportName=BasicCode&menuid=4501", null, page.Url);
            Assert.Equal(Order(1), Assert.Single(report.Rows("gvReport"))[0]);

            // Opened straight from the sheet number, the detail shows status, pay state and the
            // amounts worked out in AddOrder.
            var detail = new PageClient().Open("ProCode/Weixin/WOrderBillDetail.aspx?sheet_no=" + Order(1), "4501");
            Assert.Equal(new[] { "未处理", "已付款", "35.00", "3.00", "32.00" },
                new[] { detail.Value("txtStatus"), detail.Value("txtPayState"), Regex.Match(detail.Html, @"lblTotalAmt"">([^<]*)<").Groups[1].Value,
                        Regex.Match(detail.Html, @"lblTltalDav"">([^<]*)<").Groups[1].Value, Regex.Match(detail.Html, @"lblAmt"">([^<]*)<").Groups[1].Value });
            detail.PostBack("btnQuery");
            // btnQuery fills the line grid, with names in column 2 and quantities in column 4
            // printed as whole numbers.
            Assert.Equal(new[] { "微店商品 3", "微店商品 1" }, Lines(detail, "gvRpt", 1).Select(r => r[2] + " " + decimal.Parse(r[4]).ToString("0")));
            // The POS-style print writes a LODOP print script that carries the item number and
            // name.
            detail.Click("btnPosTypePrint");
            Assert.Contains("LODOP.ADD_PRINT_HTML", detail.Html);
            Assert.Contains(Item + "/微店商品", detail.Html);

            // On a fresh page, hidSheetNo names the order and txtMemo the reason. btnConfirm then
            // cancels only that order, setting status 2, the memo and modify_oper 1001, while
            // order 2 stays at 0.
            page = OpenOrders();
            page.Set("hidSheetNo", Order(1)).Set("txtMemo", "缺货" + u).Click("btnConfirm");
            Assert.Contains("取消成功!", page.Alerts);
            Assert.Equal("2|缺货" + u + "|1001", Scalar<string>("select order_status || '|' || memo || '|' || modify_oper from t_order_bill_weixin where sheet_no = {0}", Order(1)));
            Assert.Equal("0", Scalar<string>("select order_status from t_order_bill_weixin where sheet_no = {0}", Order(2)));

            // A second cancel of the same order is refused and leaves the first memo in place.
            page.Set("hidSheetNo", Order(1)).Set("txtMemo", "again").Click("btnConfirm");
            Assert.Contains("订单[" + Order(1) + "]现处于已处理或取消状态，不能取消！", page.Alerts);
            Assert.Equal("缺货" + u, Scalar<string>("select memo from t_order_bill_weixin where sheet_no = {0}", Order(1)));
        }

        [Fact]
        public void Mall_setting_saved_is_read_back_and_lets_a_branch_see_other_branches_orders()
        {
            AddBranches();
            AddOrder(1);
            AddOrder(2);
            // The prefix matches both orders, but an operator at branch 1 sees only its own while
            // cross-branch query is off.
            var own = OpenOrders(Branch(1)).Set("txtOrderNo", "W" + u).PostBack("btnQuery");
            Assert.Equal(new[] { Order(1) }, Lines(own, "gvOrder", 2).Select(r => r[2]));
            // the running site's order service reads the setting as well, from the moment it is saved
            Func<string> served = () => string.Join("|", Site.PostJson("api/WOrderPage/Query", new { page = 1, rows = 20, sheet_no = "W" + u,
                start_date = DateTime.Today.ToString("yyyy-MM-dd"), end_date = DateTime.Today.ToString("yyyy-MM-dd") }, Site.OperatorCookie("1001", "Z" + u))["rows"]
                .Select(r => (string)r["sheet_no"]).OrderBy(s => s));
            // The API operator sits at branch "Z" + u, which has no orders, so it sees nothing
            // until cross-branch query is on; served() reruns the query on each call and joins the
            // sorted numbers with '|'.
            Assert.Equal("", served());

            var setting = new PageClient().Open("ProCode/Weixin/WShopSetting.aspx", "4504");
            // Choosing the Y radio and saving stores worder_crossbranch_query = 1, and a newly
            // opened page shows that radio selected.
            setting.Set("WOrderCrossBranchQuery", "rdoWOrderCrossBranchQueryY").Click("btnSave");
            Assert.Contains("保存成功！", setting.Alerts);
            Assert.Equal("1", Scalar<string>("select sys_var_value from t_sys_system where sys_var_id = 'worder_crossbranch_query'"));
            var again = new PageClient().Open("ProCode/Weixin/WShopSetting.aspx", "4504");
            Assert.Equal("rdoWOrderCrossBranchQueryY", again.Form().Single(f => f.Key.EndsWith("WOrderCrossBranchQuery")).Value);

            // With the setting on, branch 1's page and the API both list the two orders; saving N
            // again empties the API's answer at once.
            var all = OpenOrders(Branch(1)).Set("txtOrderNo", "W" + u).PostBack("btnQuery");
            Assert.Equal(new[] { Order(1), Order(2) }, Lines(all, "gvOrder", 2).Select(r => r[2]).OrderBy(s => s));
            Assert.Equal(Order(1) + "|" + Order(2), served());
            again.Set("WOrderCrossBranchQuery", "rdoWOrderCrossBranchQueryN").Click("btnSave");
            Assert.Equal("", served());
        }

        private void AddRegistrations()
        {
            // The type's limit_times 5 is the value the approved member's use_num is expected to
            // carry.
            Db.Exec("insert into t_rm_vip_type (type_id, type_name, limit_times) values ({0}, '微信会员', 5)", VipType);
            // Two pending registrations with deal_flag 0, told apart by n in name, card and
            // birthday.
            for (int n = 1; n <= 2; n++)
                Db.Exec("insert into t_rm_vip_info_weixin (card_id, vip_name, vip_sex, mobile, birthday, oper_date, deal_flag) values ({0}, {1}, '女', '13900000001', {2}, {3}, '0')",
                        Card(n), "注册" + u + n, new DateTime(1990, 5, n), DateTime.Now);
        }

        [Fact]
        public void A_registration_approved_becomes_a_member_and_a_rejected_one_is_deleted()
        {
            AddRegistrations();
            var page = new PageClient().Open("ProCode/Weixin/WVipInfo.aspx", "4503");
            // The card prefix search lists both pending registrations.
            page.Set("txtCardNo", "V" + u).PostBack("btnQuery");
            Assert.Equal(new[] { Card(1), Card(2) }, page.Rows("gvOrder").Select(r => r[2]).OrderBy(s => s));

            // Approving card 1 copies it into t_rm_vip_info as status 0 at branch 0000. It also
            // marks the registration deal_flag 1 with the type, and the card drops out of the
            // pending grid.
            page.Set("hidSheetNo", Card(1)).Set("txtCardType", VipType).PostBack("btnApprove");
            Assert.Contains("审核成功！", page.Alerts);
            Assert.Equal("注册" + u + "1|" + VipType + "|0|0000|5", Scalar<string>(
                "select vip_name || '|' || card_type || '|' || card_status || '|' || branch_no || '|' || cast(use_num as int) from t_rm_vip_info where card_id = {0}", Card(1)));
            Assert.Equal("1|" + VipType, Scalar<string>("select deal_flag || '|' || card_type from t_rm_vip_info_weixin where card_id = {0}", Card(1)));
            Assert.Equal(new[] { Card(2) }, page.Rows("gvOrder").Select(r => r[2]));

            // Deleting a pending registration removes its row outright.
            page.Set("hidSheetNo", Card(2)).PostBack("btnDelete");
            Assert.Contains("删除成功！", page.Alerts);
            Assert.Equal(0, Scalar<int>("select count(1) from t_rm_vip_info_weixin where card_id = {0}", Card(2)));
        }

        [Fact]
        public void Approval_is_refused_for_an_approved_card_and_undone_for_a_card_already_in_the_member_file()
        {
            AddRegistrations();
            // Card 2 already exists in the member file under another name.
            Db.Exec("insert into t_rm_vip_info (card_id, card_no, vip_name, branch_no) values ({0}, {0}, '老会员', '0000')", Card(2));
            var page = new PageClient().Open("ProCode/Weixin/WVipInfo.aspx", "4503");

            // Approving both cards at once fails as a whole: card 1 is neither added to the member
            // file nor marked approved.
            page.Set("hidSheetNo", Card(1) + "," + Card(2)).Set("txtCardType", VipType).PostBack("btnApprove");
            Assert.Contains("审核失败，请检查选择的会员号是否已存于在会员档案！", page.Alerts);
            Assert.Equal(0, Scalar<int>("select count(1) from t_rm_vip_info where card_id = {0}", Card(1)));
            Assert.Equal("0", Scalar<string>("select deal_flag from t_rm_vip_info_weixin where card_id = {0}", Card(1)));

            // Alone, card 1 is approved; after that a second approval and a delete are each
            // refused by card number, and its registration row stays.
            page.Set("hidSheetNo", Card(1)).Set("txtCardType", VipType).PostBack("btnApprove");
            Assert.Contains("审核成功！", page.Alerts);
            page.Set("hidSheetNo", Card(1)).Set("txtCardType", VipType).PostBack("btnApprove");
            Assert.Contains("会员卡号[" + Card(1) + "]已审核，不能重复审核！", page.Alerts);
            page.Set("hidSheetNo", Card(1)).PostBack("btnDelete");
            Assert.Contains("会员卡号[" + Card(1) + "]已审核，不能删除！", page.Alerts);
            Assert.Equal(1, Scalar<int>("select count(1) from t_rm_vip_info_weixin where card_id = {0}", Card(1)));
        }

        [Fact]
        public void Mall_pictures_saved_are_shown_again()
        {
            var page = new PageClient().Open("ProCode/Weixin/WItemPicInfo.aspx?item_no=" + Item);
            // The upload posts the file field through its own button; btnConfirm then saves the
            // picture paths.
            page.Upload("bigImg$fud_UpPic", "big.png", Png, "bigImg$btnUpPic");
            page.Click("btnConfirm");
            Assert.Contains("保存商品图片成功！", page.Alerts);
            // big_pic holds a site-relative path under ~/Photo/Weixin/, while small_pic, never
            // uploaded, is stored as an empty string.
            string big = Scalar<string>("select big_pic from t_bd_item_info_weixin where item_no = {0}", Item);
            Assert.StartsWith("~/Photo/Weixin/", big);
            Assert.Equal("", Scalar<string>("select small_pic from t_bd_item_info_weixin where item_no = {0}", Item));

            var again = new PageClient().Open("ProCode/Weixin/WItemPicInfo.aspx?item_no=" + Item);
            // Reopening must render an img whose src ends with the saved file name, and fetching
            // that src returns the uploaded bytes unchanged.
            var img = Regex.Match(again.Html, @"<img[^>]*src=""([^""]*" + Regex.Escape(big.Substring(big.LastIndexOf('/') + 1)) + @")""");
            Assert.True(img.Success, again.Text);
            Assert.Equal(Png, Site.Send(HttpMethod.Get, img.Groups[1].Value).Content.ReadAsByteArrayAsync().Result);
        }

        [Fact]
        public void Youzan_connect_fetches_the_token_and_saves_it()
        {
            var page = new PageClient().Open("ProCode/Weixin/YZSystemSettingNew.aspx", "4505");
            // btnToken fills txtToken for the given app id, secret and branch without raising any
            // alert.
            page.Set("txtAppID", "app" + u).Set("txtAppSecert", "secret" + u).Set("txtBranchNo", "4" + u).Click("btnToken");
            Assert.Empty(page.Alerts);
            string token = page.Value("txtToken");
            Assert.False(string.IsNullOrEmpty(token), page.Text);

            // Saving stores the token and app id as yz_token and yz_appid, and a newly opened page
            // reads the same token back.
            page.Click("btnSave");
            Assert.Contains("保存成功！", page.Alerts);
            Assert.Equal(token, Scalar<string>("select sys_var_value from t_sys_system where sys_var_id = 'yz_token'"));
            Assert.Equal("app" + u, Scalar<string>("select sys_var_value from t_sys_system where sys_var_id = 'yz_appid'"));
            Assert.Equal(token, new PageClient().Open("ProCode/Weixin/YZSystemSettingNew.aspx", "4505").Value("txtToken"));
        }
    }
}
