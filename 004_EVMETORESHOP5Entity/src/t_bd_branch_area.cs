using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Branch areas (regions), identified by a branch class code.
    /// </summary>
    public class t_bd_branch_area : BaseEntity
    {
        [Key]
        public string branch_clsno { get; set; }
        public string branch_clsname { get; set; }
    }
}
