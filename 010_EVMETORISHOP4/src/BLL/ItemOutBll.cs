using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 商品淘汰
    /// </summary>
    public class ItemOutBll
    {
        private readonly ItemOutDal _dal = new ItemOutDal();

        /// <summary>
        /// 修改组合商品关联商品在机构的状态（sale_flag 1 停售 2 淘汰 3 停购）：type "1" 时 itemNos 为组合商品、改其成分商品，
        /// 其余时改包含 itemNos 的组合商品；itemNos 逗号分隔
        /// </summary>
        public int UpdateCombineItemSaleFlag(string branchNo, string itemNos, string saleFlag, string type)
        {
            return _dal.UpdateCombineItemSaleFlag(branchNo, itemNos, saleFlag, type);
        }
    }
}
