using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 导购提成方案明细(t_vip_saleman_deduct_detail) 
    /// </summary>
    public class t_vip_saleman_deduct_detail : BaseEntity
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
        /// 门槛下限 
        /// </summary>
        public decimal? start_goal { get; set; }
        /// <summary>
        /// 门槛上限 
        /// </summary>
        public decimal? end_goal { get; set; }
        /// <summary>
        /// 提成比 
        /// </summary>
        public decimal? deduct_rate { get; set; }
    }
}
