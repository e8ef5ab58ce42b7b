using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 促销不参加商品
    /// </summary>
    public class t_vip_rebate_plan_exclude : BaseEntity
    {
        /// <summary>
        /// 促销计划代码
        /// </summary>
        [Key, Column(Order = 0)]
        public string plan_no { get; set; }

        /// <summary>
        /// 商品代码
        /// </summary>
        [Key, Column(Order = 1)]
        public string item_no { get; set; }
    }
}
