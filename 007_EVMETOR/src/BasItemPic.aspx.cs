/*
 * Shows an item's stored picture in the upload control on the first request, finding the item
 * through the item_no query value; if no item matches or its picture value is empty, the control
 * is left as it is.
 */
using System;
using System.Data;
using System.Web.UI;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.Common;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.WebControl;

public partial class ProCode_Bas_BasItemPic : BasePage
{
    //获取修改商品的编码
    BDItemInfoBll _objItemInfoBll = new BDItemInfoBll();
    String ItemNo = string.Empty;

    protected void Page_Load(object sender, EventArgs e)
    {
        PostBackTrigger apt = new PostBackTrigger();
        apt.ControlID = upLoadImg.UniqueID;

        if (!IsPostBack)
        {
            ItemNo = SIString.TryStr(Request.QueryString["item_no"]).Trim();
            InitUI(ItemNo);
        }
    }

    public void InitUI(string itemNo)
    {
        DataTable dt = _objItemInfoBll.GetItemInfoByItem(itemNo);

        // Only the first matching row is used.
        if (dt.Rows.Count > 0)
        {
            if (dt.Rows[0]["item_picture"].ToString() == "")
            {
                return;
            }

            this.upLoadImg.SetImage(dt.Rows[0]["item_picture"].ToString());
        }
    }
}
