/*
 * Maps stock quantity and cost price per branch and item. Unlike barcode stock, the key is a
 * database-generated flow_id rather than branch and item.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Stock per branch and item.
    /// </summary>
    public class t_im_branch_stock : BaseEntity
    {
        /// <summary>
        /// Identity key: the database assigns it on insert, so callers leave it unset.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public decimal flow_id { get; set; }
        public string branch_no { get; set; }
        public string item_no { get; set; }
        public decimal? stock_qty { get; set; }
        public decimal? cost_price { get; set; }
    }
}
