/*
 * Lets an operator set the mobile-site address, turn it into a QR-code PNG in the PhoneWeb image
 * folder, and show that image on the page. On first load, InitSrvInfo fills the address box from
 * the stored "sys_mobile_rul" setting, or derives the address from the request URL, and then shows
 * the stored image if its file exists. On postback, Page_Load only reloads the stored file name
 * into _mobileName. That lets GetQrCode, reached through btnDownload_Click and SaveShowMobile,
 * delete the last generated image before it writes a new one. Settings are read and written as
 * CommonBLL system values.
 */
using System;

using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Drawing;
using EVMETOR.Common;
using System.Net.NetworkInformation;

using EVMETOR.ISHOP4.BLL;
using Gma.QrCodeNet.Encoding;
using Gma.QrCodeNet.Encoding.Windows.Render;
using System.Drawing.Imaging;
using Gma.QrCodeNet;


public partial class ProCode_Adm_MobileAdm : BasePage
{
    /// <summary>
    /// Relative to this page for Server.MapPath; the same folder is shown to the browser through
    /// the "~/PhoneWeb/image/" URL.
    /// </summary>
    private string _dicPath = "../../PhoneWeb/image/";
    private string _mobileName = "PhoneWeb.png";

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            InitSrvInfo();
        }
        else
        {
            string nowfileName = GetValueByPramId("sys_mobile_name");
            // Field values do not survive between requests, so this runs on every postback;
            // without it GetQrCode would try to delete "PhoneWeb.png" rather than the last
            // generated file.
            _mobileName = nowfileName == "" ? "PhoneWeb.png" : nowfileName;
        }
    }

    public void InitSrvInfo()
    {
        string srv_url = GetValueByPramId("sys_mobile_rul");
        if (string.IsNullOrEmpty(srv_url))
        {
            string hostUrl = SIString.TryStr(Request.Url).Trim().ToLower();
            // The request URL is lowercased first, so ".../app/procode/adm/mobileadm.aspx" gives
            // the prefix ".../app/" and the box gets ".../app/phoneweb/login.html"; when
            // "procode/adm" is absent, idx is -1 and the box shows an error message instead.
            int idx = hostUrl.IndexOf("procode/adm");
            if (idx > 0)
            {
                txtWWW.Text = hostUrl.Substring(0, idx).Trim().ToLower() + "phoneweb/login.html";


            }
            else { txtWWW.Text = "网址截取失败！"; }
        }
        else { txtWWW.Text = srv_url; }

        string nowfileName = GetValueByPramId("sys_mobile_name");

        _mobileName = nowfileName == "" ? "PhoneWeb.png" : nowfileName;

        //检测生成好的二维码文件是否存在如果不存在则原数据置空
        FileInfo f = new FileInfo(Server.MapPath(_dicPath + _mobileName));
        // The stored name can outlive its file, so the image and its label are shown only when the
        // file is really on disk.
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
    private void SaveShowMobile()
    {
        // The address is stored before the image is generated, so it is kept even if GetQrCode
        // throws.
        SetValueByPramId("sys_mobile_rul", txtWWW.Text);

        string fileName = GetQrCode(txtWWW.Text);

        // An empty name leaves both _mobileName and the stored "sys_mobile_name" unchanged.
        if (fileName.Trim() != "")
        {
            SetValueByPramId("sys_mobile_name", fileName);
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

    /// <summary>
    /// Deletes the current image first, so a failure later leaves no image behind. It then encodes
    /// QrCodeStr at error-correction level L and renders a PNG with 5-pixel modules and a
    /// two-module quiet zone. Any failure is rethrown to the caller, so SaveShowMobile stops before
    /// it updates the stored name.
    /// </summary>
    public string GetQrCode(string QrCodeStr)
    {

        FileInfo mobilef = new FileInfo(Server.MapPath(_dicPath + _mobileName));
        if (mobilef.Exists)
        {
            //先清除之前可能存在的文件

            System.IO.File.Delete(Server.MapPath(_dicPath + _mobileName));

        }


        // The operator id, a millisecond timestamp and a fixed suffix give each generation its own
        // file name.
        string autoRefNo = GVar.OperId + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "PhoneWeb.png";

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

    protected void btnDownload_Click(object sender, EventArgs e)
    {
        SaveShowMobile();
    }





    /// <summary>
    /// Values are trimmed, so a setting that is only whitespace counts as empty in the callers' ""
    /// checks.
    /// </summary>
    private string GetValueByPramId(string pramId)
    {
        return CommonBLL.GetSystemValue(pramId).Trim();
    }
    private bool SetValueByPramId(string key, string value)
    {
        return CommonBLL.SetSystemValue(key, value);
    }
}
