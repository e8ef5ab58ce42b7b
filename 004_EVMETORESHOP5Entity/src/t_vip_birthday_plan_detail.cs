using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// t_vip_birthday_plan_detail
    /// </summary>
    public class t_vip_birthday_plan_detail : BaseEntity
    {
        /// <summary>
        /// 方案号 
        /// </summary>
        [Key]
        [Column(Order = 0)]
        public string plan_no { get; set; }
        /// <summary>
        /// 生日方案类型 
        /// </summary>
        public PlanType plan_type { get; set; }

        /// <summary>
        /// 生日方案编码 
        /// </summary>
        [Key]
        [Column(Order = 1)]
        public string code_no { get; set; }
    }
}
