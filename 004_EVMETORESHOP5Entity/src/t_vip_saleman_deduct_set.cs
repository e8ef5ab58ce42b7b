using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 导购提成方案设置表(t_vip_saleman_deduct_set) 
    /// </summary>
    public class t_vip_saleman_deduct_set : BaseEntity
    {
        /// <summary>
        /// 流水编号 	
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public decimal flow_id { get; set; }
        /// <summary>
        /// 导购编码 	
        /// </summary>
        public string sale_id { get; set; }
        /// <summary>
        /// 提成方案 	
        /// </summary>
        public string deduct_no { get; set; }
        /// <summary>
        /// 提成方式 	10-按金额 20-按数量
        /// </summary>
        public string deduct_way { get; set; }
        /// <summary>
        /// 是否阶梯 	Y-是 N-否
        /// </summary>
        public string ladder_flag { get; set; }
        /// <summary>
        /// 备注 	
        /// </summary>
        public string memo { get; set; }
        /// <summary>
        /// 操作员 	
        /// </summary>
        public string oper_id { get; set; }
        /// <summary>
        /// 操作日期 	
        /// </summary>
        public DateTime? oper_date { get; set; }
    }
}
