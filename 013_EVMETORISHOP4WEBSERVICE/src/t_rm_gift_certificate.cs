using System;

namespace EVMETOR.ISHOP4.WEBSERVICE
{
    /// <summary>
    /// 礼券（列同 t_rm_gift_certificate）
    /// </summary>
    public class t_rm_gift_certificate
    {
        /// <summary>券号</summary>
        public string giftcert_no { get; set; }
        /// <summary>券套号</summary>
        public string cert_code { get; set; }
        /// <summary>面额</summary>
        public decimal gift_money { get; set; }
        /// <summary>领券会员</summary>
        public string card_id { get; set; }
        /// <summary>0 未使用, 1 已使用, 2 作废</summary>
        public string status { get; set; }
        /// <summary>发券人</summary>
        public string oper_id { get; set; }
        /// <summary>发券时间</summary>
        public DateTime? oper_date { get; set; }
        /// <summary>发券门店</summary>
        public string send_branch { get; set; }
        /// <summary>有效期至</summary>
        public DateTime? end_date { get; set; }
        /// <summary>使用的销售单号</summary>
        public string flow_no { get; set; }
        /// <summary>使用门店</summary>
        public string use_branch { get; set; }
        /// <summary>使用时间</summary>
        public DateTime? pay_date { get; set; }
        /// <summary>使用会员</summary>
        public string use_card_id { get; set; }
    }
}
