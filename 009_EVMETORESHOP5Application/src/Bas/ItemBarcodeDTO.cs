/*
 * Pairs an item number with one of its barcodes.
 */
namespace EVMETOR.ESHOP5.Application.Bas
{
    /// <summary>
    /// 商品条码
    /// </summary>
    public class ItemBarcodeDTO
    {
        public string item_no { get; set; }
        public string item_barcode { get; set; }
    }
}
