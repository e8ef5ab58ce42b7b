using EVMETOR.ESHOP5.Common;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common.Attributes;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 实体类t_bd_delivery_staff_area 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class t_bd_delivery_staff_area : BaseEntity
    {
        /// <summary>
        /// Holds only the two ids, delivery_staff_id and area_id; together they form the key.
        /// </summary>
        [Key, Column(Order = 0)]
        public string delivery_staff_id { get; set; }
        [Key, Column(Order = 1)]
        public string area_id { get; set; }
    }
}
