using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// t_vip_birthday_plan_branch
    /// </summary>
    public class t_vip_birthday_plan_branch : BaseEntity
    {
        /// <summary>
        /// 方案号 
        /// </summary>
        [Key]
        [Column(Order = 0)]
        public string plan_no { get; set; }

        /// <summary>
        /// 门店编号 
        /// </summary>
        [Key]
        [Column(Order = 1)]
        public string branch_no { get; set; }
    }
}
