/*
 * Opens the operation-center login: Page_Load points the form at a new window and sets the AuTip
 * notice, and btnReturn_Click resolves the address the same way the settings page does, stored
 * oper_cen_ip first, otherwise the request URL cut before "procode/adm" plus DCLogin.aspx, then
 * redirects by script or alerts.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EVMETOR.ISHOP4.DAL;
using System.Data.SqlClient;
using EVMETOR.Common;
using AjaxPro;
using EVMETOR.ESHOP5.Common;

public partial class ProCode_Adm_OperationDataCenter : BasePage
{
    public string AuTip { set; get; }
    protected void Page_Load(object sender, EventArgs e)
    {
        // Every postback from this form opens in a new window, so the redirect script runs there.
        this.Form.Target = "_blank";
        AuTip = "运营指挥中心可连接电视使用，使用时占用总部站点数，但以下功能受限：<br />" +
            "&nbsp;&nbsp;&nbsp;&nbsp;1. 指挥中心登陆页及主页logo自定义" +
            "&nbsp;&nbsp;&nbsp;&nbsp;2. 指挥中心名称自定义" +
            "&nbsp;&nbsp;&nbsp;&nbsp;3. 展示销售业绩动态地图" +
            "&nbsp;&nbsp;&nbsp;&nbsp;如需使用以上功能，需增加注册，请联系当地经销商购买。";
    }

    protected void btnReturn_Click(object sender, EventArgs e)
    {
        string message = "";
        message = PubClass.GetSystemValue("oper_cen_ip", "");
        string url = "";
        if (string.IsNullOrEmpty(message))
        {
            string reqUrl = EVMETOR.Common.SIString.TryStr(Request.Url).Trim().ToLower();
            int pos = reqUrl.IndexOf("procode/adm");
            if (pos > 0)
            {
                url = reqUrl.Substring(0, pos).Trim().ToLower() + "DCLogin.aspx";
            }
            else
                url = "网址截取失败！";
        }
        else
            url = message.ToString();
        // The failure text is compared literally, so it must match the text assigned above.
        if (!string.IsNullOrEmpty(url) && url != "网址截取失败！")
        {

            // The encoding keeps quotes in the stored address from breaking the JavaScript string
            // literal.
            Response.Write("<script language='javascript'>window.location='" + HttpUtility.JavaScriptStringEncode(url) + "'</script>");
        }
        else
            Alert("网址获取有误，请检查指挥中心配置-指挥中心访问地址", this.Page);

    }
}
