using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Data permissions granted to an operator (one row per granted data item).
    /// </summary>
    public class t_sys_oper_data_grant : BaseEntity
    {
        [Key]
        [Column(Order = 0)]
        public string oper_id { get; set; }
        [Key]
        [Column(Order = 1)]
        public string data_type { get; set; }
        [Key]
        [Column(Order = 2)]
        public string data_no { get; set; }
    }
}
