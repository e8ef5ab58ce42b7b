using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// System column definitions.
    /// </summary>
    public class t_sys_columns : BaseEntity
    {
        [Key]
        public decimal flow_id { get; set; }
    }
}
