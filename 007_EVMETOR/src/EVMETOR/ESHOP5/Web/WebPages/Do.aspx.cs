/*
 * Completes a WeChat login from a callback carrying a code. Page_Load asks the configured WeChat
 * service to check the code, turns the returned operator id into stored credentials, and
 * PostLoginRequest posts them to this site's own login API. Both methods share one HttpClient and
 * its handler, whose cookie container carries the cookies that API sets. Those cookies are copied
 * onto the browser response before redirecting to MainFrame, and failures redirect to Login.aspx
 * with an error message.
 */
using EVMETOR.ESHOP5.Application.WeiXin;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Dto.Base;
using EVMETOR.ESHOP5.WebApi;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Web;
using System.Web.UI;

namespace EVMETOR.ESHOP5.Web.WebPages
{
    public partial class Do : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // The base URL keeps everything before the last path segment, e.g.
                // .../WebPages/Do.aspx?code=x becomes .../WebPages/, and PostLoginRequest appends
                // api/Login/Login to it.
                var fullurl = Request.Url.AbsoluteUri;
                var last = Request.Url.Segments.LastOrDefault();
                fullurl = fullurl.Substring(0, fullurl.IndexOf(last));

                // UseCookies makes the handler collect the cookies the login API sets, which
                // PostLoginRequest reads back from handler.CookieContainer.
                var handler = new HttpClientHandler()
                {
                    UseCookies = true
                };
                var myClient = new HttpClient(handler)
                {
                    Timeout = TimeSpan.FromMinutes(2)
                };

                // Without a code, the user is sent to the normal login page. With one, a non-200
                // check or a false State leaves the page rendered with no redirect, and any
                // exception is swallowed.
                var code = Request.Params["code"];
                if (!string.IsNullOrEmpty(code))
                {
                    try
                    {
                        if (myClient != null)
                        {
                            // The service domain comes from database config with a built-in
                            // fallback; a trailing slash is trimmed before the check path is
                            // appended.
                            var url = ConfigManager.GetDBConfig<string>("wx_service_domain", "http://www.shop-service.example").TrimEnd('/') + $"/wx/api/ShopReg/check?code={code}";
                            var response = myClient.GetAsync(url).Result;
                            if (response.StatusCode == HttpStatusCode.OK)
                            {
                                var result = response.Content.ReadAsStringAsync().Result;
                                var ret = Newtonsoft.Json.JsonConvert.DeserializeObject<WeiXinResultDTO>(result);
                                if (ret != null && ret.State)
                                {
                                    // ret.Data holds the operator id; the stored password is
                                    // decrypted so the regular login API can be called as if the
                                    // operator had typed it.
                                    var operDto = new WeiXinService().GetOperatorById(ret.Data.ToString());
                                    if (operDto != null)
                                    {
                                        var pwd = SIConverter.Decrypt(operDto.oper_pw.Trim());
                                        //这是提交的方法（一种发送业务数据的方式），它给服务器发出请求，以便检索资源（例如一个HTML文件） 以返回数据  
                                        PostLoginRequest(myClient, fullurl, handler, ret.Data.ToString(), pwd);
                                    }
                                    else
                                        Response.Redirect(string.Format("~/Login.aspx?error={0}", "操作员不存在!"));
                                }
                            }
                        }
                    }
                    catch
                    {
                    }

                }
                else
                {
                    Response.Redirect("~/Login.aspx");
                }
            }
        }

        /// <summary>
        /// Sends os_id, pwd and opChkWx=true as JSON. A 200 response whose body parses with success
        /// and data leads either to a login error (statu 0) or to the cookie copy and MainFrame. A
        /// false success redirects with its message, and any other outcome returns without a
        /// redirect.
        /// </summary>
        private void PostLoginRequest(HttpClient client, string url, HttpClientHandler handler, string id, string pwd)
        {
            url = url + "api/Login/Login";
            var data = Newtonsoft.Json.JsonConvert.SerializeObject(new { os_id = id, pwd = pwd, opChkWx = true });
            //这行是将数据包装成一个在Web请求中以文本的方式发送的一个描述性内容：（使用utf-8格式,单位为微软系统规范的介质标准）  
            //“application/json”是指Jason 格式。 
            var requestContent = new StringContent(data, Encoding.UTF8, "application/json");
            //最后我们使用ContentType属性将包装好的内容一起发送到服务器：  
            var response = client.PostAsync(url, requestContent).Result;
            if (response != null && response.StatusCode == HttpStatusCode.OK)
            {
                var result = response.Content.ReadAsStringAsync().Result;
                var _result = Newtonsoft.Json.JsonConvert.DeserializeObject<QueryOneResponseDTO<ValidRetDTO>>(result);
                if (_result != null && _result.success && _result.data != null)
                {
                    // statu 0 is a rejected login; its message is URL-encoded so it survives as
                    // the error query value.
                    if (_result.data.statu == 0)
                    {
                        var message = _result.data.message;
                        message = HttpUtility.UrlEncode(message);
                        Response.Redirect(string.Format("~/Login.aspx?error={0}", message));
                        return;
                    }

                    // Cookies are read for the login URL itself. Those whose name contains
                    // "ASP.NET_" in any case are skipped, so this server-side client's session
                    // cookie does not replace the browser's own.
                    var cl = handler.CookieContainer;
                    var collCookie = cl.GetCookies(new Uri(url));
                    var si = collCookie.OfType<Cookie>().ToList();
                    si.ForEach(cookie =>
                    {
                        if (cookie.Name.ToUpper().IndexOf("ASP.NET_") == -1)
                            Response.Cookies.Add(new HttpCookie(cookie.Name, cookie.Value));
                    }
                    );

                    Response.Redirect("~/MainPage/MainFrame.aspx");
                    return;
                }

                if (_result != null && !_result.success)
                {
                    var message = HttpUtility.UrlEncode(_result.message);
                    Response.Redirect(string.Format("~/Login.aspx?error={0}", message));
                }
            }
        }
    }
}
