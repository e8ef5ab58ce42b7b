using System.ComponentModel.DataAnnotations.Schema;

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
        public string plan_no { get; set; }

        /// <summary>
        /// 商品代码
        /// </summary>
        public string item_no { get; set; }
    }
}
