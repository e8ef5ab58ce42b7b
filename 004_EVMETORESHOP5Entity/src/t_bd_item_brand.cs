using EVMETOR.ESHOP5.Common;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common.Attributes;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 实体类t_bd_item_brand 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class t_bd_item_brand : BaseEntity
    {
        /// <summary>
        /// 品牌编号
        /// </summary>
        [Key]
        public string item_brand { get; set; }

        /// <summary>
        /// 品牌名称
        /// </summary>
        public string item_brandname { get; set; }

        /// <summary>
        /// 启用标志 0:启用 1:禁用 
        /// </summary>
        public string item_flag { get; set; }

        /// <summary>
        /// 品牌父编码
        /// </summary>
        public string brand_parent { get; set; }

        /// <summary>
        /// 显示标志
        /// </summary>
        public string display_flag { get; set; }

        /// <summary>
        /// 退货折扣
        /// </summary>
        public decimal? return_rate { get; set; }

        /// <summary>
        /// 促销折扣
        /// </summary>
        public decimal? comp_rate { get; set; }

        /// <summary>
        /// 传送标志
        /// </summary>
        public string trans_flag { get; set; }
        /// <summary>
        /// Flags in this class are strings compared against "0" and "1", so a null item_flag
        /// matches neither enabled nor disabled. licence_type has no description here.
        /// </summary>
        public string licence_type { get; set; }
    }
}
