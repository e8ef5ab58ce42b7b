using System;

namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 商品子码（条码）：款号下按花色、尺码的一个条码（表 t_bd_item_barcode 的 color_id、size_id 即 color_code、size_code）
    /// </summary>
    public class t_bd_item_barcode
    {
        /// <summary>款号</summary>
        public string item_no { get; set; }

        /// <summary>子码（条码）</summary>
        public string item_barcode { get; set; }

        /// <summary>花色编码</summary>
        public string color_code { get; set; }

        /// <summary>尺码编码</summary>
        public string size_code { get; set; }

        /// <summary>修改时间</summary>
        public DateTime? modify_date { get; set; }
    }
}
