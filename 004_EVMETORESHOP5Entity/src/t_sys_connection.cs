using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Operator connections (online sessions).
    /// </summary>
    public class t_sys_connection : BaseEntity
    {
        [Key]
        public decimal flow_id { get; set; }
    }
}
