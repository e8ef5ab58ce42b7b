/*
 * Maps member card types to rows with a string type_id key and a type name.
 */
using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Member card types.
    /// </summary>
    public class t_rm_vip_type : BaseEntity
    {
        [Key]
        public string type_id { get; set; }

        /// <summary>卡类别名称</summary>
        public string type_name { get; set; }
    }
}
