using System;

namespace EVMETOR.ISHOP4.WEBSERVICE
{
    /// <summary>
    /// Web 服务的 JSON 应答
    /// </summary>
    public class WSResponse
    {
        /// <summary>成功</summary>
        public bool Success { get; set; }
        /// <summary>出错</summary>
        public bool IsError { get; set; }
        /// <summary>消息</summary>
        public string Message { get; set; }
        /// <summary>数据</summary>
        public object Data { get; set; }
    }
}
