using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Gift certificate (coupon set) definitions; the single coupons of a set are in t_rm_gift_certificate.
    /// </summary>
    public class t_rm_giftcert_baseinfo : BaseEntity
    {
        [Key]
        public string cert_code { get; set; }

        /// <summary>券类型：2 折扣券（面额为折），其他为金额券（面额为元）</summary>
        public string cert_type { get; set; }

        /// <summary>面额（元或折）</summary>
        public decimal? cert_amt { get; set; }

        /// <summary>说明（券的名称/用途）</summary>
        public string memo { get; set; }
    }
}
