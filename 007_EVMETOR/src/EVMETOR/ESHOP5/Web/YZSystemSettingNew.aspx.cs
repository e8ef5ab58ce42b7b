/*
 * Edits four system settings for an open-platform store connection: app ID, app secret, shop ID
 * and token. On the first request they are loaded from system values into text boxes. Save writes
 * each one back and logs one operation entry per value, masking the secret and the token. The
 * token button POSTs the ID, secret and shop ID to the configured domain's /oauth/token endpoint
 * and puts the returned access token into the token box. The token is not stored until Save is
 * clicked, and "restore default" only reloads the stored values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ESHOP5.Application;
using EVMETOR.ESHOP5.Domain;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http;

namespace EVMETOR.ESHOP5.Web
{
    public class ProCode_Weixin_YZSystemSettingNew : BasePage
    {
        protected TextBox txtAppID;
        protected TextBox txtAppSecert;
        protected TextBox txtBranchNo;
        protected TextBox txtToken;
        protected Button btnToken;
        protected Button btnSave;
        protected Button btnDefault;
        protected Button Button2;

        protected void Page_Load(object sender, EventArgs e)
        {
          
            // Values load only on the first request, so a postback keeps what the user has typed.
            if (!IsPostBack)
            {
            
                SaveCheck();

                ShowFormat();
     //获取系统设置
                Show();
                
            }
            // Registered on every request, postbacks included.
            RegisterJs("SetDivHegith(2, '', 'divQuery');$('#divTree').height(window.screen.availHeight-window.screenTop - 80);", this.Page);

        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Any exception thrown while storing or logging is caught and shown with its
                // message in the failure alert.
                Save();//保存系统设置
                Alert("保存成功！", this.Page);
            }
            catch (Exception ex)
            {
                Alert("保存失败！\n" + ex.Message, this.Page);
            }
        }

        protected void btnDefault_Click(object sender, EventArgs e)
        {
            // Re-reads the stored values and discards unsaved edits; it writes nothing.
            SetDefault();
        }



        public void SaveCheck()
        {
           
        }

        /// <summary>
        /// 获取系统设置
        /// </summary>
        private void Show()
        {
            try
            {
                // The second argument is the fallback, so a missing setting shows as an empty box.
                txtAppID.Text = PubClass.GetSystemValue("yz_appid", "");
                txtAppSecert.Text = PubClass.GetSystemValue("yz_appsecert", "");
                txtBranchNo.Text = PubClass.GetSystemValue("yz_branchno", "");
                txtToken.Text = PubClass.GetSystemValue("yz_token", "");

            }
            catch
            {
                ScriptManager.RegisterStartupScript(Page, this.GetType(), "SHOWd", "<script>alert('数据展示出错!');</script>", false);
            }
        }

        private void ShowFormat()
        {

   }

        /// <summary>
        /// 保存系统设置
        /// </summary>
        public void Save()
        {
            // These log fields are shared by all four entries; only the log text and data_cursor
            // change between them.
            string oper_name = "系统设置";
           
            string log_name = "";
            string oper_type = "U";
            string data_cursor = "";
            string table_name = "t_sys_system";

            // The stored value is trimmed, but the log text and data_cursor use the input exactly
            // as typed.
            PubClass.SetSystemValue("yz_appid", txtAppID.Text.Trim());
            log_name = "有赞APP应用ID：" + txtAppID.Text;
            data_cursor = txtAppID.Text;
            PubClass.GetOperLog(oper_name, log_name, oper_type, data_cursor, table_name);

            PubClass.SetSystemValue("yz_appsecert", txtAppSecert.Text.Trim());
            // Secret and token are logged as "******", so neither appears in the operation log.
            log_name = "有赞APP应用密钥：" + "******";
            data_cursor = "******";
            PubClass.GetOperLog(oper_name, log_name, oper_type, data_cursor, table_name);

            PubClass.SetSystemValue("yz_branchno", txtBranchNo.Text.Trim());
            log_name = "有赞APP有赞店铺ID：" + txtBranchNo.Text;
            data_cursor = txtBranchNo.Text;
            PubClass.GetOperLog(oper_name, log_name, oper_type, data_cursor, table_name);

            PubClass.SetSystemValue("yz_token", txtToken.Text.Trim());
            log_name = "有赞APPtoken：" + "******";
            data_cursor = "******";
            PubClass.GetOperLog(oper_name, log_name, oper_type, data_cursor, table_name);
        }

        /// <summary>
        /// 还原系统默认设置
        /// </summary>
        public void SetDefault()
        {
            try
            {
                Show();//获取系统设置
                Alert("还原默认成功！", this.Page);
            }
            catch (Exception ex)
            {
                Alert("还原默认失败！\n" + ex.Message, this.Page);
            }
        }

        protected void btnToken_Click(object sender, EventArgs e)
        {
            try
            {
                //POST的数据包
                string postDataStr = "";
                // Trailing slashes are trimmed from the configured domain, so appending
                // "/oauth/token" leaves a single slash.
                string method = PubClass.GetSystemValue("yz_open_domain", "https://open.youzan.com").TrimEnd('/') + "/oauth/token";            
                //BuildComplete请求参数，包含应用级参数和系统级参数
                var completeParam = buildCompleteParams();
                //BuildParamStr拼接成POST包格式
                var paramStr = buildParamStr(completeParam);
                //Request和Response流
                System.Net.WebRequest wReq;
                System.Net.WebResponse wResp;
                Stream postDataStrem = null;
                                             
                //request
                wReq = System.Net.WebRequest.Create(method);
                wReq.Method = "POST";
                wReq.ContentType = "application/x-www-form-urlencoded";
                byte[] postdatabyetes = Encoding.UTF8.GetBytes(paramStr);
                // The body is written only when non-empty; with the four fixed parameters it
                // always has content.
                if (!string.IsNullOrWhiteSpace(paramStr))
                {
                    postDataStrem = wReq.GetRequestStream();

                    postDataStrem.Write(postdatabyetes, 0, postdatabyetes.Length);
                    postDataStrem.Close();
                }
                //request
                wResp = wReq.GetResponse();
                System.IO.Stream respPostData = wResp.GetResponseStream();
                System.IO.StreamReader readerPost = new StreamReader(respPostData, Encoding.UTF8);
                postDataStr = readerPost.ReadToEnd();

                // Only access_token is used, and only when present. A reply without it leaves the
                // box unchanged and shows no alert.
                TokenData json = JsonConvert.DeserializeObject<TokenData>(postDataStr);
                if(json!=null)
                {
                    if (json.access_token != null)
                    {
                        txtToken.Text = json.access_token;
                    }
                }

                readerPost.Close();
                readerPost.Dispose();
                postDataStrem.Dispose();
                respPostData.Close();
                respPostData.Dispose();
            }
            catch(Exception)
            {
                // Any failure, whether network, HTTP or JSON parsing, ends in this same alert with
                // no detail.
                Alert("获取Token失败！", this.Page);
            }
        }

        /// <summary>
        /// BuildComplete请求参数，包含应用级参数和系统级参数
        /// </summary>
        private Dictionary<string, string> buildCompleteParams()
        {
            var completeParams = getCommonParams();
            return completeParams;
}
          /// <summary>
          /// 添加通用参数信息
          /// </summary>
          /// <returns>参数集</returns>
          private Dictionary<string, string> getCommonParams()
          {
              // The request sends four form fields, client_id, client_secret, grant_type "silent"
              // and kdt_id, each taken from the trimmed text boxes.
              var paramDict = new Dictionary<string, string>();
              paramDict.Add("client_id",txtAppID.Text.Trim());
              paramDict.Add("client_secret",txtAppSecert.Text.Trim());
              paramDict.Add("grant_type","silent");
              paramDict.Add("kdt_id",txtBranchNo.Text.Trim());        
              return paramDict;
        }
          /// <summary>
          /// 拼接串
          /// </summary>
          /// <param name="param">参数</param>
          /// <returns></returns>
          private string buildParamStr(Dictionary<string, string> param)
          {
              // Pairs are joined in insertion order as key=value separated by "&", for example
              // client_id=a&client_secret=b&grant_type=silent&kdt_id=1.
              string paramStr = string.Empty;
              foreach (string item in param.Keys.ToList())
              {
                  // Only the first key goes in without a leading "&"; its position is found by
                  // looking up the key in a fresh key list.
                  if (param.Keys.ToList().IndexOf(item) == 0)
                  {
                      paramStr = paramStr + item + "=" + param[item];
                  }
                  else
                  {
                      paramStr = paramStr + "&" + item + "=" + param[item];
                  }
              }
              return paramStr;
        }

        /// <summary>
        /// The property names match the JSON field names in the token reply; all three are strings,
        /// including expires_in.
        /// </summary>
        public class TokenData
        {
            public string access_token { get; set; }
            public string expires_in { get; set; }
            public string scope { get; set; }
        }


    }
    

  
}
