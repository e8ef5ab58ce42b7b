/*
 * Holds a price feature code with its name and memo, tagged with LengthValid, RequiredValid and
 * DisplayName attributes. Unlike t_bd_season_code, no property here is marked Key.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using EVMETOR.ESHOP5.Common.Attributes;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 实体类t_bd_price_feature_code 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class t_bd_price_feature_code : BaseEntity
    {

        /// <summary>
        /// 编号ID
        /// </summary>
        [LengthValid(2,4)]
        [DisplayName("编号ID")]
        [RequiredValid(true)]
        public string price_feature_id { get; set; }

        /// <summary>
        /// 价格特性名称
        /// </summary>
        [RequiredValid(true)]
        [LengthValid(1, 25)]
        [DisplayName("名称")]
        public string price_feature_name { get; set; }

        /// <summary>
        /// memo has LengthValid(0, 120) and no RequiredValid, unlike price_feature_id with (2, 4)
        /// and price_feature_name with (1, 25), both of which carry RequiredValid(true).
        /// </summary>
        [DisplayName("备注")]
        [LengthValid(0, 120)]
        public string memo { get; set; }
        public string oper_id { get; set; }
        /// <summary>
        /// oper_id and oper_date carry no attributes; oper_date is non-nullable, so it holds
        /// DateTime.MinValue when unset.
        /// </summary>
        public DateTime oper_date { get; set; }

    }
}
