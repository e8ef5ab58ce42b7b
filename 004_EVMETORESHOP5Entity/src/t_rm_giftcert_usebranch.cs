using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Branches where a gift certificate can be used.
    /// </summary>
    public class t_rm_giftcert_usebranch : BaseEntity
    {
        [Key]
        public decimal flow_id { get; set; }
    }
}
