using System;
using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 微信销售子方案(t_vip_ls_plan_master) 
    /// </summary>
    [Serializable]
    public class t_vip_ls_plan_master : BaseEntity
    {
        /// <summary>
        /// 主方案 
        /// </summary>
        [Key]
        public string plan_no { get; set; }
        /// <summary>
        /// 方案名称 
        /// </summary>
        public string plan_name { get; set; }
        /// <summary>
        /// 备注 
        /// </summary>
        public string plan_memo { get; set; }
        /// <summary>
        /// 生效起始日期 
        /// </summary>
        public DateTime? begin_date { get; set; }
        /// <summary>
        /// 生效截至日期 
        /// </summary>
        public DateTime? end_date { get; set; }
        /// <summary>
        /// 会员类型 
        /// </summary>
        public string vip_type { get; set; }
        /// <summary>
        /// 已派发优惠券数 
        /// </summary>
        public int? usedcert_num { get; set; }
        /// <summary>
        /// 审核状态 
        /// </summary>
        public string approve_flag { get; set; }
        /// <summary>
        /// 操作日期 
        /// </summary>
        public DateTime? oper_date { get; set; }
        /// <summary>
        /// 操作员工 
        /// </summary>
        public string oper_man { get; set; }
        /// <summary>
        /// 审核日期 
        /// </summary>
        public DateTime? confirm_date { get; set; }
        /// <summary>
        /// 审核员工 
        /// </summary>
        public string confirm_man { get; set; }
        /// <summary>
        /// 停用日期 
        /// </summary>
        public DateTime? stop_date { get; set; }
        /// <summary>
        /// 停用员工 
        /// </summary>
        public string stop_man { get; set; }
        /// <summary>
        /// 全门店标识 
        /// </summary>
        public string branch_flag { get; set; }
    }
}
