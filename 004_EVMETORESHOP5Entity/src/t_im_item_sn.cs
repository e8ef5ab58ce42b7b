/*
 * Maps item serial numbers to rows keyed by a database-generated flow_id.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Item serial numbers.
    /// </summary>
    public class t_im_item_sn : BaseEntity
    {
        /// <summary>
        /// Assigned by the database on insert; callers don't set it.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public decimal flow_id { get; set; }
    }
}
