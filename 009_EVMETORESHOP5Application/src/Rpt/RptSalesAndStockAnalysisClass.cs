/*
 * Lists period sales and current stock per item class. StockSaleReport adds signed sales to branch
 * stock per branch and item, keeps pairs with nonzero stock or sales, joins item info and groups
 * by class number and name. Rows sort by sale amount, highest first.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 销售与库存统计[小类]的一行
    /// </summary>
    public class RptSalesAndStockAnalysisClassDTO
    {
        public string item_clsno { get; set; }
        public string item_clsname { get; set; }
        public decimal? sale_qty { get; set; }
        public decimal? sale_amt { get; set; }
        public decimal? stock_qty { get; set; }
        public decimal? stock_amt { get; set; }
    }

    /// <summary>
    /// 销售与库存统计[小类]：每个商品类别（商品所在的小类）一行，start_date..end_date 的销售与当前库存。
    /// 条件同销售与库存统计[货号]。
    /// </summary>
    public class RptSalesAndStockAnalysisClassAppService : RptStockReportAppService<RptSalesAndStockAnalysisClassDTO>
    {
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            return StockSaleReport(args, false, false,
                "i.item_clsno, c.item_clsname,"
                + " SUM(x.sale_qty) AS sale_qty, SUM(x.sale_amt) AS sale_amt, SUM(x.stock_qty) AS stock_qty, SUM(x.stock_amt) AS stock_amt",
                "i.item_clsno, c.item_clsname",
                "t.[sale_amt] DESC, t.[item_clsno]");
        }
    }
}
