using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Members targeted by a member ws marketing plan.
    /// </summary>
    public class t_vip_ws_plan_vip : BaseEntity
    {
        [Key]
        public decimal flow_id { get; set; }
    }
}
