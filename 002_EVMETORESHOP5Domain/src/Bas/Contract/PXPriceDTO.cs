/*
 * Flat carrier for one branch price row, with one nullable field per price column.
 */
namespace EVMETOR.ESHOP5.Domain.Bas.Contract
{
    /// <summary>
    /// 机构商品价格（t_pc_branch_price 的一行）；属性名与 GetPXPriceList 查询的列名一致
    /// </summary>
    public class PXPriceDTO
    {
        public string branch_no { get; set; }
        public string item_no { get; set; }
        /// <summary>
        /// Nullable decimals let a NULL column load as null, so callers have to tell a missing
        /// price apart from zero.
        /// </summary>
        public decimal? price { get; set; }
        public decimal? base_price { get; set; }
        public decimal? sale_price { get; set; }
        public decimal? vip_price { get; set; }
        public decimal? scheme_price { get; set; }
        public decimal? vip_price2 { get; set; }
        public decimal? vip_price3 { get; set; }
        public decimal? vip_price4 { get; set; }
        public decimal? vip_price5 { get; set; }
        public decimal? base_price1 { get; set; }
        public decimal? base_price2 { get; set; }
        public decimal? base_price3 { get; set; }
        public decimal? base_price4 { get; set; }
        public decimal? base_price5 { get; set; }
        public decimal? base_price6 { get; set; }
        public decimal? base_price7 { get; set; }
        public decimal? base_price8 { get; set; }
        /// <summary>
        /// The cost price arrives in the same row as the sale prices, so one query returns both.
        /// </summary>
        public decimal? cost_price { get; set; }
    }
}
