using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Lines of cashier pay-in sheets (JK).
    /// </summary>
    public class t_rm_payin_detail : BaseEntity
    {
        [Key]
        public decimal flow_id { get; set; }
    }
}
