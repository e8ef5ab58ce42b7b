/*
 * Submits the scan-pay application to a remote service and shows the page it returns in an iframe.
 * On first load, Page_Load fills read-only boxes from the lock and product globals and from the
 * stored serial and URL; if either stored value is missing, it runs btnSave_Click at once.
 * btnSave_Click turns the boxes into a query string with GetParms and fetches it with HttpGet. It
 * then reads the JSON into SpayApply, points the iframe at the data URL, pulls a serialno from
 * that URL and calls Save, which stores both values. btnQuery opens the merchant setting page in a
 * modal dialog.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ESHOP5.PublicComponent;
using System.IO;
using System.Net;
using System.Drawing;
using System.Text.RegularExpressions;
using EVMETOR.Common;
using Ionic.Zip;
using Newtonsoft.Json;

public partial class ProCode_Adm_JalviNoPayApply : BasePage
{

    protected UpdatePanel UpdatePanel2;
    protected TextBox txtno;
    protected TextBox txtproduct;
    protected TextBox txtcustno;
    protected TextBox txtshopname;
    protected TextBox txttype;
    protected TextBox txtserialno;
    /// <summary>
    /// Its Src holds the returned application URL, and Save reads it back as the value to store, so
    /// Src carries state from btnSave_Click to Save.
    /// </summary>
    protected HtmlIframe returnShow;
    protected Button btnQuery;
    protected Button btnSave;
    protected Button btnDefault;
    protected Button Button2;
    protected TextBox hidDescription;
    protected TextBox hidModifyValue;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The identity boxes are disabled because their values come from the lock globals;
            // txtserialno is not disabled here.
            txtno.Enabled = false;
            txtproduct.Enabled = false;
            txtcustno.Enabled = false;
            txtshopname.Enabled = false;
            txttype.Enabled = false;
            txtno.Text = BasePage.GVar.LockKey;
            txtproduct.Text = BasePage.GVar.ProductName;
            // Indices 0 and 1 are read only when the lock user array has at least seven entries; a
            // shorter array leaves the customer number and shop name boxes untouched.
            if (BasePage.GVar.ArrLockUser.Length >= 7)
            {
                txtcustno.Text = BasePage.GVar.ArrLockUser[1].ToString();
                txtshopname.Text = BasePage.GVar.ArrLockUser[0].ToString();
            }
            txttype.Text = "1";
            txtserialno.Text = PubClass.GetSystemValue("spayapply_serialno", "");
            returnShow.Src = PubClass.GetSystemValue("spayapply_url", "");
            // If the serial or the URL was never stored, the application is submitted at once, so
            // such a first visit ends in a request, a save and an alert. Passing null sender and
            // arguments works because btnSave_Click reads neither.
            if (txtserialno.Text.Trim() == "" || returnShow.Src == "")
            {
                btnSave_Click(null, null);
            }
        }

        RegisterJs("resizeHeight()", this.Page);
    }

    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // Centers an 800 by 530 dialog: with availHeight 1040, the top is (1040-30-530)/2 = 240.
        // The random filter argument makes each dialog URL distinct.
        string strJs = "var iWidth=800;var iHeight=530;var iTop = (window.screen.availHeight-30-iHeight)/2;var iLeft = (window.screen.availWidth-10-iWidth)/2;";
        System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOW", "<script> " + strJs + "window.showModalDialog('EvmetorPaySetting.aspx?menuId=E201&apply=1&filter='+Math.random(), window, 'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px; title=NorvoPay设置; center=yes; scroll=no; resizable=no; status=no');</script>", false);
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            // Trailing slashes on the stored domain are trimmed before the path is added, so a
            // domain saved with or without a final slash gives the same request URL.
            string url = PubClass.GetSystemValue("spayapply_domain", "http://apply.norvopay.example").TrimEnd('/') + "/Operation/CreateQrcode?";

            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("no", this.txtno.Text.Trim());
            dic.Add("product", this.txtproduct.Text.Trim());
            dic.Add("product_code", "ESeShopFZ5");
            dic.Add("custno", this.txtcustno.Text.Trim());
            dic.Add("shopname", this.txtshopname.Text.Trim());
            dic.Add("type", this.txttype.Text.Trim());
            // serialno sends the current box value, which is empty on a first application.
            dic.Add("serialno", this.txtserialno.Text.Trim());

            string parm = GetParms(dic);

            // HttpGet returns an empty string on any failure; that yields no SpayApply data, so
            // network errors end in the failure alert below rather than in the catch.
            string grantReturnValueStr = HttpGet(url + parm);

            SpayApply spayApply = JsonConvert.DeserializeObject<SpayApply>(grantReturnValueStr);
            if (spayApply != null && spayApply.data != null)
            {
                string grantReturnValueStr2 = spayApply.data;
                returnShow.Src = grantReturnValueStr2;
                // The greedy group takes everything after the first serialno= to the end of the
                // line: page?serialno=A1 yields A1, and page?serialno=A1&x=2 yields A1&x=2.
                string regstr = "serialno=(?<name>.*)";
                Regex reg = new Regex(regstr);
                Match match = reg.Match(spayApply.data);
                string match_sqlkey = "";
                if (match != null && match.Success)
                {
                    match_sqlkey = match.Groups["name"].Value;
                }
                // With no match, the box keeps its previous serial, and Save stores that value
                // together with the new URL.
                if (match_sqlkey != "")
                {
                    this.txtserialno.Text = match_sqlkey;

                }

                this.Save();
            }
            else
            {
                BasePage.Alert("申请提交失败！", this.Page);
                return;
            }

        }
        catch (Exception exp)
        {
            BasePage.Alert(exp.Message, this.Page);
        }

    }

    public void CreateQrCode(string content, string filePath, int photoWidth, int photoHeight)
    {
        // Empty content or a non-positive width or height returns without writing any file.
        if (string.IsNullOrEmpty(content))
            return;

        if (photoWidth <= 0 || photoHeight <= 0)
            return;

        var writer = new ZXing.BarcodeWriter();
        writer.Format = ZXing.BarcodeFormat.QR_CODE;

        ZXing.QrCode.QrCodeEncodingOptions options = new ZXing.QrCode.QrCodeEncodingOptions();
        options.DisableECI = true;//设置内容编码
        options.CharacterSet = "UTF-8";                 //设置二维码的宽度和高度  
        options.Width = photoWidth;
        options.Height = photoHeight;
        options.Margin = 1;//设置二维码的边距,单位不是固定像素
        writer.Options = options;
        Bitmap bitmap = writer.Write(content);

        string relSavePath = filePath;
        // Saved as PNG to filePath exactly as passed; the bitmap is then released.
        bitmap.Save(relSavePath, System.Drawing.Imaging.ImageFormat.Png);
        bitmap.Dispose();
    }

    /// <summary>
    /// Joins the pairs as key=value separated by &amp;, so {no:A, type:1} becomes no=A&amp;type=1;
    /// an empty dictionary gives an empty string.
    /// </summary>
    private string GetParms(Dictionary<string, string> dic)
    {
        string content = "";

        foreach (var item in dic)
        {
            content = content + item.Key + "=" + item.Value + "&";
        }
        content = content.TrimEnd(new char[] { '&' });
        return content;
    }

    protected void btnDefault_Click(object sender, EventArgs e)
    {
        SetDefault();
    }

    #region method

    /// <summary>
    /// Http GET请求
    /// </summary>
    /// <param name="url">服务器地址</param>
    /// <returns></returns>
    public static string HttpGet(string url)
    {
        // Any exception, from a malformed URL to a non-success status thrown by GetResponse, is
        // swallowed and the empty string returned, so callers cannot tell a failure from an empty
        // body.
        string result = string.Empty;

        try
        {
            HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
            req.Method = "GET";
            using (HttpWebResponse resp = req.GetResponse() as HttpWebResponse)
            {
                using (Stream stream = resp.GetResponseStream())
                {
                    using (StreamReader sr = new StreamReader(stream))
                    {
                        result = sr.ReadToEnd();
                    }
                }
            }
        }
        catch (Exception)
        {
        }

        return result;
    }


    public void Save()
    {
        string MODULE_NAME = "系统设置";
        string LOG_DESC = "";
        string OPER_TYPE = "U";
        string OPER_DESC = "";
        string OPER_TABLE = "t_sys_system";
        try
        {

            // Both values are stored even when unchanged, each followed by a log row. The URL is
            // the iframe Src set in btnSave_Click.
            PubClass.SetSystemValue("spayapply_serialno", this.txtserialno.Text.Trim());
            LOG_DESC = "NorvoPay申请流水号：" + this.txtserialno.Text;
            OPER_DESC = this.txtserialno.Text;
            PubClass.GetOperLog(MODULE_NAME, LOG_DESC, OPER_TYPE, OPER_DESC, OPER_TABLE);



            PubClass.SetSystemValue("spayapply_url", this.returnShow.Src.Trim());
            LOG_DESC = "NorvoPay申请地址：" + this.returnShow.Src;
            OPER_DESC = this.returnShow.Src;
            PubClass.GetOperLog(MODULE_NAME, LOG_DESC, OPER_TYPE, OPER_DESC, OPER_TABLE);

            // The mobile-pay message is added only after both settings and both log rows are
            // written.
            CommonBLL.InsertMobilePayMess("NorvoPay申请设置已经修改");
            BasePage.Alert("申请提交成功！", this.Page);

        }
        catch
        {
            BasePage.Alert("申请提交失败！", this.Page);
        }

    }

    public void SetDefault()
    {
        try
        {
            // Clears only yzf_key; the stored serial and URL stay, so the next first load does not
            // resubmit the application.
            PubClass.SetSystemValue("yzf_key", "");

            BasePage.Alert("还原默认成功！", this.Page);

        }
        catch (Exception exp)
        {
            BasePage.Alert("还原默认失败！\n" + exp.Message, this.Page);
        }

    }


    #endregion
}


/// <summary>
/// The shape of the JSON the application service returns; this code reads only data, the URL to
/// show.
/// </summary>
public class SpayApply
{
    public string success { get; set; }
    public string message { get; set; }
    public string data { get; set; }
}
