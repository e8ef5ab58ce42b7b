using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Per-grid column layout settings.
    /// </summary>
    public class t_sys_grid_column_setting : BaseEntity
    {
        [Key]
        public decimal flow_id { get; set; }
    }
}
