/*
 * Pairs a voucher number with the price recorded on it; the price may be null.
 */
namespace EVMETOR.ESHOP5.Domain.Common.Contract
{
    /// <summary>
    /// 商品历史价格：单据号及该单据上的价格
    /// </summary>
    public class HistoryPrice
    {
        public string voucher_no { get; set; }
        public decimal? price { get; set; }
    }
}
