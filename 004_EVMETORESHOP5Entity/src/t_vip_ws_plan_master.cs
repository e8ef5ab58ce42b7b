using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Member ws marketing plans (header).
    /// </summary>
    public class t_vip_ws_plan_master : BaseEntity
    {
        [Key]
        public string plan_no { get; set; }
    }
}
