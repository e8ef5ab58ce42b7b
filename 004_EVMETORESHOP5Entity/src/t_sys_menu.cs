using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// System function menu entries.
    /// </summary>
    public class t_sys_menu : BaseEntity
    {
        [Key]
        public string menu_id { get; set; }
    }
}
