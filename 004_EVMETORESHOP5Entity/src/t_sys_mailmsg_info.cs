using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Internal mail / notice messages sent between branches.
    /// </summary>
    public class t_sys_mailmsg_info : BaseEntity
    {
        [Key]
        public decimal flow_id { get; set; }
    }
}
