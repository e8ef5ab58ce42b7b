using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Items held on deposit for members.
    /// </summary>
    public class t_rm_tend_vip_item_info : BaseEntity
    {
        [Key]
        public decimal flow_id { get; set; }
    }
}
