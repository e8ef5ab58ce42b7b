using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Stocktake batches (PD): the stocktake header that opens a count.
    /// </summary>
    public class t_im_check_init : BaseEntity
    {
        [Key]
        public string sheet_no { get; set; }
    }
}
