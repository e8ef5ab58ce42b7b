/*
 * Maps the sales target table, declaring only a database-generated key.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Sales targets.
    /// </summary>
    public class t_da_sell_aim : BaseEntity
    {
        /// <summary>
        /// The database fills flow_id on insert, and a value set beforehand is not used as the key.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public decimal flow_id { get; set; }
    }
}
