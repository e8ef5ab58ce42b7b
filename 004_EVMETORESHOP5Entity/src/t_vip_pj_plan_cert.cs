using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Coupons sent by a member pj plan.
    /// </summary>
    public class t_vip_pj_plan_cert : BaseEntity
    {
        [Key]
        public decimal flow_id { get; set; }
    }
}
