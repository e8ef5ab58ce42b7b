using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Internal fund transfer flow (FM numbers are stored in voucher_no).
    /// </summary>
    public class t_fm_internal_flow : BaseEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public decimal flow_id { get; set; }
        public string voucher_no { get; set; }
    }
}
