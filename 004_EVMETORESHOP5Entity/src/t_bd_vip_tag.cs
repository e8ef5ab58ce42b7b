using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Member tag definitions.
    /// </summary>
    public class t_bd_vip_tag : BaseEntity
    {
        [Key]
        public string tag_id { get; set; }
    }
}
