using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Members belonging to a marketing group.
    /// </summary>
    public class t_vip_marketing_group_vip : BaseEntity
    {
        [Key]
        public decimal flow_id { get; set; }
    }
}
