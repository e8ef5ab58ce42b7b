using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 促销参与分店
    /// </summary>
    public class t_vip_rebate_plan_branch : BaseEntity
    {
        /// <summary>
        /// 促销计划代码
        /// </summary>
        [Key, Column(Order = 0)]
        public string plan_no { get; set; }

        /// <summary>
        /// 门店代码
        /// </summary>
        [Key, Column(Order = 1)]
        public string branch_no { get; set; }
    }
}
