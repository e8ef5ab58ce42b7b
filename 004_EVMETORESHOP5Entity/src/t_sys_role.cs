/*
 * Role entity keyed by the string role_id, with one optional integer column.
 */
using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Operator roles.
    /// </summary>
    public class t_sys_role : BaseEntity
    {
        [Key]
        public string role_id { get; set; }
        public int? project_role { get; set; }
    }
}
