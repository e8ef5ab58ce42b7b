/*
 * Business-layer wrapper over barcode data access. Every method forwards its arguments to
 * BDItemBarcodeDAL, except the business check, which goes to a new BDItemInfoDAL. The only change
 * to a result is that the colour/size barcode lookup comes back as a trimmed string.
 */
using EVMETOR.ISHOP4.DAL;
using System.Data;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 商品条码
    /// </summary>
    public class BDItemBarcodeBll
    {
        /// <summary>
        /// One data access object is created with this BLL object and shared by all its methods.
        /// </summary>
        private readonly BDItemBarcodeDAL _dal = new BDItemBarcodeDAL();

        /// <summary>
        /// 按款号、颜色、尺码取条码，没有为空串
        /// </summary>
        public string GetBarcodeByItemNoColorSize(string itemNo, string colorId, string sizeId)
        {
            object barcode = _dal.GetBarcode(itemNo, colorId, sizeId);
            // A null lookup result (no barcode for this style, colour and size) becomes "".
            // Callers can therefore test for an empty string instead of null. A found value is
            // trimmed, so "690123  " is returned as "690123".
            return barcode == null ? "" : barcode.ToString().Trim();
        }

        /// <summary>
        /// 商品的附加条码（不带花色尺码的条码）：item_no、item_barcode、modify_date
        /// </summary>
        public DataTable selBarcodeFlag(string itemNo)
        {
            return _dal.SelectExtraBarcodes(itemNo);
        }

        /// <summary>
        /// 条码是否已有
        /// </summary>
        public bool Exists(string barcode)
        {
            return _dal.Exists(barcode);
        }

        /// <summary>
        /// 加入一个条码，返回加入的行数
        /// </summary>
        public int Insert(t_bd_item_barcode model)
        {
            return _dal.Insert(model);
        }

        /// <summary>
        /// 删除条码，返回删除的行数
        /// </summary>
        public int Delete(string barcode)
        {
            return _dal.Delete(barcode);
        }

        /// <summary>
        /// 条码是否有业务（销售流水、单据条码数量）
        /// </summary>
        public bool CheckBusiness(string barcode)
        {
            // The business-flow check is implemented on the item DAL, not on _dal, so a fresh
            // BDItemInfoDAL is created for each call.
            return new BDItemInfoDAL().CheckBusinessForBarCode(barcode);
        }

        /// <summary>
        /// 条码所属的款号，没有为空串
        /// </summary>
        public string GetItemNo(string barcode)
        {
            return _dal.GetItemNo(barcode);
        }
    }
}
