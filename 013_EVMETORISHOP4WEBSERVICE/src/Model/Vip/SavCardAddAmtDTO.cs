using System;

namespace EVMETOR.ISHOP4.WEBSERVICE.Model.Vip
{
    /// <summary>
    /// 储值卡充值（不分充返）
    /// </summary>
    public class SavCardAddAmtDTO
    {
        /// <summary>门店</summary>
        public string branchNo { get; set; }
        /// <summary>卡ID</summary>
        public string cardId { get; set; }
        /// <summary>卡号</summary>
        public string cardNo { get; set; }
        /// <summary>充值金额</summary>
        public decimal addAmt { get; set; }
        /// <summary>赠送金额</summary>
        public decimal sendAmt { get; set; }
        /// <summary>实收金额</summary>
        public decimal payAmt { get; set; }
        /// <summary>付款方式</summary>
        public string payWay { get; set; }
        /// <summary>单号</summary>
        public string flowNo { get; set; }
        /// <summary>收银员</summary>
        public string cashierNo { get; set; }
        /// <summary>备注</summary>
        public string memo { get; set; }
    }
}
