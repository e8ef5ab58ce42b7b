/*
 * Records quantities per barcode on a sheet line. trans_no, sheet_no and line_no locate the line,
 * item_no and item_barcode name the goods, and qty, qty2 and qty3 hold nullable amounts.
 */
using EVMETOR.ESHOP5.Common;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common.Attributes;

namespace EVMETOR.ESHOP5.Entity
{
	/// <summary>
	/// flow_id is a long the database generates on insert, so callers leave it unset when adding a
	/// row; line_no is a non-nullable int that defaults to 0.
	/// </summary>
	public class t_im_sheet_barcode_qty: BaseEntity
    {
        /// <summary>
        ///自增id
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key]
        public long flow_id { get; set; }

        /// <summary>
        /// 业务流水号
        /// </summary>
        public string trans_no { get; set; }

        /// <summary>
        /// 单据编号
        /// </summary>
        public string sheet_no { get; set; }
        /// <summary>
        /// 单据明细行号
        /// </summary>
		public int line_no { get; set; }

        /// <summary>
        /// 货品编号
        /// </summary>
        public string item_no { get; set; }

        /// <summary>
        /// 条码
        /// </summary>
        public string item_barcode { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        [Precision(16, 4)]
        public decimal? qty { get; set; }
        /// <summary>
        /// qty2 and qty3 carry no Precision attribute, unlike qty.
        /// </summary>
        public decimal? qty2 { get; set; }
        public decimal? qty3 { get; set; }
        
		
	}
}
