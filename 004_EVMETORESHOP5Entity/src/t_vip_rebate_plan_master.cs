using System;
using System.ComponentModel.DataAnnotations;
using EVMETOR.ESHOP5.Common.Attributes;
using EVMETOR.ESHOP5.Common;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 会员促销主数据库持久化类
    /// </summary>
    public class t_vip_rebate_plan_master : BaseEntity
    {
        /// <summary>
        /// 促销计划代码
        /// </summary>
        [Key]
        public string plan_no { get; set; }
        /// <summary>
        /// 促销计划名称
        /// </summary>
        public string plan_name { get; set; }

        /// <summary>
        /// 卡类型
        /// </summary>
        public string vip_type { get; set; }

        /// <summary>
        /// 积分类型（sale_amt按消费金额积分 sale_final_amt 按支付金额积分 reward_formula 按积分公式积分）
        /// </summary>
        public string plan_conditions { get; set; }

        /// <summary>
        /// 积分倍数
        /// </summary>
        public decimal reward_ratio { get; set; }

        /// <summary>
        /// 审批标志
        /// </summary>
        public string approve_flag { get; set; }

        /// <summary>
        /// 操作日期
        /// </summary>
        [JsonConverter(typeof(EvmetorDateTimeConverter))]
        public DateTime? oper_date { get; set; }

        /// <summary>
        /// 累积积分
        /// </summary>
        public string plan_limit { get; set; }

        /// <summary>
        /// 开始日期
        /// </summary>
        [JsonConverter(typeof(EvmetorDateTimeYMDConverter))]
        public DateTime? begin_date { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        [JsonConverter(typeof(EvmetorDateTimeYMDConverter))]
        public DateTime? end_date { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public string oper_man { get; set; }

        /// <summary>
        /// 审定日期
        /// </summary>
        [JsonConverter(typeof(EvmetorDateTimeYMDConverter))]
        public DateTime? confirm_date { get; set; }

        /// <summary>
        /// 审定人
        /// </summary>
        public string confirm_man { get; set; }

        /// <summary>
        /// 终止日期
        /// </summary>
        [JsonConverter(typeof(EvmetorDateTimeYMDConverter))]
        public DateTime? stop_date { get; set; }

        /// <summary>
        /// 终止人员
        /// </summary>
        public string stop_man { get; set; }

        /// <summary>
        /// 会员组
        /// </summary>
        public string vip_group { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string memo { get; set; }

        /// <summary>
        /// 限制产生计划
        /// </summary>
        public string spec_flag { get; set; }

        /// <summary>
        /// 是否启用检验条件
        /// </summary>
        public string check_flag { get; set; }

        /// <summary>
        /// 参加会员检验条件 sex,birthday,cardbranch
        /// </summary>
        public string check_items { get; set; }
    }
}
