using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Column settings of print templates.
    /// </summary>
    public class t_sys_print_column_setting : BaseEntity
    {
        [Key]
        public decimal flow_id { get; set; }
    }
}
