using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Detail rows (steps) of an audit project.
    /// </summary>
    public class t_au_project_detail : BaseEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public decimal flow_id { get; set; }
    }
}
