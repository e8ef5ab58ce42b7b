/*
 * Defines the slow-moving report per item barcode, with colour and size names, summed over
 * branches, together with its row type. GetReportSql passes StockSaleReport the column list,
 * grouping list and sort, as the per-branch variant does.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 滞销分析[条码]的一行
    /// </summary>
    public class RptSalelessnessAnalysisBarcodeDTO
    {
        public string item_no { get; set; }
        public string item_name { get; set; }
        public string item_subno { get; set; }
        public string unit_no { get; set; }
        public string item_size { get; set; }
        public string item_barcode { get; set; }
        public string color_name { get; set; }
        public string size_name { get; set; }
        /// <summary>当前条码库存</summary>
        public decimal? stock_qty { get; set; }
        /// <summary>期间销量（退货记负）</summary>
        public decimal? sale_qty { get; set; }
        /// <summary>期间销售金额</summary>
        public decimal? sale_amt { get; set; }
    }

    /// <summary>
    /// 滞销分析[条码]：每个商品条码（颜色、尺码）一行，合计各机构的滞销条码库存（某机构条码库存 t_im_barcode_stock
    /// 大于 0、start_date..end_date 该条码的销量不超过 max_sale_qty，缺省 0）。条件同滞销分析[消费单位]。
    /// </summary>
    public class RptSalelessnessAnalysisBarcodeAppService : RptStockReportAppService<RptSalelessnessAnalysisBarcodeDTO>
    {
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            // No branch column is selected or grouped, so one barcode's rows from every branch sum
            // into one; the lists rely on aliases x, i, co and sz from StockSaleReport's query.
            return StockSaleReport(args, true, true,
                "i.item_no, i.item_name, i.item_subno, i.unit_no, i.item_size, x.item_barcode, co.color_name, sz.size_name,"
                + " SUM(x.stock_qty) AS stock_qty, SUM(x.sale_qty) AS sale_qty, SUM(x.sale_amt) AS sale_amt",
                "i.item_no, i.item_name, i.item_subno, i.unit_no, i.item_size, x.item_barcode, co.color_name, sz.size_name",
                "t.[item_no], t.[item_barcode]");
        }
    }
}
