/*
 * Does the same QR-code flow as the first mobile page for a second site under the "sys_mobile2_*"
 * keys, and adds an app activation step. btnApp_Click runs SaveShowApp. It builds a
 * WeiXinConfigurationDTO from stored settings, the database name and lock data, and posts it as
 * JSON to a registration endpoint on a domain read from the "ydgj_app_active_domain" database
 * config. It stores the returned merchant code in "wx_shopCode2" and writes a fixed-name
 * Download.png QR code that points at the site's download.html. Page_Load restores _mobileName on
 * postback so GetQrCode deletes the last generated image. InitSrvInfo shows the stored merchant
 * code and both images when they exist.
 */
using System;

using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Drawing;
using EVMETOR.Common;
using System.Net.NetworkInformation;

using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.DAL;
using Gma.QrCodeNet.Encoding;
using Gma.QrCodeNet.Encoding.Windows.Render;
using System.Drawing.Imaging;
using Gma.QrCodeNet;
using static EVMETOR.ESHOP5.PublicComponent.GlobalContext;
using System.Data.SqlClient;
using EVMETOR.ESHOP5.Domain.Core;
using System.Net.Http;
using EVMETOR.ESHOP5.Application.WeiXin;
using Newtonsoft.Json;
using ICSharpCode.SharpZipLib.Zip;
using EVMETOR.ESHOP5.Application;

public partial class ProCode_Adm_MobileAdm2 : System.Web.UI.Page
{
    
