/*
 * Exposes the logged-in operator and branch to derived API controllers by reading fields of
 * GlobalContext.Gvar on every access. It also turns a JSON request body into a name-to-token
 * dictionary. Because the class carries EvmetorAuthorize, every subclass action inherits it.
 */
using EVMETOR.ESHOP5.PublicComponent;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Web.Http;

namespace EVMETOR.ESHOP5.WebApi
{
    /// <summary>
    /// 需要登录的控制器的基类：当前操作员、机构取自 GlobalContext.Gvar
    /// </summary>
    [EvmetorAuthorize]
    public abstract class BaseApiController : ApiController
    {
        private static GlobalVar Gvar
        {
            get { return GlobalContext.Gvar; }
        }

        /// <summary>
        /// Nothing is cached, so each read reflects Gvar at that moment. When Gvar is null, this
        /// property and the other string properties return null instead of throwing.
        /// </summary>
        protected string CurrentOperId
        {
            get { return Gvar?.OperId; }
        }

        protected string CurrentOperName
        {
            get { return Gvar?.OperName; }
        }

        protected string CurrentBranchNo
        {
            get { return Gvar?.LoginBranchNo; }
        }

        protected string CurrentBranchName
        {
            get { return Gvar?.LoginBranchName; }
        }

        /// <summary>
        /// 登录机构的业态
        /// </summary>
        protected string CurrentBranchTradeType
        {
            get { return Gvar?.TradeType; }
        }

        /// <summary>
        /// 区域操作员所属的区域
        /// </summary>
        protected string CurrentAreaNo
        {
            get { return Gvar?.CBranchAearNo; }
        }

        /// <summary>
        /// 是否以区域操作员登录
        /// </summary>
        protected bool IsAreaLogin
        {
            // A null Gvar yields false, so a missing context reads as a non-area login.
            get { return Gvar != null && Gvar.IsAreaOper; }
        }

        /// <summary>
        /// 请求体的全部属性（名称到值）作为查询条件
        /// </summary>
        protected Dictionary<string, JToken> CreateDic(JObject data)
        {
            var dic = new Dictionary<string, JToken>();
            // A null body gives an empty dictionary, so callers can look up keys without a null
            // check. Values stay raw JTokens and are not converted.
            if (data == null)
            {
                return dic;
            }
            foreach (JProperty p in data.Properties())
            {
                dic[p.Name] = p.Value;
            }
            return dic;
        }
    }
}
