/*
 * Maps salespersons to rows keyed by sale_id, the value that sale and payment flow rows hold in
 * sale_man.
 */
using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Salespersons (shop guides).
    /// </summary>
    public class t_rm_saleman : BaseEntity
    {
        [Key]
        public string sale_id { get; set; }

        /// <summary>营业员姓名</summary>
        public string saleman_name { get; set; }
    }
}
