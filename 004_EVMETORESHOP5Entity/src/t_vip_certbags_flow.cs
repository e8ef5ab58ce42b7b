/*
 * Records a row keyed on a string flow_id that ties a card_id to a certbags_id at a branch_no. It
 * also holds a nullable sale_num and certbags_price, a flow_no and the operator fields.
 */
using EVMETOR.ESHOP5.Common;
using System;
using System.ComponentModel.DataAnnotations;
using EVMETOR.ESHOP5.Common.Attributes;
using System.ComponentModel.DataAnnotations.Schema;


namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 实体类t_vip_certbags_flow 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class t_vip_certbags_flow : BaseEntity
    {
        [Key]
        public string flow_id { get; set; }

        public string card_id { get; set; }

        /// <summary>
        /// certbags_id has the same name as the key of t_vip_certbags_set.
        /// </summary>
        public string certbags_id { get; set; }

        public decimal? sale_num { get; set; }

        public decimal? certbags_price { get; set; }

        public string flow_no { get; set; }

        public string branch_no { get; set; }

        public DateTime? oper_date { get; set; }

        public string oper_id { get; set; }
    }
}
