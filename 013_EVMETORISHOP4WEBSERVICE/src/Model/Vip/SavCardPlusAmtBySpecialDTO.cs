using System;

namespace EVMETOR.ISHOP4.WEBSERVICE.Model.Vip
{
    /// <summary>
    /// 专项储值扣款
    /// </summary>
    public class SavCardPlusAmtBySpecialDTO
    {
        /// <summary>门店</summary>
        public string branchNo { get; set; }
        /// <summary>卡ID</summary>
        public string cardId { get; set; }
        /// <summary>卡号</summary>
        public string cardNo { get; set; }
        /// <summary>密码</summary>
        public string password { get; set; }
        /// <summary>是否校验密码</summary>
        public bool payNeedPass { get; set; }
        /// <summary>扣款金额</summary>
        public decimal payAmt { get; set; }
        /// <summary>销售单号</summary>
        public string flowNo { get; set; }
        /// <summary>收银员</summary>
        public string cashierNo { get; set; }
    }
}
