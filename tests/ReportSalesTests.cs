/*
 * Writes an area with two branches, a big class with one child, a brand, four items, a salesman,
 * two payment ways, sale and payment flows, daily summary rows and one stock row, then checks what
 * the sales, ABC and area report services total for February 2001. Sale and payment flows share
 * ticket numbers and mark a return with sell_way 'B', which the reports count negative; day sums
 * carry their own profit. Post merges the filter over the date range, Query adds the success
 * assertion, and Footer reads the first footer row. Each test seeds in try and cleans in finally
 * by the suffix u.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVMETOR.ESHOP5.Tests
{
    /// <summary>
    /// Sales reports (sales summaries, ABC, area) over sales/payment flows (t_rm_saleflow, t_rm_payflow),
    /// daily summaries (t_da_jxc_daysum) and branch stock that the test writes for its own branches and items.
    /// </summary>
    [Collection("Database")]
    public class ReportSalesTests
    {
        private readonly string u = Db.Unique(6);
        private string Area { get { return "A" + u; } }
        private string Branch(int n) { return "B" + u + n; }
        private string Cls { get { return "C" + u; } }
        private string Brand { get { return "R" + u; } }
        private string Man { get { return "M" + u; } }
        private string Pay(int n) { return "P" + u + n; }
        private string Item(int n) { return "I" + u + n; }
        private string Flow(int n) { return "F" + u + n; }

        private void Seed()
        {
            Db.Exec("insert into t_bd_branch_area (branch_clsno, branch_clsname) values ({0}, '测试区域')", Area);
            for (int n = 1; n <= 2; n++)
                Db.Exec("insert into t_bd_branch_info (branch_no, branch_name, branch_clsno, trade_type) values ({0}, {1}, {2}, '1')",
                        Branch(n), "门店" + n, Area);
            Db.Exec("insert into t_bd_item_cls (item_clsno, item_clsname, comp_rate) values ({0}, '大类', 0)", Cls);
            Db.Exec("insert into t_bd_item_cls (item_clsno, item_clsname, cls_parent, comp_rate) values ({0}, '小类', {1}, 0)", Cls + "01", Cls);
            Db.Exec("insert into t_bd_item_brand (item_brand, item_brandname) values ({0}, '测试品牌')", Brand);
            for (int n = 1; n <= 4; n++)
                Db.Exec("insert into t_bd_item_info (item_no, item_subno, item_name, item_clsno, item_brand, unit_no, price, base_price, build_date) " +
                        "values ({0}, {1}, {2}, {3}, {4}, '个', 1, 1, {5})", Item(n), "Z" + Item(n), "商品" + n, Cls + "01", Brand, new DateTime(2001, 2, 2));
            Db.Exec("insert into t_rm_saleman (sale_id, saleman_name) values ({0}, '营业员')", Man);
            Db.Exec("insert into t_bd_payment_info (pay_way, pay_flag, pay_name) values ({0}, '0', '现金'), ({1}, '0', '银行卡')", Pay(1), Pay(2));

            // ticket, line, branch, item, qty, money, cost, sell way, time
            Sale(1, 1, 1, 1, 2, 20, 6, "A", "2001-02-03 10:00");
            Sale(1, 2, 1, 2, 1, 30, 20, "A", "2001-02-03 10:00");
            Sale(2, 1, 1, 1, 1, 10, 6, "B", "2001-02-04 11:00");       // return
            Sale(3, 1, 2, 2, 3, 90, 20, "A", "2001-02-04 12:00");
            Sale(4, 1, 2, 1, 100, 1000, 6, "A", "2001-03-01 09:00");   // after the range
            // ticket, line, branch, pay way, amount, sell way, time
            Payment(1, 1, 1, 1, 50, "A", "2001-02-03 10:00");
            Payment(2, 1, 1, 1, 10, "B", "2001-02-04 11:00");
            Payment(3, 1, 2, 1, 60, "A", "2001-02-04 12:00");
            Payment(3, 2, 2, 2, 30, "A", "2001-02-04 12:00");
            Payment(4, 1, 2, 1, 1000, "A", "2001-03-01 09:00");

            // branch, item, day, pos qty/amt, wholesale qty/amt, profit
            Daysum(1, 1, 3, 7, 700, 0, 0, 100);
            Daysum(1, 2, 3, 3, 150, 1, 50, 150);
            Daysum(1, 3, 3, 1, 60, 0, 0, 30);
            Daysum(1, 4, 4, 1, 40, 0, 0, 20);
            Daysum(2, 1, 4, 1, 100, 0, 0, 10);
            Daysum(2, 1, 28 + 5, 9, 900, 0, 0, 90);                      // 2001-03-05: after the range
            Db.Exec("insert into t_im_branch_stock (branch_no, item_no, stock_qty) values ({0}, {1}, 5)", Branch(1), Item(1));
        }

        /// <summary>
        /// sale_price is derived as money / qty, e.g. 20 / 2 = 10, and cost is per unit, so a
        /// line's profit is money minus qty times cost; no call passes a zero qty.
        /// </summary>
        private void Sale(int flow, int line, int branch, int item, decimal qty, decimal money, decimal cost, string way, string time)
        {
            Db.Exec("insert into t_rm_saleflow (flow_no, flow_id, branch_no, item_no, sale_price, cost_price, sale_qnty, sale_money, sell_way, sale_man, oper_date) " +
                    "values ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10})",
                    Flow(flow), line, Branch(branch), Item(item), money / qty, cost, qty, money, way, Man, DateTime.Parse(time));
        }

        private void Payment(int flow, int line, int branch, int pay, decimal amount, string way, string time)
        {
            Db.Exec("insert into t_rm_payflow (flow_no, flow_id, branch_no, pay_way, pay_amount, sell_way, sale_man, oper_date) " +
                    "values ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7})", Flow(flow), line, Branch(branch), Pay(pay), amount, way, Man, DateTime.Parse(time));
        }

        /// <summary>
        /// day counts from February 1 2001 with day 1 being the 1st, so 3 gives Feb 3 and 33 gives
        /// March 5, since February 2001 has 28 days.
        /// </summary>
        private void Daysum(int branch, int item, int day, decimal posQty, decimal posAmt, decimal soQty, decimal soAmt, decimal profit)
        {
            Db.Exec("insert into t_da_jxc_daysum (oper_date, branch_no, item_no, retail_qty, retail_amt, wholesale_qty, wholesale_amt, avg_profit_amt) " +
                    "values ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7})",
                    new DateTime(2001, 2, 1).AddDays(day - 1), Branch(branch), Item(item), posQty, posAmt, soQty, soAmt, profit);
        }

        /// <summary>
        /// Flows, day sums and stock go by ticket or branch prefix; classes go by Cls + "%", which
        /// covers both Cls and Cls + "01".
        /// </summary>
        private void Clean()
        {
            Db.Exec("delete from t_rm_saleflow where flow_no like {0}", "F" + u + "%");
            Db.Exec("delete from t_rm_payflow where flow_no like {0}", "F" + u + "%");
            Db.Exec("delete from t_da_jxc_daysum where branch_no like {0}", "B" + u + "%");
            Db.Exec("delete from t_im_branch_stock where branch_no like {0}", "B" + u + "%");
            Db.Exec("delete from t_bd_payment_info where pay_way like {0}", "P" + u + "%");
            Db.Exec("delete from t_rm_saleman where sale_id = {0}", Man);
            Db.Exec("delete from t_bd_item_info where item_no like {0}", "I" + u + "%");
            Db.Exec("delete from t_bd_item_brand where item_brand = {0}", Brand);
            Db.Exec("delete from t_bd_item_cls where item_clsno like {0}", Cls + "%");
            Db.Exec("delete from t_bd_branch_info where branch_no like {0}", "B" + u + "%");
            Db.Exec("delete from t_bd_branch_area where branch_clsno = {0}", Area);
        }

        /// <summary>
        /// Returns the raw answer without checking success; Query adds that check.
        /// </summary>
        private static JObject Post(string report, object filter)
        {
            var body = JObject.FromObject(new { page = 1, rows = 20, start_date = "2001-02-01", end_date = "2001-02-28" });
            body.Merge(JObject.FromObject(filter));
            return Site.PostJson("api/" + report + "/Query", body, Site.OperatorCookie());
        }

        private static JObject Query(string report, object filter)
        {
            var answer = Post(report, filter);
            Assert.True((bool)answer["success"], report + ": " + answer["message"]);
            return answer;
        }

        private static decimal Footer(JObject answer, string column)
        {
            return (decimal)answer["footer"][0][column];
        }

        [Fact]
        public void Sales_summaries_total_the_flows_and_day_sums_of_the_range()
        {
            try
            {
                Seed();
                // One row per branch and day: branch 1 on the 3rd and 4th, branch 2 on the 4th, so
                // 3 rows.
                var days = Query("RptBranchSaleReport", new { branch_clsno = Area });
                Assert.Equal(3, (int)days["total"]);
                var first = days["rows"][0];
                Assert.Equal(Branch(1), (string)first["branch_no"]);
                Assert.Equal(new DateTime(2001, 2, 3), (DateTime)first["oper_date"]);
                Assert.Equal(50m, (decimal)first["sale_amt"]);
                Assert.Equal(18m, (decimal)first["profit_amt"]);                        // 20 - 2*6 + 30 - 20
                Assert.Equal(130m, Footer(days, "sale_amt"));                           // the return counts negative
                // 18 - (10 - 6) + (90 - 3*20) = 44.
                Assert.Equal(44m, Footer(days, "profit_amt"));

                var people = Query("RptBranchSalePeopleAnalysis", new { branch_clsno = Area, sort = "branch_no" });
                Assert.Equal(new[] { 1m, 1m }, people["rows"].Select(r => (decimal)r["sale_count"]));   // return tickets are no customers
                // Branch 1's net 50 - 10 spread over its one sale ticket gives 40.
                Assert.Equal(40m, (decimal)people["rows"][0]["avg_amt"]);

                // Branch 2 has only ticket 3: 3 units of item 2.
                var brands = Query("RptBranchSaleSummaryBrand", new { branch_no = Branch(2) });
                Assert.Equal("测试品牌", (string)brands["rows"].Single()["item_brandname"]);
                Assert.Equal(3m, Footer(brands, "sale_qty"));

                // Pay way 1 gives 50 - 10 + 60 = 100 and pay way 2 gives 30; sorting by pay_way
                // puts cash first.
                var paySum = Query("RptSaleManPayWaySum", new { sale_id = Man, sort = "pay_way" });
                Assert.Equal(new[] { 100m, 30m }, paySum["rows"].Select(r => (decimal)r["pay_amount"]));
                Assert.Equal("现金", (string)paySum["rows"][0]["pay_name"]);
                Assert.Equal(130m, Footer(paySum, "pay_amount"));
                var payDetail = Query("RptSaleManPayWayDetail", new { sale_id = Man, pay_way = Pay(1) });
                Assert.Equal(new[] { 50m, -10m, 60m }, payDetail["rows"].Select(r => (decimal)r["pay_amount"]));
                Assert.Equal("营业员", (string)payDetail["rows"][0]["saleman_name"]);

                var items = Query("RptDaysumAnalysisGroupByItem", new { item_brand = Brand });
                // One row per branch and item in the day sums, four at branch 1 and one at branch
                // 2; the March row drops out.
                Assert.Equal(5, (int)items["total"]);
                Assert.Equal(200m, (decimal)items["rows"].Single(r => (string)r["item_no"] == Item(2))["sale_amt"]);   // retail + wholesale
                Assert.Equal(1100m, Footer(items, "sale_amt"));

                // Branch 1 holds stock only for item 1 (5); its sales are 700 + 200 + 60 + 40 =
                // 1000. The items were built on Feb 2, before the build_start_date of the next
                // query, so that query finds none.
                var newItems = Query("RptNewItemSaleWhSummary", new { branch_no = Branch(1), sort = "item_no" });
                Assert.Equal(4, (int)newItems["total"]);
                Assert.Equal(5m, (decimal)newItems["rows"][0]["stock_qty"]);
                Assert.Equal(1000m, Footer(newItems, "sale_amt"));
                Assert.Equal(0, (int)Query("RptNewItemSaleWhSummary", new { branch_no = Branch(1), build_start_date = "2001-02-03" })["total"]);
            }
            finally
            {
                Clean();
            }
        }

        [Fact]
        public void ABC_reports_rank_items_by_amount_or_profit()
        {
            try
            {
                Seed();
                // Ranked by amount per item across branches: 800, 200, 60 and 40 of 1100, with
                // cumulative shares 72.73, 90.91, 96.36 and 100, the last one shown as
                // all_amt_rate.
                var amt = Query("RptABCSaleSummaryAmt", new { item_brand = Brand });
                Assert.Equal(new[] { Item(1), Item(2), Item(3), Item(4) }, amt["rows"].Select(r => (string)r["item_no"]));
                Assert.Equal(new[] { "A", "B", "C", "C" }, amt["rows"].Select(r => (string)r["abc_type"]));
                Assert.Equal(72.73m, (decimal)amt["rows"][0]["amt_rate"]);              // 800 / 1100
                Assert.Equal(100m, (decimal)amt["rows"][3]["all_amt_rate"]);
                Assert.Equal(1100m, Footer(amt, "sale_amt"));

                // Ranked by profit: 150, 110, 30 and 20 of 310, with cumulative shares 48.39,
                // 83.87, 93.55 and 100.
                var profit = Query("RptABCSaleSummaryProfit", new { item_brand = Brand });
                Assert.Equal(new[] { Item(2), Item(1), Item(3), Item(4) }, profit["rows"].Select(r => (string)r["item_no"]));
                Assert.Equal(new[] { "A", "A", "B", "C" }, profit["rows"].Select(r => (string)r["abc_type"]));
                Assert.Equal(310m, Footer(profit, "profit_amt"));

                // Ranking is per branch and item, giving 5 rows; branch 2 has item 1 only, so it
                // holds the whole share of its branch.
                var wh = Query("RptABCSaleWhSummaryAmt", new { item_brand = Brand });
                Assert.Equal(5, (int)wh["total"]);
                var other = wh["rows"].Single(r => (string)r["branch_no"] == Branch(2));
                Assert.Equal("A", (string)other["abc_type"]);                         // alone in its branch
                Assert.Equal(100m, (decimal)other["amt_rate"]);
                Assert.Equal("门店2", (string)other["branch_name"]);
                Assert.Equal(1100m, Footer(wh, "sale_amt"));

                // Branch 1 profits are 150, 100, 30 and 20 of 300, with cumulative shares 50,
                // 83.33, 93.33 and 100; b_rate 95 is sent with the query, and the last item comes
                // out B.
                var whProfit = Query("RptABCSaleWhSummaryProfit", new { branch_no = Branch(1), b_rate = 95 });
                Assert.Equal(new[] { "A", "A", "B", "B" }, whProfit["rows"].Select(r => (string)r["abc_type"]));
                Assert.Equal(300m, Footer(whProfit, "profit_amt"));
            }
            finally
            {
                Clean();
            }
        }

        [Fact]
        public void Area_reports_total_the_sales_of_the_area_branches()
        {
            try
            {
                Seed();
                // The area totals 2 + 1 - 1 + 3 = 5 units and 130.
                var sum = Query("RptAreaSaleQuerySum", new { branch_clsno = Area });
                var row = sum["rows"].Single();
                Assert.Equal("测试区域", (string)row["branch_clsname"]);
                Assert.Equal(5m, (decimal)row["sale_qty"]);
                Assert.Equal(130m, Footer(sum, "sale_amt"));

                // By day: Feb 3 gives 50 and Feb 4 gives 90 - 10 = 80.
                var days = Query("RptAreaSaleQueryDay", new { branch_clsno = Area });
                Assert.Equal(new[] { 50m, 80m }, days["rows"].Select(r => (decimal)r["sale_amt"]));
                Assert.Equal(130m, Footer(days, "sale_amt"));

                // The items sit in Cls + "01", whose cls_parent is Cls, so filtering on Cls
                // reaches them.
                var classes = Query("RptAreaSaleQueryBigClass", new { branch_clsno = Area, item_clsno = Cls });
                var cls = classes["rows"].Single();
                Assert.Equal(Cls, (string)cls["item_clsno"]);                            // the top class of the items' class
                Assert.Equal("大类", (string)cls["item_clsname"]);
                Assert.Equal(130m, Footer(classes, "sale_amt"));
            }
            finally
            {
                Clean();
            }
        }

        [Fact]
        public void Sales_reports_refuse_a_missing_date_range()
        {
            // The empty end_date is refused before any query, so this test needs no seed.
            var body = new { page = 1, rows = 20, start_date = "2001-02-01", end_date = "" };
            var answer = Site.PostJson("api/RptBranchSaleReport/Query", body, Site.OperatorCookie());
            Assert.False((bool)answer["success"]);
            Assert.Equal("请选择查询的开始日期和结束日期！", (string)answer["message"]);
            // Export checks the same range and rejects a start date after the end date with its
            // own message.
            var abc = Site.PostJson("api/RptABCSaleSummaryAmt/Export", new { start_date = "2001-02-28", end_date = "2001-02-01" }, Site.OperatorCookie());
            Assert.False((bool)abc["success"]);
            Assert.Equal("开始日期不能晚于结束日期！", (string)abc["message"]);
        }
    }
}
