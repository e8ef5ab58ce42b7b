/*
 * Reads and bulk-updates an item's branch prices through one PCBranchPriceDAL. Both methods return
 * the DAL's result unchanged.
 */
using System.Data;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 分店价格
    /// </summary>
    public class PCBranchPriceBll
    {
        private readonly PCBranchPriceDAL _dal = new PCBranchPriceDAL();

        /// <summary>
        /// 商品在机构的价格行（含状态 sale_flag）
        /// </summary>
        public DataTable SelectPCBranchPriceInfo(string branchNo, string itemNo)
        {
            return _dal.Select(branchNo, itemNo);
        }

        /// <summary>
        /// 把商品在全部机构的各价格改为 model 的价格
        /// </summary>
        public int UpdateAllPrice(t_pc_branch_price model)
        {
            return _dal.UpdateAllPrice(model);
        }
    }
}
