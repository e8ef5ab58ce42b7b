using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Header of member visit (follow-up) sheets.
    /// </summary>
    public class t_rm_vip_visit_master : BaseEntity
    {
        [Key]
        public string sheet_no { get; set; }
    }
}
