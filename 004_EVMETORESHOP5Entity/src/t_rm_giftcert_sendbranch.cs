using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Branches allowed to issue a gift certificate.
    /// </summary>
    public class t_rm_giftcert_sendbranch : BaseEntity
    {
        [Key]
        public decimal flow_id { get; set; }
    }
}
