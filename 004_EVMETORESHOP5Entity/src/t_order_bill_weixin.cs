using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// WeChat (Weixin) orders that can be pulled into delivery or wholesale sheets.
    /// </summary>
    public class t_order_bill_weixin : BaseEntity
    {
        [Key]
        public string sheet_no { get; set; }
        public string IsDownload { get; set; }
        public string ver { get; set; }
    }
}
