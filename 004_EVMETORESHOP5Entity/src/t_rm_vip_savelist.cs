using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Member stored-value (recharge) records.
    /// </summary>
    public class t_rm_vip_savelist : BaseEntity
    {
        [Key]
        public decimal flow_id { get; set; }
    }
}
