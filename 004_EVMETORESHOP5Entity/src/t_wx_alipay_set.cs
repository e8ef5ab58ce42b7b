using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Per-branch payment (Alipay/WeChat) settings: one row per branch and variable.
    /// </summary>
    public class t_wx_alipay_set : BaseEntity
    {
        [Key]
        [Column(Order = 0)]
        public string branch_no { get; set; }
        [Key]
        [Column(Order = 1)]
        public string sys_var_id { get; set; }
        public string sys_var_value { get; set; }
    }
}
