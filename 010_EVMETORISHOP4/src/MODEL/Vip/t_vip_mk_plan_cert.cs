/*
 * Gift-certificate line of a marketing plan. Clone makes a shallow copy, which is fully
 * independent here because every member is a string or a nullable int.
 */
using System;

namespace EVMETOR.ISHOP4.MODEL.Vip
{
    /// <summary>
    /// 营销方案赠送的礼券（t_vip_mk_plan_cert）：礼券类型 cert_code（t_rm_giftcert_baseinfo）与送券数量
    /// </summary>
    [Serializable]
    public class t_vip_mk_plan_cert : ICloneable
    {
        public string plan_no { get; set; }
        public string cert_code { get; set; }
        public int? send_num { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
