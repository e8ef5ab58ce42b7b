/*
 * Stock quantity of one barcode at one branch, with the barcode's item, color and size. stock_qty
 * may be null.
 */
namespace EVMETOR.ESHOP5.Application.Bas
{
    /// <summary>
    /// 一个条码在一个机构的库存
    /// </summary>
    public class BarcodeStockInfoDTO
    {
        public string item_no { get; set; }
        public string item_barcode { get; set; }
        public string color_id { get; set; }
        public string color_name { get; set; }
        public string size_id { get; set; }
        public string size_name { get; set; }
        public decimal? stock_qty { get; set; }
    }
}
