using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Member deposit balances.
    /// </summary>
    public class t_rm_tend_vip_info : BaseEntity
    {
        [Key]
        public decimal flow_id { get; set; }
    }
}
