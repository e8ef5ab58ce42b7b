using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Machines (MAC addresses) bound to operators.
    /// </summary>
    public class t_sys_operator_mac : BaseEntity
    {
        [Key]
        public decimal flow_id { get; set; }
        public string oper_id { get; set; }
        public string mac_addr { get; set; }
    }
}
