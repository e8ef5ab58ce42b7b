using System;
using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 积分奖励推送方案
    /// </summary>
    public class t_vip_fa_plan_master : BaseEntity
    {
        /// <summary>
        /// 推送计划代码
        /// </summary>
        [Key]
        public string plan_no { get; set; }

        /// <summary>
        /// 推送计划名称
        /// </summary>
        public string plan_name { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string plan_memo { get; set; }

        /// <summary>
        /// 有效开始日期
        /// </summary>
        public DateTime? begin_date { get; set; }

        /// <summary>
        /// 有效结束日期
        /// </summary>
        public DateTime? end_date { get; set; }

        /// <summary>
        /// 积分推送类型 dispose余额结转 deduct扣点返现
        /// </summary>
        public string push_type { get; set; }

        /// <summary>
        /// 积分推送方式 single单个商品推送 range范围推送
        /// </summary>
        public string push_way { get; set; }

        /// <summary>
        /// 卡类型
        /// </summary>
        public string vip_type { get; set; }

        /// <summary>
        /// 审批标志
        /// </summary>
        public string approve_flag { get; set; }

        /// <summary>
        /// 操作日期
        /// </summary>
        public DateTime? oper_date { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public string oper_man { get; set; }

        /// <summary>
        /// 审定日期
        /// </summary>
        public DateTime? confirm_date { get; set; }

        /// <summary>
        /// 审定人
        /// </summary>
        public string confirm_man { get; set; }

        /// <summary>
        /// 终止日期
        /// </summary>
        public DateTime? stop_date { get; set; }

        /// <summary>
        /// 终止人员
        /// </summary>
        public string stop_man { get; set; }

        /// <summary>
        /// 余额结转扣率1
        /// </summary>
        public decimal deduct_rate1 { get; set; }

        /// <summary>
        /// 余额结转扣率2
        /// </summary>
        public decimal deduct_rate2 { get; set; }
    }
}
