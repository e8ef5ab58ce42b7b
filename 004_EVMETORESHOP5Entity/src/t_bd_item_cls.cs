using EVMETOR.ESHOP5.Common;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common.Attributes;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 实体类t_bd_item_cls 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class t_bd_item_cls : BaseEntity
    {

        /// <summary>
        /// 商品类别编码
        /// </summary>
        [Key]
        public string item_clsno { get; set; }

        /// <summary>
        /// 商品类别名称
        /// </summary>
        public string item_clsname { get; set; }

        /// <summary>
        /// 启用标志 0:启用 1:停用 2:冻结
        /// </summary>
        public string item_flag { get; set; }

        /// <summary>
        /// 商品类别父编码
        /// </summary>
        public string cls_parent { get; set; }


        /// <summary>
        /// 显示标志 0:显示 1:不显示
        /// </summary>
        public string display_flag { get; set; }

        /// <summary>
        /// 退货折扣(%)
        /// </summary>
        public decimal? return_rate { get; set; }

        /// <summary>
        /// 成套折扣(%)
        /// </summary>
        public decimal comp_rate { get; set; }

        /// <summary>
        /// 传送标志 0:未传送 1:已传送
        /// </summary>
        public string trans_flag { get; set; }

    }
}
