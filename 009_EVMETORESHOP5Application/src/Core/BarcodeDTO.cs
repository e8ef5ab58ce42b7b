/*
 * One barcode of an item with its color, size and quantities. qty and init_qty may be null;
 * sort_no always has a value, zero by default.
 */
namespace EVMETOR.ESHOP5.Application.Core
{
    /// <summary>
    /// 货号下的一个条码（颜色+尺码）及其数量，标准样式网格的 barcode_group 成员
    /// </summary>
    public class BarcodeDTO
    {
        public string item_barcode { get; set; }
        public string color_id { get; set; }
        public string color_name { get; set; }
        public string size_id { get; set; }
        public string size_name { get; set; }
        public decimal? qty { get; set; }
        public decimal? init_qty { get; set; }
        public int sort_no { get; set; }
    }
}
