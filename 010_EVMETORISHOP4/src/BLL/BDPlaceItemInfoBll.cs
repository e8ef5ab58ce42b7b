/*
 * Business layer over BDPlaceItemInfoDAL for per-place stock limits. Each method forwards its
 * arguments to one DAL call and returns the result as is.
 */
using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 库位商品的存量指标
    /// </summary>
    public class BDPlaceItemInfoBll
    {
        private readonly BDPlaceItemInfoDAL _dal = new BDPlaceItemInfoDAL();

        /// <summary>
        /// 库位的存量指标：place_no、item_no、item_barcode、min_qty、max_qty
        /// </summary>
        public DataTable GetPlaceStockInfo(string placeNo)
        {
            return _dal.SelectByPlace(placeNo);
        }

        /// <summary>
        /// 把库位 basePlace 的存量指标复制到库位 targetPlace（同一商品、子码的指标被替换），返回删除与加入的行数
        /// </summary>
        public int CopyPlaceStockInfo(string basePlace, string targetPlace)
        {
            // The returned count comes straight from the DAL's Copy and is not split into deleted
            // and inserted rows here.
            return _dal.Copy(basePlace, targetPlace);
        }

        /// <summary>
        /// 库位是否存在
        /// </summary>
        public bool Exists(string placeNo)
        {
            return _dal.ExistsPlace(placeNo);
        }
    }
}
