using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Log of SMS messages sent.
    /// </summary>
    public class t_ms_mess_flow : BaseEntity
    {
        [Key]
        public decimal flow_id { get; set; }
    }
}
