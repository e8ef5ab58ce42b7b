using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Header of cash sheets (AO).
    /// </summary>
    public class t_fm_cash_master : BaseEntity
    {
        [Key]
        public string sheet_no { get; set; }
    }
}
