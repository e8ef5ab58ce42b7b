/*
 * Plain data holder for one barcode and size of a colour, with nullable quantities and an int sort
 * number.
 */
namespace EVMETOR.ESHOP5.Application.Core
{
    /// <summary>
    /// 一个颜色下的一个尺码（条码）及其数量，横式网格的 size_group 成员
    /// </summary>
    public class SizeDTO
    {
        public string item_barcode { get; set; }
        public string size_id { get; set; }
        public string size_name { get; set; }
        public decimal? qty { get; set; }
        public decimal? init_qty { get; set; }
        public int sort_no { get; set; }
    }
}
