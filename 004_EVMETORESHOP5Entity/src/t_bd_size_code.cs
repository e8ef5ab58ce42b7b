/*
 * Holds a size code keyed on size_id, with its name, a memo and a nullable sort_no; size_id is the
 * field t_bd_item_barcode and t_bd_size_group_detail also carry.
 */
using EVMETOR.ESHOP5.Common;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common.Attributes;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 实体类t_bd_size_code 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class t_bd_size_code : BaseEntity
    {
        public string size_name { get; set; }
        [Key]
        public string size_id { get; set; }
        public string memo { get; set; }
        public Int32? sort_no { get; set; }
    }
}
