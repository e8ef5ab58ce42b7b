/*
 * Describes one selected or entered item row. Besides its own color and size it can carry
 * color_group, size_group or barcode_group lists, and sort_no is nullable.
 */
using System.Collections.Generic;

namespace EVMETOR.ESHOP5.Application.Core
{
    /// <summary>
    /// 选定/录入商品的一行：明细样式时是一个条码，横式时带 size_group，标准样式时带 barcode_group
    /// </summary>
    public class BaseItemDTO
    {
        public string item_no { get; set; }
        public string item_barcode { get; set; }
        public string color_id { get; set; }
        public string color_name { get; set; }
        public string size_id { get; set; }
        public string size_name { get; set; }
        public int? sort_no { get; set; }
        public List<ColorDTO> color_group { get; set; }
        public List<SizeDTO> size_group { get; set; }
        public List<BarcodeDTO> barcode_group { get; set; }
    }
}
