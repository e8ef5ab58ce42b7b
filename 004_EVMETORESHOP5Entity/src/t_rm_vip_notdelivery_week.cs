using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Weekdays without delivery for member milk plans.
    /// </summary>
    public class t_rm_vip_notdelivery_week : BaseEntity
    {
        [Key]
        public int id { get; set; }
    }
}
