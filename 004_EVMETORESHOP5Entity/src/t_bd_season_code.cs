using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using EVMETOR.ESHOP5.Common.Attributes;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 实体类t_bd_season_code 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class t_bd_season_code : BaseEntity
    {
        /// <summary>
        /// 编号ID
        /// </summary>
        [LengthValid(2, 4)]
        [DisplayName("编号ID")]
        [RequiredValid(true)]
        [Key]
        public string season_id { get; set; }


        /// <summary>
        /// 季节名称
        /// </summary>
        [LengthValid(1, 25)]
        [DisplayName("季节名称")]
        [RequiredValid(true)]
        public string season_name { get; set; }


        /// <summary>
        /// 备注
        /// </summary>
        [DisplayName("备注")]
        [LengthValid(0, 120)]
        public string memo { get; set; }

        /// <summary>
        /// oper_id and oper_date carry no validation attributes; oper_date is a non-nullable
        /// DateTime, so unset it holds DateTime.MinValue. The key is season_id.
        /// </summary>
        public string oper_id { get; set; }
        public DateTime oper_date { get; set; }

    }
}
