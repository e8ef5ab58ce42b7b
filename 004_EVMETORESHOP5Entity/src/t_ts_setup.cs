/*
 * Row keyed by an identity-generated decimal flow_id of precision (16, 0) that attaches a
 * ts_plan_no to a branch and operator, with a URL, a ts_exp string, a memo and optional date and
 * time bounds.
 */
using EVMETOR.ESHOP5.Common.Attributes;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    public class t_ts_setup: BaseEntity
    {
        [Column(Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key]
        [Precision(16,0)]
        public  decimal flow_id { get; set; } // flow_id (Primary key)
        public  string branch_no { get; set; } // branch_no

        public  string oper_id { get; set; } // oper_id
       
        public  string ts_plan_no { get; set; } // ts_plan_no
        
        public  string ts_url { get; set; } // ts_url
       
        public  string ts_exp { get; set; } // ts_exp
       
        /// <summary>
        /// All four bounds are nullable DateTime; the time pair is typed as full DateTime too, so
        /// nothing in the type separates time of day from a date.
        /// </summary>
        public  DateTime? begin_date { get; set; } // begin_date
        
        public  DateTime? end_date { get; set; } // end_date
       
        public  DateTime? begin_time { get; set; } // begin_time
       
        public  DateTime? end_time { get; set; } // end_time
        
        public  string memo { get; set; } // memo
       

    }
}
