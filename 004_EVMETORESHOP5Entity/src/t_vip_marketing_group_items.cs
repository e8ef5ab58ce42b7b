using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Items of a member marketing group.
    /// </summary>
    public class t_vip_marketing_group_items : BaseEntity
    {
        [Key]
        public decimal flow_id { get; set; }
    }
}
