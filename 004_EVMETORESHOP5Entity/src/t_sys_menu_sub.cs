using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Sub-menu groups of the system menu.
    /// </summary>
    public class t_sys_menu_sub : BaseEntity
    {
        [Key]
        public string sub_id { get; set; }
    }
}
