/*
 * Grant row linking a role_id to a menu_id, with one string column per grant slot and a decimal
 * flow_id as key.
 */
using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Function permissions granted to roles.
    /// </summary>
    public class t_sys_role_grant : BaseEntity
    {
        /// <summary>
        /// A decimal [Key] gets precision 18, scale 0 under EvmetorDbContext's conventions, so it
        /// holds whole numbers.
        /// </summary>
        [Key]
        public decimal flow_id { get; set; }
        public string role_id { get; set; }
        public string menu_id { get; set; }
        public string grant0 { get; set; }
        public string grant1 { get; set; }
        public string grant2 { get; set; }
        public string grant3 { get; set; }
        public string grant4 { get; set; }
        public string grant5 { get; set; }
        public string grant6 { get; set; }
        public string grant7 { get; set; }
        /// <summary>
        /// There is no grant8 column; grant9 follows grant7.
        /// </summary>
        public string grant9 { get; set; }
    }
}
