using System;

namespace EVMETOR.ISHOP4.WEBSERVICE.Model
{
    /// <summary>
    /// 储值冲账请求：按储值流水冲回一笔充值
    /// </summary>
    public class RechargeInfo
    {
        /// <summary>储值流水ID</summary>
        public decimal flowId { get; set; }
        /// <summary>门店</summary>
        public string branchNo { get; set; }
        /// <summary>操作员</summary>
        public string operId { get; set; }
        /// <summary>备注</summary>
        public string memo { get; set; }
    }
}
