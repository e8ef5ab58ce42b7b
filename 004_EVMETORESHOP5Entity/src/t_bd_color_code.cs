using EVMETOR.ESHOP5.Common;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common.Attributes;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 实体类t_bd_color_code 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class t_bd_color_code : BaseEntity
    {
        /// <summary>
        /// color_id is the field that t_bd_item_barcode and t_bd_color_group_detail also carry; it is the
        /// key.
        /// </summary>
        public string color_name { get; set; }
        [Key]
        public string color_id { get; set; }
        public string memo { get; set; }
    }
}
