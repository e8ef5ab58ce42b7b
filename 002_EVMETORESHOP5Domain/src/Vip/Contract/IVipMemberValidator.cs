/*
 * Checks whether a member exists, given its card id.
 */
namespace EVMETOR.ESHOP5.Domain.Vip.Contract
{
    public interface IVipMemberValidator
    {
        /// <summary>
        /// 判断对象是否存在
        /// </summary>
        bool IsExisits(string card_id);
    }
}
