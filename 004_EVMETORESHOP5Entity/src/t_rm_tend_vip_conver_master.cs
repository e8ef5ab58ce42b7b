using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Header of member deposit conversion sheets (CF/CV).
    /// </summary>
    public class t_rm_tend_vip_conver_master : BaseEntity
    {
        [Key]
        public string sheet_no { get; set; }
    }
}
