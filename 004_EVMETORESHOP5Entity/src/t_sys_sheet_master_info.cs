using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Descriptions of the sheet (document) types.
    /// </summary>
    public class t_sys_sheet_master_info : BaseEntity
    {
        [Key]
        public string sheet_id { get; set; }
    }
}
