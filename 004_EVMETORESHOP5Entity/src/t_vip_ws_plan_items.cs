using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Items of a member ws marketing plan.
    /// </summary>
    public class t_vip_ws_plan_items : BaseEntity
    {
        [Key]
        public decimal flow_id { get; set; }
    }
}
