using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 促销适用范围
    /// </summary>
    public class t_vip_rebate_plan_range : BaseEntity
    {
        /// <summary>
        /// 促销计划代码
        /// </summary>
        [Key, Column(Order = 0)]
        public string plan_no { get; set; }

        /// <summary>
        /// 品牌，小类编码
        /// </summary>
        [Key, Column(Order = 1)]
        public string code_no { get; set; }
    }
}
