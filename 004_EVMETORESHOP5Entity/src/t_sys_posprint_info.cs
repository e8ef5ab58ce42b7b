using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// POS receipt print settings.
    /// </summary>
    public class t_sys_posprint_info : BaseEntity
    {
        [Key]
        public string print_id { get; set; }
    }
}
