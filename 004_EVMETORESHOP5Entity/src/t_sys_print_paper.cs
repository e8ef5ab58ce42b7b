using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Paper formats available for printing.
    /// </summary>
    public class t_sys_print_paper : BaseEntity
    {
        [Key]
        public string paper_id { get; set; }
    }
}
