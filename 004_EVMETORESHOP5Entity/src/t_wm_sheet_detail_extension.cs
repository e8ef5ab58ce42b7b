using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Extra data for wholesale sheet detail rows.
    /// </summary>
    public class t_wm_sheet_detail_extension : BaseEntity
    {
        [Key]
        public decimal flow_id { get; set; }
    }
}
