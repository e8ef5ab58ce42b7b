using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Function permissions granted to roles.
    /// </summary>
    public class t_sys_role_grant : BaseEntity
    {
        [Key]
        public decimal flow_id { get; set; }
    }
}
