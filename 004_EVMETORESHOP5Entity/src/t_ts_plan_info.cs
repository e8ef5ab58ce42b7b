/*
 * Row keyed by an identity-generated decimal flow_id of precision (16, 0), holding plan number and
 * name, ts_plan_exp, memo and operator fields.
 */
using EVMETOR.ESHOP5.Common.Attributes;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    public class t_ts_plan_info : BaseEntity
    {
        [Column(Order = 0)]
        [Key]
        [Precision(16,0)]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public decimal flow_id { get; set; } // flow_id (Primary key)
       public string ts_plan_no  { get; set; } // ts_plan_no
       public string ts_plan_name  { get; set; } // ts_plan_name
       public string ts_plan_exp  { get; set; } // ts_plan_exp
       public string oper_id  { get; set; } // oper_id
       /// <summary>
       /// Non-nullable, so an unset oper_date is DateTime.MinValue.
       /// </summary>
       public DateTime oper_date  { get; set; } // oper_date
       public string memo  { get; set; } // memo
       

    }
}
