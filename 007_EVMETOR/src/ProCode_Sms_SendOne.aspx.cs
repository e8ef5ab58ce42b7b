/*
 * Sends one SMS through whichever provider the "mess_supplier" setting names, and records the
 * result. GetSetInfo reloads the settings on every request. btnSend_Click then validates the form,
 * builds a provider-specific GET URL from the "link_net_ref" prefix and hands it to SendMessage.
 * SendMessage reads the reply and asks _mfb.getErrMessage to translate it. It writes a log row
 * through InsertNewLog with region "1" or "0", and clears the form with SetNull only on the paths
 * that reach its end.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Text;
using System.Net;
using EVMETOR.Common;

public partial class ProCode_Sms_SendOne : BasePage
{
    /// <summary>
    /// Log writer and error-code lookup for all providers; getErrMessage returning empty is the only
    /// success signal used on this page.
    /// </summary>
    private EVMETOR.ISHOP4.BLL.MSMessFlowBll _mfb = new EVMETOR.ISHOP4.BLL.MSMessFlowBll();
    /// <summary>
    /// Provider name from "mess_supplier". Every branch in SendMessage and btnSend_Click compares
    /// against this exact string.
    /// </summary>
    private string sendSucpust;
    private string userId;
    private string userPwd;
    private string userEnd;
    private string linkID;
    private string linkRef;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs before the IsPostBack check because these fields live for only one request, and
        // btnSend_Click on a postback needs them filled.
        GetSetInfo();
        if (!IsPostBack)
        {
            // The signature is filled and locked only on first load, and postbacks do not reassign
            // it. Both btnSend_Click and InsertNewLog read it back from txtEnd.
            this.txtEnd.Text = userEnd;
            this.txtEnd.Enabled = false;
        }
    }

    public void GetSetInfo()
    {
        try
        {
            this.sendSucpust = PubClass.GetSystemValue("mess_supplier");
            this.userId = PubClass.GetSystemValue("link_net_user");
            this.userPwd = PubClass.GetSystemValue("link_net_pass");
            this.userEnd = PubClass.GetSystemValue("link_net_messname");
            // Only the id and the URL prefix get an explicit "" default; the other four settings
            // use the one-argument overload.
            this.linkID = PubClass.GetSystemValue("link_net_id", "");
            this.linkRef = PubClass.GetSystemValue("link_net_ref", "");
        }
        catch (Exception er)
        {
            // A failure here only raises an alert, so settings read before the failing call keep
            // their values for this request.
            Alert("读取设置信息失败！\n" + er.Message, this.Page);
        }
    }

    /// <summary>
    /// Performs the GET synchronously. An exception from the request or from parsing the reply
    /// propagates to the catch in btnSend_Click.
    /// </summary>
    public void SendMessage(string url)
    {
        //请求url地址
        WebRequest wReq = WebRequest.Create(url);
        WebResponse wResp = wReq.GetResponse();
        Stream sr = wResp.GetResponseStream();
        StreamReader srRead = new StreamReader(sr);
        
        //返回响应短信数据，成功与失败
        if (this.sendSucpust == "久宁短信")
        {
            // Stays "" when the reply has no top-level node named "string", and that empty code is
            // still passed to getErrMessage.
            string retCode = "";
            System.Xml.XmlDocument dsRet = new System.Xml.XmlDocument();
            dsRet.LoadXml(srRead.ReadToEnd());
            if (dsRet.HasChildNodes)
            {
                System.Xml.XmlNodeList lstNodes = dsRet.ChildNodes;
                // Only direct children of the document are examined, so when the root element is
                // named "string" its inner text becomes the code.
                foreach (System.Xml.XmlNode node in lstNodes)
                {
                    if (node.Name == "string")
                    {
                        retCode = node.InnerText;
                    }
                }
            }
            sr.Close();
            srRead.Close();
            //解析返回的xml errCode
            if (string.IsNullOrEmpty(_mfb.getErrMessage(retCode, sendSucpust)))
            {
                // The log is written before SetNull runs, because InsertNewLog reads the memo,
                // content and mobile text boxes.
                InsertNewLog("1");
                Alert("发送成功！", this.Page);
            }
            else
            {
                Alert("短信发送失败：" + _mfb.getErrMessage(retCode, sendSucpust)
                   + ",检测到服务器无法访问公网，此短信将会写到短信发送队列，由短信自动发送工具发送！", this.Page);
                InsertNewLog("0");
                return;
            }
        }
        else
        {
            // Other providers reply in plain text, and only the part before the first '/' is used;
            // for example, "0/123" yields "0".
            string[] retCode = srRead.ReadToEnd().Split('/');
            srRead.Close();
            int ret = 0;
            //三三得玖成功时返回值以 OK: 开头
            if (this.sendSucpust == "三三得玖")
            {
                // "三三得玖" reports success with an "OK:" prefix, so any other reply is a failure and
                // 200 stands in as the success code for getErrMessage.
                if (!retCode[0].StartsWith("OK:"))
                {
                    // CR/LF pairs are removed and the first six characters dropped before the
                    // remainder is looked up as an error code.
                    Alert("短信发送失败：" + _mfb.getErrMessage(retCode[0].Replace("\r\n", "").Substring(6).Trim(), sendSucpust)
                        + ",检测到服务器无法访问公网，此短信将会写到短信发送队列，由短信自动发送工具发送！", this.Page);
                    InsertNewLog("0");
                    return;
                }
                else
                {
                    ret = 200;
                }
            }
            else if (!int.TryParse(retCode[0], out ret))
            {
                Alert("短信发送失败：" + _mfb.getErrMessage(ret, sendSucpust)
                        + ",检测到服务器无法访问公网，此短信将会写到短信发送队列，由短信自动发送工具发送！", this.Page);
                InsertNewLog("0");
                return;
            }

            // Numeric replies and the 200 set above go through the same lookup. For example, "0"
            // counts as success only if getErrMessage returns empty for 0.
            string errMessage = _mfb.getErrMessage(ret, sendSucpust);
            if (string.IsNullOrEmpty(errMessage))
            {
                InsertNewLog("1");
                Alert("发送成功！", this.Page);
            }
            else
            {
                InsertNewLog("0");
                Alert("发送失败：" + errMessage + "\\r\\n此短信将会写到短信发送队列，由短信自动发送工具发送！", this.Page);
            }
      
        }
        

        // Reached on XML success and on the final success and failure paths of the plain-text
        // branch. The earlier returns leave the entered text in place.
        SetNull(); 
    }

    public static bool IsValidMobileNo(string MobileNo)
    {
        // Requires a leading 1, then one or more characters from the bracket class, then nine
        // digits. "13812345678" matches by backtracking the class to just "3".
        return  System.Text.RegularExpressions.Regex.IsMatch(MobileNo, @"^[1]+[3,4,5,7,8,9]+\d{9}");
    }

    public void SetNull()
    {
        txtMemo.Text = "";
        txtContent.Text = "";
        txtMobile.Text = "";
    }
    //写短信发送日志
    public void InsertNewLog(string region)
    {
        EVMETOR.ISHOP4.MODEL.t_ms_mess_flow logModel = new EVMETOR.ISHOP4.MODEL.t_ms_mess_flow();
        // Records the text boxes as they are at call time, so callers must log before anything
        // clears them.
        logModel.memo = txtMemo.Text.ToString();
        string end = txtEnd.Text.ToString();
        if (!string.IsNullOrEmpty(end))
        {
            // The log always uses ASCII brackets, even when the sent signature used full-width
            // ones.
            end = "[" + end.Trim().ToString() + "]";
        }
        logModel.mess = txtContent.Text.ToString() + end;
        logModel.mobile = txtMobile.Text.ToString();
        logModel.send_date = Convert.ToDateTime(DateTime.Now);
        logModel.oper_date = Convert.ToDateTime(DateTime.Now);
        logModel.oper_id = GVar.OperId;
        // Set to "1" when the send is judged successful and "0" otherwise.
        logModel.region = region;
        int i = _mfb.Insert(logModel);     
    }

    protected void btnSend_Click(object sender, EventArgs e)
    {
        if (string.IsNullOrEmpty(txtMemo.Text.Trim()))
        {
            Alert("发送主题不能为空！", this.Page);
            txtMemo.Focus();
            return;
        }

        if (!IsValidMobileNo(txtMobile.Text.Trim()))
        {
            Alert("请输入正确的手机号码！", this.Page);
            txtMobile.Focus();
            return;
        }

        if (string.IsNullOrEmpty(txtContent.Text.Trim()))
        {
            Alert("发送内容不能为空！", this.Page);
            txtContent.Focus();
            return;
        }

        // Length is measured in bytes of Encoding.Default, not in characters. On a double-byte
        // ANSI code page, 76 Chinese characters give 152 bytes and are refused, while 150 ASCII
        // characters pass.
        string conLenth = txtContent.Text.Trim();
        byte[] b = System.Text.Encoding.Default.GetBytes(conLenth);
        int cl = b.Length;
        if (cl > 150)
        {
            Alert("发送失败！发送内容字数过多，请删减！", this.Page);
            txtContent.Focus();
            return;
        }
        string linkNet = null;
        string mobile = txtMobile.Text.ToString();
        string end = txtEnd.Text.ToString();
        if (!string.IsNullOrEmpty(end))
        {
            // The XML-replying provider gets full-width brackets around the signature and the
            // others get ASCII ones; for example, "Shop" becomes "【Shop】" or "[Shop]".
            if (this.sendSucpust.Equals("久宁短信"))
            {
                end = "【" + end.Trim().ToString() + "】";
            }
            else
            {
                end = "[" + end.Trim().ToString() + "]";
            }
        }
        // Full-width brackets typed into the content become ASCII ones, so only the appended
        // signature can carry full-width brackets.
        string context = txtContent.Text.ToString().Replace('【', '[').Replace('】', ']') + end;
        try
        {
            if (this.sendSucpust.Equals("吉信通"))
            {
                // Each query value is URL-encoded as GB2312 and appended directly to the
                // configured prefix, with no separator added in between.
                linkNet = this.linkRef + "id=" + HttpUtility.UrlEncode(this.userId, Encoding.GetEncoding("gb2312")) +
                    "&pwd=" + HttpUtility.UrlEncode(this.userPwd, Encoding.GetEncoding("gb2312")) +
                    "&to=" + HttpUtility.UrlEncode(mobile, Encoding.GetEncoding("gb2312")) +
                    "&content=" + HttpUtility.UrlEncode(context, Encoding.GetEncoding("gb2312")) + "&time=";

                SendMessage(linkNet);
            }
            else if (this.sendSucpust.Equals("久宁短信"))
            {
                // The password sent is the MD5 of userId followed by userPwd in UTF-8. It becomes
                // 32 uppercase hex digits once BitConverter's dashes are removed.
                System.Security.Cryptography.MD5 md = new System.Security.Cryptography.MD5CryptoServiceProvider();
                byte[] data = md.ComputeHash(System.Text.Encoding.UTF8.GetBytes(this.userId + this.userPwd));
                string pwd = BitConverter.ToString(data).Replace("-", "");

                linkNet = this.linkRef + "sn=" + HttpUtility.UrlEncode(this.userId, Encoding.GetEncoding("utf-8")) +
                    "&pwd=" + HttpUtility.UrlEncode(pwd, Encoding.GetEncoding("utf-8")) +
                    "&mobile=" + HttpUtility.UrlEncode(mobile, Encoding.GetEncoding("utf-8")) +
                    "&content=" + HttpUtility.UrlEncode(context, Encoding.GetEncoding("utf-8")) +
                    "&ext=&stime=&rrid=&msgfmt=";
                SendMessage(linkNet);
            }
            else if (this.sendSucpust.Equals("三三得玖"))
            {
                // The username is linkID and userId joined by ':'. Only the content is URL-encoded
                // here; the account, password and mobile go in as stored.
                linkNet = this.linkRef + "username=" + this.linkID + ":" + this.userId + "&password=" + this.userPwd +
                            "&from=001&to=" + mobile + "&content=" + HttpUtility.UrlEncode(context, Encoding.GetEncoding("gb2312")) +
                            "&presendTime=";
                SendMessage(linkNet);
            }
            else if (this.sendSucpust.Equals("快易通"))
            {
                linkNet = this.linkRef + "id=" + this.userId + "&pwd=" + this.userPwd +
                            "&to=" + mobile + "&content=" + HttpUtility.UrlEncode(context, Encoding.GetEncoding("gb2312")) + "&time=";
                SendMessage(linkNet);
            }
            else
            {
                // An unrecognised supplier name stops here, without any request or log entry.
                Alert("请到<短信设置>功能中设置连接网址参数", this.Page);
                return;
            }
        }
        catch (Exception er)
        {
            // Catches failures from the request, reply parsing and logging inside SendMessage, as
            // well as errors while building the URL.
            Alert("发送失败，请检查网络连接是否通畅！\n" + er.Message, this.Page);
        }
    }
}
