/*
 * Answers whether an item is an element of a type-4 or type-A combination, reusing the combination
 * DAL with the type code as the filter.
 */
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 混售商品与自动转货商品的成分
    /// </summary>
    public class BDItemElementBll
    {
        private readonly BDItemCombsplitDAL _dal = new BDItemCombsplitDAL();

        /// <summary>
        /// 商品是否为自动转货商品（类型 4）的成分商品
        /// </summary>
        public bool IsCombSta4Item(string itemNo)
        {
            // The DAL returns "" when there is no parent of this type, so any other value means
            // true.
            return _dal.GetCombItemNo(itemNo, "4") != "";
        }

        /// <summary>
        /// 以该商品为成分的混售商品（类型 A）的编码，不是成分商品时为空串
        /// </summary>
        public string itemCombExists(string itemNo)
        {
            return _dal.GetCombItemNo(itemNo, "A");
        }
    }
}
