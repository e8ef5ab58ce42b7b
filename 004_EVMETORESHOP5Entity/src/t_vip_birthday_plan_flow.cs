using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// t_vip_birthday_plan_flow
    /// </summary>
    public class t_vip_birthday_plan_flow : BaseEntity
    {
        /// <summary>
        /// 流水号 
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long flow_id { get; set; }

        /// <summary>
        /// 方案号 
        /// </summary>
        public string plan_no { get; set; }
        /// <summary>
        /// 卡号 
        /// </summary>
        public string card_id { get; set; }

        /// <summary>
        /// 门店编码 
        /// </summary>
        public string branch_no { get; set; }

        /// <summary>
        /// 销售流水 
        /// </summary>
        public string flow_no { get; set; }

        /// <summary>
        /// 操作日期 
        /// </summary>
        public DateTime oper_date { get; set; }

    }
}
