using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Delivery time slots for member milk plans.
    /// </summary>
    public class t_rm_vip_delivery_time : BaseEntity
    {
        [Key]
        public int id { get; set; }
    }
}
