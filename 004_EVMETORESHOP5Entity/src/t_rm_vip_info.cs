using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Member cards.
    /// </summary>
    public class t_rm_vip_info : BaseEntity
    {
        [Key]
        public string card_id { get; set; }
    }
}
