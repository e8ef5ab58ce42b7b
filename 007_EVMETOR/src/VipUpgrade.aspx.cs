/*
 * Edits how members move between VIP classes. The site-wide method is read from the system value
 * pos_vip_uptype (default "0"). Each method code from "0" to "5" enables exactly one threshold
 * textbox. Codes "2" and "3" also enable an auto-downgrade checkbox, which is stored under a key
 * of its own. btnOK_Click works in one of two ways. With no class number entered, it stores only
 * the method and downgrade flag. With a class number, it requires the enabled threshold, checks it
 * for clashes with RMVipTypeBll, then updates that class and rebinds the grid through SetData.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EVMETOR.WebControl;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;

public partial class ProCode_Vip_VipUpgrade : BasePage
{
    /// <summary>
    /// One business-layer instance serves reading the upgrade list, the clash check and the update.
    /// </summary>
    readonly RMVipTypeBll bll = new RMVipTypeBll();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Every threshold box runs the client-side checkObject(this,1) when it loses focus.
            txtjifen.Attributes.Add("onblur", "checkObject(this,1);");
            txtxiaofei.Attributes.Add("onblur", "checkObject(this,1);");
            txtNowacc.Attributes.Add("onblur", "checkObject(this,1);");
            txtRemainAmt.Attributes.Add("onblur", "checkObject(this,1);");
            txtCharge.Attributes.Add("onblur", "checkObject(this,1);");
            txtChargeAll.Attributes.Add("onblur", "checkObject(this,1);");
            SetData();
            // The saved method picks which input is enabled. Unlike rdoUpgrade_SelectedChanged,
            // this first-load branch leaves chkUpdate.Checked unchanged for methods other than "2"
            // and "3".
            rdoUpgrade.SelectedValue = PubClass.GetSystemValue("pos_vip_uptype", "0");
            if (rdoUpgrade.SelectedValue == "0")
            {
                txtjifen.Enabled = true;
                txtNowacc.Enabled = false;
                txtxiaofei.Enabled = false;
                chkUpdate.Enabled = false;
                txtRemainAmt.Enabled = false;
                txtCharge.Enabled = false;
                txtChargeAll.Enabled = false;
                lbShowTip.Text = "（说明：所有会员类别按累计积分升级）";
            }
            else if (rdoUpgrade.SelectedValue == "2")
            {
                txtjifen.Enabled = false;
                txtxiaofei.Enabled = false;
                chkUpdate.Enabled = true;
                txtNowacc.Enabled = true;
                txtRemainAmt.Enabled = false;
                txtCharge.Enabled = false;
                txtChargeAll.Enabled = false;
                lbShowTip.Text = "（说明：所有会员类别按剩余积分升级）";
                // Downgrade for the remaining-points method comes from pos_vip_downtype. Only the
                // value "1" ticks the box.
                chkUpdate.Checked = PubClass.GetSystemValue("pos_vip_downtype", "0") == "1" ? true : false;
                chkUpdate.Text = "当采用按剩余积分升级时，允许会员自动降级";
            }
            else if (rdoUpgrade.SelectedValue == "1")
            {
                txtjifen.Enabled = false;
                txtxiaofei.Enabled = true;
                txtNowacc.Enabled = false;
                chkUpdate.Enabled = false;
                txtRemainAmt.Enabled = false;
                txtCharge.Enabled = false;
                txtChargeAll.Enabled = false;
                lbShowTip.Text = "（说明：所有会员类别按消费额升级）";
            }
            else if (rdoUpgrade.SelectedValue == "3")
            {
                txtjifen.Enabled = false;
                txtxiaofei.Enabled = false;
                txtNowacc.Enabled = false;
                chkUpdate.Enabled = true;
                txtRemainAmt.Enabled = true;
                txtCharge.Enabled = false;
                txtChargeAll.Enabled = false;
                lbShowTip.Text = "（说明：所有会员类别按剩余金额升级）";
                // The remaining-amount method keeps its downgrade flag in a separate key,
                // pos_vip_downtype3, so the two methods do not share one setting.
                chkUpdate.Checked = PubClass.GetSystemValue("pos_vip_downtype3", "0") == "1" ? true : false;
                chkUpdate.Text = "当采用按剩余金额升级时，允许会员自动降级";
            }
            else if (rdoUpgrade.SelectedValue == "4")
            {
                txtjifen.Enabled = false;
                txtxiaofei.Enabled = false;
                txtNowacc.Enabled = false;
                chkUpdate.Enabled = false;
                txtRemainAmt.Enabled = false;
                txtCharge.Enabled = true;
                txtChargeAll.Enabled = false;
                lbShowTip.Text = "（说明：所有会员类别按单次充值金额升级）";
            }
            else if (rdoUpgrade.SelectedValue == "5")
            {
                txtjifen.Enabled = false;
                txtxiaofei.Enabled = false;
                txtNowacc.Enabled = false;
                chkUpdate.Enabled = false;
                txtRemainAmt.Enabled = false;
                txtCharge.Enabled = false;
                txtChargeAll.Enabled = true;
                lbShowTip.Text = "（说明：所有会员类别按累计充值金额升级）";
            }
        }
        // Registered outside the IsPostBack check, so the grid header script is re-added on every
        // request.
        RegisterJs2("", "SetHeader('div_RootHeader','ctl00_MPContent_gvList', 'SheetDetailDiv')", Page);
    }
    /// <summary>
    ///  读取数据
    /// </summary>
    protected void SetData()
    {
        // Rebinding goes through the grid's own DataTableBing, which is also what btnOK_Click
        // calls after a successful update.
        gvList.DataTableBing();
    }
    /// <summary>
    ///  读取数据
    /// </summary>
    protected void gvList_Bind()
    {
        // The paging state is read from gvList, filled by GetUpgradeAll and written back, so
        // paging and the result travel through one model.
        var pageModel = ColumnsSetting.GetPagingModel(gvList);
        
        bll.GetUpgradeAll(pageModel);
        ColumnsSetting.SetPagingModel(pageModel, gvList);
    }

    /// <summary>
    /// 数据绑定
    /// </summary>
    /// <param name="pageModel"></param>
    /// <returns></returns>
    PagingBase DataBindGridView(PagingBase pageModel)
    {
        PagingBase model = pageModel;
        DataTable dt = getdata();
        // The model is only updated when rows come back. Because getdata pads an empty result with
        // one blank row, RowCount is at least 1 whenever a table is returned.
        if (dt != null && dt.Rows.Count > 0)
        {
            model.ResultDt = dt;
            model.RowCount = dt.Rows.Count;
        }
        return model;
    }
    /// <summary>
    /// 保存
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnOK_Click(object sender, EventArgs e)
    {
        string operid = GVar.OperId;
        string vipclassno = txtTypeID.Text.Trim();
        string temps = txtjifen.Text.Trim();
        string chkday = txtNowacc.Text.Trim();
        string temps1 = txtxiaofei.Text.Trim();
        string temps2 = txtRemainAmt.Text.Trim();
        string temps3 = txtCharge.Text.Trim();
        string temps4 = txtChargeAll.Text.Trim();
        string methodType = rdoUpgrade.SelectedValue;
        string downstate = chkUpdate.Checked ? "1" : "0";
        // An empty class number means only the site-wide method is stored. The downgrade flag is
        // written to the key for method "2" or "3", and other methods write no flag.
        if (vipclassno.Trim() == "")
        {
            PubClass.SetSystemValue("pos_vip_uptype", methodType);
            if (methodType == "2")
            {
                PubClass.SetSystemValue("pos_vip_downtype", downstate);
            }
            else if (methodType == "3")
            {
                PubClass.SetSystemValue("pos_vip_downtype3", downstate);
            }

            Alert("保存成功", Page);
            return;
        }


        // A method whose own threshold box is empty ends the save silently, with no alert and no
        // update.
        if (methodType == "0" && temps == "")
        {
            return;
        }

        if (methodType == "1" && temps1 == "")
        {
            return;
        }

        if (methodType == "2" && chkday == "")
        {
            return;
        }


        if (methodType == "3" && temps2 == "")
        {
            return;
        }

        if (methodType == "4" && temps3 == "")
        {
            return;
        }
        if (methodType == "5" && temps4 == "")
        {
            return;
        }
        // The bll takes two value slots. Methods 0, 2, 4 and 5 send their figure in temps, while 1
        // and 3 use temps1. For example, method "3" with txtRemainAmt "500" sends temps1 = "500",
        // and temps keeps txtjifen's text.
        var branClsNo = hidBranchClsNo.Text.Trim();

        //修改的数值
        if (methodType == "2")
        {
            temps = chkday;
        }
        else if (methodType == "3")
        {
            temps1 = temps2;
        }
        else if (methodType == "4")
        {
            temps = temps3;
        }
        else if (methodType == "5")
        {
            temps = temps4;
        }
        // The clash check runs on the class number, method, both values and the hidden branch
        // class number. A false result means another class in the same area already uses that
        // threshold, and nothing is updated.
        if (bll.UpdateVipUpgradeExit(vipclassno.Trim(), methodType, temps, temps1, branClsNo))
        {
            int count = 0;
            // A count above zero is taken as success. It rebinds the grid and clears OPState.
            // Saving a class does not write pos_vip_uptype.
            count = bll.UpdateVipUpgrade(vipclassno, temps, temps1, operid, methodType, downstate);
            if (count > 0)
            {
                SetData();
                OPState.Text = "";
                Alert("保存成功", Page);
            }
            else
            {
                Alert("保存失败", Page);
            }

        }
        else
        {
            Alert("相同区域不同会员等级不能存在相同的积分或消费额！", Page);
        }

    }
    private DataTable getdata()
    {
        DataTable dtMessage = bll.GetUpgradeList();
        // An empty result gets one blank row, so the grid always has a row to render.
        if (dtMessage.Rows.Count <= 0)
        {
            dtMessage.Rows.Add(dtMessage.NewRow());
        }
        return dtMessage;
    }

    protected void rdoUpgrade_SelectedChanged(object sender, EventArgs e)
    {
        // Mirrors Page_Load's per-method enabling. It also unticks chkUpdate for every method
        // without downgrade, so a stale tick is not saved with them.
        var temp = (RadioButtonList)sender;
        if (temp != null)
        {
            if (temp.SelectedValue == "0")
            {

                txtjifen.Enabled = true;
                txtNowacc.Enabled = false;
                chkUpdate.Enabled = false;
                chkUpdate.Checked = false;
                txtxiaofei.Enabled = false;
                txtRemainAmt.Enabled = false;
                txtCharge.Enabled = false;
                txtChargeAll.Enabled = false;
                lbShowTip.Text = "（说明：所有会员类别按累计积分升级）";
            }
            else if (temp.SelectedValue == "2")
            {

                txtjifen.Enabled = false;
                txtxiaofei.Enabled = false;
                chkUpdate.Enabled = true;
                txtNowacc.Enabled = true;
                txtRemainAmt.Enabled = false;
                txtCharge.Enabled = false;
                txtChargeAll.Enabled = false;
                lbShowTip.Text = "（说明：所有会员类别按剩余积分升级）";
                // Switching to method "2" or "3" reloads that method's stored downgrade flag
                // instead of keeping the current tick.
                chkUpdate.Checked = PubClass.GetSystemValue("pos_vip_downtype", "0") == "1" ? true : false;
                chkUpdate.Text = "当采用按剩余积分升级时，允许会员自动降级";

            }
            else if (temp.SelectedValue == "1")
            {
                txtjifen.Enabled = false;
                txtxiaofei.Enabled = true;
                chkUpdate.Enabled = false;
                chkUpdate.Checked = false;
                txtNowacc.Enabled = false;
                txtRemainAmt.Enabled = false;
                txtCharge.Enabled = false;
                txtChargeAll.Enabled = false;
                lbShowTip.Text = "（说明：所有会员类别按消费额升级）";
            }
            else if (temp.SelectedValue == "3")
            {
                txtjifen.Enabled = false;
                txtxiaofei.Enabled = false;
                chkUpdate.Enabled = true;
                txtNowacc.Enabled = false;
                txtRemainAmt.Enabled = true;
                txtCharge.Enabled = false;
                txtChargeAll.Enabled = false;
                lbShowTip.Text = "（说明：所有会员类别按剩余余额升级）";
                chkUpdate.Checked = PubClass.GetSystemValue("pos_vip_downtype3", "0") == "1" ? true : false;
                chkUpdate.Text = "当采用按剩余金额升级时，允许会员自动降级";

            }
            else if (temp.SelectedValue == "4")
            {
                txtjifen.Enabled = false;
                txtxiaofei.Enabled = false;
                chkUpdate.Enabled = false;
                chkUpdate.Checked = false;
                txtNowacc.Enabled = false;
                txtRemainAmt.Enabled = false;
                txtCharge.Enabled = true;
                txtChargeAll.Enabled = false;
                lbShowTip.Text = "（说明：所有会员类别按单次充值金额升级）";
            }

            else if (temp.SelectedValue == "5")
            {
                txtjifen.Enabled = false;
                txtxiaofei.Enabled = false;
                chkUpdate.Enabled = false;
                chkUpdate.Checked = false;
                txtNowacc.Enabled = false;
                txtRemainAmt.Enabled = false;
                txtCharge.Enabled = false;
                txtChargeAll.Enabled = true;
                lbShowTip.Text = "（说明：所有会员类别按累计充值金额升级）";
            }
        }
    }
}
