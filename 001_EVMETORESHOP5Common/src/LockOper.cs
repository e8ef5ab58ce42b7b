/*
 * Client for an HTTP JSON licence service. Each public method packs its arguments into an
 * anonymous object and hands it to Call. Call builds the URL from configuration, POSTs the JSON
 * and deserializes the reply into LockOperResult<T>. The int return only says whether a reply came
 * back; the service's verdict is in result.Code, so callers must check both. On any failure,
 * result stays null.
 */
using Newtonsoft.Json;
using System;
using System.Configuration;
using System.Net;
using System.Text;

namespace EVMETOR.ESHOP5.Common
{
    /// <summary>
    /// 许可证服务的结果码
    /// </summary>
    public enum LockOperResultCode
    {
        /// <summary>查询成功</summary>
        Success = 0,
        /// <summary>登录、在线状态正常（与 Success 同值）</summary>
        Normal = 0,
        /// <summary>许可证服务拒绝，原因在 Message</summary>
        Refused = 1
    }

    /// <summary>
    /// 许可证服务的应答
    /// </summary>
    public class LockOperResult<T>
    {
        /// <summary>
        /// Success and Normal share the value 0, so comparing with either matches the same replies.
        /// </summary>
        public LockOperResultCode Code { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Fields that are missing or null in the reply keep their defaults, because Call ignores
        /// null values.
        /// </summary>
        public T Data { get; set; }
    }

    /// <summary>
    /// 登录、在线刷新的应答数据
    /// </summary>
    public class LockLoginResultData
    {
        public bool IsOnline { get; set; }
        public string DynamicKey { get; set; }
    }

    /// <summary>
    /// 授权信息（授权单位、代理商、区域、购买和注册日期、总点数和门店点数）
    /// </summary>
    public class LockGrantResultData
    {
        public string LockNo { get; set; }
        public string Customer { get; set; }
        public string Agent { get; set; }
        public string Area { get; set; }
        public string PurchaseDate { get; set; }
        public string RegisterDate { get; set; }
        public int ClientNumber { get; set; }
        public int BranchNumber { get; set; }
    }

    /// <summary>
    /// 许可证服务的调用。每个方法把参数以 JSON POST 到 appSetting LicenceServiceUrl 下与方法同名的地址，
    /// 应答是 LockOperResult 的 JSON。返回 0 表示服务有应答（看 result.Code），非 0 表示没有取得应答，原因在 jalvonor。
    /// </summary>
    public static class LockOper
    {
        /// <summary>
        /// Used when the LicenceServiceUrl appSetting is missing or empty.
        /// </summary>
        private const string DefaultServiceUrl = "http://127.0.0.1:8091/";

        /// <summary>
        /// The anonymous object's member names become the JSON keys, so renaming a parameter
        /// changes the request body the service receives.
        /// </summary>
        public static int LoginSoftV2(string operGuid, string operId, string branchNo, string loginBillNo, string mac, string dbId,
            out LockOperResult<LockLoginResultData> result, out string jalvonor, string oneKey = "")
        {
            return Call("LoginSoftV2", new { operGuid, operId, branchNo, loginBillNo, mac, dbId, oneKey }, out result, out jalvonor);
        }

        public static int OnlineRefreshSoftV2(string operGuid, string operId, string branchNo, string loginBillNo, string mac, string dynamicKey, string dbId,
            out LockOperResult<LockLoginResultData> result, out string jalvonor, string oneKey = "")
        {
            return Call("OnlineRefreshSoftV2", new { operGuid, operId, branchNo, loginBillNo, mac, dynamicKey, dbId, oneKey }, out result, out jalvonor);
        }

        public static int GrantInfoSoftV2(string operId, string branchNo, string tradeV,
            out LockOperResult<LockGrantResultData> result, out string jalvonor, string oneKey = "")
        {
            return Call("GrantInfoSoftV2", new { operId, branchNo, tradeV, oneKey }, out result, out jalvonor);
        }

        /// <summary>
        /// 同上，供以 ref 传参的调用方
        /// </summary>
        public static int GrantInfoSoftV2(string operId, string branchNo, string tradeV,
            ref LockOperResult<LockGrantResultData> result, ref string jalvonor)
        {
            // Forwards with an empty oneKey. The out arguments overwrite the ref values, so their
            // previous contents are discarded.
            return GrantInfoSoftV2(operId, branchNo, tradeV, out result, out jalvonor, "");
        }

        /// <summary>
        /// 增值功能的许可证号是否有效
        /// </summary>
        public static bool ValueAddedFunV2(string key, string registrationCode, string branchNo, ref string jalvonor)
        {
            LockOperResult<bool> result;
            string message;
            // The || chain stops at a failed call, so a null result is never dereferenced.
            // jalvonor is set only on the false path and keeps its earlier value when this returns
            // true.
            if (Call("ValueAddedFunV2", new { key, registrationCode, branchNo }, out result, out message) != 0
                || result.Code != LockOperResultCode.Success || !result.Data)
            {
                jalvonor = message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// This is the shared request path for every public method. result is set to null first so
        /// that every exit leaves it assigned.
        /// </summary>
        private static int Call<T>(string method, object args, out LockOperResult<T> result, out string jalvonor)
        {
            result = null;
            try
            {
                string url = ConfigurationManager.AppSettings["LicenceServiceUrl"];
                url = (string.IsNullOrEmpty(url) ? DefaultServiceUrl : url).TrimEnd('/') + "/" + method;
                string answer;
                using (var client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    // UploadString without a method argument sends a POST. Non-success HTTP
                    // statuses throw WebException, which the catch below handles.
                    answer = client.UploadString(url, JsonConvert.SerializeObject(args));
                }
                result = JsonConvert.DeserializeObject<LockOperResult<T>>(answer,
                    new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                // An empty reply, or a reply of literal null, deserializes to null.
                if (result == null)
                {
                    jalvonor = "许可证服务没有应答！";
                    return -1;
                }
                // A refusal still returns 0 here. The caller sees it only through result.Code and
                // this message.
                jalvonor = result.Message ?? "";
                return 0;
            }
            catch (Exception ex)
            {
                // Connection errors, HTTP errors and malformed JSON all end here, with result left
                // null.
                jalvonor = "无法连接许可证服务：" + ex.Message;
                return -1;
            }
        }
    }
}
