/*
 * Plain property bag for one points rule; every amount and points field is nullable, so an unset
 * amount or points value stays null rather than becoming zero.
 */
namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 会员类型的积分明细规则（t_rm_vip_set）：jf_type 4 按类别、5～8 按消费金额区间、9 按品牌；
    /// vip_item_cls 为类别或品牌编码，区间为 low_amt～high_amt，vip_amt 为消费金额，vip_num 为对应积分
    /// </summary>
    public class t_rm_vip_set
    {
        public string vip_type { get; set; }
        public string jf_type { get; set; }
        public string vip_item_cls { get; set; }
        public decimal? vip_amt { get; set; }
        public decimal? low_amt { get; set; }
        public decimal? high_amt { get; set; }
        public int? vip_num { get; set; }
        public string memo { get; set; }
    }
}
