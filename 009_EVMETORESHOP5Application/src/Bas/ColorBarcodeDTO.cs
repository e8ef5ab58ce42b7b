/*
 * One color, by id and name, found among an item's barcodes.
 */
namespace EVMETOR.ESHOP5.Application.Bas
{
    /// <summary>
    /// 货号条码中出现的一个颜色
    /// </summary>
    public class ColorBarcodeDTO
    {
        public string color_id { get; set; }
        public string color_name { get; set; }
    }
}
