/*
 * Lists slow-moving stock per item class. StockSaleReport tests each branch-and-item pair against
 * the slow condition before grouping by the item's class number and name. The DTO's property names
 * match the SELECT aliases.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 滞销分析[小类]的一行
    /// </summary>
    public class RptSalelessnessAnalysisClassDTO
    {
        public string item_clsno { get; set; }
        public string item_clsname { get; set; }
        /// <summary>滞销商品数</summary>
        public int? item_count { get; set; }
        public decimal? stock_qty { get; set; }
        public decimal? stock_amt { get; set; }
        public decimal? sale_qty { get; set; }
        public decimal? sale_amt { get; set; }
    }

    /// <summary>
    /// 滞销分析[小类]：每个商品类别（商品所在的小类）一行，汇总各机构的滞销商品（当前库存大于 0、start_date..end_date
    /// 的销量不超过 max_sale_qty，缺省 0）。条件同滞销分析[消费单位]。
    /// </summary>
    public class RptSalelessnessAnalysisClassAppService : RptStockReportAppService<RptSalelessnessAnalysisClassDTO>
    {
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            // Take an item that is slow in two branches. It counts once in item_count, because of
            // COUNT DISTINCT, while its stock and sales are summed over both branches. The default
            // order is by class number.
            return StockSaleReport(args, false, true,
                "i.item_clsno, c.item_clsname, COUNT(DISTINCT x.item_no) AS item_count,"
                + " SUM(x.stock_qty) AS stock_qty, SUM(x.stock_amt) AS stock_amt, SUM(x.sale_qty) AS sale_qty, SUM(x.sale_amt) AS sale_amt",
                "i.item_clsno, c.item_clsname",
                "t.[item_clsno]");
        }
    }
}
