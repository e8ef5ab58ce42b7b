/*
 * Plain data row of twenty fields with no key attribute: a required decimal flow_id, one optional
 * timestamp, five optional decimal amounts and the rest strings.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    public class mess_t_vip_message : BaseEntity
    {
        /// <summary>
        /// Non-nullable decimal with no key or identity attribute here, so it stays 0 unless set.
        /// </summary>
        public decimal flow_id { get; set; } // flow_id
        public string mess_type { get; set; } // mess_type
        public string send_flag { get; set; } // send_flag
        public DateTime? oper_date { get; set; } // oper_date
        public string branch_no { get; set; } // branch_no
        public string card_id { get; set; } // card_id
        public string card_type { get; set; } // card_type
        public string to_card_type { get; set; } // to_card_type
        public string father_card { get; set; } // father_card
        public decimal? giv_acc_num { get; set; } // giv_acc_num
        public string oper_type { get; set; } // oper_type
        public decimal? change_amt { get; set; } // change_amt
        public decimal? savelist_amt { get; set; } // savelist_amt
        public string flow_no { get; set; } // flow_no
        public string item_no { get; set; } // item_no
        public decimal? acc_num { get; set; } // acc_num
        public decimal? flow_amt { get; set; } // flow_amt
        /// <summary>
        /// send_year and send_date are strings rather than dates, so they compare and sort as text.
        /// </summary>
        public string send_year { get; set; } // send_year
        public string send_date { get; set; } // send_date
        public string card_little { get; set; } // card_little
    }
}
