/*
 * Holds a lottery draw setup keyed on a database-generated flow_id, with shopid, award_name,
 * typeflag, a start and end time, onlineoroffline and useflag. It also carries six numbered sets
 * of fullmoney, num and award_id fields: the first set has no suffix and the others end in 2 to 6.
 */
using EVMETOR.ESHOP5.Common;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common.Attributes;

namespace EVMETOR.ESHOP5.Entity
{
	public class t_wx_lottery_draw_info: BaseEntity
    {
        /// <summary>
        /// flow_id is a decimal generated by the database on insert and marked Precision(16, 0);
        /// the separate id field is a plain long with no generation attribute.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Precision(16, 0)] 
        public decimal flow_id { get; set; }
        public long id { get; set; }
        public string shopid { get; set; }
        public string award_name { get; set; }
        public int typeflag { get; set; }
        public Nullable<decimal> fullmoney { get; set; }
        /// <summary>
        /// starttime and endtime are non-nullable DateTime values, so unassigned they hold
        /// DateTime.MinValue.
        /// </summary>
        public DateTime starttime { get; set; }
        public DateTime endtime { get; set; }
        public decimal num { get; set; }
        public int onlineoroffline { get; set; }
        public Nullable<long> award_id { get; set; }
        public string useflag { get; set; }
        /// <summary>
        /// num through num6 are non-nullable decimals that default to 0, while every fullmoney and
        /// award_id field is nullable. A set left unassigned therefore reads as num 0 with null
        /// fullmoney and award_id.
        /// </summary>
        public decimal num2 { get; set; }
        public decimal num3 { get; set; }
        public decimal num4 { get; set; }
        public decimal num5 { get; set; }
        public decimal num6 { get; set; }
        public Nullable<decimal> fullmoney2 { get; set; }
        public Nullable<decimal> fullmoney3 { get; set; }
        public Nullable<decimal> fullmoney4 { get; set; }
        public Nullable<decimal> fullmoney5 { get; set; }
        public Nullable<decimal> fullmoney6 { get; set; }
        public Nullable<long> award_id2 { get; set; }
        public Nullable<long> award_id3 { get; set; }
        public Nullable<long> award_id4 { get; set; }
        public Nullable<long> award_id5 { get; set; }
        public Nullable<long> award_id6 { get; set; }
		
	}
}
