/*
 * Holds a row keyed on a database-generated decimal flow_id marked Precision(16, 0), linking a
 * flow_no and card_id to a non-nullable sale_amount and oper_date.
 */
using EVMETOR.ESHOP5.Common;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common.Attributes;

namespace EVMETOR.ESHOP5.Entity
{
    public class t_wx_lottery_draw_info_temp: BaseEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Precision(16,0)]
        public decimal flow_id { get; set; }
        public string flow_no { get; set; }
        public string card_id { get; set; }
        public decimal sale_amount { get; set; }
    
        public DateTime oper_date { get; set; }
    }
}
