/*
 * Lists period sales and current stock per brand. StockSaleReport adds signed sales to branch
 * stock per branch and item, keeps pairs with nonzero stock or sales, joins item info and groups
 * by brand. Rows sort by sale amount, highest first, then by brand number.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 销售与库存统计[品牌]的一行
    /// </summary>
    public class RptSalesAndStockAnalysisBrandDTO
    {
        public string item_brand { get; set; }
        public string item_brandname { get; set; }
        public decimal? sale_qty { get; set; }
        public decimal? sale_amt { get; set; }
        public decimal? stock_qty { get; set; }
        public decimal? stock_amt { get; set; }
    }

    /// <summary>
    /// 销售与库存统计[品牌]：每个品牌一行，start_date..end_date 的销售与当前库存。条件同销售与库存统计[货号]。
    /// </summary>
    public class RptSalesAndStockAnalysisBrandAppService : RptStockReportAppService<RptSalesAndStockAnalysisBrandDTO>
    {
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            return StockSaleReport(args, false, false,
                "i.item_brand, b.item_brandname,"
                + " SUM(x.sale_qty) AS sale_qty, SUM(x.sale_amt) AS sale_amt, SUM(x.stock_qty) AS stock_qty, SUM(x.stock_amt) AS stock_amt",
                "i.item_brand, b.item_brandname",
                "t.[sale_amt] DESC, t.[item_brand]");
        }
    }
}
