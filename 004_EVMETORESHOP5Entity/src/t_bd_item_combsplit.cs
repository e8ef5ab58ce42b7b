/*
 * Pairs a comb_item_no with an item_no under a two-part key in that order, so an item_no appears
 * once per comb_item_no, and gives each pair a nullable item_qty, a memo and relation_px.
 */
using EVMETOR.ESHOP5.Common;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common.Attributes;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 实体类t_bd_item_combsplit 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class t_bd_item_combsplit : BaseEntity
    {
        [Key, Column(Order = 0)]
        public string comb_item_no { get; set; }

        [Key, Column(Order = 1)]
        public string item_no { get; set; }

        public decimal? item_qty { get; set; }

        public string memo { get; set; }

        public string relation_px { get; set; }
    }
}
