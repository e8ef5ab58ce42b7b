using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Delivery staff (milk delivery).
    /// </summary>
    public class t_rm_delivery_staff : BaseEntity
    {
        [Key]
        public string delivery_staff_id { get; set; }
    }
}
