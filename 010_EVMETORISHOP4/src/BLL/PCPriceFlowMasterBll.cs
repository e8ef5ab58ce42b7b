using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 调价单
    /// </summary>
    public class PCPriceFlowMasterBll
    {
        /// <summary>
        /// 区域下的机构（branch_no、branch_name 等），区域编码是机构类别编码的前缀
        /// </summary>
        public DataTable GetBranchList(string areaNo)
        {
            return new BDBranchInfoDAL().GetBranchList(areaNo);
        }

        /// <summary>
        /// 商品在任一机构的库存是否不为 0
        /// </summary>
        public bool ExistStockQty(string itemNo)
        {
            return new PCPriceFlowMasterDAL().ExistStockQty(itemNo);
        }
    }
}
