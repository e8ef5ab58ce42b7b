using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Header of promotion plans (PS).
    /// </summary>
    public class t_rm_plan_master : BaseEntity
    {
        [Key]
        public string plan_no { get; set; }
    }
}
