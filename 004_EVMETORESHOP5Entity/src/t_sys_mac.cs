using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Registered machine (MAC address) records.
    /// </summary>
    public class t_sys_mac : BaseEntity
    {
        [Key]
        public string mac_id { get; set; }
        public string mac_addr { get; set; }
        public bool? approve_flag { get; set; }
    }
}
