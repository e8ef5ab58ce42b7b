/*
 * Maps an item_no to its barcodes under the two-part key item_no then item_barcode, recording each
 * barcode's color_id, size_id and a nullable modify_date.
 */
using EVMETOR.ESHOP5.Common;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common.Attributes;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 实体类t_bd_item_barcode 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class t_bd_item_barcode : BaseEntity
    {
        [Key, Column(Order = 0)]
        public string item_no { get; set; }
        [Key, Column(Order = 1)]
        public string item_barcode { get; set; }
        /// <summary>
        /// color_id and size_id share their names with the keys of t_bd_color_code and
        /// t_bd_size_code.
        /// </summary>
        public string color_id { get; set; }
        public string size_id { get; set; }
        public DateTime? modify_date { get; set; }
    }
}
