/*
 * Finds items that have positive stock and little or no net sales in the period. A static builder,
 * shared with the per-warehouse report, assembles one ReportSql. It registers the date parameters,
 * a branch condition and the item filters. It then wraps a per-branch stock-and-sales subquery
 * with item and branch joins and a last-sale lookup. HAVING applies the stock and sales limits
 * after the branches are summed.
 */
using EVMETOR.ESHOP5.Application.Core;
using System;
using System.Data.SqlClient;
using System.Text;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 商品滞销分析的一行（商品滞销分析每个商品一行，机构列为空；商品滞销分析（厂商）每个仓库一行一商品）
    /// </summary>
    public class RptBadsaleItemDTO
    {
        public string branch_no { get; set; }
        public string branch_name { get; set; }
        public string item_no { get; set; }
        public string item_name { get; set; }
        public string item_subno { get; set; }
        public string unit_no { get; set; }
        public string item_size { get; set; }
        public string item_clsno { get; set; }
        public string item_clsname { get; set; }
        public string item_brand { get; set; }
        public string item_brandname { get; set; }
        /// <summary>主供应商（厂商）</summary>
        public string supcust_no { get; set; }
        public string sup_name { get; set; }
        /// <summary>当前库存</summary>
        public decimal? stock_qty { get; set; }
        /// <summary>当前库存金额（库存 × 成本价）</summary>
        public decimal? stock_amt { get; set; }
        /// <summary>期间销量（退货记负）</summary>
        public decimal? sale_qty { get; set; }
        /// <summary>结束日期前最后一次销售的时间（从未销售为空）</summary>
        public DateTime? last_sale_date { get; set; }
    }

    /// <summary>
    /// 商品滞销分析：每个商品一行，合计所选机构的当前库存与 start_date..end_date 的销量，只列库存大于 0 且销量不超过
    /// max_sale_qty（缺省 0）的商品，并给出最后销售时间。条件：start_date、end_date（必填）、branch_no、item_clsno、
    /// item_brand、supcust_no（主供应商）、item_no、max_sale_qty。
    /// </summary>
    public class RptBadsaleItemAppService : RptStockReportAppService<RptBadsaleItemDTO>
    {
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            return BadSaleSql(args, false);
        }

        /// <summary>滞销商品的 SQL：byBranch 时按仓库与商品分行，否则按商品</summary>
        internal static ReportSql BadSaleSql(ReportArgs args, bool byBranch)
        {
            // The largest stock value comes first, grouped by branch when byBranch is set.
            var report = new ReportSql
            {
                DefaultOrderBy = byBranch ? "t.[branch_no], t.[stock_amt] DESC, t.[item_no]" : "t.[stock_amt] DESC, t.[item_no]"
            };
            // Registers the date parameters; the last-sale lookup below relies on @end_date being
            // present.
            AddDateRange(report, args);
            // branchWhere is passed into the stock-and-sale subquery, and, with {b} replaced by
            // f.branch_no, into the last-sale lookup, so both parts see the same branch condition.
            string branchWhere = BranchWhere(report, args);
            // Starting from 1 = 1 lets the item filters be appended as further conditions.
            var where = new StringBuilder("1 = 1");
            AddItemFilter(where, report, args);
            // A missing max_sale_qty becomes 0. Example: an item with stock 5 and net sales 0, or
            // net returns, is listed; one with net sales of 1 is not.
            report.Parameters.Add(new SqlParameter("@max_sale_qty", Number(args.SearchParas, "max_sale_qty") ?? 0m));

            // keys feeds both the select list and GROUP BY. The Replace adds the supcust_no alias
            // only in the select, because GROUP BY cannot take an alias.
            string keys = (byBranch ? "x.branch_no, br.branch_name, " : "")
                + "i.item_no, i.item_name, i.item_subno, i.unit_no, i.item_size, i.item_clsno, c.item_clsname,"
                + " i.item_brand, b.item_brandname, i.main_supcust, s.sup_name";
            // The lookup takes the latest flow date before @end_date per branch and item, skipping
            // sell_way 'B' rows. It is joined on branch and item, so last_sale_date is null for an
            // item never sold in that branch before end_date. MAX then keeps the latest date when
            // branches are merged. The inner join to t_bd_item_info drops stock rows whose item is
            // not in the item master.
            report.Sql = "SELECT " + keys.Replace("i.main_supcust", "i.main_supcust AS supcust_no") + ","
                + " SUM(x.stock_qty) AS stock_qty, SUM(x.stock_amt) AS stock_amt, SUM(x.sale_qty) AS sale_qty,"
                + " MAX(ls.last_sale_date) AS last_sale_date"
                + " FROM (" + StockAndSaleByBranchItem(branchWhere) + ") x"
                + " INNER JOIN t_bd_item_info i ON i.item_no = x.item_no" + ItemJoins
                + " LEFT JOIN t_bd_branch_info br ON br.branch_no = x.branch_no"
                + " LEFT JOIN (SELECT f.branch_no, f.item_no, MAX(f.oper_date) AS last_sale_date FROM t_rm_saleflow f"
                + " WHERE f.oper_date < @end_date AND f.sell_way <> 'B'" + branchWhere.Replace("{b}", "f.branch_no")
                + " GROUP BY f.branch_no, f.item_no) ls ON ls.branch_no = x.branch_no AND ls.item_no = x.item_no"
                + " WHERE " + where
                + " GROUP BY " + keys
                + " HAVING SUM(x.stock_qty) > 0 AND SUM(x.sale_qty) <= @max_sale_qty";
            return report;
        }
    }
}
