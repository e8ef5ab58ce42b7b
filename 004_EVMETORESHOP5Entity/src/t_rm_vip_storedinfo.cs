using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Member service count/stored plans.
    /// </summary>
    public class t_rm_vip_storedinfo : BaseEntity
    {
        [Key]
        public string server_no { get; set; }
    }
}
