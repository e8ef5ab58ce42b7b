/*
 * Links operators to roles, one row per pair.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Roles assigned to operators.
    /// </summary>
    public class t_sys_oper_roles : BaseEntity
    {
        /// <summary>
        /// The composite key of oper_id then role_id stops the same pair from being stored twice.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        public string oper_id { get; set; }
        [Key]
        [Column(Order = 1)]
        public string role_id { get; set; }
    }
}
