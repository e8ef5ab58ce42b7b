using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Stored-value card (recharge/refund) permissions per branch.
    /// </summary>
    public class t_sys_saving_grant : BaseEntity
    {
        [Key]
        public string branch_no { get; set; }
    }
}
