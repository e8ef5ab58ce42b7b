/*
 * Builds one HttpWebRequest per call. PostJson sends a JSON body and Get appends the query string,
 * and both end in ReadResponse, which returns the whole body. Only Get sets timeouts; PostJson
 * keeps the HttpWebRequest defaults.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace EVMETOR.ESHOP5.PublicComponent.Http
{
    /// <summary>
    /// 简单的 HTTP 请求帮助类，请求和应答都按 UTF-8 处理
    /// </summary>
    public static class HttpHelper
    {
        /// <summary>
        /// 以 application/json 方式 POST 数据，返回应答正文
        /// </summary>
        /// <param name="url">请求地址</param>
        /// <param name="json">JSON 正文，可为空</param>
        public static string PostJson(string url, string json)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/json; charset=utf-8";
            // A null json sends an empty body with length 0 instead of failing.
            byte[] data = Encoding.UTF8.GetBytes(json ?? string.Empty);
            // Set before GetRequestStream; it counts bytes, so one Chinese character adds 3.
            request.ContentLength = data.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }
            return ReadResponse(request);
        }

        /// <summary>
        /// GET 请求，参数拼接在地址后面，返回应答正文
        /// </summary>
        /// <param name="url">请求地址</param>
        /// <param name="parameter">查询参数，如 a=1&amp;b=2，可为空</param>
        /// <param name="timeout">超时时间（秒）</param>
        public static string Get(string url, string parameter, int timeout)
        {
            string fullUrl = url;
            if (!string.IsNullOrEmpty(parameter))
            {
                // Example: "a?x=1" with "b=2" becomes "a?x=1&b=2", while "a" becomes "a?b=2"; the
                // parameter is appended unencoded.
                fullUrl = url + (url.Contains("?") ? "&" : "?") + parameter;
            }
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(fullUrl);
            request.Method = "GET";
            // Seconds become milliseconds: 30 gives 30000 ms for the whole request and for each
            // read.
            request.Timeout = timeout * 1000;
            request.ReadWriteTimeout = timeout * 1000;
            return ReadResponse(request);
        }

        private static string ReadResponse(HttpWebRequest request)
        {
            // GetResponse throws WebException on error status codes, so error bodies never reach
            // this return.
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
