using System;

namespace EVMETOR.ISHOP4.WEBSERVICE.Model
{
    /// <summary>
    /// POS 会员卡存取（储值扣款、作废、返利支付）的请求
    /// </summary>
    public class PosPayData
    {
        /// <summary>门店</summary>
        public string branchNo { get; set; }
        /// <summary>卡ID</summary>
        public string cardId { get; set; }
        /// <summary>卡号</summary>
        public string cardNo { get; set; }
        /// <summary>销售单号</summary>
        public string flowNo { get; set; }
        /// <summary>收银员</summary>
        public string operId { get; set; }
        /// <summary>金额</summary>
        public decimal payAmt { get; set; }
        /// <summary>付款方式</summary>
        public string payWay { get; set; }
        /// <summary>备注</summary>
        public string memo { get; set; }
    }
}
