using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Sheets submitted to an audit project and their audit state.
    /// </summary>
    public class t_au_sheet_master : BaseEntity
    {
        [Key]
        public string sheet_no { get; set; }
    }
}
