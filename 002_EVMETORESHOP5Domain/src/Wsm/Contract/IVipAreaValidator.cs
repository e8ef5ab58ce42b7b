/*
 * Checks whether a member card id exists, returning only true or false.
 */
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Entity;

namespace EVMETOR.ESHOP5.Domain.Wsm.Contract
{
    public interface IVipAreaValidator
    {
        /// <summary>
        /// 判断对象是否存在
        /// </summary>
        bool IsExisits(string vip_card_id);
    }
}
