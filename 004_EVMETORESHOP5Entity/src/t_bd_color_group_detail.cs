/*
 * Joins a color group to one color under a two-part key, color_group_id first and color_id second
 * by Column Order, so a color appears at most once per group.
 */
using EVMETOR.ESHOP5.Common;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common.Attributes;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 实体类t_bd_color_group_detail 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class t_bd_color_group_detail : BaseEntity
    {
        [Key, Column(Order = 0)]
        public string color_group_id { get; set; }
        [Key, Column(Order = 1)]
        public string color_id { get; set; }
        public Int32? sort_no { get; set; }
    }
}
