using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Member account movements.
    /// </summary>
    public class t_rm_vip_acclist : BaseEntity
    {
        [Key]
        public decimal flow_id { get; set; }
    }
}
