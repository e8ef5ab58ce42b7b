using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// System settings: one row per system variable.
    /// </summary>
    public class t_sys_system : BaseEntity
    {
        [Key]
        public string sys_var_id { get; set; }
        public string sys_var_value { get; set; }
        public string sys_ver_flag { get; set; }
    }
}
