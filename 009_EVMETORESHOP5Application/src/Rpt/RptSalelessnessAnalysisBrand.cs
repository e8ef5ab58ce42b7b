/*
 * Lists slow-moving stock per brand. StockSaleReport tests each branch-and-item pair against the
 * slow condition before grouping by brand, so the rows are summed across branches. The DTO's
 * property names match the SELECT aliases.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 滞销分析[品牌]的一行
    /// </summary>
    public class RptSalelessnessAnalysisBrandDTO
    {
        public string item_brand { get; set; }
        public string item_brandname { get; set; }
        /// <summary>滞销商品数</summary>
        public int? item_count { get; set; }
        public decimal? stock_qty { get; set; }
        public decimal? stock_amt { get; set; }
        public decimal? sale_qty { get; set; }
        public decimal? sale_amt { get; set; }
    }

    /// <summary>
    /// 滞销分析[品牌]：每个品牌一行，汇总各机构的滞销商品（当前库存大于 0、start_date..end_date 的销量不超过
    /// max_sale_qty，缺省 0）。条件同滞销分析[消费单位]。
    /// </summary>
    public class RptSalelessnessAnalysisBrandAppService : RptStockReportAppService<RptSalelessnessAnalysisBrandDTO>
    {
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            // Take an item that is slow in two branches. It adds 1 to item_count, because the
            // count is COUNT DISTINCT, but it adds the stock of both branches to stock_qty and
            // stock_amt.
            return StockSaleReport(args, false, true,
                "i.item_brand, b.item_brandname, COUNT(DISTINCT x.item_no) AS item_count,"
                + " SUM(x.stock_qty) AS stock_qty, SUM(x.stock_amt) AS stock_amt, SUM(x.sale_qty) AS sale_qty, SUM(x.sale_amt) AS sale_amt",
                "i.item_brand, b.item_brandname",
                "t.[item_brand]");
        }
    }
}
