using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Branches a promotion plan applies to.
    /// </summary>
    public class t_rm_plan_branch : BaseEntity
    {
        [Key]
        public decimal flow_id { get; set; }
    }
}
