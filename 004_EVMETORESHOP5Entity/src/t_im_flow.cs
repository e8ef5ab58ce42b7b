using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Stock movement flow: one row per item movement, with its voucher and price.
    /// </summary>
    public class t_im_flow : BaseEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public decimal flow_id { get; set; }
        public string voucher_no { get; set; }
        public string item_no { get; set; }
        public decimal? price { get; set; }
        public DateTime? oper_date { get; set; }
    }
}
