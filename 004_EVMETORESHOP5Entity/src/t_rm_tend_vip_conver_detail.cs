using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Lines of member deposit conversion sheets (CF/CV).
    /// </summary>
    public class t_rm_tend_vip_conver_detail : BaseEntity
    {
        [Key]
        public decimal flow_id { get; set; }
    }
}
