using System;
using Newtonsoft.Json;
using EVMETOR.ESHOP5.Common;
using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 扣点促销主数据库持久化类
    /// </summary>
    public class t_deduct_plan_master : BaseEntity
    {
        /// <summary>
        /// 扣点促销单号
        /// </summary>
        [Key]
        public string plan_no { get; set; }

        /// <summary>
        /// 扣点促销名称【选填】
        /// </summary>
        public string plan_name { get; set; }

        /// <summary>
        /// 备注【选填】
        /// </summary>
        public string plan_memo { get; set; }

        /// <summary>
        /// 操作商户
        /// </summary>
        public string oper_branch { get; set; }

        /// <summary>
        /// 营业员【选填】
        /// </summary>
        public string sale_man { get; set; }

        /// <summary>
        /// 开始日期 
        /// </summary>
        [JsonConverter(typeof(EvmetorDateTimeYMDConverter))]
        public DateTime begin_date { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        [JsonConverter(typeof(EvmetorDateTimeYMDConverter))]
        public DateTime end_date { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        [JsonConverter(typeof(EvmetorDateTimeConverter))]
        public DateTime oper_date { get; set; }
        /// <summary>
        /// 操作员
        /// </summary>
        public string oper_id { get; set; }

        /// <summary>
        /// 业务日期【选填】
        /// </summary>
        [JsonConverter(typeof(EvmetorDateTimeYMDConverter))]
        public DateTime? work_date { get; set; }
        /// <summary>
        /// 审核员【选填】
        /// </summary>
        public string confirm_man { get; set; }
        /// <summary>
        /// 积分段标志
        /// </summary>
        public string range_flag { get; set; }

        /// <summary>
        /// 促销类型
        /// </summary>
        public string deduct_type { get; set; }

        /// <summary>
        /// 终止操作员
        /// </summary>
        public string stop_id { get; set; }
        /// <summary>
        /// 终止日期
        /// </summary>
        [JsonConverter(typeof(EvmetorDateTimeYMDConverter))]
        public DateTime? stop_date { get; set; }

        /// <summary>
        /// 审批标志
        /// </summary>
        public string approve_flag { get; set; }
    }
}
