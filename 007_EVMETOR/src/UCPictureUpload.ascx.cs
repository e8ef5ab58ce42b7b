/*
 * User control for uploading, previewing and deleting one picture. While no image is set, a
 * FileUpload and an upload button appear. After a successful upload or SetImage, a thumbnail
 * (img_UpPic) and a larger preview (img_UpPic1) in a toggled panel replace them, along with a
 * delete button. PageName selects the client tab script re-registered after each postback, the
 * upload size limit, and whether an item's photo record is updated. MakeZeroImage runs on every
 * load and after each action to size both images from the file on disk.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;
using System.IO;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using EVMETOR.WebControl;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;

public partial class Controls_UCPictureUpload : System.Web.UI.UserControl
{
    /// <summary>
    /// Compared against "Pic", "VipInfoInput", "WInfoInput" and "AppItem"; any other value,
    /// including the empty default, takes the generic branches.
    /// </summary>
    private string _pageName = "";
    /// <summary>
    /// Used only for WInfoInput, where "1" selects the big-picture tab and any other value the
    /// small-picture tab.
    /// </summary>
    private string _imageIndex;
    /// <summary>
    /// Loaded from system settings on every Page_Load, before any click handler reads it.
    /// </summary>
    private string tradeVersion = "";
    /// <summary>
    /// Virtual folder that uploads are saved to; SaveImgPath replaces it.
    /// </summary>
    private string tempPath = "~/Photo/Item";
    /// <summary>
    /// Limit in KB, applied only when PageName is VipInfoInput; other pages use a fixed 300 KB.
    /// </summary>
    private int _PicMaxSize = 2048;

    #region 图片上传控件
    public string PageName
    {
        get { return _pageName; }
        set { _pageName = value; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        tradeVersion = PubClass.GetSystemValue("TradeVersions");
        //div显示 btn不触发 点击弹出菜单
        img_UpPic.Attributes.Add("onclick", "$('#" + divDetail.ClientID + "').toggle('slow');"
            + "document.getElementById('" + divDetail.ClientID + "').style.pixelLeft=200;"
            + "document.getElementById('" + divDetail.ClientID + "').style.pixelTop=8;");

        img_UpPic1.Attributes.Add("onclick", "$('#" + divDetail.ClientID + "').fadeOut('slow');");

        // PageName "Pic" hides the file picker and both buttons, leaving only the image display.
        if (PageName == "Pic")
        {
            fud_UpPic.Visible = false;
            btnUpPic.Visible = false;
            btnDelPic.Visible = false;
        }

        // Re-sizes the images on every load from the file currently referenced by img_UpPic.
        MakeZeroImage();
    }

    public int PicMaxSize
    {
        get { return _PicMaxSize; }
        set { _PicMaxSize = value; }
    }

    /// <summary>
    /// Virtual path of the current picture as set by an upload or SetImage, or empty after a
    /// delete.
    /// </summary>
    public string imgUrl
    {
        get { return img_UpPic.ImageUrl; }
    }

    public string ImageIndex
    {
        get { return _imageIndex; }
        set { _imageIndex = value; }
    }

    /// <summary>
    /// 设置Image图片
    /// </summary>
    public void SetImage(string imgUrl)
    {
        // There are three cases. An empty or whitespace URL resets the control to upload mode. An
        // existing file shows the image, the delete button and sized previews. A URL whose file is
        // missing keeps the URL but zero-sizes both images without changing which controls are
        // visible. imgUrl must not be null, since Trim is called on it.
        if (imgUrl.Trim().Equals(""))
        {
            this.img_UpPic.ImageUrl = "";
            this.fud_UpPic.Visible = true;
            this.btnUpPic.Visible = true;
            this.img_UpPic.Visible = false;
            this.btnDelPic.Visible = false;
            return;
        }

        // Existence is checked on the mapped physical path, so the URL must be a path that
        // Server.MapPath accepts.
        string tempImg = Server.MapPath(imgUrl);
        if (File.Exists(tempImg))
        {
            this.img_UpPic.ImageUrl = imgUrl;
            this.img_UpPic1.ImageUrl = imgUrl;
            this.fud_UpPic.Visible = false;
            this.btnUpPic.Visible = false;
            this.img_UpPic.Visible = true;
            this.btnDelPic.Visible = true;
            MakeZeroImage();
        }
        else
        {
            this.img_UpPic.ImageUrl = imgUrl;
            this.img_UpPic1.ImageUrl = imgUrl;
            this.img_UpPic.Width = 0;
            this.img_UpPic.Height = 0;
            this.img_UpPic1.Width = 0;
            this.img_UpPic1.Height = 0;
        }
    }

    /// <summary>
    /// Write-only; the value is placed under ~/Photo, e.g. "Vip" gives ~/Photo/Vip.
    /// </summary>
    public string SaveImgPath
    {
        set { tempPath = "~/Photo/" + value; }
    }

    /// <summary>
    /// Handles the upload button. It first re-registers the tab script for PageName so the page
    /// returns to the tab holding this control. If a file was posted, it checks the size, saves the
    /// file through UploadImage and switches to display mode. For AppItem and the generic branch,
    /// it also writes the new URL to the item named in the parent's txtItemNo box. Every path ends
    /// with MakeZeroImage.
    /// </summary>
    protected void btnUpLogoPic_Click(object sender, EventArgs e)
    {
        if (PageName == "VipInfoInput")
        {
            if (tradeVersion == "A")
            {
                BasePage.RegisterJs("TabShowDiv('divBlock5','btn1Picture');", this.Page);
            }
            else
            {
                BasePage.RegisterJs("TabShowDiv('divBlock5','btn1Picture');", this.Page);
            }
        }
        else if (PageName == "WInfoInput")
        {
            if (ImageIndex == "1")
            {
                BasePage.RegisterJs("TabShowDiv('divBlock1','btn1bigpic');", this.Page);
            }
            else
            {
                BasePage.RegisterJs("TabShowDiv('divBlock2','btn1smallpic');", this.Page);
            }
        }
        else
        {
            BasePage.RegisterJs("TabShowDiv('divBlock6','btn1Picture');", this.Page);
        }

        // With no posted file, the path error alert below is shown and nothing is saved.
        if (fud_UpPic.HasFile)
        {
            if (PageName == "VipInfoInput")
            {
                // The size is compared in whole KB by integer division: with the default 2048
                // limit, files up to 2,098,175 bytes pass and 2,098,176 bytes (2049 KB) is
                // rejected.
                if (fud_UpPic.PostedFile.ContentLength / 1024 > PicMaxSize)
                {
                    this.Page.ClientScript.RegisterStartupScript(e.GetType(), "logo", "<script language='javascript'>alert('图片文件过大，文件大小限制在" + PicMaxSize + "K以内');</script>");
                    return;
                }
            }
            else
            {
                // With the fixed limit, files up to 308,223 bytes pass, since that is still 300
                // after truncating division by 1024.
                if (fud_UpPic.PostedFile.ContentLength / 1024 > 300)
                {
                    this.Page.ClientScript.RegisterStartupScript(e.GetType(), "logo", "<script language='javascript'>alert('图片文件过大，文件大小限制在300K以内');</script>");
                    return;
                }
            }

            string ErrorInfo = "";
            // On success, UploadImage has already pointed img_UpPic at the new file, and the
            // preview copies that URL.
            if (UploadImage(tempPath, "logo", fud_UpPic.FileName, fud_UpPic, img_UpPic, out ErrorInfo))
            {
                fud_UpPic.Visible = false;
                btnUpPic.Visible = false;
                img_UpPic.Visible = true;
                img_UpPic1.ImageUrl = img_UpPic.ImageUrl;
                btnDelPic.Visible = true;

                if (PageName == "VipInfoInput")
                {
                    if (tradeVersion == "A")
                    {
                        BasePage.RegisterJs2("successTip", "TabShowDiv('divBlock5','btn1Picture');alert('上传成功！');", this.Page);
                    }
                    else
                    {
                        BasePage.RegisterJs2("successTip", "TabShowDiv('divBlock5','btn1Picture');alert('上传成功！');", this.Page);
                    }
                }
                else if (PageName == "WInfoInput")
                {

                    if (ImageIndex == "1")
                    {
                        BasePage.RegisterJs("TabShowDiv('divBlock1','btn1bigpic');", this.Page);
                    }
                    else
                    {
                        BasePage.RegisterJs("TabShowDiv('divBlock2','btn1smallpic');", this.Page);
                    }
                }
                else if (PageName == "AppItem")
                {
                    // The item number is looked up among the control's siblings. When the box is
                    // missing or blank, the file is saved but no item record changes. AppItem uses
                    // UpdatePhotoInfoApp, while the generic branch below uses UpdatePhotoInfo.
                    TextBox txtItemId = this.Parent.FindControl("txtItemNo") as TextBox;

                    if (txtItemId != null)
                    {
                        string itemId = txtItemId.Text;
                        if (!string.IsNullOrEmpty(itemId) && itemId.Trim() != "")
                        {
                            BDItemInfoBll bditemInfoBll = new BDItemInfoBll();
                            bditemInfoBll.UpdatePhotoInfoApp(itemId.Trim(), img_UpPic1.ImageUrl);
                        }
                    }

                    BasePage.RegisterJs2("successTip", "TabShowDiv('divBlock6','btn1Picture');alert('上传成功！');", this.Page);
                }
                else
                {
                    TextBox txtItemId = this.Parent.FindControl("txtItemNo") as TextBox;

                    if (txtItemId != null)
                    {
                        string itemId = txtItemId.Text;
                        if (!string.IsNullOrEmpty(itemId) && itemId.Trim() != "")
                        {
                            BDItemInfoBll bditemInfoBll = new BDItemInfoBll();
                            bditemInfoBll.UpdatePhotoInfo(itemId.Trim(), img_UpPic1.ImageUrl);
                        }
                    }
                    BasePage.RegisterJs2("successTip", "TabShowDiv('divBlock6','btn1Picture');alert('上传成功！');", this.Page);
                }

                // Focus moves to the delete button, which has just been made visible.
                btnDelPic.Focus();
            }
            else
            {
                if (PageName == "VipInfoInput")
                {
                    if (tradeVersion == "A")
                    {
                        BasePage.RegisterJs("TabShowDiv('divBlock5','btn1Picture');", this.Page);
                    }
                    else
                    {
                        BasePage.RegisterJs("TabShowDiv('divBlock5','btn1Picture');", this.Page);
                    }
                }
                else
                {
                    BasePage.RegisterJs("TabShowDiv('divBlock6','btn1Picture');", this.Page);
                }

                // ErrorInfo is the format message set by UploadImage.
                this.Page.ClientScript.RegisterStartupScript(e.GetType(), "logotype3", "<script language='javascript'>alert('" + ErrorInfo + "');</script>");
            }
        }
        else
        {
            this.Page.ClientScript.RegisterStartupScript(e.GetType(), "logotype3", "<script language='javascript'>alert('上传失败！图片找不到相应的路径，请检查图片路径是否正确！');</script>");
            if (PageName == "VipInfoInput")
            {
                if (tradeVersion == "A")
                {
                    BasePage.RegisterJs("TabShowDiv('divBlock5','btn1Picture');", this.Page);
                }
                else
                {
                    BasePage.RegisterJs("TabShowDiv('divBlock5','btn1Picture');", this.Page);
                }
            }
            else
            {
                BasePage.RegisterJs("TabShowDiv('divBlock6','btn1Picture');", this.Page);
            }
        }


        // Runs after every branch so the thumbnail and preview match the file now referenced; when
        // no image is set, nothing is resized.
        MakeZeroImage();

    }

    /// <summary>
    /// Validates the file twice, by its first two bytes and by its extension (.jpg, .jpeg, .bmp,
    /// .gif or .png, in any case), and returns false with ErrorInfo if either check fails. The
    /// saved name is a new GUID followed by PartPicName and the extension, e.g.
    /// &lt;guid&gt;logo.png, so each upload gets a distinct name. The folder is created if missing,
    /// and CurrentImage receives the virtual path.
    /// </summary>
    private bool UploadImage(string VirtualPath, string PartPicName, string OldFileName, FileUpload CurrentUpload, System.Web.UI.WebControls.Image CurrentImage, out string ErrorInfo)
    {
        ErrorInfo = "";

        if (!IsAllowedExtension(CurrentUpload))
        {
            ErrorInfo = "上传的图片的格式不对，只能为jpg,bmp,gif,png!";
            return false;
        }

        string Guid = System.Guid.NewGuid().ToString();
        // This local tempPath is the physical folder and hides the field of the same name;
        // VirtualPath carries the field's value in.
        string tempPath = Server.MapPath(VirtualPath);
        string Extension = System.IO.Path.GetExtension(OldFileName).ToLower();
        if (Array.IndexOf(new[] { ".jpg", ".jpeg", ".bmp", ".gif", ".png" }, Extension) < 0)
        {
            ErrorInfo = "上传的图片的格式不对，只能为jpg,bmp,gif,png!";
            return false;
        }
        string NewPicName = Guid + PartPicName + Extension;
        if (!Directory.Exists(tempPath))
        {
            Directory.CreateDirectory(tempPath);
        }
        CurrentUpload.SaveAs(tempPath + "/" + NewPicName);
        CurrentImage.ImageUrl = VirtualPath + "/" + NewPicName;


        return true;

    }
    /// <summary>
    /// Handles the delete button. It removes the file behind the thumbnail if it exists and
    /// registers the tab script, with a success alert except on WInfoInput. In both cases it resets
    /// the control to upload mode with empty image URLs.
    /// </summary>
    protected void btnlogo_Click(object sender, EventArgs e)
    {
        string tempImg = Server.MapPath(img_UpPic.ImageUrl.Trim());
        if (File.Exists(tempImg))
        {
            File.Delete(tempImg);

            if (PageName == "VipInfoInput")
            {
                if (tradeVersion == "A")
                {
                    BasePage.RegisterJs("TabShowDiv('divBlock5','btn1Picture');alert('删除图片成功！')", this.Page);
                }
                else
                {
                    BasePage.RegisterJs("TabShowDiv('divBlock5','btn1Picture');alert('删除图片成功！')", this.Page);
                }
            }
            else if (PageName == "WInfoInput")
            {
                if (ImageIndex == "1")
                {
                    BasePage.RegisterJs("TabShowDiv('divBlock1','btn1bigpic');", this.Page);
                }
                else
                {
                    BasePage.RegisterJs("TabShowDiv('divBlock2','btn1smallpic');", this.Page);
                }
            }
            else
            {
                BasePage.RegisterJs("TabShowDiv('divBlock6','btn1Picture');alert('删除图片成功！')", this.Page);
            }

        }
        else
        {
            if (PageName == "VipInfoInput")
            {
                if (tradeVersion == "A")
                {
                    BasePage.RegisterJs("TabShowDiv('divBlock5','btn1Picture');", this.Page);
                }
                else
                {
                    BasePage.RegisterJs("TabShowDiv('divBlock5','btn1Picture');", this.Page);
                }
            }
            else
            {
                BasePage.RegisterJs("TabShowDiv('divBlock6','btn1Picture');", this.Page);
            }
        }

        img_UpPic.ImageUrl = "";
        img_UpPic1.ImageUrl = "";
        img_UpPic.Visible = false;
        btnDelPic.Visible = false;

        fud_UpPic.Visible = true;
        btnUpPic.Visible = true;
        MakeZeroImage();
    }

    /// <summary>
    /// Reads the whole posted file into memory and builds a key from its first two bytes written as
    /// decimal numbers back to back, e.g. bytes 66 and 77 give "6677". The file passes only when
    /// the key equals one of the four listed strings; a file shorter than two bytes makes ReadByte
    /// throw, and the method returns false.
    /// </summary>
    public bool IsAllowedExtension(FileUpload hifile)
    {
        int fileLen;
        fileLen = hifile.PostedFile.ContentLength;

        //建立字节数组变量
        byte[] imgArray = new byte[fileLen];

        //向此字节数组中写入此文件的二进制标识
        hifile.PostedFile.InputStream.Read(imgArray, 0, fileLen);

        //建立内存对象并向此对象中写入此文件的二进制标识
        MemoryStream memStream = new MemoryStream(imgArray);
        BinaryReader br = new BinaryReader(memStream);

        //创建此图像文件的唯一条形码，此处是关键代码，可以将想要过滤的任何格式文件的条形码隔离出来
        String fileclass = "";
        Byte buffer;

        try
        {
            buffer = br.ReadByte();
            fileclass = buffer.ToString();
            buffer = br.ReadByte();
            fileclass += buffer.ToString();

        }
        catch
        {
            return false;
        }

        br.Close();
        memStream.Close();

        //通过将此文件的条形码与允许格式的条形码来对比
        //此处不完善的是：虽然Gif Bmp 等的条形码与上面几个不重复，
        //但是不排除其他格式文件的条形码会与上面的文件格式重复
        bool fileOK = false;
        string[] val = { "255216", "6677", "7173", "13780" };
        //255216jpg;   7173gif;  6677BMP,    13780PNG;  7790exe,8297rar;
        for (int i = 0; i < val.Length; i++)
        {
            if (val[i] == fileclass)
            {
                fileOK = true;
                break;
            }
        }
        return fileOK;
    }

    /// <summary>
    /// 控制零图显示
    /// </summary>
    private void MakeZeroImage()
    {
        // Sizes the thumbnail to fit 320x240 and the preview to fit 400x300, keeping the aspect
        // ratio. Images under 320x240 in both dimensions keep their own size in both. A file that
        // Bitmap cannot read leaves the current sizes untouched.
        if (!string.IsNullOrEmpty(img_UpPic.ImageUrl))
        {
            string imgPath = Server.MapPath(img_UpPic.ImageUrl);

            if (File.Exists(imgPath))
            {
                Bitmap b;
                try
                {
                    b = new Bitmap(imgPath);
                }
                catch (ArgumentException)
                {
                    return;
                }
                decimal originalWidth = b.Width;
                decimal originalHeight = b.Height;
                int NewWidth = 0, NewHeight = 0, NewWidth1 = 0, NewHeight1 = 0;
                // Both dimensions must be under the limits. For example, 300x250 fails the height
                // test and is scaled to 288x240 and 360x300, so the preview can end up larger than
                // the original.
                if (originalWidth < 320 && originalHeight < 240)
                {
                    NewWidth = (int)originalWidth;
                    NewHeight = (int)originalHeight;
                    NewWidth1 = (int)originalWidth;
                    NewHeight1 = (int)originalHeight;
                }
                else
                {
                    // Cross-multiplication compares the aspect ratio with 4:3 without dividing.
                    // 800x400 is wider and gives 320x160 and 400x200. 640x480 is not wider, so it
                    // takes the else branch and gives 320x240 and 400x300. Math.Round on decimals
                    // rounds midpoints to even.
                    if (originalWidth * 240 > originalHeight * 320)
                    {
                        decimal sHeight = Math.Round(320 * originalHeight / originalWidth, 0);
                        NewHeight = int.Parse(sHeight.ToString());
                        NewWidth = 320;

                        decimal sHeight1 = Math.Round(400 * originalHeight / originalWidth, 0);
                        NewHeight1 = int.Parse(sHeight1.ToString());
                        NewWidth1 = 400;
                    }
                    else
                    {
                        decimal sWidth = Math.Round(originalWidth * 240 / originalHeight);
                        NewWidth = int.Parse(sWidth.ToString());
                        NewHeight = 240;

                        decimal sWidth1 = Math.Round(originalWidth * 300 / originalHeight);
                        NewWidth1 = int.Parse(sWidth1.ToString());
                        NewHeight1 = 300;
                    }
                }
                img_UpPic.Width = NewWidth;
                img_UpPic.Height = NewHeight;
                img_UpPic1.Width = NewWidth1;
                img_UpPic1.Height = NewHeight1;

                // The Bitmap keeps the file open until it is disposed, which would block deleting
                // or replacing it.
                b.Dispose();
                b = null;
            }
        }
    }

    #endregion
}
