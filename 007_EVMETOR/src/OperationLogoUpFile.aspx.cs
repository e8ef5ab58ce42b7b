/*
 * Logo upload dialog: Page_Load keeps the uptype query value in hidUpType, and
 * btnUpload_ServerClick saves a JPG, JPEG, GIF or PNG file of at most 2 MB under ~/Photo/Operate,
 * records its path as the login logo (type 1) or main logo (type 2), and calls the parent window
 * to close and refresh the image.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.IO;


public partial class ProCode_Adm_OperationLogoUpFile : BasePage
{
    /// <summary>
    /// Stored with the leading "~"; the settings page rewrites it to a relative path when showing
    /// the logo.
    /// </summary>
    private string saveImagPath = "~/Photo/Operate";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {
                // Without uptype, ToString on null throws and the empty catch leaves hidUpType at
                // its markup value.
                hidUpType.Text = Request.QueryString["uptype"].ToString().Trim().ToUpper();
            }
            catch (Exception) { };
        }
    }

    protected void btnUpload_ServerClick(object sender, EventArgs e)
    {
        try
        {
            if (FileUpload1.HasFile == true)
            {
                string path = Server.MapPath(saveImagPath);
                string name = FileUpload1.FileName;
                string fileAll = FileUpload1.FileName;
                string[] structure = fileAll.Split('.');
                // The extension is the text after the last dot; a name without a dot yields the
                // whole name.
                string kind = (structure[structure.Length - 1]).ToUpper();
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);

                try
                {
                    // 2097152 bytes is 2 × 1024 × 1024; a file of exactly that size passes.
                    if (kind != "JPG" && kind != "JPEG" && kind != "GIF" && kind != "PNG")
                    {
                        Alert("请选择正确的图片文件格式，如JPG、JPEG等！", this.Page);
                        return;
                    }
                    else if (FileUpload1.PostedFile.ContentLength > 2097152) //2M
                    {//文件上传大小限制

                        Alert("上传图片文件大小不能2M，请重新选择！", this.Page);
                        return;
                    }
                    else
                    {
                        // The file keeps its client name, so an upload with the same name replaces
                        // the earlier file; it is saved before the type check, and any type other
                        // than 1 or 2 records no path.
                        FileUpload1.SaveAs(path + "/" + name);

                        if (hidUpType.Text == "1")
                        {
                            PubClass.SetSystemValue("oper_cen_logo", saveImagPath + "/" + name);
                        }
                        else if (hidUpType.Text == "2")
                        {
                            PubClass.SetSystemValue("oper_cen_mainlogo", saveImagPath + "/" + name);
                        }

                        Alert("上传成功！", this.Page);

                        // refreshimg gets the type and the path relative to this page.
                        RegisterJs("parent.close();parent.refreshimg('" + HttpUtility.JavaScriptStringEncode(hidUpType.Text.ToString()) + "','../../Photo/Operate/" + HttpUtility.JavaScriptStringEncode(name) + "');", this.Page);
                    }
                }
                catch (Exception ex)
                {
                    Alert("上传失败，原因：" + ex.Message.ToString(), this.Page);
                }
            }
            else
                Alert("请选择相应需上传的文件！", this.Page);
        }
        catch (Exception ex)
        {
            // Catches failures from MapPath or directory creation, outside the inner try.
            Alert("上传失败，原因：" + ex.Message.ToString(), this.Page);
        }
    }
}
