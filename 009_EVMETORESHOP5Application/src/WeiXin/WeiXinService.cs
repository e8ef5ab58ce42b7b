/*
 * Links the shop to the external registration and service endpoints, with the stored shop code
 * setting as the state the paths share. SetWeiXinConfiguration saves a shop code and switches on
 * the login flags in GlobalContext. PostWeiXinConfiguration re-registers the site and reuses
 * SetWeiXinConfiguration when the reply carries a code. BindOperWeiXinUser finds an operator and
 * asks the service to bind it. Every outbound call goes through PostJson, which turns any reply or
 * failure into a WeiXinResultDTO instead of throwing.
 */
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
    /// 微信公众平台：商户号设置、向商户注册服务重新登记本站、操作员查询与绑定（经微信服务）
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
            // Blank or whitespace codes are rejected before anything is written, so an empty code
            // never replaces a saved one.
            if (string.IsNullOrWhiteSpace(shopCode))
            {
                return new WeiXinResultDTO { State = false, Message = "商户号不能为空" };
            }
            shopCode = shopCode.Trim();
            // 直接读写表（不经缓存），保存后清掉系统参数缓存，之后的读取都得到新商户号
            var setting = new SysSettingService();
            // The save runs only when the stored value differs. A repeated callback with the same
            // code skips the save but still refreshes the cache and flags below. Only a failed
            // save returns early here.
            if (setting.GetSystemValByVarId(ShopCodeVarId, string.Empty, false) != shopCode
                && !setting.SetSystemValByVarId(ShopCodeVarId, shopCode, true))
            {
                return new WeiXinResultDTO { State = false, Message = "商户号没有保存，请重试" };
            }
            ConfigManager.ClearDBConfigCache();
            // These process-wide flags take effect without a restart, and they are set even when
            // the stored code was already the same.
            GlobalContext.EnableWeiXinLogin = true;
            GlobalContext.PublicShopCodeToken = shopCode;
            return new WeiXinResultDTO { State = true, Data = shopCode };
        }

        /// <summary>
        /// 向商户注册服务（系统参数 ydgj_app_active_domain 下的 /WebApi/ShopReg/）重新登记本站：
        /// url 为本站根地址，登录回跳 Do.aspx，商户号回调 api/WeiXin/Config。服务答复成功并给出商户号（data）时，
        /// 与回调 Config 一样保存商户号并启用微信登录。
        /// </summary>
        public object PostWeiXinConfiguration(string url)
        {
            // The registration root comes from the database configuration, with a built-in default
            // when it is unset.
            string root = ConfigManager.GetDBConfig<string>("ydgj_app_active_domain", "http://www.shopreg.example");
            // The stored shop code is sent along and is the empty string when none has been saved.
            // url must end with a slash, since Do.aspx and api/WeiXin/Config are appended to it
            // directly.
            var config = new
            {
                ShopCode = new SysSettingService().GetSystemValByVarId(ShopCodeVarId, string.Empty),
                RedirectUri = url + "Do.aspx",
                ReportUri = url + "api/WeiXin/Config"
            };
            // TrimEnd('/') avoids a double slash whether or not the configured domain ends in one.
            WeiXinResultDTO result = PostJson(root.TrimEnd('/') + "/WebApi/ShopReg/", config, "商户注册服务");
            if (result.State)
            {
                // PostJson gives Data as a string for string replies and as a JToken otherwise, so
                // ToString yields the text of either.
                string shopCode = result.Data == null ? null : result.Data.ToString();
                if (!string.IsNullOrWhiteSpace(shopCode))
                {
                    // The reply returned below is the service's own answer; the outcome of this
                    // save is not reflected in it.
                    SetWeiXinConfiguration(shopCode);
                }
            }
            return result;
        }

        /// <summary>
        /// 按编号取操作员，没有时返回 null
        /// </summary>
        public t_sys_operator GetOperatorById(string operid)
        {
            using (var rep = new EvmetorRepository())
            {
                // AsNoTracking reads the row without attaching it to the context, which is
                // disposed right after. The match is exact, so callers trim the id first.
                return rep.t_sys_operator.AsNoTracking().FirstOrDefault(o => o.oper_id == operid);
            }
        }

        /// <summary>
        /// 绑定操作员与微信用户：向微信服务（系统参数 wx_service_domain 下的 /wx/api/ShopReg/bind）为本店商户号
        /// （eshopCode，为空时取系统参数 wx_shopCode）登记操作员，服务答复绑定二维码的内容（Data）：
        /// 微信用户扫码后即与该操作员绑定，之后可扫码登录（Do.aspx）。操作员不存在或没有商户号时回答失败。
        /// </summary>
        public object BindOperWeiXinUser(string operId, string eshopCode)
        {
            if (string.IsNullOrWhiteSpace(operId))
            {
                return new WeiXinResultDTO { State = false, Message = "操作员编号不能为空" };
            }
            // The id is trimmed before lookup, and the trimmed form is the one shown in the error
            // message.
            t_sys_operator oper = GetOperatorById(operId.Trim());
            if (oper == null)
            {
                return new WeiXinResultDTO { State = false, Message = string.Format("操作员[{0}]不存在", operId.Trim()) };
            }
            // An explicit eshopCode takes precedence. Otherwise the setting is read directly, the
            // same way as in SetWeiXinConfiguration.
            string shopCode = string.IsNullOrWhiteSpace(eshopCode)
                ? new SysSettingService().GetSystemValByVarId(ShopCodeVarId, string.Empty, false)
                : eshopCode.Trim();
            if (string.IsNullOrWhiteSpace(shopCode))
            {
                return new WeiXinResultDTO { State = false, Message = NoShopCode };
            }
            string root = ConfigManager.GetDBConfig<string>("wx_service_domain", "http://www.shop-service.example");
            // The operator number sent is the stored oper_id, not the caller's input.
            var bind = new { ShopCode = shopCode.Trim(), OperId = oper.oper_id, OperName = oper.oper_name };
            return PostJson(root.TrimEnd('/') + "/wx/api/ShopReg/bind", bind, "微信服务");
        }

        /// <summary>没有商户号时绑定的说明</summary>
        public const string NoShopCode = "微信公众平台尚未配置（没有商户号），请先激活移动网站与APP";

        /// <summary>
        /// POST JSON 到 url，答复（success/message/data 或 State/Message/Data）转为 WeiXinResultDTO；
        /// 不能访问或答复不是 200 时 State 为 false，Message 说明 service 的情况
        /// </summary>
        private static WeiXinResultDTO PostJson(string url, object body, string service)
        {
            try
            {
                // A two-minute timeout bounds each call. A timeout surfaces as an exception and is
                // reported by the catch below.
                using (var client = new HttpClient { Timeout = TimeSpan.FromMinutes(2) })
                {
                    var content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = client.PostAsync(url, content).Result;
                    string text = response.Content.ReadAsStringAsync().Result;
                    // A non-success status returns before the body is parsed, with the numeric
                    // status in Message; a 500 gives the service name followed by 500.
                    if (!response.IsSuccessStatusCode)
                    {
                        return new WeiXinResultDTO { State = false, Message = string.Format("{0}返回 {1}", service, (int)response.StatusCode) };
                    }
                    // A body that is not JSON throws here and is reported by the catch.
                    JObject result = JObject.Parse(text);
                    JToken data = result.GetValue("data", StringComparison.OrdinalIgnoreCase);
                    // Keys are matched ignoring case, so both reply shapes are read. success is
                    // tried before State, and a missing or null flag counts as false. Data becomes
                    // null for a missing or JSON-null value, a plain string for a string, and the
                    // raw JToken otherwise.
                    return new WeiXinResultDTO
                    {
                        State = (result.GetValue("success", StringComparison.OrdinalIgnoreCase)
                            ?? result.GetValue("State", StringComparison.OrdinalIgnoreCase))?.ToObject<bool?>() ?? false,
                        Message = (string)(result.GetValue("message", StringComparison.OrdinalIgnoreCase)),
                        Data = data == null || data.Type == JTokenType.Null ? null
                            : data.Type == JTokenType.String ? (object)(string)data : data
                    };
                }
            }
            catch (Exception ex)
            {
                // Waiting on .Result wraps failures in an AggregateException, so the inner
                // exception's message is used when there is one.
                return new WeiXinResultDTO { State = false, Message = service + "无法访问：" + (ex.InnerException ?? ex).Message };
            }
        }
    }
}
