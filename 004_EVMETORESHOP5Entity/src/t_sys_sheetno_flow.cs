/*
 * Counter row with a two-part key, sheet_id then branch_no, so each sheet type has one row per
 * branch.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Running sheet-number counter per sheet type and branch.
    /// </summary>
    public class t_sys_sheetno_flow : BaseEntity
    {
        /// <summary>
        /// EF needs Column Order to know the key sequence, and a two-part [Key] without it fails
        /// model validation.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        public string sheet_id { get; set; }
        [Key]
        [Column(Order = 1)]
        public string branch_no { get; set; }
        /// <summary>
        /// Nullable, so readers of the counters must handle null.
        /// </summary>
        public int? sheet_value { get; set; }
        public int? temp_value { get; set; }
        public DateTime? last_time { get; set; }
    }
}
