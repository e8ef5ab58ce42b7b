using EVMETOR.ESHOP5.Common;
using System;
using System.ComponentModel.DataAnnotations;
using EVMETOR.ESHOP5.Common.Attributes;
using System.ComponentModel.DataAnnotations.Schema;


namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 实体类t_bd_item_barcode_request 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class t_bd_item_barcode_request : BaseEntity
    {
        /// <summary>
        /// Carries the same five fields as t_bd_item_barcode in a different order, and is keyed
        /// like it on item_no and item_barcode.
        /// </summary>
        [Key, Column(Order = 0)]
        public string item_no { get; set; }

        [Key, Column(Order = 1)]
        public string item_barcode { get; set; }

        public DateTime? modify_date { get; set; }

        public string color_id { get; set; }

        public string size_id { get; set; }
    }
}
