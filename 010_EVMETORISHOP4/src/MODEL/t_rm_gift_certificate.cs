using System;

namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 一张礼券（表 t_rm_gift_certificate）：券号、所属券套、领券会员、状态、面额、有效期与发券的门店、操作员和时间
    /// </summary>
    public class t_rm_gift_certificate
    {
        public string giftcert_no { get; set; }

        public string cert_code { get; set; }

        /// <summary>
        /// 领券会员，空为未指定会员
        /// </summary>
        public string card_id { get; set; }

        /// <summary>
        /// 状态：0 未使用，1 已使用，2 作废
        /// </summary>
        public string status { get; set; }

        public decimal gift_money { get; set; }

        public DateTime begin_date { get; set; }

        public DateTime end_date { get; set; }

        public string send_branch { get; set; }

        public string oper_id { get; set; }

        public DateTime oper_date { get; set; }

        /// <summary>
        /// 1 通用礼券，2 抵货券，3 吉祥卡
        /// </summary>
        public string gift_type { get; set; }
    }
}
