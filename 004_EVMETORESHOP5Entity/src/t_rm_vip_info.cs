/*
 * Maps the member card table for Entity Framework as one row per card keyed by card_id, with the
 * card type, holder, status code, issuing branch and issue date as columns.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Member cards.
    /// </summary>
    public class t_rm_vip_info : BaseEntity
    {
        /// <summary>
        /// The key is card_id rather than the printed card_no, so the two can differ, and
        /// t_rm_saleflow.card_id points at this value.
        /// </summary>
        [Key]
        public string card_id { get; set; }

        /// <summary>卡面号</summary>
        public string card_no { get; set; }

        /// <summary>卡类别（t_rm_vip_type.type_id）</summary>
        public string card_type { get; set; }

        /// <summary>会员姓名</summary>
        public string vip_name { get; set; }

        /// <summary>手机</summary>
        public string mobile { get; set; }

        /// <summary>卡状态：0 正常，2 挂失，3 作废，4 黑名单，9 未激活</summary>
        public string card_status { get; set; }

        /// <summary>发卡门店</summary>
        public string branch_no { get; set; }

        /// <summary>发卡日期</summary>
        public DateTime? oper_date { get; set; }
    }
}
