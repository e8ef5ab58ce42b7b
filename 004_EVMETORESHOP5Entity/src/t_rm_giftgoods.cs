/*
 * Maps gift goods to rows keyed by flow_id.
 */
using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Gift goods.
    /// </summary>
    public class t_rm_giftgoods : BaseEntity
    {
        /// <summary>
        /// Unlike the identity keys elsewhere, this key carries no DatabaseGenerated attribute.
        /// </summary>
        [Key]
        public decimal flow_id { get; set; }
    }
}
