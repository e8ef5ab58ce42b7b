using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Receivable/payable flow per source voucher, with its reconciliation state (check_flag).
    /// </summary>
    public class t_fm_recpay_flow : BaseEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public decimal flow_id { get; set; }
        public string voucher_no { get; set; }
        public string check_flag { get; set; }
        public string supcust_no { get; set; }
        public decimal? sheet_amt { get; set; }
    }
}
