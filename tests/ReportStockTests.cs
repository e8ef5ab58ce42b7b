/*
 * Checks the stock report APIs end to end over HTTP with the operator cookie. Each test writes a
 * branch, class, brand and three items keyed by a per-instance suffix. It posts report filters and
 * compares rows and footer sums with values worked out from the seeded stock and sales. Seed must
 * run before any query, and SeedDays adds the daily summary that only the daily and historical
 * reports read. Clean runs in finally, so the rows are removed even when an assertion fails. xUnit
 * builds a new instance for each test, so each test gets its own suffix.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVMETOR.ESHOP5.Tests
{
    /// <summary>
    /// Stock reports (api/RptSalelessness*, api/RptSalesAndStock*, api/RptItemDailyVariation*, api/RptHistoricalStockAnaly)
    /// over current stock (t_im_branch_stock), sales lines (t_rm_saleflow) and daily summaries (t_da_jxc_daysum) that the
    /// test writes for its own branch, class and items.
    /// </summary>
    [Collection("Database")]
    public class ReportStockTests
    {
        /// <summary>
        /// Every key the test writes carries this suffix, which lets Clean find its rows and keeps
        /// tests from seeing each other's data.
        /// </summary>
        private readonly string u = Db.Unique(6);
        private string Branch { get { return "B" + u; } }
        private string Cls { get { return "K" + u; } }
        private string Brand { get { return "R" + u; } }
        /// <summary>
        /// Items are numbered 1 to 3, and Clean's pattern "S" + u + "%" catches all of them.
        /// </summary>
        private string Item(int n) { return "S" + u + n; }

        /// <summary>
        /// Item 1: stock 10 at cost 2, sold only before the range; item 2: stock 5 at cost 3, sold 4 and returned 1 in the
        /// range (net 3, 30.00); item 3: no stock, sold 2 for 20.00 in the range (a member's purchase).
        /// </summary>
        private void Seed()
        {
            Db.Exec("insert into t_bd_branch_info (branch_no, branch_name, trade_type) values ({0}, '库存测试店', '5')", Branch);
            Db.Exec("insert into t_bd_item_cls (item_clsno, item_clsname, comp_rate) values ({0}, '库存测试类', 0)", Cls);
            Db.Exec("insert into t_bd_item_brand (item_brand, item_brandname) values ({0}, '库存测试品牌')", Brand);
            for (int n = 1; n <= 3; n++)
                Db.Exec("insert into t_bd_item_info (item_no, item_subno, item_name, item_clsno, item_brand, unit_no, price, base_price) " +
                        "values ({0}, {1}, {2}, {3}, {4}, '件', 1, 1)", Item(n), "Z" + Item(n), "库存商品" + n, Cls, Brand);
            // Only items 1 and 2 get a stock row, and stock amount is quantity times cost: 10 × 2
            // = 20.00 and 5 × 3 = 15.00, 35.00 together.
            Db.Exec("insert into t_im_branch_stock (branch_no, item_no, stock_qty, cost_price) values ({0}, {1}, 10, 2)", Branch, Item(1));
            Db.Exec("insert into t_im_branch_stock (branch_no, item_no, stock_qty, cost_price) values ({0}, {1}, 5, 3)", Branch, Item(2));
            // The sell_way letter decides how a line counts: A is a sale and B a return, which is
            // how item 2 nets 4 − 1 = 3 pieces and 40 − 10 = 30.00 from tickets 2 and 3.
            Sale(1, 1, "A", 1, 1m, 10m, "2002-01-20 10:00");
            Sale(2, 1, "A", 2, 4m, 40m, "2002-02-03 11:00");
            Sale(3, 1, "B", 2, 1m, 10m, "2002-02-04 12:00");
            Sale(4, 1, "A", 3, 2m, 20m, "2002-02-10 15:00");
            Sale(5, 1, "A", 2, 9m, 90m, "2002-03-01 09:00");   // after the range
        }

        /// <summary>
        /// Each ticket gets its own flow_no, "F" + u + ticket, with line as flow_id; sale_price is
        /// fixed at 10, and qty and money are passed separately.
        /// </summary>
        private void Sale(int ticket, int line, string way, int item, decimal qty, decimal money, string date)
        {
            Db.Exec("insert into t_rm_saleflow (flow_no, flow_id, branch_no, item_no, sale_price, sale_qnty, sale_money, sell_way, oper_date) " +
                    "values ({0}, {1}, {2}, {3}, 10, {4}, {5}, {6}, {7})", "F" + u + ticket, line, Branch, Item(item), qty, money, way,
                    DateTime.Parse(date));
        }

        /// <summary>Daily summary of item 1: day 1 opens 10, receives 5, sells 3 (30.00), closes 12; day 2 sends 2 out, closes 10.</summary>
        private void SeedDays()
        {
            // purchase_qty is what the daily report returns as in_qty, dist_out_qty its out_qty,
            // and end_qty is what the historical report gives for a query on or after that day.
            Db.Exec("insert into t_da_jxc_daysum (oper_date, branch_no, item_no, init_qty, purchase_qty, retail_qty, retail_amt, end_qty, end_amt) " +
                    "values ({0}, {1}, {2}, 10, 5, 3, 30, 12, 24)", new DateTime(2002, 2, 3), Branch, Item(1));
            Db.Exec("insert into t_da_jxc_daysum (oper_date, branch_no, item_no, init_qty, dist_out_qty, end_qty, end_amt) " +
                    "values ({0}, {1}, {2}, 12, 2, 10, 20)", new DateTime(2002, 2, 4), Branch, Item(1));
        }

        private void Clean()
        {
            // Rows that point at the items and branch are removed before the items, brand, class
            // and branch themselves.
            Db.Exec("delete from t_da_jxc_daysum where branch_no = {0}", Branch);
            Db.Exec("delete from t_rm_saleflow where branch_no = {0}", Branch);
            Db.Exec("delete from t_im_branch_stock where branch_no = {0}", Branch);
            Db.Exec("delete from t_bd_item_info where item_no like {0}", "S" + u + "%");
            Db.Exec("delete from t_bd_item_brand where item_brand = {0}", Brand);
            Db.Exec("delete from t_bd_item_cls where item_clsno = {0}", Cls);
            Db.Exec("delete from t_bd_branch_info where branch_no = {0}", Branch);
        }

        private JObject Post(string report, object filter)
        {
            // Every query shares page 1 of 20 rows, the test's branch and a range holding tickets
            // 2 to 4 but not 1 or 5; the filter is merged on top, so its properties add to or
            // replace these.
            var body = JObject.FromObject(new { page = 1, rows = 20, start_date = "2002-02-01", end_date = "2002-02-28", branch_no = Branch });
            body.Merge(JObject.FromObject(filter));
            return Site.PostJson("api/" + report + "/Query", body, Site.OperatorCookie());
        }

        private JObject Query(string report, object filter)
        {
            var answer = Post(report, filter);
            // A failed answer stops the test with the report name and the site's message.
            Assert.True((bool)answer["success"], report + ": " + answer["message"]);
            return answer;
        }

        [Fact]
        public void Salelessness_reports_list_stock_that_did_not_sell_in_the_range()
        {
            try
            {
                Seed();
                // Without max_sale_qty only stock that sold nothing qualifies: item 1 alone, 10
                // pieces worth 20.00, since item 2 sold and item 3 holds no stock.
                var goods = Query("RptSalelessnessAnalysisGoods", new { item_clsno = Cls });
                var row = Assert.Single(goods["rows"]);
                Assert.Equal(Item(1), (string)row["item_no"]);
                Assert.Equal(20m, (decimal)row["stock_amt"]);
                Assert.Equal(10m, (decimal)goods["footer"][0]["stock_qty"]);

                // max_sale_qty = 3 admits items whose net sales are at most 3, adding item 2; the
                // footer then sums stock 10 + 5 = 15 and sales 0 + 3 = 3.
                var upTo3 = Query("RptSalelessnessAnalysisGoods", new { item_clsno = Cls, max_sale_qty = 3, sort = "item_no" });
                Assert.Equal(new[] { Item(1), Item(2) }, upTo3["rows"].Select(r => (string)r["item_no"]));
                Assert.Equal(15m, (decimal)upTo3["footer"][0]["stock_qty"]);
                Assert.Equal(3m, (decimal)upTo3["footer"][0]["sale_qty"]);

                // The branch view folds the same two items into one row: item_count 2 and stock 20
                // + 15 = 35.00.
                var branch = Query("RptSalelessnessAnalysisBranch", new { item_clsno = Cls, max_sale_qty = 3 });
                Assert.Equal(2, (int)Assert.Single(branch["rows"])["item_count"]);
                Assert.Equal(35m, (decimal)branch["footer"][0]["stock_amt"]);
            }
            finally
            {
                Clean();
            }
        }

        [Fact]
        public void Sales_and_stock_reports_put_net_sales_beside_current_stock()
        {
            try
            {
                Seed();
                // The brand filter keeps all three items, with or without stock; sorted by
                // item_no, rows[1] is item 2, and the footer adds item 3's 20.00 for 50.00 while
                // stock stays 15.
                var goods = Query("RptSalesAndStockAnalysisGoods", new { item_brand = Brand, sort = "item_no" });
                Assert.Equal(3, (int)goods["total"]);
                var second = goods["rows"][1];
                Assert.Equal(Item(2), (string)second["item_no"]);
                Assert.Equal(3m, (decimal)second["sale_qty"]);
                Assert.Equal(30m, (decimal)second["sale_amt"]);
                Assert.Equal(50m, (decimal)goods["footer"][0]["sale_amt"]);
                Assert.Equal(15m, (decimal)goods["footer"][0]["stock_qty"]);

                // One row for the test's class, named from t_bd_item_cls, carrying the 35.00 of
                // stock.
                var cls = Query("RptSalesAndStockAnalysisClass", new { item_clsno = Cls });
                Assert.Equal("库存测试类", (string)Assert.Single(cls["rows"])["item_clsname"]);
                Assert.Equal(35m, (decimal)cls["footer"][0]["stock_amt"]);
            }
            finally
            {
                Clean();
            }
        }

        [Fact]
        public void Daily_variation_and_historical_stock_read_the_daily_summary()
        {
            try
            {
                Seed();
                SeedDays();
                // Both summary days fall in the range, so there are two rows; the footer's out_qty
                // 2 comes from day 2.
                var days = Query("RptItemDailyVariation", new { item_no = Item(1) });
                Assert.Equal(2, (int)days["total"]);
                var first = days["rows"][0];
                Assert.Equal(new DateTime(2002, 2, 3), (DateTime)first["oper_date"]);
                Assert.Equal(5m, (decimal)first["in_qty"]);
                Assert.Equal(3m, (decimal)first["sale_qty"]);
                Assert.Equal(2m, (decimal)days["footer"][0]["out_qty"]);

                // On the first summary day stock is that day's end_qty, 12; on a later date with
                // no row of its own the report gives day 2's closing 10.
                var history = Query("RptHistoricalStockAnaly", new { query_date = "2002-02-03", item_clsno = Cls });
                Assert.Equal(12m, (decimal)Assert.Single(history["rows"])["stock_qty"]);
                Assert.Equal(10m, (decimal)Query("RptHistoricalStockAnaly", new { query_date = "2002-02-20", item_clsno = Cls })["footer"][0]["stock_qty"]);

                // Posted without Post's defaults: item 2's single stock row at 5 × 3 gives 15.00.
                var stock = Site.PostJson("api/RptItemDailyVariationAnalysis/GetItemInventory", new { item_no = Item(2) }, Site.OperatorCookie());
                Assert.Equal(15m, (decimal)Assert.Single(stock["rows"])["stock_amt"]);
            }
            finally
            {
                Clean();
            }
        }

        [Fact]
        public void Refuses_a_query_without_a_date_range()
        {
            // With empty dates the site refuses the query; nothing is seeded, so nothing needs
            // cleaning.
            var body = new { page = 1, rows = 20, start_date = "", end_date = "", branch_no = Branch };
            var answer = Site.PostJson("api/RptItemDailyVariation/Query", body, Site.OperatorCookie());
            Assert.False((bool)answer["success"]);
            Assert.Equal("请选择查询的开始日期和结束日期！", (string)answer["message"]);
        }
    }
}
