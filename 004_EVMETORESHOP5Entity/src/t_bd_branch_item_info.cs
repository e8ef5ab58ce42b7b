/*
 * Links a branch_no to an item_no with nullable min_qty and max_qty values; none of its four
 * properties is marked as a key, unlike the keyed entities beside it.
 */
using EVMETOR.ESHOP5.Common;
using System.ComponentModel.DataAnnotations;
using EVMETOR.ESHOP5.Common.Attributes;
using System.ComponentModel.DataAnnotations.Schema;


namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 实体类t_bd_branch_item_info 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class t_bd_branch_item_info : BaseEntity
    {
        public string branch_no { get; set; }

        public string item_no { get; set; }

        public decimal? min_qty { get; set; }

        public decimal? max_qty { get; set; }
    }
}
