using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Gift certificate definitions.
    /// </summary>
    public class t_rm_giftcert_baseinfo : BaseEntity
    {
        [Key]
        public string cert_code { get; set; }
    }
}
