using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Print templates of sheets and reports.
    /// </summary>
    public class t_sys_print_template : BaseEntity
    {
        [Key]
        public string template_id { get; set; }
    }
}
