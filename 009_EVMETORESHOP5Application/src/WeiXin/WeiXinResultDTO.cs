namespace EVMETOR.ESHOP5.Application.WeiXin
{
    /// <summary>
    /// 微信相关操作的结果：State 成功与否，Message 说明，Data 附带的数据（如操作员编号）
    /// </summary>
    public class WeiXinResultDTO
    {
        public bool State { get; set; }
        public string Message { get; set; }
        public object Data { get; set; }
    }
}
