/*
 * Describes one branch as a plain property bag derived from BaseEntity: number, name, address,
 * description, phone, coordinates, provice, city and a saletime kept as text. No property is
 * marked as a key.
 */
using EVMETOR.ESHOP5.Common;
using System.ComponentModel.DataAnnotations;
using EVMETOR.ESHOP5.Common.Attributes;
using System.ComponentModel.DataAnnotations.Schema;


namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 实体类t_bd_branch_info_weixin 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class t_bd_branch_info_weixin : BaseEntity
    {
        public string branch_no { get; set; }

        public string branch_name { get; set; }

        public string branch_address { get; set; }

        public string descinfo { get; set; }

        public string Tel { get; set; }

        /// <summary>
        /// longitude and latitude are nullable decimals, so a branch may be stored without a
        /// position.
        /// </summary>
        public decimal? longitude { get; set; }

        public decimal? latitude { get; set; }

        public string provice { get; set; }

        public string city { get; set; }

        /// <summary>
        /// 销售时间
        /// </summary>
        public string saletime { get; set; }
    }
}
