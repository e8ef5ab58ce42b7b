using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Company (customer) information per branch.
    /// </summary>
    public class t_sys_customer : BaseEntity
    {
        [Key]
        public string branch_no { get; set; }
    }
}
