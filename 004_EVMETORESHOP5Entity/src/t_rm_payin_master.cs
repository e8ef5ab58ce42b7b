using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Header of cashier pay-in sheets (JK).
    /// </summary>
    public class t_rm_payin_master : BaseEntity
    {
        [Key]
        public string sheet_no { get; set; }
    }
}
