/*
 * Lists cert_code rows for one certbags_id under the two-part key certbags_id then cert_code, so
 * each code appears once per certbags_id, with a nullable cert_num.
 */
using EVMETOR.ESHOP5.Common;
using System.ComponentModel.DataAnnotations;
using EVMETOR.ESHOP5.Common.Attributes;
using System.ComponentModel.DataAnnotations.Schema;


namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 实体类t_vip_certbags_set_detail 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class t_vip_certbags_set_detail : BaseEntity
    {
        [Key, Column(Order = 0)]
        public string certbags_id { get; set; }

        [Key, Column(Order = 1)]
        public string cert_code { get; set; }

        public decimal? cert_num { get; set; }
    }
}
