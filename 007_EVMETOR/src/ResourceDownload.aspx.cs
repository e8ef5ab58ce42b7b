/*
 * Serves a page that reports the size and version or date of two installers kept in a relative POS
 * folder, shows the site root cut from the request URL, and streams either installer back as an
 * attachment. Page_Load fills the labels only on the first request but sets the hidden
 * trade-version value on every request. Both download buttons share DownFileFile, which replaces
 * the response with the file and ends it.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using System.Diagnostics;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using System.Data.SqlClient;
using EVMETOR.Common;

public partial class ProCode_Adm_ResourceDownload : BasePage
{
    /// <summary>
    /// Names are joined by plain concatenation and resolved with Server.MapPath, so this folder
    /// path must keep its trailing slash.
    /// </summary>
    String _dicPath = "../../POS/";
    String _posName = "POS.net.exe"; 
    /// <summary>
    /// Same name as _posName, but used only under the POSUpdate subfolder to read the version text.
    /// </summary>
    String _posVersion = "POS.net.exe";
    String _posName2 = "dotnetfx.exe";
    String _posName4 = "dotNetFx40_Full_x86_x64.exe";

    /// <summary>
    /// Read when the page object is created, so a missing "issESHOP5" entry fails every request.
    /// </summary>
    string _connectString = ConfigurationManager.ConnectionStrings["issESHOP5"].ConnectionString;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            InitSrvInfo();
            FileInfo file = new FileInfo(Server.MapPath(_dicPath + _posName));
            if (file.Exists)
            {
                // Bytes to megabytes with two decimals, e.g. 3,670,016 / 1,048,576 gives "3.50MB".
                lbsize.Text = Decimal.Divide(file.Length, 1024 * 1024).ToString("0.00") + "MB";
                lbtime.Text = "获取版本号出错!";
                // The version text comes from the copy under POSUpdate, not the file being
                // offered. The label is preset to the error text, so it stays when that copy is
                // missing or its Comments is null or blank.
                if (File.Exists(Server.MapPath(_dicPath + "POSUpdate//" + _posVersion)))
                {
                    FileVersionInfo info = FileVersionInfo.GetVersionInfo(Server.MapPath(_dicPath + "POSUpdate//" + _posVersion));
                    if (SIString.TryStr(info.Comments).Trim() != string.Empty)
                    {
                        lbtime.Text = SIString.TryStr(info.Comments).Trim();
                    }
                }

            }
            var file4 = new FileInfo(Server.MapPath(_dicPath + _posName4));
            if (file4.Exists)
            {
                // The .NET installer shows its last-write date where the POS installer shows
                // version text.
                lbTime2.Text = file4.LastWriteTime.ToShortDateString();
                lbSize2.Text = Decimal.Divide(file4.Length, 1024 * 1024).ToString("0.00") + "MB";
            }

        }
        // Outside the IsPostBack check, so this also runs before a download click handler.
        string TradeVersions = PubClass.GetSystemValue("TradeVersions");
        HidTradeVersion.Value = TradeVersions;
    }

    public void InitSrvInfo()
    {
        string url = SIString.TryStr(Request.Url).Trim().ToLower();
        int index = url.IndexOf("procode/adm");
        if (index > 0)
        {
            lblWWW.Text = url.Substring(0, index).Trim().ToLower();
        }
        else
        {

            lblWWW.Text = "网址截取失败！";
        }
    }
    private void DownFileFile(string dicPath, string posName)
    {
        // Server path of the file; the client's file name comes from posName in the header below.
        string fileName = Server.MapPath(dicPath + posName);//客户端保存的文件名 
        FileInfo fileInfo = new FileInfo(fileName);
        // Drops buffered output and headers so only the file bytes and these headers reach the
        // client.
        Response.Clear();
        Response.ClearContent();
        Response.ClearHeaders();
        Response.AddHeader("Content-Disposition", "attachment;filename=" + posName);
        // FileInfo.Length throws if the file does not exist, before anything is written.
        Response.AddHeader("Content-Length", fileInfo.Length.ToString());
        Response.AddHeader("Content-Transfer-Encoding", "binary");
        Response.ContentType = "application/octet-stream";
        Response.ContentEncoding = System.Text.Encoding.GetEncoding("gb2312");
        Response.WriteFile(fileInfo.FullName);
        Response.Flush();
        // Ends the request so no page markup is appended after the file bytes.
        Response.End();

    }

    protected void btnDownload_Click(object sender, EventArgs e)
    {
        DownFileFile(_dicPath, _posName);
    }
    protected void btnDownload2_Click(object sender, EventArgs e)
    {

        DownFileFile(_dicPath, _posName4);
    }
    private string GetValueByPramId(string pramId)
    {
        return CommonBLL.GetSystemValue(pramId).Trim();
    }
    /// <summary>
    /// 根据参数类型保存系统参数
    /// </summary>
    /// <param name="key">参数类型</param>
    /// <param name="value">参数值</param>
    /// <returns>成功/失败</returns>
    private bool SetValueByPramId(string key, string value)
    {
        return CommonBLL.SetSystemValue(key, value);
    }
}
