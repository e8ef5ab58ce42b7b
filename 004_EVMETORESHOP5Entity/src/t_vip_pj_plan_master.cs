using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Member pj marketing plans (header).
    /// </summary>
    public class t_vip_pj_plan_master : BaseEntity
    {
        [Key]
        public string plan_no { get; set; }
    }
}
