using EVMETOR.ESHOP5.Common.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 保底方案主表
    /// </summary>
    public class t_vip_bd_plan_master : BaseEntity
    {

        /// <summary>
        /// 保底计划代码
        /// </summary>
        [Key]
        public string plan_no { get; set; }

        /// <summary>
        /// 保底计划名称
        /// </summary>
        public string plan_name { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string plan_memo { get; set; }

        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime? begin_date { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime? end_date { get; set; }

        /// <summary>
        /// 目的会员类型
        /// </summary>
        public string vip_type { get; set; }

        /// <summary>
        /// 积分验证标志
        /// </summary>
        public string chk_amt { get; set; }

        /// <summary>
        /// 允许奖励积分
        /// </summary>
        public decimal? send_amt { get; set; }

        /// <summary>
        /// 金额验证标志
        /// </summary>
        public string chk_acc { get; set; }

        /// <summary>
        /// 允许赠送金额
        /// </summary>
        public decimal? send_acc { get; set; }

        /// <summary>
        /// 证书验证标志
        /// </summary>
        public string chk_cert { get; set; }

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

    }
}
