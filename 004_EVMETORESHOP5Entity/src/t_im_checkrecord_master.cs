using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Header of stocktake count records (YP).
    /// </summary>
    public class t_im_checkrecord_master : BaseEntity
    {
        [Key]
        public string sheet_no { get; set; }
    }
}
