using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Detail lines of cash sheets (AO).
    /// </summary>
    public class t_fm_cash_detail : BaseEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public decimal flow_id { get; set; }
    }
}
