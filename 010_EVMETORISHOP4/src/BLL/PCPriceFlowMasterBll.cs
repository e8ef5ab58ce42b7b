using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 商品价格单
    /// </summary>
    public class PCPriceFlowMasterBll
    {
        private readonly PosServiceDAL _dal = new PosServiceDAL();

        /// <summary>
        /// 自动转换的主商品：item_no、comb_item_no（主商品）、item_qty（数量比）
        /// </summary>
        public DataTable GetAutoConvertMainItemsDT(string[] itemNos)
        {
            return _dal.GetCombItems(itemNos);
        }
    }
}
