/*
 * Row keyed by an identity-generated decimal flow_id that ties a plus_no to one gift setting: plan
 * and gift type strings, a gift code and optional integer and decimal gift values.
 */
using EVMETOR.ESHOP5.Common.Attributes;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    public class t_rm_vip_plus_gift_set: BaseEntity
    {       
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Precision(16, 0)]
        [Key]
        public  decimal flow_id { get; set; } // flow_id (Primary key)
        public  string plus_no { get; set; } // plus_no
        public  string plan_type { get; set; } // plan_type
        public  string gift_type { get; set; } // gift_type
        public  string gift_no { get; set; } // gift_no
        /// <summary>
        /// Every gift value is nullable, so a gift kind a row does not use can stay null.
        /// </summary>
        public  int? gift_qty { get; set; } // gift_qty
        public  int? gift_date { get; set; } // gift_date
        public  decimal? gift_amt { get; set; } // gift_amt
        public  decimal? gift_acc { get; set; } // gift_acc
        public  decimal? gift_acctime { get; set; } // gift_acctime
 
        public  string gift_amttype { get; set; } // gift_amttype


    }
}
