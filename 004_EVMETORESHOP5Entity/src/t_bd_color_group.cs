/*
 * Names a color group under the key color_group_id, with a nullable sort_no;
 * t_bd_color_group_detail carries the same color_group_id paired with each color_id.
 */
using EVMETOR.ESHOP5.Common;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common.Attributes;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 实体类t_bd_color_group 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class t_bd_color_group : BaseEntity
    {
        [Key]
        public string color_group_id { get; set; }
        public string color_group_name { get; set; }
        public Int32? sort_no { get; set; }
    }
}
