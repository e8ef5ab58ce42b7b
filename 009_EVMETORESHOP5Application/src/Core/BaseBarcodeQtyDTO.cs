/*
 * Barcode quantity row posted with a sheet. SaveSheet stores only rows whose qty is non-zero.
 */
namespace EVMETOR.ESHOP5.Application.Core
{
    /// <summary>
    /// 单据的条码数量（t_im_sheet_barcode_qty 的一行）
    /// </summary>
    public class BaseBarcodeQtyDTO
    {
        public string item_no { get; set; }
        public string item_barcode { get; set; }
        public decimal? qty { get; set; }
    }
}
