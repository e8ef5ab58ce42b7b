using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Header of receipt/payment sheets (ZP, RP).
    /// </summary>
    public class t_fm_recpay_master : BaseEntity
    {
        [Key]
        public string sheet_no { get; set; }
    }
}
