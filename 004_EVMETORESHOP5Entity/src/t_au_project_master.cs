using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Audit project per sheet type; is_audited "1" means sheets of that type go through the audit flow.
    /// </summary>
    public class t_au_project_master : BaseEntity
    {
        [Key]
        public string sheet_id { get; set; }
        public string is_audited { get; set; }
    }
}
