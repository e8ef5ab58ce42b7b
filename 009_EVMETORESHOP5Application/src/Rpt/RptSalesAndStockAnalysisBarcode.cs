/*
 * Lists period sales and current barcode stock per item barcode, with color and size names.
 * StockSaleReport uses the barcode source, which sums t_im_barcode_stock and signed sales per
 * branch, item and barcode, then groups the result across branches by the listed columns. The
 * DTO's property names match the SELECT aliases.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 销售与库存统计[条码]的一行
    /// </summary>
    public class RptSalesAndStockAnalysisBarcodeDTO
    {
        public string item_no { get; set; }
        public string item_name { get; set; }
        public string item_subno { get; set; }
        public string unit_no { get; set; }
        public string item_size { get; set; }
        public string item_barcode { get; set; }
        public string color_name { get; set; }
        public string size_name { get; set; }
        /// <summary>期间销量（退货记负）</summary>
        public decimal? sale_qty { get; set; }
        /// <summary>期间销售金额</summary>
        public decimal? sale_amt { get; set; }
        /// <summary>当前条码库存</summary>
        public decimal? stock_qty { get; set; }
    }

    /// <summary>
    /// 销售与库存统计[条码]：每个商品条码（颜色、尺码）一行，start_date..end_date 该条码的销售与各机构当前条码库存
    /// （t_im_barcode_stock）；只列有销售或有库存的条码。条件同销售与库存统计[货号]。
    /// </summary>
    public class RptSalesAndStockAnalysisBarcodeAppService : RptStockReportAppService<RptSalesAndStockAnalysisBarcodeDTO>
    {
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            // true, false selects the barcode source without the slow filter. Sales lines whose
            // barcode is null or empty are left out, so totals can fall below the item-level
            // report for the same range. There is no stock amount because the barcode source has
            // none.
            return StockSaleReport(args, true, false,
                "i.item_no, i.item_name, i.item_subno, i.unit_no, i.item_size, x.item_barcode, co.color_name, sz.size_name,"
                + " SUM(x.sale_qty) AS sale_qty, SUM(x.sale_amt) AS sale_amt, SUM(x.stock_qty) AS stock_qty",
                "i.item_no, i.item_name, i.item_subno, i.unit_no, i.item_size, x.item_barcode, co.color_name, sz.size_name",
                "t.[item_no], t.[item_barcode]");
        }
    }
}
