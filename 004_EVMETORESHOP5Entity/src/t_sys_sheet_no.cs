using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Sheet number settings per sheet type.
    /// </summary>
    public class t_sys_sheet_no : BaseEntity
    {
        [Key]
        public string sheet_id { get; set; }
    }
}
