/*
 * Carries one item's set of prices: purchase, wholesale, retail, scheme, five member levels and
 * eight numbered wholesale levels. Every price is a nullable decimal, so each can be left unset
 * instead of holding 0, and the member and numbered levels match the same-named fields on
 * t_bd_item_info.
 */
namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 分店价格（t_pc_branch_price）：商品在各机构的价格
    /// </summary>
    public class t_pc_branch_price
    {
        public string item_no { get; set; }
        public decimal? price { get; set; }
        public decimal? base_price { get; set; }
        public decimal? sale_price { get; set; }
        public decimal? scheme_price { get; set; }
        public decimal? vip_price { get; set; }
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
    }
}
