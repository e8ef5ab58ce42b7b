using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 组合、拆分商品的成份（t_bd_item_combsplit）
    /// </summary>
    public class BDItemCombsplitBll
    {
        private readonly BDItemCombsplitDAL _dal = new BDItemCombsplitDAL();

        /// <summary>
        /// 客户是否由该机构（仓库）管理：是为 "1"，否为 "0"
        /// </summary>
        public string GetCheckCustomIsBranch(string supcustNo, string branchNo)
        {
            return _dal.GetCheckCustomIsBranch(supcustNo, branchNo);
        }

        /// <summary>
        /// 以该商品为成份的组合商品的款号（有多个时取其一），没有时为空串
        /// </summary>
        public string itemCombExists(string itemNo)
        {
            return _dal.itemCombExists(itemNo);
        }
    }
}
