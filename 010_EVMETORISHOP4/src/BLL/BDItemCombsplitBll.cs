/*
 * Business-layer queries about items that take part in combination or split items, all forwarded
 * to BDItemCombsplitDAL. Lookups of the parent combination share GetCombItemNo and differ only in
 * the type filter: empty for any type, "4" for the automatic-transfer kind. Count queries are
 * turned into booleans by testing for more than zero.
 */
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
        /// 以该商品为成份的组合商品的编码，不是成份商品时为空串
        /// </summary>
        public string itemCombExists(string itemNo)
        {
            // The empty type argument puts no filter on the combination type. GetCombItemNo below
            // passes "4" to the same DAL call.
            return _dal.GetCombItemNo(itemNo, "");
        }

        /// <summary>
        /// 商品是否有成份商品
        /// </summary>
        public bool itemNumExists(string itemNo)
        {
            return _dal.CountElements(itemNo) > 0;
        }

        /// <summary>
        /// 以该商品为成份的自动转货商品（类型 4）的编码，没有时为空串
        /// </summary>
        public string GetCombItemNo(string itemNo)
        {
            return _dal.GetCombItemNo(itemNo, "4");
        }

        /// <summary>
        /// 以 itemNos（写法如 "'01','02'"）中的商品为成份的组合商品：comb_item_no
        /// </summary>
        public System.Data.DataTable GetCombItemNos(string itemNos)
        {
            // The quoted list string is converted by DALCodeList.Parse into a code list before it
            // reaches the query.
            return _dal.SelectCombItemNos(DALCodeList.Parse(itemNos));
        }

        /// <summary>
        /// 商品是否正在盘点（在未审核的盘点单中）
        /// </summary>
        public bool SearchInventory(string itemNo)
        {
            return _dal.CountOpenCheck(itemNo) > 0;
        }
    }
}
