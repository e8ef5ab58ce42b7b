/*
 * Member line of a marketing plan, linking plan_no to card_id. Clone is a plain shallow copy.
 */
using System;

namespace EVMETOR.ISHOP4.MODEL.Vip
{
    /// <summary>
    /// 营销方案的会员（t_vip_mk_plan_vip）
    /// </summary>
    [Serializable]
    public class t_vip_mk_plan_vip : ICloneable
    {
        public string plan_no { get; set; }
        public string card_id { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
