using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Promotion rule types.
    /// </summary>
    public class t_rm_plan_rule : BaseEntity
    {
        [Key]
        public string rule_no { get; set; }
    }
}
