using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// General code table: codes (code_id) grouped by code type (type_no), e.g. type "SW" for supplier distribution modes.
    /// </summary>
    public class t_bd_base_code : BaseEntity
    {
        [Key]
        [Column(Order = 0)]
        public string type_no { get; set; }
        [Key]
        [Column(Order = 1)]
        public string code_id { get; set; }
        public string code_name { get; set; }
    }
}
