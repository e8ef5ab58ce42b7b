using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Parameters of cloud (yun) reports.
    /// </summary>
    public class t_yun_report_param : BaseEntity
    {
        [Key]
        public string Id { get; set; }
    }
}
