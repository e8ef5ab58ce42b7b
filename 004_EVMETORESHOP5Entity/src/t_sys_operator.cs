/*
 * Operator entity with the single string key oper_id; every other column is a plain string except
 * the nullable approval_mac_flag.
 */
using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Operators (system users) with their status and permission flags.
    /// </summary>
    public class t_sys_operator : BaseEntity
    {
        /// <summary>
        /// Sole primary key, so each oper_id identifies at most one row.
        /// </summary>
        [Key]
        public string oper_id { get; set; }
        public string oper_name { get; set; }
        public string oper_pw { get; set; }
        public string branch_no { get; set; }
        /// <summary>
        /// Nullable, so an unset value reads as null rather than false.
        /// </summary>
        public bool? approval_mac_flag { get; set; }
        public string oper_status { get; set; }
        public string data_grant { get; set; }
        public string price_grant { get; set; }
        public string stock_flag { get; set; }
        public string other_stock_flag { get; set; }
        public string super_grant_flag { get; set; }
    }
}
