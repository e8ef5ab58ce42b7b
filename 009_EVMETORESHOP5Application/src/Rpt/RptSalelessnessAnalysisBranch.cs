/*
 * Lists slow-moving stock per branch. StockSaleReport builds the SQL: it takes stock and period
 * sales per branch and item, keeps pairs with stock above zero and net sales at or below
 * max_sale_qty, then groups them by branch. The DTO's property names match the SELECT aliases.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 滞销分析[门店]的一行
    /// </summary>
    public class RptSalelessnessAnalysisBranchDTO
    {
        public string branch_no { get; set; }
        public string branch_name { get; set; }
        /// <summary>滞销商品数</summary>
        public int? item_count { get; set; }
        public decimal? stock_qty { get; set; }
        public decimal? stock_amt { get; set; }
        public decimal? sale_qty { get; set; }
        public decimal? sale_amt { get; set; }
    }

    /// <summary>
    /// 滞销分析[门店]：每个机构一行，汇总其滞销商品（当前库存大于 0、start_date..end_date 的销量不超过
    /// max_sale_qty，缺省 0）的个数、库存与销售。条件同滞销分析[消费单位]。
    /// </summary>
    public class RptSalelessnessAnalysisBranchAppService : RptStockReportAppService<RptSalelessnessAnalysisBranchDTO>
    {
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            // Arguments false, true select the item-level source and the slow-only filter.
            // item_count counts the distinct slow items in each branch. The default order is by
            // branch number.
            return StockSaleReport(args, false, true,
                "x.branch_no, br.branch_name, COUNT(DISTINCT x.item_no) AS item_count,"
                + " SUM(x.stock_qty) AS stock_qty, SUM(x.stock_amt) AS stock_amt, SUM(x.sale_qty) AS sale_qty, SUM(x.sale_amt) AS sale_amt",
                "x.branch_no, br.branch_name",
                "t.[branch_no]");
        }
    }
}
