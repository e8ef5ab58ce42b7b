using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 微信调价-分店单据明细(sheet_detail) 
    /// </summary>
    public class t_kb_sheet_detail : BaseBusinessDetail
    {
        /// <summary>
        /// 原售价 
        /// </summary>
        public decimal? old_price { get; set; }
        /// <summary>
        /// 新售价 
        /// </summary>
        public decimal? new_price { get; set; }
        /// <summary>
        /// 差价 
        /// </summary>
        public decimal? price_balance { get; set; }
        /// <summary>
        /// 件数 
        /// </summary>
        public decimal? kb_qty { get; set; }
        /// <summary>
        /// 金额 
        /// </summary>
        public decimal? kb_amt { get; set; }
    }
}
