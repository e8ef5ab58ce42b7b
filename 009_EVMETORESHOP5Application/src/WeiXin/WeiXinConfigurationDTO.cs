using Newtonsoft.Json;

namespace EVMETOR.ESHOP5.Application.WeiXin
{
    /// <summary>
    /// 向商户注册服务激活移动网站与APP时提交的本站信息；ToString 为提交的 JSON 内容
    /// </summary>
    public class WeiXinConfigurationDTO
    {
        /// <summary>已有的商户号（首次激活为空）</summary>
        public string ShopCode { get; set; }
        /// <summary>微商城店铺号</summary>
        public string wx_shopid { get; set; }
        /// <summary>加密锁号</summary>
        public string LockNo { get; set; }
        /// <summary>账套（数据库）名</summary>
        public string DataName { get; set; }
        /// <summary>版本类型（系统参数 TradeVersions）</summary>
        public string Type { get; set; }
        /// <summary>微信登录回跳地址（本站 Do.aspx）</summary>
        public string RedirectUri { get; set; }
        /// <summary>商户号回调地址（本站 api/WeiXin/Config）</summary>
        public string ReportUri { get; set; }
        /// <summary>商户名称</summary>
        public string ShopName { get; set; }
        /// <summary>接口版本</summary>
        public string version { get; set; }

        /// <summary>
        /// 本对象的 JSON
        /// </summary>
        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
