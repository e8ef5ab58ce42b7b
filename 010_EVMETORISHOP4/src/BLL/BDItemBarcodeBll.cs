using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 商品条码
    /// </summary>
    public class BDItemBarcodeBll
    {
        private readonly BDItemBarcodeDAL _dal = new BDItemBarcodeDAL();

        /// <summary>
        /// 按款号、颜色、尺码取条码，没有为空串
        /// </summary>
        public string GetBarcodeByItemNoColorSize(string itemNo, string colorId, string sizeId)
        {
            object barcode = _dal.GetBarcode(itemNo, colorId, sizeId);
            return barcode == null ? "" : barcode.ToString().Trim();
        }
    }
}
