/*
 * Lets an operator view and save the big and small pictures of one item, whose number comes from
 * the "item_no" query string. On first load it clears both picture upload controls, adds
 * client-side onclick guards to the two picture buttons, then fills the controls from the first
 * row that GetWItemByID returns. On confirm it reads the image URLs back from the controls and
 * passes both to UploadPic. It alerts instead when the item number is missing, when both images
 * are empty, or when anything throws.
 */
using EVMETOR.Common;
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

public partial class ProCode_Weixin_WItemPicInfo : BasePage
{
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected ScriptManager ScriptManager1;
    protected UpdatePanel UpdatePanel1;
    protected Panel pnlData;
    protected Button btn1bigpic;
    protected Button btn1smallpic;
    protected Controls_UCPictureUpload bigImg;
    protected Controls_UCPictureUpload smallImg;
    protected Button btnConfirm;
    protected Button btnCancel;

    /// <summary>
    /// 页面加载事件，载入时绑定信息到窗体。
    /// </summary>
    /// <param name="sender">缺省，按钮的实例化对象。</param>
    /// <param name="e">缺省，按钮事件。</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Both controls start empty, and LoadPic overwrites them only when a row is found for
            // the item.
            bigImg.SetImage("");
            smallImg.SetImage("");

            // When the client function ShowIsDiv returns false, the button's postback is
            // cancelled; the big-picture button passes 1 and the small one passes 2.
            btn1bigpic.Attributes.Add("onclick", "if(!ShowIsDiv(1,'btn1bigpic')) return false;");
            btn1smallpic.Attributes.Add("onclick", "if(!ShowIsDiv(2,'btn1smallpic')) return false;");
            LoadPic(Request.QueryString["item_no"].ToString().Trim());
        }
    }

    protected void btnConfirm_Click(object sender, EventArgs e)
    {
        try
        {
            EVMETOR.ISHOP4.BLL.t_bd_item_info_weixin bll = new EVMETOR.ISHOP4.BLL.t_bd_item_info_weixin();
            if (string.IsNullOrEmpty(Request.QueryString["item_no"]))
            {
                BasePage.Alert("获取商品信息失败！", this.Page);
                return;
            }
            string item_no = Request.QueryString["item_no"].ToString().Trim();
            string bigpic = bigImg.imgUrl;
            string smallpic = smallImg.imgUrl;

            // Saving goes ahead when at least one URL is set, so one picture can be saved while
            // the other is passed to UploadPic as an empty string.
            if (string.IsNullOrEmpty(bigpic) && string.IsNullOrEmpty(smallpic))
            {
                BasePage.Alert("请先设置图片！", this.Page);
                return;
            }

            bll.UploadPic(item_no, bigpic, smallpic);
            BasePage.Alert("保存商品图片成功！", this.Page);
        }
        catch (Exception ex)
        {
            // Any exception from reading the controls or from UploadPic ends here with a generic
            // failure alert and no details.
            BasePage.Alert("保存商品图片失败！", this.Page);
        }
    }

    /// <summary>
    /// 加载指定商品的图片
    /// </summary>
    /// <param name="item_no"></param>
    public void LoadPic(string item_no)
    {
        EVMETOR.ISHOP4.BLL.t_bd_item_info_weixin bll = new EVMETOR.ISHOP4.BLL.t_bd_item_info_weixin();
        List<string> itemNoList = new List<string>();
        itemNoList.Add(item_no);
        DataTable dt = bll.GetWItemByID(itemNoList);
        if (dt != null && dt.Rows.Count > 0)
        {
            // Only the first row is used; a DBNull column still yields "" because DBNull.ToString
            // returns an empty string.
            string bigPic = dt.Rows[0]["big_pic"] == null ? "" : dt.Rows[0]["big_pic"].ToString();
            string smallPic = dt.Rows[0]["small_pic"] == null ? "" : dt.Rows[0]["small_pic"].ToString();

            bigImg.SetImage(bigPic);
            smallImg.SetImage(smallPic);
        }
    }
}
