using System;
using System.Net;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;

namespace EVMETOR.ESHOP5.Tests
{
    /// <summary>
    /// The started site (./start.sh), as a browser uses it: SITE_URL, default http://127.0.0.1:8080.
    /// </summary>
    internal static class Site
    {
        public static readonly string Url = (Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080").TrimEnd('/');

        /// <summary>
        /// The operator cookie that GlobalContext.Gvar reads when the session is empty (the start behind the licence check),
        /// with what a login writes into it: the price rights (PriceRight), the area (CBranchAearNo, empty for an operator of
        /// no area), and LockUserMessage and the customer name Cus_Name, empty while the licence service gives no holder details.
        /// </summary>
        public static string OperatorCookie(string operId = "1001", string branchNo = "0000")
        {
            return "SessionVar=OperId=" + operId + "&OperName=" + operId + "&LoginBranchNo=" + branchNo + "&LoginBranchName=" + branchNo
                + "&BranchHeader=" + branchNo + "&RightDiscountRate=1&TradeType=0&OperGuid=&PriceRight=111111&CBranchAearNo=&Cus_Name=&LockUserMessage=";
        }

        public static HttpResponseMessage Send(HttpMethod method, string path, string cookie = null, string json = null)
        {
            var handler = new HttpClientHandler { UseCookies = false, AllowAutoRedirect = false };
            using (var client = new HttpClient(handler) { Timeout = TimeSpan.FromMinutes(3) })
            {
                var request = new HttpRequestMessage(method, Url + "/" + path.TrimStart('/'));
                if (cookie != null)
                    request.Headers.Add("Cookie", cookie);
                if (json != null)
                    request.Content = new StringContent(json, Encoding.UTF8, "application/json");
                var response = client.SendAsync(request).Result;
                response.Content.LoadIntoBufferAsync().Wait();
                return response;
            }
        }

        public static string Get(string path, string cookie = null)
        {
            return Send(HttpMethod.Get, path, cookie).Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// POSTs JSON to an API action and returns the JSON answer; fails on a status other than 200.
        /// </summary>
        public static JObject PostJson(string path, object body, string cookie = null)
        {
            var response = Send(HttpMethod.Post, path, cookie, body is string ? (string)body : JObject.FromObject(body).ToString());
            var text = response.Content.ReadAsStringAsync().Result;
            if (response.StatusCode != HttpStatusCode.OK)
                throw new Exception(path + " answered " + (int)response.StatusCode + ": " + text);
            return JObject.Parse(text);
        }
    }
}
