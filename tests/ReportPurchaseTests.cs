/*
 * Writes a warehouse branch, a supplier, a class, a brand whose code also serves as a season code,
 * two items and six purchase sheets, then checks what the purchase report services total for
 * February 2001. Only approved receipts (PI) and returns (RO) inside the range should count: PI 3
 * and RO 6 are unapproved, and PI 4 falls in March. Query fixes the range and the test branch and
 * asserts success, so the refusal test posts directly. Clean runs in finally and removes sheet
 * details before their masters, then the master data, all by the suffix u.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVMETOR.ESHOP5.Tests
{
    /// <summary>
    /// Purchase reports (api/RptPurchase*, api/SupplierPurchaseQueryItem) over approved receipt (PI) and
    /// return (RO) sheets that the test writes into t_pm_sheet_master/detail.
    /// </summary>
    [Collection("Database")]
    public class ReportPurchaseTests
    {
        private readonly string u = Db.Unique(6);
        private string Branch { get { return "B" + u; } }
        private string Sup { get { return "S" + u; } }
        private string Cls { get { return "C" + u; } }
        private string Item(int n) { return "I" + u + n; }
        /// <summary>
        /// Sheet numbers start with the sheet type, so Clean can remove both kinds with "PI" + u +
        /// "%" and "RO" + u + "%".
        /// </summary>
        private string Sheet(string type, int n) { return type + u + n; }

        private void Seed()
        {
            Db.Exec("insert into t_bd_branch_info (branch_no, branch_name, trade_type) values ({0}, '采购测试仓', '5')", Branch);
            Db.Exec("insert into t_bd_supcust_info (supcust_no, supcust_flag, sup_name, discount) values ({0}, 'S', '测试供应商', 1)", Sup);
            Db.Exec("insert into t_bd_item_cls (item_clsno, item_clsname, comp_rate) values ({0}, '测试类', 0)", Cls);
            Db.Exec("insert into t_bd_item_brand (item_brand, item_brandname) values ({0}, '测试品牌')", "R" + u);
            // item_brand and season_no both take "R" + u ({4}), which is also the season_id
            // inserted next, so the season report can name the items' season.
            for (int n = 1; n <= 2; n++)
                Db.Exec("insert into t_bd_item_info (item_no, item_subno, item_name, item_clsno, item_brand, unit_no, price, base_price, year_no, season_no) " +
                        "values ({0}, {1}, {2}, {3}, {4}, '个', 1, 1, '2001', {4})", Item(n), "Z" + Item(n), "商品" + n, Cls, "R" + u);
            Db.Exec("insert into t_bd_season_code (season_id, season_name, oper_date) values ({0}, '测试季', {1})", "R" + u, DateTime.Now);
            // type, n, date, approved, lines (item, qty, amt)
            AddSheet("PI", 1, "2001-02-03 10:00", "1", Tuple.Create(1, 10m, 50m), Tuple.Create(2, 4m, 40m));
            AddSheet("PI", 2, "2001-02-05 18:00", "1", Tuple.Create(1, 6m, 30m));
            AddSheet("PI", 3, "2001-02-04 09:00", "0", Tuple.Create(1, 100m, 500m));   // not approved
            AddSheet("PI", 4, "2001-03-01 09:00", "1", Tuple.Create(1, 100m, 500m));   // after the range
            AddSheet("RO", 5, "2001-02-04 11:00", "1", Tuple.Create(1, 3m, 15m), Tuple.Create(2, 1m, 10m));
            AddSheet("RO", 6, "2001-02-04 12:00", "0", Tuple.Create(2, 7m, 70m));      // not approved
        }

        /// <summary>
        /// Writes one master, with trans_no equal to the type and approve_flag "1" or "0", then one
        /// detail per tuple (item number, real_qty, sub_amt); valid_price is fixed at 5 and not
        /// tied to the amount.
        /// </summary>
        private void AddSheet(string type, int n, string date, string approved, params Tuple<int, decimal, decimal>[] lines)
        {
            Db.Exec("insert into t_pm_sheet_master (sheet_no, trans_no, branch_no, supcust_no, oper_date, approve_flag, voucher_no) " +
                    "values ({0}, {1}, {2}, {3}, {4}, {5}, {6})", Sheet(type, n), type, Branch, Sup, DateTime.Parse(date), approved, "PO" + u);
            foreach (var l in lines)
                Db.Exec("insert into t_pm_sheet_detail (sheet_no, item_no, real_qty, sub_amt, valid_price) values ({0}, {1}, {2}, {3}, 5)",
                        Sheet(type, n), Item(l.Item1), l.Item2, l.Item3);
        }

        private void Clean()
        {
            Db.Exec("delete from t_pm_sheet_detail where sheet_no like {0} or sheet_no like {1}", "PI" + u + "%", "RO" + u + "%");
            Db.Exec("delete from t_pm_sheet_master where sheet_no like {0} or sheet_no like {1}", "PI" + u + "%", "RO" + u + "%");
            Db.Exec("delete from t_bd_item_info where item_no like {0}", "I" + u + "%");
            Db.Exec("delete from t_bd_item_brand where item_brand = {0}", "R" + u);
            Db.Exec("delete from t_bd_season_code where season_id = {0}", "R" + u);
            Db.Exec("delete from t_bd_item_cls where item_clsno = {0}", Cls);
            Db.Exec("delete from t_bd_supcust_info where supcust_no = {0}", Sup);
            Db.Exec("delete from t_bd_branch_info where branch_no = {0}", Branch);
        }

        /// <summary>
        /// Default body: page 1, 20 rows, Feb 1–28 2001 and the test branch; Merge lets a filter
        /// replace any of these, as end_date does later.
        /// </summary>
        private JObject Query(string report, object filter = null)
        {
            var body = JObject.FromObject(new { page = 1, rows = 20, start_date = "2001-02-01", end_date = "2001-02-28", branch_no = Branch });
            if (filter != null)
                body.Merge(JObject.FromObject(filter));
            var answer = Site.PostJson("api/" + report + "/Query", body, Site.OperatorCookie());
            Assert.True((bool)answer["success"], report + ": " + answer["message"]);
            return answer;
        }

        [Fact]
        public void Purchase_reports_sum_the_approved_receipts_in_the_date_range()
        {
            try
            {
                Seed();
                // Sorted by item_no, item 1 has in_qty 10 + 6 = 16 and the footer in_amt is 50 +
                // 40 + 30 = 120; PI 3 and PI 4 would each add 100 units if they counted.
                var items = Query("RptPurchaseItemQueryItem", new { sort = "item_no" });
                Assert.Equal(2, (int)items["total"]);
                Assert.Equal(new[] { Item(1), Item(2) }, items["rows"].Select(r => (string)r["item_no"]));
                Assert.Equal(16m, (decimal)items["rows"][0]["in_qty"]);
                Assert.Equal("商品1", (string)items["rows"][0]["item_name"]);
                Assert.Equal(120m, (decimal)items["footer"][0]["in_amt"]);

                // The class filter matches both items; PI 1 and PI 2 come back in date order, and
                // PI 1 is worth 50 + 40 = 90.
                var sheets = Query("RptPurchaseItemQuerySheet", new { item_clsno = Cls });
                Assert.Equal(new[] { Sheet("PI", 1), Sheet("PI", 2) }, sheets["rows"].Select(r => (string)r["sheet_no"]));
                Assert.Equal("测试供应商", (string)sheets["rows"][0]["sup_name"]);
                Assert.Equal(90m, (decimal)sheets["rows"][0]["in_amt"]);

                // every grouping holds the same receipts: one row each here, same footer
                foreach (var report in new[] { "RptPurchaseItemQueryBrand", "RptPurchaseItemQueryClass", "RptPurchaseItemQuerySeason", "RptPurchaseItemQuerySupply" })
                {
                    var answer = Query(report);
                    Assert.Equal(1, (int)answer["total"]);
                    Assert.Equal(20m, (decimal)answer["footer"][0]["in_qty"]);
                    Assert.Equal(120m, (decimal)answer["rows"][0]["in_amt"]);
                }

                Assert.Equal("测试季", (string)Query("RptPurchaseItemQuerySeason")["rows"][0]["season_name"]);
                // item_no is given the item_subno "Z" + Item(2) and still matches; end date Feb 4
                // keeps PI 1 (Feb 3) and drops PI 2 (Feb 5), leaving 4 units.
                var one = Query("RptPurchaseItemQueryItem", new { item_no = "Z" + Item(2), end_date = "2001-02-04" });
                Assert.Equal(4m, (decimal)one["footer"][0]["in_qty"]);
                Assert.Equal(1, (int)one["total"]);
            }
            finally
            {
                Clean();
            }
        }

        [Fact]
        public void Purchase_return_reports_sum_the_approved_returns()
        {
            try
            {
                Seed();
                // Sorted by ret_amt descending, item 1 (15) comes before item 2 (10); RO 6's 7
                // units for 70 are unapproved and left out, so the footer is 15 + 10 = 25.
                var items = Query("RptPurchaseROItemQueryItem", new { sort = "ret_amt", order = "desc" });
                Assert.Equal(new[] { Item(1), Item(2) }, items["rows"].Select(r => (string)r["item_no"]));
                Assert.Equal(3m, (decimal)items["rows"][0]["ret_qty"]);
                Assert.Equal(25m, (decimal)items["footer"][0]["ret_amt"]);

                foreach (var report in new[] { "RptPurchaseROItemQueryBrand", "RptPurchaseROItemQueryClass", "RptPurchaseROItemQuerySupply" })
                {
                    // Each grouping has one row with 3 + 1 = 4 returned units.
                    var answer = Query(report, new { supcust_no = Sup });
                    Assert.Equal(1, (int)answer["total"]);
                    Assert.Equal(4m, (decimal)answer["footer"][0]["ret_qty"]);
                }

                // The supplier report puts receipts and returns on one row per item: item 1 has 16
                // in and 3 back; the footers are 120 and 25.
                var sup = Query("SupplierPurchaseQueryItem", new { supcust_no = Sup, sort = "item_no" });
                Assert.Equal(2, (int)sup["total"]);
                Assert.Equal(16m, (decimal)sup["rows"][0]["in_qty"]);
                Assert.Equal(3m, (decimal)sup["rows"][0]["ret_qty"]);
                Assert.Equal(120m, (decimal)sup["footer"][0]["in_amt"]);
                Assert.Equal(25m, (decimal)sup["footer"][0]["ret_amt"]);
            }
            finally
            {
                Clean();
            }
        }

        [Fact]
        public void Purchase_report_refuses_a_missing_date_range()
        {
            // end_date is left out here rather than emptied, and the service still refuses; this
            // test needs no seed.
            var answer = Site.PostJson("api/RptPurchaseROItemQuerySupply/Query", new { page = 1, rows = 20, start_date = "2001-02-01" }, Site.OperatorCookie());
            Assert.False((bool)answer["success"]);
            Assert.Equal("请选择查询的开始日期和结束日期！", (string)answer["message"]);
        }
    }
}
