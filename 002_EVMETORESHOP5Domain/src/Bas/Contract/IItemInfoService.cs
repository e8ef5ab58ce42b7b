/*
 * Checks whether an item number exists and loads its t_bd_item_info record.
 */
using EVMETOR.ESHOP5.Entity;

namespace EVMETOR.ESHOP5.Domain.Bas.Contract
{
    public interface IItemInfoService
    {
        /// <summary>
        /// 商品是否存在
        /// </summary>
        /// <param name="item_no"></param>
        /// <returns></returns>
        bool IsExisits(string item_no);

        t_bd_item_info GetItemInfoById(string item_no);
    }
}
