/*
 * Maps system menu entries keyed by menu_id, each with a name, type, code and parameters.
 */
using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// System function menu entries.
    /// </summary>
    public class t_sys_menu : BaseEntity
    {
        /// <summary>
        /// String key with no generation attribute, so each entry's id is set when the row is
        /// created.
        /// </summary>
        [Key]
        public string menu_id { get; set; }
        public string menu_name { get; set; }
        public string menu_type { get; set; }
        public string menu_code { get; set; }
        public string menu_parameter { get; set; }
        public string net_flag { get; set; }
        public string net_open_parameter { get; set; }
    }
}
