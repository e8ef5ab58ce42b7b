/*
 * Defines a certbags entry keyed on certbags_id with name, memo, a nullable certbags_price, a
 * status string and operator fields. t_vip_certbags_set_detail lists its cert_code rows under the
 * same id.
 */
using EVMETOR.ESHOP5.Common;
using System;
using System.ComponentModel.DataAnnotations;
using EVMETOR.ESHOP5.Common.Attributes;
using System.ComponentModel.DataAnnotations.Schema;


namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 实体类t_vip_certbags_set 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class t_vip_certbags_set : BaseEntity
    {
        [Key]
        public string certbags_id { get; set; }

        public string certbags_name { get; set; }

        public string memo { get; set; }

        public decimal? certbags_price { get; set; }

        public string status { get; set; }

        public DateTime? oper_date { get; set; }

        public string oper_id { get; set; }
    }
}
