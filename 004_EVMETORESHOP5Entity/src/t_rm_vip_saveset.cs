using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Recharge bonus settings for member stored-value cards.
    /// </summary>
    public class t_rm_vip_saveset : BaseEntity
    {
        [Key]
        public int flow_id { get; set; }
    }
}
