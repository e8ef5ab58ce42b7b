using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Frequently used SMS phrases kept for the messaging module.
    /// </summary>
    public class t_ms_comm_used : BaseEntity
    {
        [Key]
        public decimal flow_id { get; set; }
    }
}
