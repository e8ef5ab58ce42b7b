using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Member marketing groups (header).
    /// </summary>
    public class t_vip_marketing_group_master : BaseEntity
    {
        [Key]
        public string group_id { get; set; }
    }
}
