/*
 * One size found among an item's barcodes. sort_no, which may be null, orders the sizes.
 */
namespace EVMETOR.ESHOP5.Application.Bas
{
    /// <summary>
    /// 货号条码中出现的一个尺码
    /// </summary>
    public class SizeBarcodeDTO
    {
        public string size_id { get; set; }
        public string size_name { get; set; }
        public int? sort_no { get; set; }
    }
}
