/*
 * Gift-item line of a marketing plan. Clone is a shallow copy, which is enough because the members
 * are strings and a nullable int.
 */
using System;

namespace EVMETOR.ISHOP4.MODEL.Vip
{
    /// <summary>
    /// 营销方案的赠品（t_vip_mk_plan_item）：商品与赠送数量
    /// </summary>
    [Serializable]
    public class t_vip_mk_plan_item : ICloneable
    {
        public string plan_no { get; set; }
        public string item_no { get; set; }
        public int? send_num { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
