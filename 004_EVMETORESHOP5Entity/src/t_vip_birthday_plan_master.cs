using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// t_vip_birthday_plan_master
    /// </summary>
    public class t_vip_birthday_plan_master : BaseEntity
    {
        /// <summary>
        /// 方案号 
        /// </summary>
        [Key]
        [Column(Order = 0)]
        public string plan_no { get; set; }
        /// <summary>
        /// 方案名称 
        /// </summary>
        public string plan_name { get; set; }
        /// <summary>
        /// 方案备注 
        /// </summary>
        public string plan_memo { get; set; }
        /// <summary>
        /// 生效起始日期 
        /// </summary>
        public DateTime begin_date { get; set; }
        /// <summary>
        /// 生效截止日期 
        /// </summary>
        public DateTime end_date { get; set; }
        /// <summary>
        /// 生日周 
        /// </summary>
        public string weeks { get; set; }
        /// <summary>
        /// 会员类型 
        /// </summary>
        public string vip_type { get; set; }
        /// <summary>
        /// 操作员 
        /// </summary>
        public string oper_man { get; set; }
        /// <summary>
        /// 审核日期 
        /// </summary>
        public DateTime? confirm_date { get; set; }
        /// <summary>
        /// 审核员 
        /// </summary>
        public string confirm_man { get; set; }
        /// <summary>
        /// 停用日期 
        /// </summary>
        public DateTime? stop_date { get; set; }
        /// <summary>
        /// 停用人员 
        /// </summary>
        public string stop_man { get; set; }
        /// <summary>
        /// 审核状态 
        /// </summary>
        public ApprovalStatus approve_flag { get; set; }
        /// <summary>
        /// 生日方案类型  
        /// </summary>
        public PlanType plan_type { get; set; }

        /// <summary>
        /// 日期类型  
        /// </summary>
        public DayType day_type { get; set; }

        /// <summary>
        /// 折扣值 
        /// </summary>
        public decimal discount_value { get; set; }
        /// <summary>
        /// 生日限量张数 
        /// </summary>
        public decimal max_num { get; set; }
        /// <summary>
        /// 操作日期
        /// </summary> 	
        public DateTime oper_date { get; set; }
    }
}
