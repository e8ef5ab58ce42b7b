/*
 * Maps one customer row keyed by f_cus_code, with name, gender, grade, birthday, phone, integral
 * balance, state, and creation and update times.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 客户资料
    /// </summary>
    public class t_cus_info_ff : BaseEntity
    {
        [Key]
        public string f_cus_code { get; set; }

        public string f_cus_name { get; set; }

        public string f_gender { get; set; }

        public string f_cus_grade_rel { get; set; }

        public DateTime? f_birthday { get; set; }

        public string f_phone { get; set; }

        public DateTime? f_createtime { get; set; }

        /// <summary>
        /// Nullable, so a customer with no recorded integral reads back as null, not 0.
        /// </summary>
        public decimal? f_cus_integral { get; set; }

        public DateTime? f_update_time { get; set; }

        public string f_state { get; set; }

    }
}
