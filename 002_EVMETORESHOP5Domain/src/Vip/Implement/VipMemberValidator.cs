/*
 * Answers whether a membership card number exists in t_rm_vip_info, using a repository created
 * with the validator.
 */
using EVMETOR.ESHOP5.Domain.Vip.Contract;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using System.Linq;

namespace EVMETOR.ESHOP5.Domain.Vip.Implement
{
    /// <summary>
    /// 会员卡校验（t_rm_vip_info）
    /// </summary>
    public class VipMemberValidator : IVipMemberValidator
    {
        private EvmetorRepository _rep;

        public VipMemberValidator()
        {
            _rep = new EvmetorRepository();
        }

        /// <summary>
        /// 判断对象是否存在
        /// </summary>
        public bool IsExisits(string card_id)
        {
            // Any stops at the first match, so duplicate card ids still give a single true.
            return _rep.t_rm_vip_info.Any(x => x.card_id == card_id);
        }
    }
}
