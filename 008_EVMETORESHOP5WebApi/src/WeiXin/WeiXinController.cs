/*
 * Web API endpoints for WeChat public-platform configuration and operator binding. Each action
 * hands off to the IWeiXinService created in the constructor. Config allows anonymous calls. The
 * other three actions carry EvmetorAuthorize.
 */
using Newtonsoft.Json;
using EVMETOR.ESHOP5.Application.WeiXin;
using EVMETOR.ESHOP5.Domain.WeiXin;
using EVMETOR.ESHOP5.PublicComponent;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Web;
using System.Web.Http;

namespace EVMETOR.ESHOP5.WebApi.WeiXin
{
    public class WeiXinController : ApiController
    {
        private IWeiXinService _weiXin;

        public WeiXinController()
        {
            _weiXin = new WeiXinService();
        }

        /// <summary>
        /// 设置微信公众平台配置信息
        /// </summary>
        /// <param name="shopCode"></param>
        /// <returns></returns>
        [AllowAnonymous]
        [HttpGet]
        public object Config(string shopCode)
        {
            return _weiXin.SetWeiXinConfiguration(shopCode);
        }
        /// <summary>
        /// 重新获取微信公众平台信息
        /// </summary>
        /// <returns></returns>
        [EvmetorAuthorize]
        [HttpPost]
        public object PostConfig()
        {
            var absoluteUri = Request.RequestUri.AbsoluteUri;
            // Keeps everything before the first "api" in the URI, so a path ending in
            // /app/api/WeiXin/PostConfig gives a base ending in /app/. If "api" is absent, IndexOf
            // returns -1 and Substring throws.
            var request = absoluteUri.Substring(0, absoluteUri.IndexOf("api"));
            return _weiXin.PostWeiXinConfiguration(request);
        }
        /// <summary>
        /// 验证公众平台
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [EvmetorAuthorize]
        public object ConfigState()
        {
            // Reports the global login flag without calling the service.
            var state = new WeiXinResultDTO() { State = GlobalContext.EnableWeiXinLogin };
            return state;
        }

        [EvmetorAuthorize]
        [HttpGet]
        public object BindWeiXinUser(string operId)
        {
            // On this path the body is a serialized JSON string, while the normal path returns the
            // service's object.
            if (string.IsNullOrEmpty(operId)){
                return JsonConvert.SerializeObject(new WeiXinResultDTO() { State=false,Message="参数失败" });
            }
            return _weiXin.BindOperWeiXinUser(operId, GlobalContext.Gvar.WxSysCode);
        }

        /// <summary>
        /// 处理请求数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private Dictionary<string, object> CreateQueryParamDic(Newtonsoft.Json.Linq.JObject data)
        {
            // Copies each top-level property into the dictionary with its JToken value left
            // unconverted. A null body gives an empty dictionary. Add cannot hit a duplicate key
            // because a JObject's property names are unique.
            Dictionary<string, object> dic = new Dictionary<string, object> { };
            if (data == null)
            {
                return dic;
            }
            foreach (var p in data.Properties())
            {
                dic.Add(p.Name, p.Value);
            }
            return dic;
        }
    }
}
