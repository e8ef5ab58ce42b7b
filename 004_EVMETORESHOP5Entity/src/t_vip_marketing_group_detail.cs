using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Detail rows of a member marketing group.
    /// </summary>
    public class t_vip_marketing_group_detail : BaseEntity
    {
        [Key]
        public decimal flow_id { get; set; }
    }
}
