using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Operator desktop (shortcut) settings.
    /// </summary>
    public class t_sys_oper_desktop : BaseEntity
    {
        [Key]
        public decimal flow_id { get; set; }
    }
}
