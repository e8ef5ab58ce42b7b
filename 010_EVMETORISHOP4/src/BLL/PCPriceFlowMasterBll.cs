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
        /// 自动转换的主商品：item_no、comb_item_no（主商品）、item_qty（数量比）
        /// </summary>
        public DataTable GetAutoConvertMainItemsDT(string[] itemNos)
        {
            return new PosServiceDAL().GetCombItems(itemNos);
        }

        /// <summary>
        /// 商品在任一机构是否有不为零的库存
        /// </summary>
        public bool ExistStockQty(string itemNo)
        {
            return new BDItemInfoDAL().GetGoodsStock(itemNo).Rows.Count > 0;
        }

        /// <summary>
        /// 商品在机构的库存数量
        /// </summary>
        public decimal GetStockQty(string itemNo, string branchNo)
        {
            return new BDItemInfoDAL().GetStockQty(itemNo, branchNo);
        }
    }
}
