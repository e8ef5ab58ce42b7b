using EVMETOR.ESHOP5.Domain.Admin.Implement;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Domain.WeiXin;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using EVMETOR.ESHOP5.PublicComponent;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Data.Entity;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace EVMETOR.ESHOP5.Application.WeiXin
{
    /// <summary>
    /// 微信公众平台：商户号设置、向商户注册服务重新登记本站、操作员查询与绑定
    /// </summary>
    public class WeiXinService : IWeiXinService
    {
        /// <summary>
        /// 保存商户号的系统参数（网站启动时据此启用微信登录）
        /// </summary>
        private const string ShopCodeVarId = "wx_shopCode";

        /// <summary>
        /// 商户注册服务回调本站 api/WeiXin/Config 时调用：保存商户号并启用微信登录
        /// </summary>
        public object SetWeiXinConfiguration(string shopCode)
        {
            if (string.IsNullOrWhiteSpace(shopCode))
            {
                return new WeiXinResultDTO { State = false, Message = "商户号不能为空" };
            }
            shopCode = shopCode.Trim();
            new SysSettingService().SetSystemValByVarId(ShopCodeVarId, shopCode);
            GlobalContext.EnableWeiXinLogin = true;
            GlobalContext.PublicShopCodeToken = shopCode;
            return new WeiXinResultDTO { State = true, Data = shopCode };
        }

        /// <summary>
        /// 向商户注册服务（系统参数 ydgj_app_active_domain 下的 /WebApi/ShopReg/）重新登记本站：
        /// url 为本站根地址，登录回跳 Do.aspx，商户号回调 api/WeiXin/Config
        /// </summary>
        public object PostWeiXinConfiguration(string url)
        {
            string root = ConfigManager.GetDBConfig<string>("ydgj_app_active_domain", "http://www.shopreg.example");
            var config = new
            {
                ShopCode = new SysSettingService().GetSystemValByVarId(ShopCodeVarId, string.Empty),
                RedirectUri = url + "Do.aspx",
                ReportUri = url + "api/WeiXin/Config"
            };
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromMinutes(2) })
                {
                    var content = new StringContent(JsonConvert.SerializeObject(config), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = client.PostAsync(root.TrimEnd('/') + "/WebApi/ShopReg/", content).Result;
                    string body = response.Content.ReadAsStringAsync().Result;
                    if (!response.IsSuccessStatusCode)
                    {
                        return new WeiXinResultDTO { State = false, Message = string.Format("商户注册服务返回 {0}", (int)response.StatusCode) };
                    }
                    JObject result = JObject.Parse(body);
                    return new WeiXinResultDTO
                    {
                        State = result.Value<bool?>("success") ?? false,
                        Message = result.Value<string>("message"),
                        Data = result["data"]
                    };
                }
            }
            catch (Exception ex)
            {
                return new WeiXinResultDTO { State = false, Message = "商户注册服务无法访问：" + (ex.InnerException ?? ex).Message };
            }
        }

        /// <summary>
        /// 按编号取操作员，没有时返回 null
        /// </summary>
        public t_sys_operator GetOperatorById(string operid)
        {
            using (var rep = new EvmetorRepository())
            {
                return rep.t_sys_operator.AsNoTracking().FirstOrDefault(o => o.oper_id == operid);
            }
        }

        /// <summary>
        /// 绑定操作员与微信用户：尚未提供（绑定所用的微信服务接口还没有），回答失败
        /// </summary>
        public object BindOperWeiXinUser(string operId, string eshopCode)
        {
            return new WeiXinResultDTO { State = false, Message = "微信用户绑定尚未提供" };
        }
    }
}
