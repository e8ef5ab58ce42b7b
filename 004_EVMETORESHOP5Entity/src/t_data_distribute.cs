/*
 * Defines a chain of sheet-header entities: BaseSheetMaster holds the string key sheet_no,
 * operator, memo and transfer fields, a concurrency timestamp and a print counter;
 * BaseBusinessMaster adds status, approval, work date and amount fields; t_rm_vip_plusmaster adds
 * plan dates and stop fields. Header equality is decided by sheet_no alone. t_rm_vip_plusmaster
 * redeclares four inherited properties marked NotMapped.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    public class BaseSheetMaster : BaseEntity
    {
        [Column(Order = 0)]
        [Key]
        public string sheet_no { get; set; } // sheet_no
        public DateTime? oper_date { get; set; } // oper_date
        public string oper_id { get; set; } // oper_id
        public string branch_flag { get; set; } // branch_flag
        public string memo { get; set; } // memo
        public string trans_no { get; set; } // trans_no
        /// <summary>
        /// Under the DataAnnotations Timestamp attribute, time_stamp serves as the row-version
        /// concurrency token.
        /// </summary>
        [Timestamp]
        public byte[] time_stamp { get; set; } // timestamp

        /// <summary>
        /// True only when the other object is a BaseSheetMaster with the same sheet_no; null gives
        /// false, and two headers whose sheet_no are both null compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as BaseSheetMaster;
            if (other != null && other.sheet_no == this.sheet_no)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Backed by _printNum, which starts at 0 rather than null, so a new instance reports 0
        /// until set.
        /// </summary>
        public int? print_num
        {
            get
            {
                return this._printNum;
            }
            set { this._printNum = value; }
        }
        private int? _printNum = 0;
    }

    public class BaseBusinessMaster : BaseSheetMaster
    {
        public string order_status { get; set; } // order_status
        public string approve_flag { get; set; } // approve_flag
        public string confirm_man { get; set; } // confirm_man
        public DateTime? work_date { get; set; } // work_date
        
        public decimal? sheet_amt { get; set; } // sheet_amt
        public string branch_no { get; set; } // branch_no
    }

    public class t_rm_vip_plusmaster : BaseBusinessMaster
    {
        public string plan_name { get; set; } // plan_name
        public  DateTime? start_date { get; set; } // start_date
        public  DateTime? end_date { get; set; } // end_date
        public  string stop_flag { get; set; } // stop_flag
        public  DateTime? stop_date { get; set; } // stop_date

        /// <summary>
        /// These redeclarations hide the inherited members of the same names; code holding a
        /// base-typed reference still reaches the base properties, not these NotMapped ones.
        /// </summary>
        [NotMapped]
        public  string branch_flag { get; set; } // branch_flag
        [NotMapped]
        public  string order_status { get; set; } // order_status

        [NotMapped]
        public  decimal? sheet_amt { get; set; } // sheet_amt
        [NotMapped]
        public  string branch_no { get; set; } // branch_no

    }
}
