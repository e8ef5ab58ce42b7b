/*
 * Reads a branch item's stock per barcode through PosServiceDAL.GetBarcodeStock with fixed filter
 * arguments, and names the returned table after the method.
 */
using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.WEBSERVICE.BLL
{
    /// <summary>
    /// 商品条码
    /// </summary>
    public class ItemBarcodeBll
    {
        private readonly PosServiceDAL _dal = new PosServiceDAL();

        /// <summary>
        /// 门店商品各条码（颜色、尺码）的库存，含零库存
        /// </summary>
        public DataTable GetItemBarcodeStockQty(string branchNo, string itemNo)
        {
            DataTable dt = _dal.GetBarcodeStock(branchNo, itemNo, "", "", "", "1", "", "", "", "", "", true, false, true, "", true);
            dt.TableName = "GetItemBarcodeStockQty";
            return dt;
        }
    }
}