    /// <summary>
    /// Both paths name the same folder; GetQrCode2 and the Download.png checks use _orgdicPath, and
    /// GetQrCode uses _dicPath.
    /// </summary>
    private string _orgdicPath = "../../PhoneWeb/image/";
    private string _dicPath = "../../PhoneWeb/image/";
    private string _mobileName = "PhoneWeb2.png";
    private string _mobileGuideName = "Guide.png";



    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            InitSrvInfo();
        }
        else
        {
            string nowfileName = GetValueByPramId("sys_mobile2_name");
            _mobileName = nowfileName == "" ? "PhoneWeb2.png" : nowfileName;
        }
    }

    public void InitSrvInfo()
    {
        string srv_url = GetValueByPramId("sys_mobile2_rul");
        if (string.IsNullOrEmpty(srv_url))
        {
            string hostUrl = SIString.TryStr(Request.Url).Trim().ToLower();
            int idx = hostUrl.IndexOf("procode/adm");
            if (idx > 0)
            {
                // SaveShowApp later cuts the site root at "phoneweb2", so this default address and
                // any address the operator types must contain that text.
                txtWWW.Text = hostUrl.Substring(0, idx).Trim().ToLower() + "phoneweb2/Index.html";
            
            
            }
            else { txtWWW.Text = "网址截取失败！"; }
        }
        else { txtWWW.Text = srv_url; }

        string nowfileName = GetValueByPramId("sys_mobile2_name");

        _mobileName = nowfileName == "" ? "PhoneWeb2.png" : nowfileName;

        //检测生成好的二维码文件是否存在如果不存在则原数据置空
        FileInfo f = new FileInfo(Server.MapPath(_dicPath + _mobileName));
        if (f.Exists)
        {
            imgMobile.ImageUrl = "~/PhoneWeb/image/" + _mobileName;
            imgMobile.Visible = true;

            lbShow.Visible = true;
        }
        else
        {
            imgMobile.Visible = false;
            lbShow.Visible = false;
        }


        //商户ID
        var shopCode = GetValueByPramId("wx_shopCode2");
        // The merchant code is shown only after an earlier activation has stored it.
        if (!string.IsNullOrEmpty(shopCode))
        {
            lblAppMessage.Text = "您的商户号为："+shopCode;
        }


        //app下后连接
        System.IO.FileInfo fApp = new System.IO.FileInfo(Server.MapPath("~/PhoneWeb/image/Download.png"));
        // Download.png has a fixed name, so whether the file exists alone decides if the app QR
        // code is shown.
        if (fApp.Exists)
        {
            imgApp.ImageUrl = "~/PhoneWeb/image/Download.png";
            imgApp.Visible = true;


            lbShow2.Visible = true;
        }
        else
        {
            imgApp.Visible = false;
            lbShow2.Visible = false;
        }

    }//InitSrvInfo


    private void SaveShowMobile()
    {
        SetValueByPramId("sys_mobile2_rul", txtWWW.Text);

        string fileName = GetQrCode(txtWWW.Text);

        if (fileName.Trim() != "")
        {
            SetValueByPramId("sys_mobile2_name", fileName);
            _mobileName = fileName.Trim();
        }


        //检测生成好的二维码文件是否存在如果不存在则原数据置空
        FileInfo f = new FileInfo(Server.MapPath(_dicPath + _mobileName));
        if (f.Exists)
        {
            imgMobile.ImageUrl = "~/PhoneWeb/image/" + _mobileName;
            imgMobile.Visible = true;

            lbShow.Visible = true;
        }
        else
        {
            imgMobile.Visible = false;
            lbShow.Visible = false;
        }
    }

    private void SaveShowApp()
    {
        // The site root is everything before the first "phoneweb2", ignoring case;
        // ".../app/phoneweb2/Index.html" gives ".../app/". If the address has no "phoneweb2",
        // IndexOf returns -1 and Substring throws before any request is sent.
        string _srv_url = txtWWW.Text.Trim().Substring(0, txtWWW.Text.Trim().IndexOf("phoneweb2", StringComparison.OrdinalIgnoreCase));

        var client = new HttpClient();
        // The call below blocks on .Result, so this timeout limits how long the page waits for the
        // registration service.
        client.Timeout = TimeSpan.FromMinutes(2);

        // Only InitialCatalog is read from the connection string; it is sent as DataName.
        var strCon = new SqlConnectionStringBuilder(DBHelper.ConnectString);
        var shopCode = GetValueByPramId("wx_shopCode2");
        

        var wx_shopid = GetValueByPramId("wx_shopid");

        var Type = GetValueByPramId("TradeVersions");
        // RedirectUri becomes root + "Do.aspx" and ReportUri becomes root + "api/WeiXin/Config",
        // both passed through UrlDecode. ShopName falls back to the demo-account text when the
        // first lock-user entry is empty.
        var config = new WeiXinConfigurationDTO
        {
            ShopCode = shopCode,
            wx_shopid = wx_shopid,
            LockNo = Gvar.LockKey,
            DataName = strCon.InitialCatalog,
            Type = Type,
            RedirectUri = System.Web.HttpUtility.UrlDecode(string.Format("{0}Do.aspx", _srv_url)),
            ReportUri = System.Web.HttpUtility.UrlDecode(string.Format("{0}api/WeiXin/Config", _srv_url)),
            ShopName = Gvar.ArrLockUser[0].ToString() == "" ? "演示账户" : Gvar.ArrLockUser[0].ToString(),
            version = "4.0",

        };

 

        
        // The request body is the DTO's string form, sent as UTF-8 with a JSON content type.
        var requestContent = new StringContent(config.ToString(), System.Text.Encoding.UTF8, "application/json");
        // The second argument is the value used when the database config has no such key.
        string UrlRoot = ConfigManager.GetDBConfig<string>("ydgj_app_active_domain", "http://www.shopreg.example");
        string url = UrlRoot + "/WebApi/ShopReg/";

        // Any failure of the request, the timeout or the JSON parsing is swallowed by the empty
        // catch, so the download QR code below is still generated.
        try
        {
            //模拟提交表单
            HttpResponseMessage response = client.PostAsync(url, requestContent).Result;
            // Only a 200 response is parsed; any other status leaves lblAppMessage as it was.
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                //获取返回结果，解析json，判断提交成功
                var result = response.Content.ReadAsStringAsync().Result;
                var jsonResult = JsonConvert.DeserializeObject<ApiResult>(result);
                // On success, data is shown and stored as the merchant code; on failure, the
                // service's message is shown and nothing is stored.
                if (jsonResult.success)
                {
                    lblAppMessage.Text = "激活成功，您的商户号为："+jsonResult.data;

                    SetValueByPramId("wx_shopCode2", jsonResult.data.ToString());//保存商户号
                }
                else
                {
                    lblAppMessage.Text = "激活失败，原因：" + jsonResult.message;

                }
            }
        }
        catch
        {
        }

        //生成二维码类似文件
        GetQrCode2(txtWWW.Text.Trim().Substring(0, txtWWW.Text.Trim().IndexOf("phoneweb2", StringComparison.OrdinalIgnoreCase)) + "download.html");



        //判断文件是否生成成功
        System.IO.FileInfo f = new System.IO.FileInfo(Server.MapPath(_orgdicPath + "Download.png"));
        // This checks the file GetQrCode2 has just written for root + "download.html", computed
        // with the same "phoneweb2" cut as _srv_url.
        if (f.Exists)
        {
            imgApp.ImageUrl = "~/PhoneWeb/image/Download.png";
            imgApp.Visible = true;

            lbShow2.Visible = true;
        }
        else
        {
            imgApp.Visible = false;
            lbShow2.Visible = false;
        }
    }

    /// <summary>
    /// Works like the first mobile page's generator, but writes names ending in "PhoneWeb2.png" and
    /// is driven by the "sys_mobile2_name" setting.
    /// </summary>
    public string GetQrCode(string QrCodeStr)
    {

        FileInfo mobilef = new FileInfo(Server.MapPath(_dicPath + _mobileName));
        if (mobilef.Exists)
        {
            //先清除之前可能存在的文件

            System.IO.File.Delete(Server.MapPath(_dicPath + _mobileName));

        }


        // Uses BasePage.GVar because this class derives from System.Web.UI.Page rather than
        // BasePage.
        string autoRefNo = BasePage.GVar.OperId + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "PhoneWeb2.png";

        string file = Server.MapPath(_dicPath + autoRefNo);


        try
        {
            QrEncoder qrEncoder = new QrEncoder(ErrorCorrectionLevel.L);
            QrCode qrCode = new QrCode();
            qrEncoder.TryEncode(QrCodeStr, out qrCode);

            var render = new GraphicsRenderer(new FixedModuleSize(5, QuietZoneModules.Two), Brushes.Black, Brushes.White);
            using (var stream = new FileStream(file, FileMode.Create))
            {
                render.WriteToStream(qrCode.Matrix, ImageFormat.Png, stream);
            }
        }
        catch (Exception ex)
        {
            //二维码生成失败，恢复名字为默认名字
            autoRefNo = "";
            throw ex;
        }

        return autoRefNo;
    }

    /// <summary>
    /// Overwrites the single fixed Download.png with the same encoder and renderer settings as
    /// GetQrCode and returns that fixed name; no setting records it.
    /// </summary>
    public string GetQrCode2(string QrCodeStr)
    {

        FileInfo f = new FileInfo(Server.MapPath(_orgdicPath + "Download.png"));
        if (f.Exists)
        {
            //先清除之前可能存在的文件
            System.IO.File.Delete(Server.MapPath(_orgdicPath + "Download.png"));
        }


        string file = Server.MapPath(_orgdicPath + "Download.png");


        try
        {
            QrEncoder qrEncoder = new QrEncoder(ErrorCorrectionLevel.L);
            QrCode qrCode = new QrCode();
            qrEncoder.TryEncode(QrCodeStr, out qrCode);

            var render = new GraphicsRenderer(new FixedModuleSize(5, QuietZoneModules.Two), Brushes.Black, Brushes.White);
            using (var stream = new FileStream(file, FileMode.Create))
            {
                render.WriteToStream(qrCode.Matrix, ImageFormat.Png, stream);
            }
        }
        catch (Exception ex)
        {
            throw ex;
        }


        return "Download.png";
    }

    protected void btnDownload_Click(object sender, EventArgs e)
    {
        SaveShowMobile();
    }

    /// <summary>
    /// The activation flow runs separately from the mobile QR code, so either one can be
    /// regenerated alone.
    /// </summary>
    protected void btnApp_Click(object sender, EventArgs e)
    {
        SaveShowApp();
    }


    private string GetValueByPramId(string pramId)
    {
        return CommonBLL.GetSystemValue(pramId).Trim();
    }
    private bool SetValueByPramId(string key, string value)
    {
        return CommonBLL.SetSystemValue(key, value);
    }
}
