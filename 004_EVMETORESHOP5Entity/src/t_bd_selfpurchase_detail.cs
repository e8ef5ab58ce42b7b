/*
 * Pairs an sp_no with an item_no under a two-part key in that order, so an item appears once per
 * sp_no, and gives each pair a nullable sup_rate.
 */
using EVMETOR.ESHOP5.Common;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common.Attributes;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 实体类t_bd_selfpurchase_detail 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class t_bd_selfpurchase_detail : BaseEntity
    {
        //主键
        [Key]
        [Column(Order = 0)]
        public string sp_no { get; set; }
        [Key]
        [Column(Order = 1)]
        public string item_no { get; set; }
        public decimal? sup_rate { get; set; }
    }
}
