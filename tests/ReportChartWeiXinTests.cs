/*
 * Seeds two branches, a two-level class, a brand, two items, a member and five sale flow lines,
 * then posts filters to the chart and WeiXin report services and checks the points, rows and
 * footers they return. Keys come from the per-instance suffixes u and cls, so Clean can delete
 * this test's rows by prefix, exact key or the member card; it runs in finally so a failed
 * assertion still removes them. Post layers the test's filter over a May 2001 date range, and
 * Points and N flatten a chart into one comparable string. The lottery steps depend on each other
 * and must run in order: draw, query uncashed, cash, query cashed, cash again.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVMETOR.ESHOP5.Tests
{
    /// <summary>
    /// Chart services (api/Chart*) and the WeiXin reports (api/WRpt*, api/WOrderPage, api/WeiXin) over sales flows,
    /// coupons, WeChat orders and lottery draws that the test writes.
    /// </summary>
    [Collection("Database")]
    public class ReportChartWeiXinTests
    {
        private readonly string u = Db.Unique(6);
        private readonly string cls = Db.Unique(2);   // a big class: class codes take two characters a level
        /// <summary>
        /// Each key starts with its own letter and then u, so Clean's like patterns such as "B" + u
        /// + "%" reach only these rows.
        /// </summary>
        private string Branch(int n) { return "B" + u + n; }
        private string Item(int n) { return "I" + u + n; }
        private string Brand { get { return "R" + u; } }
        private string Card { get { return "V" + u; } }

        /// <summary>
        /// Totals in the May range: branch 1 sells 3 + 2 = 5 units for 40, all on the member card;
        /// branch 2 sells 4 and takes back 1, a net 3 units for 20 - 10 = 10, with no card. Flow 4
        /// in June is outside the range.
        /// </summary>
        private void SeedSales()
        {
            for (int n = 1; n <= 2; n++)
                Db.Exec("insert into t_bd_branch_info (branch_no, branch_name, trade_type) values ({0}, {1}, '0')", Branch(n), "图表店" + n);
            Db.Exec("insert into t_bd_item_cls (item_clsno, item_clsname, comp_rate) values ({0}, '图表大类', 0), ({1}, '图表中类', 0)", cls, cls + "01");
            Db.Exec("insert into t_bd_item_brand (item_brand, item_brandname) values ({0}, '图表品牌')", Brand);
            // Item 1 is filed under cls + "0101", a class with no row, and item 2 under cls +
            // "01"; the assertions still count both under the big and the middle class, so the
            // reports are expected to roll items up by class-code prefix.
            Db.Exec("insert into t_bd_item_info (item_no, item_name, item_clsno, item_brand, price, base_price) values " +
                    "({0}, '商品1', {2}, {4}, 1, 1), ({1}, '商品2', {3}, {4}, 1, 1)", Item(1), Item(2), cls + "0101", cls + "01", Brand);
            Db.Exec("insert into t_rm_vip_info (card_id, vip_name) values ({0}, '图表会员')", Card);
            // flow, line, branch, item, qty, money, sell_way ('B' return), member, time
            Sale(1, 1, 1, 1, 3, 30, "A", Card, "2001-05-03 09:15");
            Sale(1, 2, 1, 2, 2, 10, "A", Card, "2001-05-03 09:15");
            // sell_way 'B' marks a return: the expectations subtract its quantity and money
            // instead of adding them.
            Sale(2, 1, 2, 1, 1, 10, "B", null, "2001-05-04 14:30");
            Sale(3, 1, 2, 2, 4, 20, "A", null, "2001-05-04 14:45");
            Sale(4, 1, 1, 1, 9, 90, "A", null, "2001-06-01 10:00");   // after the range
        }

        /// <summary>
        /// flow_no "F" + u + flow groups lines into one ticket and line becomes flow_id; card is
        /// cast to object so ?? can fall back to DBNull.Value, which stores a missing card as SQL
        /// NULL.
        /// </summary>
        private void Sale(int flow, int line, int branch, int item, decimal qty, decimal money, string way, string card, string time)
        {
            Db.Exec("insert into t_rm_saleflow (flow_no, flow_id, branch_no, item_no, sale_qnty, sale_money, sell_way, card_id, oper_date) " +
                    "values ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8})",
                    "F" + u + flow, line, Branch(branch), Item(item), qty, money, way, (object)card ?? DBNull.Value, DateTime.Parse(time));
        }

        /// <summary>
        /// Deletes flows, coupons, orders, lottery rows and the member before items, brand, classes
        /// and branches; a delete that matches nothing does no harm, so this can follow a seed that
        /// stopped early.
        /// </summary>
        private void Clean()
        {
            Db.Exec("delete from t_rm_saleflow where flow_no like {0}", "F" + u + "%");
            Db.Exec("delete from t_rm_gift_certificate where giftcert_no like {0}", "G" + u + "%");
            Db.Exec("delete from t_order_bill_weixin where sheet_no like {0}", "W" + u + "%");
            Db.Exec("delete from t_wx_lottery_draw_info_temp where card_id = {0}", Card);
            Db.Exec("delete from t_wx_lottery_flow where card_id = {0}", Card);
            Db.Exec("delete from t_rm_vip_info where card_id = {0}", Card);
            Db.Exec("delete from t_bd_item_info where item_no like {0}", "I" + u + "%");
            Db.Exec("delete from t_bd_item_brand where item_brand = {0}", Brand);
            Db.Exec("delete from t_bd_item_cls where item_clsno in ({0}, {1})", cls, cls + "01");
            Db.Exec("delete from t_bd_branch_info where branch_no like {0}", "B" + u + "%");
        }

        /// <summary>
        /// Builds page 1, 20 rows and May 1–31 2001, then Merge copies the filter's properties over
        /// it, so a filter such as end_date = "" replaces the default. With ok true it asserts
        /// success and puts the service message in the failure text; refusal checks pass ok: false.
        /// </summary>
        private static JObject Post(string action, object filter, bool ok = true)
        {
            var body = JObject.FromObject(new { page = 1, rows = 20, start_date = "2001-05-01", end_date = "2001-05-31" });
            body.Merge(JObject.FromObject(filter));
            var answer = Site.PostJson("api/" + action, body, Site.OperatorCookie());
            if (ok)
                Assert.True((bool)answer["success"], action + ": " + answer["message"]);
            return answer;
        }

        /// <summary>
        /// Each point becomes "category/name=value", or "name=value" when the point has no
        /// category, joined by spaces in the service's order, e.g. "图表店1/09:00-10:00=5".
        /// </summary>
        private static string Points(JObject chart)
        {
            return string.Join(" ", chart["data"].Select(p => (p["category"] == null ? "" : p["category"] + "/") + p["name"] + "=" + N(p["value"])));
        }

        /// <summary>
        /// "0.##" with the invariant culture drops trailing zeros and always uses a dot, so 5.00
        /// gives "5" and 72.5 gives "72.5" on any machine.
        /// </summary>
        private static string N(JToken number)
        {
            return ((decimal)number).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
        }

        [Fact]
        public void Charts_give_the_sales_and_coupon_series()
        {
            try
            {
                SeedSales();
                // Filtering on the test's own brand keeps other sales in the shared database out
                // of every total.
                var mine = new { item_brand = Brand };
                var branches = Post("ChartBranchSaleAnalysis/Query", mine);
                // Branch 1: 3 + 2 = 5; branch 2: 4 - 1 returned = 3; the sum is 8.
                Assert.Equal("图表店1=5 图表店2=3", Points(branches));
                Assert.Equal(8m, (decimal)branches["sum"]["value"]);
                Assert.Equal("图表大类=8", Points(Post("ChartSaleQtyAnalysis/Query", mine)));
                Assert.Equal("图表中类=8", Points(Post("ChartSaleQtyAnalysisCls/Query", mine)));
                Assert.Equal("图表品牌=8", Points(Post("ChartSaleQtyAnalysisBrand/Query", mine)));
                // By amount, member flows give 30 + 10 = 40 and non-member flows 20 - 10 = 10; the
                // next line counts units instead, 5 and 3.
                Assert.Equal("会员=40 非会员=10", Points(Post("ChartVipSaleRateAmtAnalysis/Query", mine)));
                Assert.Equal("会员=5 非会员=3", Points(Post("ChartVipSaleRateAnalysis/Query", mine)));
                // Sales fall into hour buckets by oper_date per branch: 09:15 gives 09:00-10:00 at
                // branch 1; 14:30 and 14:45 give 14:00-15:00 at branch 2, net 4 - 1 = 3.
                Assert.Equal("图表店1/09:00-10:00=5 图表店2/14:00-15:00=3", Points(Post("ChartConsumPeriodAnalysis/Query", mine)));
                Assert.Equal(50m, (decimal)Post("ChartConsumPeriodAmtAnalysis/Query", mine)["sum"]["value"]);
                Assert.Equal("图表店1/09:00-10:00=5", Points(Post("ChartConsumPeriodAnalysis/Query", new { item_brand = Brand, branch_no = Branch(1) })));

                // coupons issued at branch 1 on the 3rd, one of them used there on the 4th
                Db.Exec("insert into t_rm_gift_certificate (giftcert_no, cert_code, gift_money, card_id, status, oper_date, send_branch, use_branch, pay_date) values " +
                        "({0}, 'C1', 10, {2}, '1', {3}, {4}, {4}, {5}), ({1}, 'C1', 10, {2}, '0', {3}, {4}, null, null)",
                        "G" + u + 1, "G" + u + 2, Card, new DateTime(2001, 5, 3, 8, 0, 0), Branch(1), new DateTime(2001, 5, 4, 12, 0, 0));
                // No brand filter here; branch 1 and the May range pick out the two certificates:
                // both issued on the 3rd count 2 under 发券, the one paid on the 4th counts 1 under
                // 用券, and the sum is 3.
                var coupons = Post("ChartCouponAnalysis/Query", new { branch_no = Branch(1) });
                Assert.Equal("发券/2001-05-03=2 用券/2001-05-04=1", Points(coupons));
                Assert.Equal(3m, (decimal)coupons["sum"]["value"]);

                // The empty end_date overrides the default, so the service refuses before any
                // query.
                var refused = Post("ChartBranchSaleAnalysis/Query", new { end_date = "" }, ok: false);
                Assert.False((bool)refused["success"]);
                Assert.Equal("请选择查询的开始日期和结束日期！", (string)refused["message"]);
            }
            finally
            {
                Clean();
            }
        }

        [Fact]
        public void WeiXin_reports_answer_and_cash_a_prize()
        {
            try
            {
                SeedSales();
                // The same per-branch sales as the charts: 5 units for 40 and 3 units for 10,
                // footer 50.
                var daily = Post("WRptSaleDaily/Query", new { item_brand = Brand });
                Assert.Equal(new[] { Branch(1) + " 5 40", Branch(2) + " 3 10" },
                    daily["rows"].Select(r => r["branch_no"] + " " + N(r["sale_qty"]) + " " + N(r["sale_amt"])));
                Assert.Equal(50m, (decimal)daily["footer"][0]["sale_amt"]);

                // Order 1: branch 1, with the card, 88, status '0'. Order 2: branch 2, no card,
                // 12, status '1'.
                Db.Exec("insert into t_order_bill_weixin (sheet_no, branch_no, card_id, oper_date, sheet_amt, order_status) values " +
                        "({0}, {2}, {4}, {5}, 88, '0'), ({1}, {3}, null, {6}, 12, '1')",
                        "W" + u + 1, "W" + u + 2, Branch(1), Branch(2), Card, new DateTime(2001, 5, 3), new DateTime(2001, 5, 5));
                // sheet_no "W" + u matches both sheets, so the order filter works on a prefix; the
                // later order (the 5th) comes first, the branch name is joined from
                // t_bd_branch_info, and the footer is 88 + 12 = 100.
                var orders = Post("WOrderPage/Query", new { sheet_no = "W" + u });
                Assert.Equal(new[] { "W" + u + 2, "W" + u + 1 }, orders["rows"].Select(r => (string)r["sheet_no"]));
                Assert.Equal("图表店1", (string)orders["rows"][1]["branch_name"]);
                Assert.Equal(100m, (decimal)orders["footer"][0]["sheet_amt"]);
                Assert.Equal(1, (int)Post("WOrderPage/Query", new { sheet_no = "W" + u, order_status = "1" })["total"]);

                // The temp row ties flow 1 to the card with 40 spent; the loss report is expected
                // to join the member name from t_rm_vip_info.
                Db.Exec("insert into t_wx_lottery_draw_info_temp (flow_no, card_id, sale_amount, oper_date) values ({0}, {1}, 40, {2})",
                        "F" + u + 1, Card, new DateTime(2001, 5, 3, 9, 16, 0));
                var loss = Post("WRptLotteryLossQuery/Query", new { card_id = Card });
                Assert.Equal("图表会员", (string)loss["rows"][0]["vip_name"]);
                Assert.Equal(40m, (decimal)loss["footer"][0]["sale_amount"]);

                // A win at 09:20 and a loss at 09:21 in the same draw; the records report lists
                // the later row first and shows a loss's null award as 未中奖.
                Db.Exec("insert into t_wx_lottery_flow (draw_id, card_id, flow_no, oper_date, is_win, award_name) values " +
                        "(7, {0}, {1}, {2}, '1', '毛巾'), (7, {0}, {1}, {3}, '0', null)",
                        Card, "F" + u + 1, new DateTime(2001, 5, 3, 9, 20, 0), new DateTime(2001, 5, 3, 9, 21, 0));
                var draws = Post("WRptLotteryRecords/Query", new { card_id = Card });
                Assert.Equal(new[] { "未中奖", "毛巾" }, draws["rows"].Select(r => (string)r["award_name"]));
                // Only the winning row can be cashed, so is_cashed "0" gives exactly 1 row; its
                // flow_id feeds CashPrize.
                var wins = Post("WRptLotteryQuery/Query", new { card_id = Card, is_cashed = "0" });
                Assert.Equal(1, (int)wins["total"]);
                // CashPrize is posted directly because it takes a cashList of flow ids, not the
                // query body with dates and paging.
                var cash = new { cashList = new[] { new { flow_id = (decimal)wins["rows"][0]["flow_id"] } } };
                Assert.True((bool)Site.PostJson("api/WRptLotteryQuery/CashPrize", cash, Site.OperatorCookie())["success"]);
                // After cashing, the row moves to is_cashed "1" with cashed_oper_id filled in.
                var cashed = Post("WRptLotteryQuery/Query", new { card_id = Card, is_cashed = "1" });
                Assert.Equal("1001", (string)cashed["rows"][0]["cashed_oper_id"]);
                // Cashing the same flow_id a second time is answered with a message containing
                // 已兑奖, so a prize can be cashed only once.
                var again = Site.PostJson("api/WRptLotteryQuery/CashPrize", cash, Site.OperatorCookie());
                Assert.Contains("已兑奖", (string)again["message"]);

                // These last checks need none of the seeded rows: WRptSaleDaily refuses an empty
                // start date, GetToken reports that the WeChat store is not open, and
                // BindWeiXinUser names the operator X + u, which nothing creates.
                Assert.Equal("请选择查询的开始日期和结束日期！", (string)Post("WRptSaleDaily/Query", new { start_date = "" }, ok: false)["message"]);
                Assert.Contains("微店尚未开通", (string)Site.PostJson("api/WOrderPage/GetToken", new { func = "order" }, Site.OperatorCookie())["message"]);
                Assert.Contains("操作员[X" + u + "]不存在", Site.Get("api/WeiXin/BindWeiXinUser?operId=X" + u, Site.OperatorCookie()));
            }
            finally
            {
                Clean();
            }
        }
    }
}
