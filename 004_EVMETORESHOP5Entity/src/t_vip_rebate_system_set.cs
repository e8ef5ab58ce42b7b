using System;
using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 会员折扣销售参数设置
    /// </summary>
    public class t_vip_rebate_system_set : BaseEntity
    {
        /// <summary>
        /// 参数代码
        /// </summary>
        [Key]
        public string sys_var_id { get; set; }

        
        /// <summary>
        /// 参数名称
        /// </summary>
        public string sys_var_name { get; set; }

        
        /// <summary>
        /// 参数值
        /// </summary>
        public string sys_var_value { get; set; }

        
        /// <summary>
        /// 备注
        /// </summary>
        public string memo { get; set; }

        /// <summary>
        /// 门店
        /// </summary>
        public string branch_no { get; set; }

        
        /// <summary>
        /// 流水号
        /// </summary>
        public decimal? flow_id { get; set; }

        
        /// <summary>
        /// 记录时间
        /// </summary>
        public DateTime? oper_date { get; set; }
    }
}
