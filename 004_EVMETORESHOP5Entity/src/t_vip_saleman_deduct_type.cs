using System.ComponentModel.DataAnnotations;
namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 导购提成类型(t_vip_saleman_deduct_type) 
    /// </summary>
    public class t_vip_saleman_deduct_type : BaseEntity
    {
        /// <summary>
        /// 提成方案 
        /// </summary>
        [Key]
        public string deduct_no { get; set; }
        /// <summary>
        /// 方案名称 
        /// </summary>
        public string deduct_name { get; set; }
        /// <summary>
        /// 是否启用 
        /// </summary>
        public string use_flag { get; set; }
    }
}
