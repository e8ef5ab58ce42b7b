using System;

namespace EVMETOR.ISHOP4.WEBSERVICE.Model.Vip
{
    /// <summary>
    /// 专项储值退货退回
    /// </summary>
    public class SavCardRerutnAddAmtBySpecialDTO
    {
        /// <summary>门店</summary>
        public string branchNo { get; set; }
        /// <summary>卡ID</summary>
        public string cardId { get; set; }
        /// <summary>卡号</summary>
        public string cardNo { get; set; }
        /// <summary>退回金额</summary>
        public decimal addAmt { get; set; }
        /// <summary>退货单号</summary>
        public string flowNo { get; set; }
        /// <summary>收银员</summary>
        public string cashierNo { get; set; }
    }
}
