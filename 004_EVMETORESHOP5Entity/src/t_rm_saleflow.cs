using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// POS sale flow: the item lines of each sale.
    /// </summary>
    public class t_rm_saleflow : BaseEntity
    {
        [Key]
        public decimal flow_id { get; set; }
    }
}
