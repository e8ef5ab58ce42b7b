/*
 * Row keyed by the string age_id, with DisplayName labels and RequiredValid and LengthValid
 * attributes carrying the bounds (2, 4) for age_id, (1, 25) for age_name and (0, 120) for memo.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common.Attributes;

namespace EVMETOR.ESHOP5.Entity
{
    public class t_bd_age_group : BaseEntity
    {
        [DisplayName("编号ID")]
        [RequiredValid(true)]
        [LengthValid(2, 4)]
        [Key]
        public string age_id { get; set; }
        [DisplayName("年龄段")]
        [RequiredValid(true)]
        [LengthValid(1, 25)]
        public string age_name { get; set; }
        [DisplayName("备注")]
        [LengthValid(0, 120)]
        public string memo { get; set; }
        /// <summary>
        /// oper_id and oper_date carry no validation attributes; oper_date is non-nullable, so
        /// unset it is DateTime.MinValue.
        /// </summary>
        public string oper_id { get; set; }
        public DateTime oper_date { get; set; }

    }
}
