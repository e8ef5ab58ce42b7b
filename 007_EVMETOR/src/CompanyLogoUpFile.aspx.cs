/*
 * Handles file uploads from a dialog page, where the uptype query value picks the target.
 * "CHANGEFILES" uploads go to ~/Photo/SysLog with a 50 MB cap and a blocked-extension list. Every
 * other type is checked by onBeforeUpload and saved in the folder from GetRootPathByType.
 * onUploadSuccess then closes the dialog and passes the new paths to the parent window's
 * refreshimg. Failures reach the user only as alerts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Web;

public partial class ProCode_Adm_CompanyLogoUpFile : BasePage
{
    /// <summary>
    /// App-relative folder for CHANGEFILES uploads, the same folder GetRootPathByType returns by
    /// default.
    /// </summary>
    private string saveFilePath = "~/Photo/SysLog";

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {
                // uptype is stored trimmed and upper-cased in a text box so it survives the upload
                // postback. If the query value is absent, the exception is swallowed and the box
                // keeps its previous text.
                this.hidUpType.Text = Request.QueryString["uptype"].ToString().Trim().ToUpper();
            }
            catch (Exception)
            {

            }
        }
    }

    protected void btnUpload_ServerClick(object sender, EventArgs e)
    {
        try
        {
            string type = hidUpType.Text.Trim();
            if (FileUpload1.HasFile)
            {
                string rootPath = GetRootPathByType(type);
                string absolutePath = Server.MapPath(rootPath);
                string strSavePath = Server.MapPath(saveFilePath);
                string fileName = FileUpload1.FileName;
                try
                {
                    // Any type other than CHANGEFILES goes through the format and size checks;
                    // when onBeforeUpload returns false it has already shown its alert.
                    if (type != ("CHANGEFILES"))
                    {
                        if (!onBeforeUpload(absolutePath))
                        {
                            return;
                        }

                        // The client's file name is used unchanged, so an upload with an existing
                        // name replaces that file.
                        FileUpload1.SaveAs(absolutePath + "/" + fileName);
                        onUploadSuccess(type, rootPath, fileName);
                    }
                    else if (type == ("CHANGEFILES"))
                    {
                        if (!Directory.Exists(strSavePath))//如果不存在就创建文件夹
                        {
                            Directory.CreateDirectory(strSavePath);
                        }

                        // 50 MB is 52,428,800 bytes; a larger file is rejected before the save.
                        if (FileUpload1.PostedFile.ContentLength > 1024 * 1024 * 50)
                        {
                            Alert("上传文件大小不能超过50M，请重新选择！", this.Page);
                            return;
                        }

                        // The extension is read after cutting at the first ':' and trimming
                        // trailing dots and spaces. For example, "a.aspx:x.png" gives ".ASPX" and
                        // "b.config. " gives ".CONFIG", and the list below rejects both.
                        string changeExt = Path.GetExtension(fileName.Split(':')[0].TrimEnd('.', ' ')).ToUpper();
                        List<string> blockedExt = new List<string> { ".ASPX", ".ASP", ".ASHX", ".ASMX", ".ASAX", ".ASCX", ".AXD", ".CONFIG", ".CSHTML", ".VBHTML", ".SVC", ".MASTER", ".CS", ".VB", ".CER", ".SHTML", ".STM", ".SOAP", ".REM", ".EXE", ".DLL", ".BAT", ".CMD", ".PHP", ".JSP" };
                        if (blockedExt.Contains(changeExt))
                        {
                            Alert(string.Format("不允许上传该类型的文件，当前上传的文件为{0}，请检查！", HttpUtility.JavaScriptStringEncode(fileName)), this.Page);
                            return;
                        }

                        FileUpload1.SaveAs(strSavePath + "/" + fileName);
                        Alert("上传成功！", this.Page);
                    }
                }
                catch (Exception ex)
                {
                    // Reports save failures. The outer handler also catches errors from the type
                    // lookup and path mapping, such as a null type.
                    Alert("上传失败，原因：" + ex.Message.ToString(), this.Page);
                }
            }
            else
            {
                Alert("请选择相应需上传的文件！", this.Page);
            }
        }
        catch (Exception ex)
        {
            Alert("上传失败，原因：" + ex.Message.ToString(), this.Page);
        }
    }

    private bool onBeforeUpload(string path)
    {
        if (!Directory.Exists(path))//如果不存在就创建文件夹
        {
            Directory.CreateDirectory(path);
        }

        string type = hidUpType.Text.Trim();

        string fileName = FileUpload1.FileName;
        // The extension is the last dot-separated segment, upper-cased: "logo.final.png" gives
        // "PNG". A name with no dot yields the whole name, which then fails the format check.
        string endFileName = FileUpload1.FileName.Split(new char[] { '.' })[FileUpload1.FileName.Split(new char[] { '.' }).Length - 1].ToUpper();  //取到上传文件扩展名

        List<string> audioType = new List<string> { "SHEET_SCAN_SUCCESS", "SHEET_SCAN_ERROR" };
        List<string> audioFormat = new List<string> { "OGG", "MP3" };

        List<string> iconType = new List<string> { "JPG", "JPEG", "GIF", "PNG" };

        // The two sheet-scan sound types accept only OGG or MP3 and have no size cap here. All
        // other types must be JPG, JPEG, GIF or PNG and at most 2 MB (2,097,152 bytes).
        if (audioType.Contains(type.ToUpper()))
        {
            if (!audioFormat.Contains(endFileName))
            {
                Alert(string.Format("请选择正确的文件格式，如{0}等。当前上传的文件为{1}，请检查！", string.Join("|", audioFormat), HttpUtility.JavaScriptStringEncode(fileName)), this.Page);
                return false;
            }
        }
        else
        {
            if (!iconType.Contains(endFileName))
            {
                Alert(string.Format("请选择正确的文件格式，如{0}等。当前上传的文件为{1}，请检查！", string.Join("|", iconType), HttpUtility.JavaScriptStringEncode(fileName)), this.Page);
                return false;
            }

            if (FileUpload1.PostedFile.ContentLength > 1024 * 1024 * 2)
            {
                Alert("上传图片文件大小不能2M，请重新选择！", this.Page);
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Maps a type to its folder: the two sheet-scan sound types go to ~/Content/media, any other
    /// type to ~/Photo/SysLog. With isAbsolutePath false, "~/" becomes "../../" and a slash is
    /// added, giving "../../Content/media/". The type must not be null.
    /// </summary>
    public static string GetRootPathByType(string type, bool isAbsolutePath = true)
    {
        string filePath = string.Empty;

        switch (type.ToUpper())
        {
            case "SHEET_SCAN_SUCCESS":
            case "SHEET_SCAN_ERROR":
                filePath = "~/Content/media";
                break;
            default:
                filePath = "~/Photo/SysLog";
                break;
        }

        if (!isAbsolutePath)
        {
            filePath = filePath.Replace("~/", "../../");
            filePath += "/";
        }

        return filePath;
    }

    private void onUploadSuccess(string type, string rootPath, string fileName)
    {
        Alert("上传成功！", this.Page);
        // absolutePath keeps the "~" form, for example "~/Photo/SysLog/logo.png", while
        // relativePath is "../../Photo/SysLog/logo.png". Each value is JavaScript-encoded before
        // it goes inside the quotes.
        string absolutePath = rootPath + "/" + fileName;
        string relativePath = GetRootPathByType(type, false) + fileName;

        RegisterJs("parent.close();" + "parent.refreshimg('" + HttpUtility.JavaScriptStringEncode(this.hidUpType.Text.ToString()) + "','" + HttpUtility.JavaScriptStringEncode(relativePath) + "','" + HttpUtility.JavaScriptStringEncode(absolutePath) + "');", this.Page);
    }
}
