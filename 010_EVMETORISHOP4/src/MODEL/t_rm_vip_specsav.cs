namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 专项储值（t_rm_vip_specsav）：卡 card_id 的一笔只能用于 check_flag（C 类别、B 品牌、I 商品、J 计次）
    /// 所列 check_items 的储值，金额 acc_num、实收 real_num，value_type 0 充值、1 赠送，有效期 start_date 至 end_date
    /// </summary>
    public class t_rm_vip_specsav
    {
        public string card_id { get; set; }
        public decimal acc_num { get; set; }
        public decimal real_num { get; set; }
        public string memo { get; set; }
        public string check_flag { get; set; }
        public string check_items { get; set; }
        public string value_type { get; set; }
        public string start_date { get; set; }
        public string end_date { get; set; }
    }
}
