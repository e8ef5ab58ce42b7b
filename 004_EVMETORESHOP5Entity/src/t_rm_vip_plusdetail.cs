/*
 * Defines the sheet-line hierarchy: BaseSheetDetail keys each line by an identity flow_id and
 * links it to a header through sheet_no, BaseBusinessDetail adds item, quantity and amount, and
 * t_rm_vip_plusdetail adds stop fields, a price and monthly and yearly limits. Line equality
 * compares flow_id only.
 */
using EVMETOR.ESHOP5.Common.Attributes;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    public  class BaseSheetDetail : BaseEntity
    {
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key]
        [Column(Order = 0)]
        public  decimal flow_id { get; set; } // flow_id (Primary key)
        /// <summary>
        /// Nullable and not part of the key.
        /// </summary>
        public  decimal? row_id { get; set; } // row_id
        
        public  string sheet_no { get; set; } // sheet_no

        /// <summary>
        /// True only when the other object is a BaseSheetDetail with the same flow_id; since
        /// flow_id is database-assigned, unsaved lines that all still hold 0 compare equal to each
        /// other.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as BaseSheetDetail;
            if (other != null && other.flow_id == this.flow_id)
            {
                return true;
            }
            return false;
        }
    }

    public class BaseBusinessDetail : BaseSheetDetail
    {
        public string item_no { get; set; } // item_no
        [Precision(16, 4)]
        public decimal? real_qty { get; set; } // real_qty
        public decimal? sub_amt { get; set; } // sub_amt
    }
    public class t_rm_vip_plusdetail : BaseBusinessDetail
    {
        public  string  stop_flag { get; set; } // stop_flag
        public  DateTime? stop_date { get; set; } // stop_date
        [Precision(16, 4)]
        public decimal plus_price { get; set; } // plus_price
        [Precision(16, 4)]
        public  decimal limit_month_qty { get; set; } // limit_month_qty
        [Precision(16, 4)]
        public decimal limit_month_consume { get; set; } // limit_month_consume
        [Precision(16, 4)]
        public  decimal limit_year_qty { get; set; } // limit_year_qty
        [Precision(16, 4)]
        public  decimal limit_year_consume { get; set; } // limit_year_consume
        public  string memo { get; set; } // memo

        /// <summary>
        /// Redeclaring real_qty and sub_amt with NotMapped hides the BaseBusinessDetail versions; a
        /// base-typed reference still reads and writes the inherited properties.
        /// </summary>
        [NotMapped]
        public decimal? real_qty { get; set; } // real_qty
        [NotMapped]
        public decimal? sub_amt { get; set; } // sub_amt


    }
}
