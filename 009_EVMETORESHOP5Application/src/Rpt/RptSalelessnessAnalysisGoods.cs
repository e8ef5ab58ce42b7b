/*
 * Lists slow-moving items, one row each, with stock and sales summed over the branches where the
 * item counts as slow. A branch where the item sells more than max_sale_qty adds nothing to its
 * row. StockSaleReport builds the SQL, and rows sort by stock amount, highest first.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 滞销分析[货号]：每个商品一行，合计各机构的滞销库存（某机构当前库存大于 0、start_date..end_date 的销量不超过
    /// max_sale_qty，缺省 0）。条件同滞销分析[消费单位]。
    /// </summary>
    public class RptSalelessnessAnalysisGoodsAppService : RptStockReportAppService<RptSalelessnessAnalysisDTO>
    {
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            return StockSaleReport(args, false, true,
                "i.item_no, i.item_name, i.item_subno, i.unit_no, i.item_size,"
                + " i.item_clsno, c.item_clsname, i.item_brand, b.item_brandname,"
                + " SUM(x.stock_qty) AS stock_qty, SUM(x.stock_amt) AS stock_amt, SUM(x.sale_qty) AS sale_qty, SUM(x.sale_amt) AS sale_amt",
                "i.item_no, i.item_name, i.item_subno, i.unit_no, i.item_size,"
                + " i.item_clsno, c.item_clsname, i.item_brand, b.item_brandname",
                "t.[stock_amt] DESC, t.[item_no]");
        }
    }
}
