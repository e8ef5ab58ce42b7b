/*
 * One barcode of an item with its color and size, as filled by QueryItemBarcodes. sort_no is the
 * size's sort order and is null when no size record matches.
 */
namespace EVMETOR.ESHOP5.Application.Bas
{
    /// <summary>
    /// 货号的一个条码与其颜色、尺码（t_bd_item_barcode 连颜色、尺码资料）
    /// </summary>
    public class ItemBarcodeMapDTO
    {
        public string item_no { get; set; }
        public string item_barcode { get; set; }
        public string color_id { get; set; }
        public string color_name { get; set; }
        public string size_id { get; set; }
        public string size_name { get; set; }
        public int? sort_no { get; set; }
    }
}
