using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// String id, name and value triple; sys_var_id is the key.
    /// </summary>
    public class mess_t_sys_system : BaseEntity
    {
        [Key]
        public  string sys_var_id { get; set; } // sys_var_id
        public  string sys_var_name { get; set; } // sys_var_name
        public  string sys_var_value { get; set; } // sys_var_value

    }
}
