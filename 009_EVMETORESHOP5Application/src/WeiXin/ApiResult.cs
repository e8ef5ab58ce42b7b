namespace EVMETOR.ESHOP5.Application.WeiXin
{
    /// <summary>
    /// 商户注册服务的答复：success 成功与否，message 说明，data 附带的数据（激活得到的商户号）
    /// </summary>
    public class ApiResult
    {
        public bool success { get; set; }
        public string message { get; set; }
        public object data { get; set; }
    }
}
