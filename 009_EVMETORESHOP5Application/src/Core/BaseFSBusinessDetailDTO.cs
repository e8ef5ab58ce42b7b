/*
 * Carries one detail row of a color-and-size document, with its flow and row ids, quantity and
 * amount beside its color and size. Depending on the grid pattern, it holds one barcode, a
 * size_group list or a barcode_group list.
 */
using System.Collections.Generic;

namespace EVMETOR.ESHOP5.Application.Core
{
    /// <summary>
    /// 颜色尺码（FS）业务单据明细，字段与 BaseBusinessDetail 同名；
    /// 明细样式时是一个条码，横式时带 size_group，标准样式时带 barcode_group
    /// </summary>
    public class BaseFSBusinessDetailDTO
    {
        public decimal flow_id { get; set; }
        public decimal? row_id { get; set; }
        public string sheet_no { get; set; }
        public string item_no { get; set; }
        public decimal? real_qty { get; set; }
        public decimal? sub_amt { get; set; }
        public string item_barcode { get; set; }
        public string color_id { get; set; }
        public string color_name { get; set; }
        public string size_id { get; set; }
        public string size_name { get; set; }
        public List<SizeDTO> size_group { get; set; }
        public List<BarcodeDTO> barcode_group { get; set; }
    }
}
