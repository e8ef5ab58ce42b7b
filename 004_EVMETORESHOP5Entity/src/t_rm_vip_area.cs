using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Member delivery areas.
    /// </summary>
    public class t_rm_vip_area : BaseEntity
    {
        [Key]
        public string area_id { get; set; }
    }
}
