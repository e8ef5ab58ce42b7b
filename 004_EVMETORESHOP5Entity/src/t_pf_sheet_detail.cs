using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 批发变价单明细(sheet_detail) 
    /// </summary>
    public class t_pf_sheet_detail : BaseSheetDetail
    {
        /// <summary>
        /// 商品 
        /// </summary>
        public string item_no { get; set; }
        /// <summary>
        /// 原售价 
        /// </summary>
        public decimal? old_price { get; set; }
        /// <summary>
        /// 新售价 
        /// </summary>
        public decimal? new_price { get; set; }
    }
}
