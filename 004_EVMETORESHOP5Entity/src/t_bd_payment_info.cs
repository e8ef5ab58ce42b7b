/*
 * Describes a payment entry keyed on the pair pay_way then pay_flag, so one pay_way may appear
 * once per pay_flag. It also carries a name, a nullable rate and default_amt, and acc_flag,
 * jf_flag and pay_memo as text.
 */
using EVMETOR.ESHOP5.Common;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common.Attributes;

namespace EVMETOR.ESHOP5.Entity
{
	public class t_bd_payment_info: BaseEntity
    {
       [Key, Column(Order = 0)]
       public string pay_way { get; set; }
       [Key, Column(Order = 1)]
       public string pay_flag { get; set; }
       public string pay_name { get; set; }
       public decimal? rate { get; set; }
       public decimal? default_amt { get; set; }
       public string acc_flag { get; set; }
       public string jf_flag { get; set; }
       public string pay_memo { get; set; }
	}
}
