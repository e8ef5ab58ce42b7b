/*
 * Holds one barcode row of an item: the item code, the barcode text, its colour and size codes,
 * and a modification time that may be null.
 */
using System;

namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 商品条码（t_bd_item_barcode）：子码或附加条码，color_code、size_code 为花色、尺码编码（列 color_id、size_id）
    /// </summary>
    public class t_bd_item_barcode
    {
        public string item_no { get; set; }
        public string item_barcode { get; set; }
        public DateTime? modify_date { get; set; }
        public string color_code { get; set; }
        public string size_code { get; set; }
    }
}
