using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Member repurchase marketing plans (header).
    /// </summary>
    public class t_vip_repurchase_plan_master : BaseEntity
    {
        [Key]
        public string plan_no { get; set; }
    }
}
