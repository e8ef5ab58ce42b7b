/*
 * Adds or edits one VIP gift record: the item, its branch, the points needed, the quantity and a
 * valid date range. On first load, query parameters are copied into ViewState; OperType falls back
 * to 1, and for type 1 the record is read from RMVipGoodBll into the controls. ControlState then
 * resets the fields for insert, or locks the item and branch pickers for update, so the record
 * keys cannot change. Save runs its checks in order and stops at the first failure; it then
 * inserts (type 0) or updates, and afterwards switches the form to update mode on the saved keys.
 * Close shuts the dialog and clicks the opener's refresh button.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.Common;

public partial class ProCode_Vip_VipGoodsInput : BasePage
{

    RMVipGoodBll _rmVipGoodBll = new RMVipGoodBll();
    BDItemInfoBll _bdItemInfoBll = new BDItemInfoBll();
    BDBranchInfoBll _dbBranchInfoBll = new BDBranchInfoBll();
    //刷新网页id标志
    private static String refreshid = "refreshid";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (Request.QueryString["type"] != null)
            {
                this.ViewState["OperType"] = Request.QueryString["type"];
            }
            if (Request.QueryString["item_no"] != null)
            {
                this.ViewState["ItemNo"] = Request.QueryString["item_no"];
            }
            if (Request.QueryString["branch_no"] != null)
            {
                this.ViewState["BranchNo"] = Request.QueryString["branch_no"];
            }

            if (Request.QueryString["refreshid"] != null)
            {
                this.ViewState["RefreshId"] = Request.QueryString["refreshid"];
            }

            // The record is loaded before ControlState runs, and ControlState's update branch only
            // locks the pickers, so the loaded values stay on screen.
            if (OperType == 1)//修改状态
            {
                setDate(ItemNo,BranchNo);
            }
            ControlState(OperType);
            // txtDate holds the range: Text is the start date and Text2 is the end date.
            txtDate.IsUseClickEvent = true;
            txtDate.Format = "yyyy-MM-dd";

        }
    }
    private void setDate(string item_no,string branch_no)
    {
        DataTable dt = new DataTable();
        // Only the first row is used; if no row comes back, the controls keep whatever values they
        // already had.
        dt =_rmVipGoodBll.GetGoodsList(item_no, branch_no);
        if (dt!=null && dt.Rows.Count > 0)
        {
            // The item number and name pass through Utils.Escape; the branch fields are written as
            // they come.
            txtVg.objNo.Text = Utils.Escape(dt.Rows[0]["item_no"].ToString().Trim());
            txtVg.objName.Text = Utils.Escape(dt.Rows[0]["item_name"].ToString());
            txtAcc.Text = PubClass.FormatAmount(dt.Rows[0]["vg_vip_num"].ToString());
            txtCount.Text = dt.Rows[0]["vg_num"].ToString();
            txtBranch.objNo.Text = dt.Rows[0]["branch_no"].ToString();
            txtBranch.objName.Text = dt.Rows[0]["branch_name"].ToString();
            txtDate.Text = PubClass.FormatDate(dt.Rows[0]["vg_bdate"].ToString());
            txtDate.Text2 = PubClass.FormatDate(dt.Rows[0]["vg_edate"].ToString());
        }
    }


    public int OperType
    {
        get
        {
            // A missing type counts as 1, the value Page_Load treats as update; any other value is
            // parsed as a 16-bit integer.
            if (this.ViewState["OperType"] == null) return 1;
            return Convert.ToInt16(this.ViewState["OperType"].ToString());
        }
    }

    public string BranchNo
    {
        get
        {
            if (this.ViewState["BranchNo"] == null) return "";
            return this.ViewState["BranchNo"].ToString();
        }
    }
    public string ItemNo
    {
        get
        {
            if (this.ViewState["ItemNo"] == null) return "";
            return this.ViewState["ItemNo"].ToString();
        }
    }

    private void ControlState(int OperType)
    {
        switch ((SheetState)OperType)
        {
            // Insert starts from zero points, a quantity of 1 and today as both dates.
            case SheetState.Insert:
                txtVg.objNo.Text = "";
                txtVg.objName.Text = "";
                txtVg.objTextShow.Text = "";
                txtAcc.Text = PubClass.FormatAmount("0");
                txtCount.Text = "1";
                if (GVar.IsAreaOper)
                {
                    // An area operator logged in at branch "0000" gets an empty branch number and
                    // must pick one; everyone else gets the login branch. The name and display
                    // text are still set to the login branch.
                    if (GVar.LoginBranchNo.Equals("0000"))
                    {
                        txtBranch.objNo.Text = "";
                    }
                    else
                    {
                        txtBranch.objNo.Text = GVar.LoginBranchNo;
                    }
                    
                }
                else
                {
                    txtBranch.objNo.Text = GVar.LoginBranchNo;
                }
                
                txtBranch.objName.Text = GVar.LoginBranchName;
                txtBranch.objTextShow.Text = "[" + GVar.LoginBranchNo + "]" + GVar.LoginBranchName;
                txtDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
                txtDate.Text2 = DateTime.Now.ToString("yyyy-MM-dd");
                txtVg.objNo.Enabled = true;
                txtVg.objImage.Disabled = false;
                txtVg.objName.Enabled = true;
                txtVg.ctlEnabled = true;
                txtBranch.objNo.Enabled = true;
                txtBranch.objImage.Disabled = false;
                txtBranch.objName.Enabled = true;
                txtBranch.ctlEnabled = true;
                break;
            case SheetState.Update:
                // Update disables only the item and branch pickers; points, quantity and dates
                // remain editable.
                txtVg.objNo.Enabled = false;
                txtVg.objImage.Disabled = true;
                txtVg.objName.Enabled = false;
                txtVg.ctlEnabled = false;
                txtBranch.objNo.Enabled = false;
                txtBranch.objImage.Disabled = true;
                txtBranch.objName.Enabled = false;
                txtBranch.ctlEnabled = false;
                break;
        }
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        if (txtVg.objNo.Text.Trim() == "")
        {
            Alert("请选择礼品！!", Page);
            return;
        }
        if (txtBranch.objNo.Text.Trim() == "")
        {
            Alert("请选择分店！", Page);
            return;
        }
        string num = txtCount.Text;
        // Empty text or "0" is rejected here; the number itself is parsed later, in
        // ControlToModel, inside the try block.
        if (num == "" || num.Trim() == "0")
        {
            Alert("请输入数量！", Page);
            return;
        }
        if (txtDate.Text.Trim() == "" || txtDate.Text2.Trim() == "")
        {
            Alert("请输入正确的有效日期！", Page);
            return;
        }
        // An end date equal to the start date is allowed.
        if (Convert.ToDateTime(txtDate.Text.Trim()) > Convert.ToDateTime(txtDate.Text2.Trim()))
        {
            Alert("结束日期不能小于开始日期！", Page);
            return;
        }
        // The start date is compared with today's date at midnight, so a start date of today
        // passes at any time of day.
        if (Convert.ToDateTime(txtDate.Text.Trim()) < Convert.ToDateTime(DateTime.Now.ToShortDateString()))
        {
            Alert("开始日期不能小于今天日期！", Page);
            return;
        }
        decimal acc;
        if (!decimal.TryParse(txtAcc.Text.Trim(), out acc))
        {
            Alert("请输入正确的积分值！", Page);
            return;
        }
        // If jf_change_zero is unset it is read as "0", and then zero points are rejected.
        if (CommonBLL.GetSystemValue("jf_change_zero", "0") == "0" && acc == 0)
        {
            Alert("没有设置允许0积分兑换礼品,请输入积分值！", Page);
            return;
        }

        // 商品检查
        if (!_bdItemInfoBll.Exists(txtVg.objNo.Text.Trim()))
        {
            Alert("你输入的商品不存在，请重新输入！", Page);
            return;
        }
        DataTable dt = _bdItemInfoBll.GetItemStatus(txtVg.objNo.Text.Trim());
        // The status checks run only when exactly one status row comes back; otherwise they are
        // skipped.
        if (dt != null && dt.Rows.Count == 1)
        {
            // 销售状态
            string saleflag = dt.Rows[0]["sale_flag"].ToString().Trim();
            // The sale_flag "2" case is rejected with the code's own discontinued-item message.
            if (saleflag == "2")
            {
                Alert("你输入的商品已淘汰，请重新输入！", Page);
                return;
            }
            // 组合商品
            string combineflag = dt.Rows[0]["combine_sta"].ToString().Trim();
            // The combine_sta values "1" and "A" are rejected with the bundled-item and mixed-sale
            // messages, which say such items can only be sold through POS.
            if (combineflag == "1")
            {
                Alert("你输入的商品是捆绑商品，只能在POS收银系统销售，\\r\\n不允许在后台发生业务！", Page);
                return;
            }
            if (combineflag == "A")
            {
                Alert("你输入的商品是混售商品，只能在POS收银系统销售，\\r\\n不允许在后台发生业务！", Page);
                return;
            }
        }

        // 门店检查
        string branchno = string.Empty;
        branchno = txtBranch.objNo.Text.Trim();
        // A branch of "ALL" skips the existence check; any other branch must pass Exists for this
        // operator's scope.
        if (branchno.Equals("ALL"))
        {
            
        }
        else if (!_dbBranchInfoBll.Exists(txtBranch.objNo.Text, GVar.LoginBranchNo, GVar.TradeType, GVar.IsAreaOper, GVar.OperId))
        {
            Alert("你输入的分店不存在，请重新输入！", Page);
            return;
        }
        //数据处理
        try
        {
            int result = 0;
            // 转换为Model
            t_rm_vip_good info = ControlToModel();
            // Only type 0 inserts, after refusing a record that ExistsDate already finds for the
            // same item, branch and dates; every other type updates.
            if (OperType == 0)
            {
                //检查礼品是否已存在相同日期的礼品
                if (_rmVipGoodBll.ExistsDate(txtVg.objNo.Text.Trim(), txtBranch.objNo.Text.Trim(),info.vg_bdate,info.vg_edate))
                {
                    Alert("礼品已存在，请重新输入！", Page);
                    return;
                }

                result = _rmVipGoodBll.InsertVipGoods(info);
            }
            else
            {
                result = _rmVipGoodBll.UpdateVipGoods(info);
            }

            // The form switches to update mode even when result is 0, so any later save updates
            // this item and branch instead of inserting.
            ViewState["ItemNo"] = info.item_no;
            ViewState["BranchNo"] = info.branch_no;
            ViewState["OperType"] = Convert.ToInt16(SheetState.Update);
            ControlState(OperType);

            if (result > 0)
            {
                Alert("保存成功!", Page);
            }
            else
            {
                Alert("保存失败!", Page);
            }
        }
        catch (Exception ex)
        {
            Alert("保存失败!\n" + ex.Message, Page);
        }

    }

    private t_rm_vip_good ControlToModel()
    {
        t_rm_vip_good info = new t_rm_vip_good();
        info.item_no = txtVg.objNo.Text.Trim();
        info.vg_num = Convert.ToInt32(txtCount.Text);
        info.vg_vip_num = Convert.ToDecimal(txtAcc.Text.Trim());
        info.vg_bdate = Convert.ToDateTime(txtDate.Text.Trim());
        info.vg_edate = Convert.ToDateTime(txtDate.Text2.Trim());
        info.branch_no = txtBranch.objNo.Text.Trim();
        // branch_flag always records the login branch, not the branch that was chosen.
        info.branch_flag = GVar.LoginBranchNo;
        return info;
    }

    protected void btnInsert_Click(object sender, EventArgs e)
    {
        ViewState["ItemNo"] = "";
        // BranchNo is set to the login branch, but ControlState picks the branch shown on screen
        // by its own rules.
        ViewState["BranchNo"] = GVar.LoginBranchNo;
        ViewState["OperType"] = Convert.ToInt16(SheetState.Insert);
        ControlState(OperType);
    }

    protected void btnClose_Click(object sender, EventArgs e)
    {
        // 关闭窗口并刷新父网页
        string refreshId = this.ViewState["RefreshId"] == null ? refreshid : this.ViewState["RefreshId"].ToString();
        // If clicking the refresh button throws, the parent is reloaded with a random filter added
        // to its URL; the id is JavaScript-encoded before it goes into the script.
        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOW", "<script>parent.close();try{parent.document.getElementById('" + HttpUtility.JavaScriptStringEncode(refreshId) + "').click();}catch(e){parent.location.href = parent.location.href  + '?filter='+Math.random();}</script>", false);
    }
}
