namespace EVMETOR.ISHOP4.MODEL.Common
{
    /// <summary>
    /// 函数的结果：是否成功、失败时的提示、成功时的值
    /// </summary>
    public class FuncResult
    {
        /// <summary>是否成功</summary>
        public bool Success { get; set; }

        /// <summary>失败时的提示</summary>
        public string Message { get; set; }

        /// <summary>成功时的值</summary>
        public object Value { get; set; }
    }
}
