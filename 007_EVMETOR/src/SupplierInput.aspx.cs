/*
 * Creates, copies and edits one business partner record, either a supplier or a customer depending
 * on the supFlag query value, together with a grid of agreed prices per item for that partner.
 * Page_Load reads the query string once to shape the form, fill the price level list from system
 * settings or the operator's price grant, and bind lookup lists in InitUI. It then loads an
 * existing record through setOrderMessage, prepares a copy through CopyAdd, or blanks the form
 * through NewToControl. btnSave_Click validates the inputs, copies them into the shared model
 * field through ControlToModel, and calls Update with the cleaned item grid or Insert, then
 * reloads the stored record. The item grid is filled from a comma list of selected codes or from
 * the first column of an uploaded Excel sheet, skipping codes already listed, and its appointed
 * prices can be recomputed by class prefix.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Linq;
using AjaxPro;
using EVMETOR.Common;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.WebControl;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

public partial class ProCode_Pur_SupplierInput : BasePage
{
    #region 变量定义
    /// <summary>
    /// 业务支付方式
    /// </summary>
    BDPaymentInfoBll _objPaymentInfoBll = new BDPaymentInfoBll();
    /// <summary>
    /// 商品档案
    /// </summary>
    BDItemInfoBll _objItemInfoBll = new BDItemInfoBll();
    /// <summary>
    /// 供应商资料
    /// </summary>
    BDSupcustInfoBll _objSupcustBll = new BDSupcustInfoBll();
    /// <summary>
    /// 基础代码
    /// </summary>
    BDBaseCodeBll _objBasecode = new BDBaseCodeBll();
    /// <summary>
    /// 供应商分类
    /// </summary>
    BDSupcustClsBll _objSupClsBll = new BDSupcustClsBll();
    /// <summary>
    /// 供应商商品价格
    /// </summary>
    BDSupcustItemBll _objSupcustItemBll = new BDSupcustItemBll();
    /// <summary>
    /// 供应商
    /// </summary>
    t_bd_supcust_info model = new t_bd_supcust_info();
    /// <summary>
    /// Operator data, used in customer mode to read the current operator's price grant.
    /// </summary>
    EVMETOR.ISHOP4.BLL.SYSOperatorBll _objOperatorBll = new EVMETOR.ISHOP4.BLL.SYSOperatorBll();
    /// <summary>
    /// Branch data, used by the area check that can lock a customer's branch picker.
    /// </summary>
    EVMETOR.ISHOP4.BLL.BDBranchInfoBll _objBranchBll = new EVMETOR.ISHOP4.BLL.BDBranchInfoBll();
    BDItemClsBll _objItemClsBll = new BDItemClsBll();
    EVMETOR.ISHOP4.BLL.SYSRoleBll _objRoleBll = new EVMETOR.ISHOP4.BLL.SYSRoleBll();

    /// <summary>
    /// 刷新标识
    /// </summary>
    public string Refreshid { get { return ViewState["Refreshid"] as string ?? "noRefreshid"; } set { ViewState["Refreshid"] = value; } }

    /// <summary>
    /// 单位标识 S供应商 C客户
    /// </summary>
    static string supcustFlag = string.Empty;

    /// <summary>
    /// 保存按钮
    /// </summary>
    static bool saveBl = false;

    /// <summary>
    /// 函数
    /// </summary>
    SIFunctions _comFun = new SIFunctions();
    #endregion

    /// <summary>
    /// Registers the page type with AjaxPro on every request so the browser can call the
    /// [AjaxMethod] members. All form setup runs only on the first request, while the two script
    /// registrations at the end run on every request, postbacks included.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        AjaxPro.Utility.RegisterTypeForAjax(typeof(ProCode_Pur_SupplierInput), this.Page);

        if (!IsPostBack)
        {
            // Starts on the first tab, the partner details block.
            BasePage.RegisterJs("TabShowDiv('divBlock1','btnCustomerInfo');", Page);

            trItemCls.Visible = BasePage.GVar.IsSupermarketMode;  // 超市模式显示商品大类
            // ComPage=1 means the page is shown inside another page's dialog; the close button is
            // hidden, and a successful save later clicks a control in that parent.
            if (SIString.TryStr(Request.QueryString["ComPage"]).Trim() == "1")
            {
                btnClose.Visible = false;
            }

            // Refreshid is kept in ViewState so it survives postbacks; it is forwarded in every
            // add URL built by this page.
            if (Request.QueryString["Refreshid"] != null)
            {
                Refreshid = Request.QueryString["Refreshid"].ToString();
            }
            // supcustFlag is set only when the value is present, but the check below and most
            // methods read supFlag straight from the query string with ToString, so the page needs
            // that value on every request.
            if (Request.QueryString["supFlag"] != null)
            {
                supcustFlag = Request.QueryString["supFlag"].ToString();
            }

            // Customer mode swaps the supplier-only inputs (purchase cycle, sale way, supplier
            // price level) for customer ones (credit amount, combination rate, customer price
            // level) and then builds the list of selectable price levels.
            if (Request.QueryString["supFlag"].ToString() == "C")
            {
                ucOther1.PageName = EVMETOR.Common.PageType.BMP01;
                lblAccLevel.Visible = false;
                lblAccLevelC.Visible = true;
                lblCreditAmt.Visible = true;
                lblpo_cycle.Visible = false;
                txtCreditAmt.Visible = true;
                txtAccLevel.Visible = false;
                ddlAccLevel.Visible = true;
                txtpo_cycle.Visible = false;
                lblCombRate.Visible = true;
                txtCombRate.Visible = true;
                lblSaleWay.Visible = false;
                ddlSaleWay.Visible = false;
                lblAccLevelS.Visible = false;
                ddlAccLevelS.Visible = false;
                lblOther1.Visible = true;

                #region 会员
                // The member card picker appears only when the system setting wmusevip is 1; both
                // save paths check the card under the same setting.
                if (PubClass.GetSystemValue("wmusevip").Equals("1"))
                {
                    lblvip.Visible = true;
                    ucvip.Visible = true;
                }
                #endregion

                // Zero price and agreed price are offered to every operator; the other levels
                // depend on price_data_grant.
                AddAccLevel("8");
                AddAccLevel("6");
                // A price_data_grant of 0 adds every level in a fixed order. That order also
                // decides which item NewToControl preselects at index 5.
                if (PubClass.GetSystemValue("price_data_grant").Equals("0"))
                {
                    AddAccLevel("0");
                    AddAccLevel("3");
                    AddAccLevel("2");
                    AddAccLevel("5");
                    /*******************多种售价添加*****************/
                    AddAccLevel("1");
                    AddAccLevel("A");
                    AddAccLevel("B");
                    AddAccLevel("C");
                    AddAccLevel("D");
                    AddAccLevel("E");
                    AddAccLevel("F");
                    AddAccLevel("G");
                    AddAccLevel("H");
                    AddAccLevel("9");
                    AddAccLevel("I");
                    AddAccLevel("J");
                    AddAccLevel("K");
                    AddAccLevel("L");
                    AddAccLevel("X");
                }
                else
                {
                    DataTable dt;
                    // Reads the current operator's row for its price_grant; dt.Rows[0] needs that
                    // row to exist.
                    dt = _objOperatorBll.SelectOperatorById( BasePage.GVar.OperId);
                    string ljPrice = dt.Rows[0]["price_grant"].ToString().Trim();
                    // The grant string is extended with six '1' characters for operator 1001 and
                    // six '0' characters for anyone else, then passed through SIString.GetString
                    // with length 6; the code below reads positions 0 to 5.
                    if (BasePage.GVar.OperId == "1001")
                        ljPrice = SIString.GetString(ljPrice + "111111", 6);//售价级别权限
                    else
                        ljPrice = SIString.GetString(ljPrice + "000000", 6);//售价级别权限

                    if (ljPrice != "" || ljPrice != null)
                    {
                        // Position map: 0 purchase price, 1 current cost, 2 retail and recent sale
                        // price, 3 wholesale price and wholesale 1 to 8, 4 member prices 1 to 5, 5
                        // delivery price. For example the characters 110000 add levels 0 and 3
                        // after levels 8 and 6.
                        char[] AccLevel = ljPrice.ToCharArray();
                        if (AccLevel[0].Equals('1'))
                        {
                            AddAccLevel("0");
                        }
                        if (AccLevel[1].Equals('1'))
                        {
                            AddAccLevel("3");
                        }
                        if (AccLevel[2].Equals('1'))
                        {
                            AddAccLevel("2");
                            AddAccLevel("5");
                        }
                        if (AccLevel[3].Equals('1'))
                        {
                            AddAccLevel("1");
                            AddAccLevel("A");
                            AddAccLevel("B");
                            AddAccLevel("C");
                            AddAccLevel("D");
                            AddAccLevel("E");
                            AddAccLevel("F");
                            AddAccLevel("G");
                            AddAccLevel("H");
                        }
                        if (AccLevel[4].Equals('1'))
                        {
                            AddAccLevel("9");
                            AddAccLevel("I");
                            AddAccLevel("J");
                            AddAccLevel("K");
                            AddAccLevel("L");
                        }
                        if (AccLevel.Length > 5 && AccLevel[5].Equals('1'))
                        {
                            AddAccLevel("X");
                        }
                    }

                }
                ( gvItemList.GetColumn("top_price") as EVMETOR.WebControl.BoundFieldEx).ColVisible = false;
                ( gvItemList.GetColumn("bottom_price") as EVMETOR.WebControl.BoundFieldEx).ColVisible = false;
                ( gvItemList.GetColumn("last_price") as EVMETOR.WebControl.BoundFieldEx).ColVisible = false; 
                // Customers hide the purchase-side price columns of the item grid, then load the
                // customer's item prices; BindItems returns at once when item_no is empty, as for
                // a new record.
                BindItems(Request.QueryString["item_no"], "C");
            }
            else
            {
                // Supplier mode keeps the branch picker read-only and hides the profit share
                // column of the item grid.
                ucOther1.ctlEnabled = false;
                (gvItemList.GetColumn("profit_per") as BoundFieldEx).ColVisible = false;
                BindItems(Request.QueryString["item_no"], "S");
            }
            // Pressing Enter while the save button has focus clicks it through jQuery.
            btnSave.Attributes.Add("onkeydown", "if(event.keyCode==13){$('#" + btnSave.ClientID + "').click();}");
            // Leaving the memo field moves focus to the copy button.
            txtOther3.Attributes.Add("onblur", "document.getElementById('" + btnCopy.ClientID + "').focus();");
            AddAttribute();
            //tab页的控制
            btnCustomerInfo.Attributes.Add("onclick", "if(!ShowIsDiv(1,'btnCustomerInfo')) return false;");
            // ShowIsDiv decides on the client whether the tab switch may happen; returning false
            // cancels the click.
            btnItemPrice.Attributes.Add("onclick", "if(!ShowIsDiv(2,'btnItemPrice')) return false;");
            //初始化控件
            InitUI();

            // type selects the mode: 3 edits the record named by item_no, 2 copies it into a new
            // unsaved record, anything else starts empty. InitUI has already bound the region,
            // sale way and partner type lists, which setOrderMessage needs before it can select
            // stored values.
            if (Request.QueryString["type"] == "3")
            {
                if (!string.IsNullOrEmpty(Request.QueryString["item_no"]))
                {
                    hidItem.Text = Request.QueryString["item_no"];
                    lblTitle.Text = "修改";
                    txtSupcustNo.Enabled = false;
                    btnItemPrice.Enabled = true;
                    setOrderMessage(hidItem.Text.Trim());
                    // On edit, a supplier that belongs to another branch is locked for every
                    // operator except 1001: DisableControls turns off all controls with an Enabled
                    // property, and only add, copy and close are turned back on.
                    if (ucOther1.objNo.Text != BasePage.GVar.LoginBranchNo && SIString.TryStr(supcustFlag, "").Trim() == "S" && BasePage.GVar.OperId != "1001")
                    {
                        DisableControls(Page);
                        btnInsert.Enabled = true;
                        btnCopy.Enabled = true;
                        btnClose.Enabled = true;
                    }
                }
            }
            else if (Request.QueryString["type"] == "2")
            {
                // Copy mode loads the source record first, so CopyAdd clears only the identity
                // fields and keeps everything else.
                hidItem.Text = Request.QueryString["item_no"];
                setOrderMessage(hidItem.Text.Trim());
                CopyAdd();
            }
            else
            {
                NewToControl();
            }
            
            // Runs after the record is loaded so the settlement day and date inputs match the
            // loaded settlement flag.
            setPayFlagOjbEnabled();
        }
        // Registered on every request, postbacks included, so the client text selection and key
        // handlers are set up after each render.
        BasePage.RegisterJs2("setselect", "selectText();", Page);
        BasePage.RegisterJs2("bindKd", "bindTxtKeyDown();", Page);
    }
    /// <summary>
    /// 添加事件
    /// </summary>
    private void AddAttribute()
    {
        // Client-side length checks before the save postback: a phone longer than 18 or a mobile
        // longer than 11, measured by the client lenB function, shows an alert and cancels the
        // click. The server checks the formats again with IsTelephone and IsTelephone1.
        btnSave.Attributes.Add("onclick", " if(document.getElementById('" + txtSupTel.ClientID + "').value.lenB()>18){alert('电话长度不能大于18位！'); return false;}if(document.getElementById('" + txtOther1.ClientID + "').value.lenB()>11){alert('手机长度不能大于11位！'); return false;}");
    }

    /// <summary>
    /// 添加定价策略
    /// </summary>
    /// <param name="value"></param>
    private void AddAccLevel(string value)
    {
        // Maps a price level code to a list item with its display label; a code not listed here
        // adds nothing. setOrderMessage also calls it for a stored level missing from the list, so
        // a customer's saved level can be shown even when the operator's grant did not offer it.
        switch (value)
        {
            case "0":
                ddlAccLevel.Items.Add(new System.Web.UI.WebControls.ListItem("进货价", "0"));
                break;
            case "1":
                ddlAccLevel.Items.Add(new System.Web.UI.WebControls.ListItem("批发价", "1"));
                break;
            case "2":
                ddlAccLevel.Items.Add(new System.Web.UI.WebControls.ListItem("零售价", "2"));
                break;
            case "3":
                ddlAccLevel.Items.Add(new System.Web.UI.WebControls.ListItem("当前成本价", "3"));
                break;
            case "5":
                ddlAccLevel.Items.Add(new System.Web.UI.WebControls.ListItem("最近售价", "5"));
                break;
            case "8":
                ddlAccLevel.Items.Add(new System.Web.UI.WebControls.ListItem("价格为零", "8"));
                break;
            case "9":
                ddlAccLevel.Items.Add(new System.Web.UI.WebControls.ListItem("会员价", "9"));
                break;
            case "A":
                ddlAccLevel.Items.Add(new System.Web.UI.WebControls.ListItem("批发价1", "A"));
                break;
            case "B":
                ddlAccLevel.Items.Add(new System.Web.UI.WebControls.ListItem("批发价2", "B"));
                break;
            case "C":
                ddlAccLevel.Items.Add(new System.Web.UI.WebControls.ListItem("批发价3", "C"));
                break;
            case "D":
                ddlAccLevel.Items.Add(new System.Web.UI.WebControls.ListItem("批发价4", "D"));
                break;
            case "E":
                ddlAccLevel.Items.Add(new System.Web.UI.WebControls.ListItem("批发价5", "E"));
                break;
            case "F":
                ddlAccLevel.Items.Add(new System.Web.UI.WebControls.ListItem("批发价6", "F"));
                break;
            case "G":
                ddlAccLevel.Items.Add(new System.Web.UI.WebControls.ListItem("批发价7", "G"));
                break;
            case "H":
                ddlAccLevel.Items.Add(new System.Web.UI.WebControls.ListItem("批发价8", "H"));
                break;
            case "I":
                ddlAccLevel.Items.Add(new System.Web.UI.WebControls.ListItem("会员价2", "I"));
                break;
            case "J":
                ddlAccLevel.Items.Add(new System.Web.UI.WebControls.ListItem("会员价3", "J"));
                break;
            case "K":
                ddlAccLevel.Items.Add(new System.Web.UI.WebControls.ListItem("会员价4", "K"));
                break;
            case "L":
                ddlAccLevel.Items.Add(new System.Web.UI.WebControls.ListItem("会员价5", "L"));
                break;
            case "X":
                ddlAccLevel.Items.Add(new System.Web.UI.WebControls.ListItem("配送价", "X"));
                break;
            case "6":
                ddlAccLevel.Items.Add(new System.Web.UI.WebControls.ListItem("约定价", "6"));
                break;
        }
    }

    /// <summary>
    /// 初始化控件
    /// </summary>
    public void InitUI()
    {
        // Partner types come from code group CT; the list is bound only when rows exist.
        DataTable dtSupType = _objItemInfoBll.GetLeaguerTypeList("CT");
        if (dtSupType != null && dtSupType.Rows.Count > 0)
        {
            ddlSupType.DataSource = dtSupType;
            ddlSupType.DataTextField = "code_name";
            ddlSupType.DataValueField = "code_id";
            ddlSupType.DataBind();
        }
        else
        {
            ddlSupType.DataSource = null;
        }

        // Sale ways come from base code group SW; NewToControl may rebind this list to code A only
        // when the trade type is 1.
        DataTable dt = _objBasecode.Select("SW");
        ddlSaleWay.DataSource = dt;
        ddlSaleWay.DataTextField = "code_name";
        ddlSaleWay.DataValueField = "code_id";
        ddlSaleWay.DataBind();

        // Regions are filtered by supFlag, so customers and suppliers each see their own
        // classifications; the selected region also feeds automatic code generation on save.
        ddlRegionNo.DataSource = _objSupClsBll.GetLeaguerTypeList(Request.QueryString["supFlag"].ToString());
        ddlRegionNo.DataTextField = "supcust_clsname";
        ddlRegionNo.DataValueField = "supcust_clsno";
        ddlRegionNo.DataBind();

        // 统购分销机构不能修改经营方式
        if (BasePage.GVar.TradeType == "1")
        {
            ddlSaleWay.Enabled = false;
        }
    }

    /// <summary>
    /// 控件初始化
    /// </summary>
    private void NewToControl()
    {
        // Resets the form for a new record: the code field becomes editable and the item price tab
        // stays off, as the record does not exist yet.
        txtSupcustNo.Enabled = true;
        btnItemPrice.Enabled = false;

        // The default region comes from regionNo for customers and from supperNo for suppliers,
        // otherwise the first entry is taken. Setting a SelectedValue that is not among the list
        // items makes the list control throw.
        if (Request.QueryString["supFlag"].ToString() == "C")
        {
            if (!string.IsNullOrEmpty(Request.QueryString["regionNo"]))
            {
                ddlRegionNo.SelectedValue = Request.QueryString["regionNo"].ToString();
            }
            else
            {
                ddlRegionNo.SelectedIndex = 0;
            }

            ucOther1.objNo.Text = "";

            // A setting other than 0 shows the automatic code hint; btnSave_Click then generates a
            // code when the code field is left empty.
            string autoSup_Set = PubClass.GetSystemValue("bi_auto_cust_set", "0");
            if (!autoSup_Set.Equals("0"))
            {
                lblAutoSet.Visible = true;
            }
        }
        else
        {
            if (!string.IsNullOrEmpty(Request.QueryString["supperNo"]))
            {
                ddlRegionNo.SelectedValue = Request.QueryString["supperNo"].ToString();
            }
            else
            {
                ddlRegionNo.SelectedIndex = 0;
            }
            string autoSup_Set = PubClass.GetSystemValue("bi_auto_sup_set", "0");
            if (!autoSup_Set.Equals("0"))
            {
                lblAutoSet.Visible = true;
            }
            ucOther1.objNo.Text = BasePage.GVar.LoginBranchNo;

            // 统购分销机构供应商经营方式为统购分销
            if (BasePage.GVar.TradeType == "1")
            {
                // With trade type 1, a new supplier's sale way list is rebound to code A only and
                // locked.
                DataTable dt = _objBasecode.SelectInfo("SW", "A");
                ddlSaleWay.DataSource = dt;
                ddlSaleWay.DataTextField = "code_name";
                ddlSaleWay.DataValueField = "code_id";
                ddlSaleWay.DataBind();
                ddlSaleWay.Enabled = false;
            }
        }

        // A saleWay passed in the add URL keeps the previous record's choice for the next record.
        if (!string.IsNullOrEmpty(Request.QueryString["saleWay"]))
        {
            ddlSaleWay.SelectedValue = Request.QueryString["saleWay"].ToString();
        }
        else
        {
            ddlSaleWay.SelectedIndex = 0;
        }

        if (SIString.TryStr(Request.QueryString["supFlag"]) == "S")
        {
            // Sale ways F and C need a guaranteed amount and a rate. setOrderMessage and
            // ddlSaleWay_SelectedIndexChanged follow the same rule, and ControlToModel saves the
            // two values only for these ways.
            if (ddlSaleWay.SelectedValue == "F" || ddlSaleWay.SelectedValue == "C")
            {

                this.lblBackupAmt.Visible = true;
                this.txtBackupAmt.Visible = true;
                this.lblDiscount.Visible = true;
                this.txtDiscount.Visible = true;
                if (ddlSaleWay.SelectedValue == "F")
                {
                    lblBackupAmt.Text = "保底定额：";
                    lblDiscount.Text = "代销扣率：";
                }
            }
        }

        // Defaults for a new record: credit 0, combination rate 1, settlement date and day 30,
        // purchase cycle 7.
        txtCreditAmt.Text = "0.00";
        lblTitle.Text = "新增";
        txtAccLevel.Text = "";
        txtCombRate.Text = "1.00";
        txtCheckOutDate.Text = "30";
        txtCheckOutDay.Text = "30";
        txtOperID.objNo.Text = "";
        txtOperID.objName.Text = "";
        txtOther1.Text = "";
        txtOther3.Text = "";
        txtpo_cycle.Text = "7";
        txtRegType.Text = "";
        txtShopCard.Text = "";
        txtSubNo.Text = "";
        txtSupAcctBack.Text = "";
        txtSupAcctNo.Text = "";
        txtSupAddr.Text = "";
        txtSupcustNo.Text = "";
        txtSupEmail.Text = "";
        txtSupFax.Text = "";
        txtSupMan.Text = "";
        txtSupName.Text = "";
        txtSupTaxNo.Text = "";
        txtSupAcctName.Text = "";
        txtSupTel.Text = "";
        txtZip.Text = "";

        ddlCheckOutFlag.SelectedIndex = 0;
        ddlOrderFlag.SelectedIndex = 0;
        ddlPayFlag.SelectedIndex = 0;
        // Preselects the sixth price level when more than five exist. With price_data_grant 0 the
        // order is 8, 6, 0, 3, 2, 5, so index 5 is level 5, the recent sale price; a grant-limited
        // list puts a different level at index 5.
        if (ddlAccLevel.Items.Count > 5)
        {
            ddlAccLevel.SelectedIndex = 5;
        }
        ddlSupType.SelectedIndex = 0;

        // The keep-adding box starts checked; after a new record is saved, btnSave_Click uses it
        // to open an empty form.
        cbxAdd.Enabled = true;
        cbxAdd.Checked = true;
        ucOther1.objNo.Text = BasePage.GVar.LoginBranchNo;

        txtSupcustNo.Focus();
        // The zero values go through PubClass formatting so they match the rate and amount formats
        // used when a record is loaded.
        txtDiscount.Text = PubClass.FormatRate("0.00");
        txtBackupAmt.Text = PubClass.FormatAmount("0.00");
    }
    /// <summary>
    /// 复制新增
    /// </summary>
    private void CopyAdd()
    {
        //取原有的记录
        lblTitle.Text = "复制新增";

        // Turns the loaded record into a new one: clearing hidItem makes btnSave_Click take the
        // insert path, and the code, name and sub number are emptied so the copy needs its own
        // identity while the other fields stay.
        cbxAdd.Enabled = false;
        txtSupcustNo.Enabled = true;
        //清除流水号
        hidItem.Text = "";
        txtSupcustNo.Text = "";
        txtSupName.Text = "";
        txtSubNo.Text = "";

        txtSupcustNo.Focus();
        cbxAdd.Enabled = false;
        // Keep-adding is unchecked and locked for copies, so saving a copy does not jump to an
        // empty form.
        cbxAdd.Checked = false;
        btnItemPrice.Enabled = false;

        if (Request.QueryString["supFlag"].ToString() == "C")
        {
            // Shows the automatic code hint in the same way as NewToControl.
            string autoSup_Set = PubClass.GetSystemValue("bi_auto_cust_set").Trim();
            if (!autoSup_Set.Equals("0"))
            {
                lblAutoSet.Visible = true;
            }
        }
        else
        {
            string autoSup_Set = PubClass.GetSystemValue("bi_auto_sup_set").Trim();
            if (!autoSup_Set.Equals("0"))
            {
                lblAutoSet.Visible = true;
            }
        }
        // The copy belongs to the login branch, not to the source record's branch.
        ucOther1.objNo.Text = BasePage.GVar.LoginBranchNo;
    }
    /// <summary>
    /// 转换控件内容可实体
    /// </summary>
    private void ControlToModel()
    {
        // Copies the form into the shared model field, which btnSave_Click then passes to Update
        // or Insert. It must run after validation and after any generated code has been written
        // into txtSupcustNo, because supcust_no is read from that box.
        if (Request.QueryString["supFlag"].ToString() == "C") //客户
        {
            // Customers store the combination rate as discount, the customer price level, and the
            // branch in other1, with 0000 for an empty branch.
            model.discount = SIString.TryDec(txtCombRate.Text.Trim(), 1);
            model.acc_level =  ddlAccLevel.SelectedValue;
            if (ucOther1.objNo.Text.Trim() == "")
            {
                model.other1 = "0000";
            }
            else
            {
                model.other1 = ucOther1.objNo.Text.Trim();
            }
        }
        else //供应商
        {
            // Suppliers store the supplier price level and the branch as branch_grant. Backup
            // amount and discount are written only for sale ways F and C; for other ways those
            // model fields keep their initial values.
            model.acc_level = ddlAccLevelS.SelectedValue;
            if (ddlSaleWay.SelectedValue == "F" || ddlSaleWay.SelectedValue == "C")
            {
                model.backup_amt = SIString.TryDec(txtBackupAmt.Text.Trim(), 0);
                model.discount = SIString.TryDec(txtDiscount.Text.Trim(), 0);
            }
            if (ucOther1.objNo.Text.Trim() == "")
            {
                model.branch_grant = "0000";
            }
            else
            {
                model.branch_grant = ucOther1.objNo.Text.Trim();
            }
        }

        // An empty member card is saved as an empty string.
        if (ucvip.objNo.Text.Trim() == "")
        {
            model.vip_card_id = "";
        }
        else
        {
            model.vip_card_id = ucvip.objNo.Text.Trim();
        }

        // other1 is set again for both kinds, so a supplier record also carries the branch in
        // other1, with 0000 when the picker is empty.
        if (ucOther1.objNo.Text.Trim() == "")
        {
            model.other1 = "0000";
        }
        else
        {
            model.other1 = ucOther1.objNo.Text.Trim();
        }

        // Numeric inputs are parsed through SIString with 0 passed as the fallback argument.
        model.check_out_date = SIString.TryDec(txtCheckOutDate.Text.Trim(),0);
        model.check_out_day = SIString.TryDec(txtCheckOutDay.Text.Trim(),0);
        model.check_out_flag = ddlCheckOutFlag.SelectedValue;
        model.credit_amt =SIString.TryDec(txtCreditAmt.Text.Trim(),0);
        model.oper_id = txtOperID.objNo.Text;
        model.order_flag = ddlOrderFlag.SelectedValue;
        model.mobile = txtOther1.Text;
        model.memo = txtOther3.Text;
        model.pay_flag = ddlPayFlag.SelectedValue;
        model.po_cycle =SIString.TryInt(txtpo_cycle.Text.Trim(),0);
        model.reg_type = txtRegType.Text;
        model.sale_way = ddlSaleWay.SelectedValue;
        model.shopcard = txtShopCard.Text;
        model.sub_no = txtSubNo.Text;
        model.sup_acct_back = txtSupAcctBack.Text;
        model.sup_acct_no = txtSupAcctNo.Text;
        model.sup_addr = txtSupAddr.Text;
        model.sup_email = txtSupEmail.Text;
        model.sup_fax = txtSupFax.Text;
        model.sup_man = txtSupMan.Text;
        model.sup_name = txtSupName.Text;
        model.sup_tax_no = txtSupTaxNo.Text;
        model.sup_acct_name = txtSupAcctName.Text.Trim();
        model.sup_tel = txtSupTel.Text;
        model.sup_type = ddlSupType.SelectedValue;
        model.supcust_clsno = ddlRegionNo.SelectedValue;
        // supcust_flag comes from the query string, not from a form control, which lets the same
        // page save either kind.
        model.supcust_flag = Request.QueryString["supFlag"].ToString();
        model.supcust_no = txtSupcustNo.Text;
        model.zip = txtZip.Text;

        //超市模式需要保存商品大类
        if (BasePage.GVar.IsSupermarketMode)
        {
            model.item_cls_no = txtItemClsID.Value.Trim();
            model.item_cls_name = txtItemClsName.Value.Trim();
        }
    }
    /// <summary>
    /// 根据编码显示相关信息
    /// </summary>
    /// <param name="strItemNO"></param>
    private void setOrderMessage(string strItemNO)
    {
        // Loads one partner row by kind and code and fills the form; when no row is found the form
        // is left as it is. btnSave_Click calls it again after a save to show the stored values.
        DataTable dt = _objSupcustItemBll.SelectOrderMessage(Request.QueryString["supFlag"].ToString(), strItemNO);
        if (dt.Rows.Count > 0)
        {
            if (Request.QueryString["supFlag"].ToString() == "C") //客户
            {
                txtCombRate.Text = PubClass.FormatRate(dt.Rows[0]["discount"].ToString().Trim());
                string accLevel = dt.Rows[0]["acc_level"].ToString().Trim();
                // A stored level that the operator's grant did not add is appended first, because
                // setting SelectedValue to a value missing from the list makes the control throw.
                if (ddlAccLevel.Items.FindByValue(accLevel) == null)
                {
                    AddAccLevel(accLevel);
                }
                ddlAccLevel.SelectedValue = accLevel;
                string other1 = dt.Rows[0]["other1"].ToString().Trim();
                // An empty stored branch is shown as 0000.
                if (other1 == "")
                {
                    ucOther1.objNo.Text = "0000";
                }
                else
                {
                    ucOther1.objNo.Text = dt.Rows[0]["other1"].ToString().Trim();
                }
                string vipCardId = dt.Rows[0]["vip_card_id"].ToString().Trim();
                if (!string.IsNullOrWhiteSpace(vipCardId))
                {
                    ucvip.objNo.Text = dt.Rows[0]["vip_card_id"].ToString().Trim();
                }

                // ExistBuss counts the customer's open business. A positive count locks the branch
                // picker with a notice, but only when the login branch is 0000.
                int exitBuss= _objSupcustBll.ExistBuss(dt.Rows[0]["supcust_no"].ToString().Trim());
                //非总店或非超级管理员不允许随意更改客户所属机构  若客户已在所属机构下发生业务且未结账不允许更改所属机构
                if ((!BasePage.GVar.LoginBranchNo.Equals("0000") || !_objBranchBll.ExistBranchArear(BasePage.GVar.CBranchAearNo.Trim()))
                    && BasePage.GVar.OperId != "1001")
                {
                    // Locked without a notice when the login branch is not 0000 or
                    // ExistBranchArear fails for the login area, unless the operator is 1001; this
                    // rule is checked before the open-business rule.
                    ucOther1.ctlEnabled = false;
                }
                else if (exitBuss > 0 && BasePage.GVar.LoginBranchNo.Equals("0000"))
                {
                    ucOther1.ctlEnabled = false;
                    lblBranchNo.Text = "此客户已在所属机构下发生业务且未结算完，不能更改所属机构！";
                    trBranchNo.Visible = true;
                }
            }
            else
            {
                // Suppliers always get a read-only branch picker on load. The sale way is also
                // locked when the supplier belongs to a branch other than the login branch.
                ddlAccLevelS.SelectedValue = dt.Rows[0]["acc_level"].ToString().Trim();

                string branchNo = dt.Rows[0]["branch_no"].ToString().Trim();
                if (branchNo == "")
                {
                    ucOther1.objNo.Text = "0000";
                }
                else
                {
                    ucOther1.objNo.Text = dt.Rows[0]["branch_no"].ToString().Trim();
                }
                ucOther1.ctlEnabled = false;
                if (ucOther1.objNo.Text != BasePage.GVar.LoginBranchNo)
                {
                    ddlSaleWay.Enabled = false;
                }
            }
            // Fields shared by both kinds. Several come from columns with their own names
            // (check_out_flag1, sale_way1, sup_man_hidden, sup_tel_hidden), not from the plain
            // column names that ControlToModel writes.
            txtCreditAmt.Text = PubClass.FormatAmount(dt.Rows[0]["credit_amt"].ToString().Trim());
            txtCheckOutDate.Text = dt.Rows[0]["check_out_date"].ToString().Trim();
            txtCheckOutDay.Text = dt.Rows[0]["check_out_day"].ToString().Trim();
            txtOperID.objNo.Text = dt.Rows[0]["oper_id"].ToString().Trim();
            txtOperID.objName.Text = dt.Rows[0]["oper_name"].ToString().Trim();
            txtOther1.Text = dt.Rows[0]["mobile"].ToString().Trim();
            txtOther3.Text = dt.Rows[0]["memo"].ToString().Trim();
            txtpo_cycle.Text = dt.Rows[0]["po_cycle"].ToString().Trim();
            txtRegType.Text = dt.Rows[0]["reg_type"].ToString().Trim();
            txtShopCard.Text = dt.Rows[0]["shopcard"].ToString().Trim();
            txtSubNo.Text = dt.Rows[0]["sub_no"].ToString().Trim();
            txtSupAcctBack.Text = dt.Rows[0]["sup_acct_back"].ToString().Trim();
            txtSupAcctNo.Text = dt.Rows[0]["sup_acct_no"].ToString().Trim();
            txtSupAddr.Text = dt.Rows[0]["sup_addr"].ToString().Trim();
            txtSupcustNo.Text = dt.Rows[0]["supcust_no"].ToString().Trim();
            txtSupEmail.Text = dt.Rows[0]["sup_email"].ToString().Trim();
            txtSupFax.Text = dt.Rows[0]["sup_fax"].ToString().Trim();
            txtSupMan.Text = dt.Rows[0]["sup_man_hidden"].ToString().Trim();
            txtSupName.Text = dt.Rows[0]["sup_name"].ToString().Trim();
            txtSupTaxNo.Text = dt.Rows[0]["sup_tax_no"].ToString().Trim();
            txtSupAcctName.Text = dt.Rows[0]["sup_acct_name"].ToString().Trim();
            txtSupTel.Text = dt.Rows[0]["sup_tel_hidden"].ToString().Trim();
            txtZip.Text = dt.Rows[0]["zip"].ToString().Trim();
            ddlCheckOutFlag.SelectedValue = dt.Rows[0]["check_out_flag1"].ToString().Trim();
            ddlOrderFlag.SelectedValue = dt.Rows[0]["order_flag"].ToString().Trim();
            ddlPayFlag.SelectedValue = dt.Rows[0]["pay_flag"].ToString().Trim();
            ddlSaleWay.SelectedValue = dt.Rows[0]["sale_way1"].ToString().Trim();

            //因为历史非系统数据问题  ddlRegionNo中可能缺少某些区域
            if (dt.Rows[0]["supcust_clsno"].ToString().Trim() != "")
            {
                // The catch handles a stored region that is not in the list: customers fall back
                // to the first entry and suppliers to the QY entry, the same as for an empty
                // stored region.
                try
                {
                    ddlRegionNo.SelectedValue = dt.Rows[0]["supcust_clsno"].ToString().Trim();
                }
                catch (Exception)
                {
                    if (Request.QueryString["supFlag"].ToString() == "C")
                    {
                        ddlRegionNo.SelectedIndex = 0;
                    }
                    else
                    {
                        ddlRegionNo.SelectedValue = "QY";
                    }
                }
            }
            else
            {
                if (Request.QueryString["supFlag"].ToString() == "C")
                {
                    ddlRegionNo.SelectedIndex = 0;
                }
                else
                {
                    ddlRegionNo.SelectedValue = "QY";
                }
            }
            ddlSupType.SelectedValue = dt.Rows[0]["sup_type"].ToString().Trim();

            //超市模式需要判断商品大类
            if (!string.IsNullOrEmpty(dt.Rows[0]["item_cls_no"].ToString().Trim()))
            {
                txtItemClsID.Value = dt.Rows[0]["item_cls_no"].ToString().Trim();
            }
            if (!string.IsNullOrEmpty(dt.Rows[0]["item_cls_name"].ToString().Trim()))
            {
                txtItemClsName.Value = dt.Rows[0]["item_cls_name"].ToString().Trim();
            }

            // For supplier sale ways F and C, the stored discount and backup amount are shown with
            // the rate and amount formats, and the labels switch for F.
            if (SIString.TryStr(Request.QueryString["supFlag"]) == "S")
            {
                if (ddlSaleWay.SelectedValue == "F" || ddlSaleWay.SelectedValue == "C")
                {

                    this.lblBackupAmt.Visible = true;
                    this.txtBackupAmt.Visible = true;
                    this.lblDiscount.Visible = true;
                    this.txtDiscount.Visible = true;
                    this.txtDiscount.Text = PubClass.FormatRate(dt.Rows[0]["discount"].ToString().Trim());
                    this.txtBackupAmt.Text = PubClass.FormatAmount(dt.Rows[0]["backup_amt"].ToString().Trim());

                    if (ddlSaleWay.SelectedValue == "F")
                    {
                        lblBackupAmt.Text = "保底定额：";
                        lblDiscount.Text = "代销扣率：";
                    }
                }
            }
        }
    }
    /// <summary>
    /// 禁用按钮
    /// </summary>
    private void DisableControls(Control control)
    {
        // Walks the control tree depth first and uses reflection to set Enabled to false on every
        // control that has an Enabled property. Containers without that property are still
        // searched. Callers turn back on only the controls they need after it returns.
        foreach (Control ctr in control.Controls)
        {
            Type ctrType = ctr.GetType();
            PropertyInfo prop = ctrType.GetProperty("Enabled");

            if (prop != null)
            {
                prop.SetValue(ctr, false, null);
            }

            if (ctr.Controls.Count > 0)
            {
                DisableControls(ctr);
            }
        }
    }

    /// <summary>
    /// 改变经营方式的下拉框
    /// </summary>
    protected void ddlSaleWay_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Only suppliers react. Choosing F or C shows the guaranteed amount and rate inputs with
        // labels for that way and resets both to zero; any other way hides them, and
        // ControlToModel then leaves them out.
        if (SIString.TryStr(Request.QueryString["supFlag"]) == "S")
        {
            if (ddlSaleWay.SelectedValue == "F" || ddlSaleWay.SelectedValue == "C")
            {
                this.lblBackupAmt.Visible = true;
                this.txtBackupAmt.Visible = true;
                this.lblDiscount.Visible = true;
                this.txtDiscount.Visible = true;

                if (ddlSaleWay.SelectedValue == "F")
                {
                    lblBackupAmt.Text = "保底定额：";
                    lblDiscount.Text = "代销扣率：";
                }
                else
                {
                    lblBackupAmt.Text = "保底定额：";
                    lblDiscount.Text = "联营扣率：";
                }

                txtDiscount.Text = PubClass.FormatRate("0.00");
                txtBackupAmt.Text = PubClass.FormatAmount("0.00");
            }
            else
            {
                this.lblBackupAmt.Visible = false;
                this.txtBackupAmt.Visible = false;
                this.lblDiscount.Visible = false;
                this.txtDiscount.Visible = false;
            }
        }
    }

    /// <summary>
    /// 增加
    /// </summary>
    protected void btnInsert_Click(object sender, EventArgs e)
    {
        btnInsert_Click();
        hidItem.Text = "";
        NewToControl();
        hidBtnState.Text = "";
        cbxAdd.Checked = true;
        cbxAdd.Enabled = true;
    }
    /// <summary>
    /// 增加
    /// </summary>
    protected void btnInsert_Click()
    {
        // Builds an add-mode URL (type=1, empty item_no) that carries the current sale way as
        // saleWay and the current region as supperNo, so NewToControl preselects them for the next
        // record.
        string url = "SupplierInput.aspx?menuId=" + Request.QueryString["menuId"].ToString() + "&item_no=&saleWay="
                   + ddlSaleWay.SelectedValue + "&supperNo=" + ddlRegionNo.SelectedValue + "&supFlag=" + HttpUtility.UrlEncode(Request.QueryString["supFlag"]) +
                   "&type=1&Refreshid=" + Refreshid + "&filter='+Math.random()";

        // Passing true ends the current response after the redirect is set.
        Response.Redirect(url, true);
    }
    /// <summary>
    /// 复制新增
    /// </summary>
    protected void btnCopy_Click(object sender, EventArgs e)
    {
        // Clears the identity fields of the record on screen so the next save inserts a copy;
        // hidBtnState is reset so that save takes the default path.
        CopyAdd();
        hidBtnState.Text = "";
        txtSupcustNo.Focus();
    }
    /// <summary>
    /// 保存
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e) 
    {
        // A non-empty hidItem means the record exists and is updated; an empty one means insert.
        // Each failed check shows an alert, focuses the field and returns without saving. Any
        // exception shows a failure alert and is thrown again, and the finally block always
        // returns the view to the first tab.
        try
        {
            // For sale way F the rate must lie from 0 to 1 inclusive; 0.85 passes and 1.2 is
            // rejected. A non-numeric rate makes Convert.ToDecimal throw, which ends in the catch
            // below.
            if (ddlSaleWay.SelectedValue == "F")
            {
                if (Convert.ToDecimal(txtDiscount.Text) > 1 || Convert.ToDecimal(txtDiscount.Text) < 0)
                {
                    BasePage.Alert("联营扣率必须大于0且小于1", Page);
                    return;
                }
            }
            if (hidItem.Text.Trim() != "")
            {
                //如果流水号不为空则修改,否则保存
                if (txtSupName.Text.Trim() == "")
                {
                    BasePage.Alert("名称不能为空，请输入！", Page);
                    txtSupName.Focus();
                    return;
                }
                if (txtCheckOutDay.Text.Trim() == "")
                {
                    BasePage.Alert("结账周期不能为空，请输入！", Page);
                    txtCheckOutDay.Focus();
                    return;
                }
                // A salesman code is optional, but when one is entered it must pass
                // SYSOperatorBll.Exists.
                if (txtOperID.objNo.Text.Trim() != "")
                {
                    EVMETOR.ISHOP4.BLL.SYSOperatorBll objOper = new EVMETOR.ISHOP4.BLL.SYSOperatorBll();
                    if (!objOper.Exists(txtOperID.objNo.Text.Trim()))
                    {
                        BasePage.Alert("业务员不存在或停用，请重新输入！", Page);
                        txtOperID.objNo.Focus();
                        return;
                    }
                }

                // Mobile and phone are checked only when filled in; IsTelephone1 and IsTelephone
                // define the accepted forms.
                if (txtOther1.Text.Trim() != "" && !IsTelephone1(txtOther1.Text.Trim()))
                {
                    BasePage.Alert("手机号码不正确，请重新输入！", Page);
                    txtOther1.Focus();
                    return;
                }
                if (txtSupTel.Text.Trim() != "" && !IsTelephone(txtSupTel.Text.Trim()))
                {
                    BasePage.Alert("电话号码不正确，请重新输入！", Page);
                    txtSupTel.Focus();
                    return;
                }
                // A branch code, if entered, must exist; the member card is checked only when
                // wmusevip is 1.
                if (ucOther1.objNo.Text.Trim() != "" && !_objSupcustBll.ExistBranch(ucOther1.objNo.Text.Trim()))
                {
                    BasePage.Alert("机构不存在，请重新输入！", Page);
                    ucOther1.objNo.Focus();
                    return;
                }

                if (PubClass.GetSystemValue("wmusevip").Equals("1") && ucvip.objNo.Text.Trim() != "" && !_objSupcustBll.ExistVip(ucvip.objNo.Text.Trim()))
                {
                    BasePage.Alert("会员不存在，请重新输入！", Page);
                    ucvip.objNo.Focus();
                    return;
                }
                // The model is filled before the duplicate checks because they read sup_name and
                // supcust_no from it.
                ControlToModel();//转换

                // With wm_shop_card at 0 the license number must be unique. GetExistShopCard
                // returns the codes already using it, and an edit passes when that list is empty
                // or holds only this record's code. For example [S01] while editing S01 passes,
                // while [S02] or [S01, S02] is rejected.
                if (txtShopCard.Text.Trim() != "" && PubClass.GetSystemValue("wm_shop_card").Equals("0"))
                {
                    //营业执照是否已经存在
                    List<string> existSupNos = _objSupcustBll.GetExistShopCard(txtShopCard.Text.Trim(), "C");
                    if (existSupNos.Count > 0)
                    {
                        bool inRange = existSupNos.Exists(x => x == txtSupcustNo.Text.Trim());
                        if (!inRange || existSupNos.Count >= 2)
                        {
                            BasePage.Alert("营业执号已经存在，请重新输入！", Page);
                            txtShopCard.Focus();
                            return;
                        }
                    }
                }
                // Name uniqueness is enforced per kind only when bi_sup_repeat_set or
                // bi_cust_repeat_set is 1; the current code is passed along with the name.
                if (Request.QueryString["supFlag"].ToString() == "S")
                {
                    if (PubClass.GetSystemValue("bi_sup_repeat_set").Equals("1"))
                    {
                        if (_objSupcustBll.SelectSupName(model.sup_name, model.supcust_no, "S"))
                        {
                            BasePage.Alert("编码名称[" + model.sup_name + "]已经存在,请重新输入！", Page);
                            txtSupName.Focus();
                            return;
                        }
                    }
                }
                else
                {
                    if (PubClass.GetSystemValue("bi_cust_repeat_set").Equals("1"))
                    {
                        if (_objSupcustBll.SelectSupName(model.sup_name, model.supcust_no, "C"))
                        {
                            BasePage.Alert("编码名称[" + model.sup_name + "]已经存在,请重新输入！", Page);
                            txtSupName.Focus();
                            return;
                        }
                    }
                }
                #region 业务单位商品维护保存之前先过滤出非空的
                // Rows whose item_no is missing or blank are dropped, walking backwards so each
                // removal does not shift the rows still to check; Update receives only the
                // remaining rows.
                DataTable dt = gvItemList.DtSource;
                if (dt!=null&&dt.Rows!=null&&dt.Rows.Count>0)
                {
                    for (int i = dt.Rows.Count-1; i >=0; i--)
                    {
                        if (dt.Rows[i]==null||dt.Rows[i]["item_no"]==null||string.IsNullOrWhiteSpace(dt.Rows[i]["item_no"].ToString()))
                        {
                            dt.Rows.RemoveAt(i);
                        }
                    }
                }
                #endregion
                _objSupcustBll.Update(model, dt);

                //当业务单位信息变更经营方式时，修改其所供商品的经营方式
                if (hidChange.Text.Trim() == "1")
                {
                    string saleWay = ddlSaleWay.SelectedValue;
                    string supcustNo = txtSupcustNo.Text;
                    // hidChange is 1 when the sale way was changed. UpdateSaleWay returns an
                    // affected count, and only a positive count writes an operation log; for C or
                    // D the log text says stock records were removed and names t_bd_item_info,
                    // other ways name t_im_branch_stock.
                    int i = _objSupcustBll.UpdateSaleWay(supcustNo, saleWay);
                    if (i > 0)
                    {
                        string info = "供应商[" + supcustNo.Trim() + "]变更经营方式，修改为[" + ddlSaleWay.SelectedItem.Text + "]";
                        string opTable = "t_bd_item_info";
                        if (saleWay == "C" || saleWay == "D")
                        {
                            info += "且所供商品的经营方式同步变更及库存记录被删除!";
                        }
                        else
                        {
                            info += "且所供商品的经营方式同步变更!";
                            opTable = "t_im_branch_stock";
                        }
                        PubClass.GetOperLog("供应商变更经营方式", info, "U", supcustNo.Trim(), opTable);
                    }
                    // Cleared so a later save does not repeat the sale way update.
                    hidChange.Text = "";
                }
            }
            else
            {
                //如果流水号为空则保存
                if (txtSupcustNo.Text.Trim() == "")
                {
                    // With an empty code, the automatic code setting for the kind decides: empty
                    // or 0 means the user must type a code; otherwise AutoSupNo builds one from
                    // that setting and the selected region, so the region is checked first.
                    string autoSup_Set = PubClass.GetSystemValue("bi_auto_sup_set").Trim();
                    if (Request.QueryString["supFlag"].ToString() == "C")
                    {
                        autoSup_Set = PubClass.GetSystemValue("bi_auto_cust_set").Trim();
                    }
                    if (autoSup_Set == "" || autoSup_Set == "0")
                    {
                        BasePage.Alert("编码不能为空，请输入！", Page);
                        txtSupcustNo.Focus();
                        return;
                    }
                    //区域判空，因为自动生成需要区域
                    if (ddlRegionNo.SelectedValue.Trim() == "")
                    {
                        BasePage.Alert("请选择区域！", Page);
                        return;
                    }
                    // The generated code is written back into the text box, where ControlToModel
                    // reads it.
                    txtSupcustNo.Text = _objSupcustBll.AutoSupNo(autoSup_Set, ddlRegionNo.SelectedValue.Trim(), Request.QueryString["supFlag"].ToString());
                }
                if (txtOther1.Text.Trim() != "" && !IsTelephone1(txtOther1.Text.Trim()))
                {
                    BasePage.Alert("手机号码不正确，请重新输入！", Page);
                    txtOther1.Focus();
                    return;
                }
                if (txtSupTel.Text.Trim() != "" && !IsTelephone(txtSupTel.Text.Trim()))
                {
                    BasePage.Alert("电话号码不正确，请重新输入！", Page);
                    txtSupTel.Focus();
                    return;
                }
                if (ddlRegionNo.SelectedValue.Trim() == "")
                {
                    BasePage.Alert("请选择区域！", Page);
                    return;
                }
                if (txtSupName.Text.Trim() == "")
                {
                    BasePage.Alert("名称不能为空，请输入！", Page);
                    txtSupName.Focus();
                    return;
                }
                if (txtCheckOutDay.Text.Trim() == "")
                {
                    BasePage.Alert("结账周期不能为空，请输入！", Page);
                    txtCheckOutDay.Focus();
                    return;
                }
                if (txtOperID.objNo.Text.Trim() != "")
                {
                    EVMETOR.ISHOP4.BLL.SYSOperatorBll objOper = new EVMETOR.ISHOP4.BLL.SYSOperatorBll();
                    if (!objOper.Exists(txtOperID.objNo.Text.Trim()))
                    {
                        BasePage.Alert("业务员不存在或停用，请重新输入！", Page);
                        txtOperID.objNo.Focus();
                        return;
                    }
                }
                if (ucOther1.objNo.Text.Trim() != "" && !_objSupcustBll.ExistBranch(ucOther1.objNo.Text.Trim()))
                {
                    BasePage.Alert("机构不存在，请重新输入！", Page);
                    ucOther1.objNo.Focus();
                    return;
                }
                if (PubClass.GetSystemValue("wmusevip").Equals("1") && ucvip.objNo.Text.Trim()!= "" && !_objSupcustBll.ExistVip(ucvip.objNo.Text.Trim()))
                {
                    BasePage.Alert("会员不存在，请重新输入！", Page);
                    ucvip.objNo.Focus();
                    return;
                }
                ControlToModel();//转换
                //供应商和客户不能重复
                if (_objSupcustBll.Exists(model.supcust_no, "C"))
                {
                    BasePage.Alert("编码[" + model.supcust_no + "]客户档案中已存在,请重新输入！", Page);
                    txtSupcustNo.Focus();
                    return;
                }
                if (_objSupcustBll.Exists(model.supcust_no, "S"))
                {
                    BasePage.Alert("编码[" + model.supcust_no + "]供应商档案中已存在,请重新输入！", Page);
                    txtSupcustNo.Focus();
                    return;
                }
                // For a new record any existing use of the license number is rejected, since there
                // is no own code to exclude.
                if (txtShopCard.Text.Trim() != "" && PubClass.GetSystemValue("wm_shop_card").Equals("0") && _objSupcustBll.GetExistShopCard(txtShopCard.Text.Trim(), "C").Count > 0)
                {
                    BasePage.Alert("营业执号已经存在，请重新输入！", Page);
                    txtShopCard.Focus();
                    return;
                }
                if (Request.QueryString["supFlag"].ToString() == "S")
                {
                    if (PubClass.GetSystemValue("bi_sup_repeat_set").Equals("1"))
                    {
                        if (_objSupcustBll.SelectSupName(model.sup_name, model.supcust_no, "S"))
                        {
                            BasePage.Alert("编码名称[" + model.sup_name + "]已经存在,请重新输入！", Page);
                            txtSupName.Focus();
                            return;
                        }
                    }
                }
                else
                {
                    if (PubClass.GetSystemValue("bi_cust_repeat_set").Equals("1"))
                    {
                        if (_objSupcustBll.SelectSupName(model.sup_name, model.supcust_no, "C"))
                        {
                            BasePage.Alert("编码名称[" + model.sup_name + "]已经存在,请重新输入！", Page);
                            txtSupName.Focus();
                            return;
                        }
                    }
                }
                // Insert receives only the model; the item grid is saved through Update.
                _objSupcustBll.Insert(model);
            }

            //关闭时调用父页面的查询按钮
            if (SIString.TryStr(Request.QueryString["ComPage"]).Trim() == "1")
            {
                // Clicks the element whose id is the Refreshid query value in the parent dialog's
                // document. The id is JavaScript-string-encoded, and any client error is swallowed
                // by the try/catch.
                BasePage.RegisterJs("try{Doc.parentModalDialog().document.getElementById('"
                + HttpUtility.JavaScriptStringEncode(Request.QueryString["Refreshid"].ToString()) + "').click();}catch(e){}", this.Page); 
            }

            // The code stays locked after saving, and reloading from the store shows the values as
            // saved, including any generated code.
            txtSupcustNo.Enabled = false;
            setOrderMessage(txtSupcustNo.Text.Trim());
            // After a new record with keep-adding checked and no pending button action, the client
            // shows the success alert and goes to a fresh add URL that carries the current sale
            // way and region.
            if (hidBtnState.Text == "" && lblTitle.Text == "新增" && cbxAdd.Checked)
            {
                string url = "'SupplierInput.aspx?menuId=" + ScriptUrlParam(Request.QueryString["menuId"].ToString()) + "&item_no=&saleWay="
                                + ScriptUrlParam(ddlSaleWay.SelectedValue) + "&supperNo=" + ScriptUrlParam(ddlRegionNo.SelectedValue) + "&supFlag=" + ScriptUrlParam(Request.QueryString["supFlag"])
                                + "&type=1&Refreshid=" + ScriptUrlParam(Refreshid) + "&filter='+Math.random()";
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", String.Format("<script type='text/javascript'>alert('保存成功!');window.location.href={0};</script>", url), false);
                return;
            }
            // hidBtnState holds a follow-up action set on the client: add opens a new form, copy
            // starts a copy of the saved record, close closes the dialog. With no action, hidItem
            // takes the saved code so the next save updates this record instead of inserting
            // again.
            switch (hidBtnState.Text)
            {
                case "add":
                    btnInsert_Click(sender, e);
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('保存成功!');</script>", false);
                    txtSupcustNo.Focus();
                    ScriptManager.RegisterStartupScript(Page, GetType(), "clientScript", "<script>javascript:setDialogTitle(true);</script>", false);
                    break;
                case "copy":
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('保存成功!');</script>", false);
                    btnCopy_Click(sender, e);
                    txtSupcustNo.Focus();
                    ScriptManager.RegisterStartupScript(Page, GetType(), "clientScript", "<script>javascript:setDialogTitle(true);</script>", false);
                    break;
                case "close":
                    btnClose_Click(sender, e);
                    break;
                default:
                    //当保存完成后不切换页面
                    hidItem.Text = txtSupcustNo.Text.Trim();
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('保存成功!');</script>", false);
                    break;
            }
        }
        catch (Exception ex)
        {
            // The alert is registered before the exception is thrown again.
            BasePage.Alert("保存失败!", Page);
            throw ex;
        }
        finally
        {
            BasePage.RegisterJs("TabShowDiv('divBlock1','btnCustomerInfo');", Page);
        }
    }
    /// <summary>
    /// 关闭
    /// </summary>
    protected void btnClose_Click(object sender, EventArgs e)
    {
        // Registers a client script that calls close on the parent window.
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script> parent.close();</script>", false);
    }

    /// <summary>
    /// 汉字转为拼音码
    /// </summary>
    /// <param name="chrstr"></param>
    [AjaxMethod]
    public string ChineseCap(string chrstr)
    {
        // Called from the browser through AjaxPro; returns PubClass.getZJMCode for the given text.
        return PubClass.getZJMCode(chrstr);
    }

    /// <summary>
    /// 销售业务支付方式的下拉框改变后触发的事件
    /// </summary>
    protected void CheckOutFlag_Changed(object sender, EventArgs e)
    {
        // Applies the enabled state of the settlement day and date again whenever the settlement
        // flag changes.
        setPayFlagOjbEnabled();
    }

    /// <summary>
    /// Handles price level changes; only level 5 has an effect, resetting the combination rate.
    /// </summary>
    protected void ddlAccLevel_Changed(object sender, EventArgs e)
    {
        //当选择到最近售价就设置合并率为1
        if (ddlAccLevel.SelectedValue == "5")
        {
            txtCombRate.Text = "1.00";
        }
        
    }

    /// <summary>
    /// 根据销售业务支付方式设置相关的描述是否可编辑
    /// </summary>
    protected void setPayFlagOjbEnabled()
    {
        // Flags 0 and 1 lock both settlement inputs, 2 unlocks only the day count, 3 only the
        // date, and any other value unlocks both.
        switch (this.ddlCheckOutFlag.SelectedValue)
        {
            case "0":
                this.txtCheckOutDay.Enabled = false;
                this.txtCheckOutDate.Enabled = false;
                break;
            case "1":               //每月
                this.txtCheckOutDay.Enabled = false;
                this.txtCheckOutDate.Enabled = false;
                break;
            case "2":               //指定天数
                this.txtCheckOutDay.Enabled = true;
                this.txtCheckOutDate.Enabled = false;
                break;
            case "3":               //指定日期 
                this.txtCheckOutDay.Enabled = false;
                this.txtCheckOutDate.Enabled = true;
                break;
            default:
                this.txtCheckOutDay.Enabled = true;
                this.txtCheckOutDate.Enabled = true;
                break;
        }
    }

    #region 验证电话
    public bool IsTelephone(string str_telephone)
    {
        // Matches when the text contains eleven digits in a row anywhere, since that first
        // alternative has no anchors. Otherwise the whole text must be 7 or 8 digits; a 3 or 4
        // digit area code, a dash and 7 or 8 digits with an optional dash and a 1 to 4 digit
        // extension; or 7 or 8 digits with such an extension. For example 010-12345678 and
        // 12345678-12 match, 12-3456 does not.
        return Regex.IsMatch(str_telephone, @"((\d{11})|^((\d{7,8})|(\d{4}|\d{3})-(\d{7,8})|(\d{4}|\d{3})-(\d{7,8})-(\d{4}|\d{3}|\d{2}|\d{1})|(\d{7,8})-(\d{4}|\d{3}|\d{2}|\d{1}))$)");
    }
    /// <summary>
    /// 手机号码验证
    /// </summary>
    /// <param name="str_telephone"></param>
    /// <returns></returns>
    public bool IsTelephone1(string str_telephone)
    {
        // Matches from the start: one or more 1, then one or more characters from the listed
        // class, then nine digits, with nothing required after them. For example 13812345678
        // matches as 1, 3 and then 812345678.
        return Regex.IsMatch(str_telephone, @"^[1]+[3,4,5,6,7,8]+\d{9}");
    }
    #endregion

    #region 销售价页面


    /// <summary>
    /// 查询供应商是否存在明细
    /// </summary>
    /// <param name="supNo">厂商代码</param>
    /// <returns></returns>
    [AjaxMethod]
    public string IsExsitItem(string supNo)
    {
        // AjaxPro method that returns IsExsitItem's answer for the code as a string.
        return _objSupcustBll.IsExsitItem(supNo);
    }


    /// <summary>
    /// 批量选择商品按钮事件
    /// </summary>
    protected void btnBatchSelectGoods_Click(object sender, EventArgs e)
    {
        try
        {
            // batchSelectGoods holds a comma list of item codes chosen on the client.
            string temp = batchSelectGoods.Value;
            //当没有选择商品直接返回
            if (string.IsNullOrWhiteSpace(temp))
            {
                BasePage.Alert("请选择商品", Page);
                return;
            }
            //将字符剪切拆分
            string[] validNums = temp.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (validNums==null||validNums.Count()<=0)
            {
                BasePage.Alert("请选择商品", Page);
                return;
            }
            List<string> listItemNo = validNums.ToList();


            DataTable dataSource = gvItemList.DtSource;

            // Blank grid rows are removed before any new rows are appended.
            FilterNullOrEmptygvItemList(dataSource);

            //过滤已经添加过的
            if (dataSource!=null&&dataSource.Rows!=null&&dataSource.Rows.Count>0)
            {
                // Each code already in the grid is removed from the request; with A1 in the grid,
                // A1,A2 leaves only A2 to look up.
                for (int i = 0; i < dataSource.Rows.Count; i++)
                {
                    if (dataSource.Rows[i]!=null&&dataSource.Rows[i]["item_no"]!=null&&!string.IsNullOrWhiteSpace(dataSource.Rows[i]["item_no"].ToString()))
                    {
                        listItemNo = listItemNo.Where(p => p != dataSource.Rows[i]["item_no"].ToString()).ToList();
                    }
                }
            }
            //没有符合条件的商品直接退出
            if (listItemNo==null||listItemNo.Count<=0)
            {
                // With nothing new to add, returns without an alert and leaves the grid as it is.
                return;
            }
            //根据编码查询
            EVMETOR.ISHOP4.BLL.BDItemInfoBll item = new EVMETOR.ISHOP4.BLL.BDItemInfoBll();
            // Codes that GetItemListByNos does not return are skipped silently. Each added row
            // starts with appointed price 0 and profit share 0 and keeps the item's price and
            // class number; btnRefreshItem filters on that class number.
            DataTable dt = item.GetItemListByNos(listItemNo.ToArray());
            if (dt!=null&&dt.Rows!=null&&dt.Rows.Count>0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow workRow = dataSource.NewRow();
                    workRow["item_no"]=dt.Rows[i]["item_no"].ToString();
                    workRow["item_name"]=dt.Rows[i]["item_name"].ToString();
                    workRow["appointed_price"]="0";
                    workRow["price"] = dt.Rows[i]["price"].ToString();
                    workRow["profit_per"] = "0";
                    workRow["item_clsno"] = dt.Rows[i]["item_clsno"].ToString();
                    dataSource.Rows.Add(workRow);
                }
            }
            // Assigning DtSource and calling DataTableBing redraws the grid with the new rows.
            gvItemList.DtSource = dataSource;
            gvItemList.DataTableBing();
        }
        catch (Exception)
        {
            // Any failure ends in a generic alert; the finally block reopens the item price tab.
            BasePage.Alert("操作失败!", Page);
        }
        finally
        {
            fileUploadItemNo = null;
            BasePage.RegisterJs("TabShowDiv('divBlock2','btnItemPrice');", Page);
        }

    }


    /// <summary>
    /// 上传按钮事件
    /// 解析文件
    /// </summary>
    protected void btnUploadItemNo_Click(object sender, EventArgs e)
    {
        try
        {
            // hideFileName carries the chosen file's name from the client; without it nothing is
            // uploaded.
            string fileName = hideFileName.Value.Trim();
            if (string.IsNullOrEmpty(fileName))
            {
                BasePage.Alert("请先选择要导入的文件，然后再导入!", Page);
                return;
            }
            UploadAndImportFile(fileName, "fileUploadItemNo");
        }
        catch (Exception)
        {
            BasePage.Alert("操作失败!", this.Page);
        }
        finally
        {
            fileUploadItemNo = null;
            BasePage.RegisterJs("TabShowDiv('divBlock2','btnItemPrice');", Page);
        }
    }


    /// <summary>
    /// 删除按钮事件
    /// </summary>
    protected void btDelCustomerPrice_Click(object sender, EventArgs e)
    {
        BasePage.RegisterJs("TabShowDiv('divBlock2','btnItemPrice');", Page);
        // hidCustomerCode holds a 1-based row number, so 3 removes the row at index 2. The removal
        // happens only when the index is below the row count, and the two hidden fields are
        // cleared afterwards.
        int i = SIString.TryInt(hidCustomerCode.Text) - 1;
        if (gvItemList.DtSource.Rows.Count > i)
        {
            gvItemList.DtSource.Rows.RemoveAt(i);
            gvItemList.DataTableBing();
            hidCustomerIsDeleteRow.Text = string.Empty;
            hidCustomerCode.Text = string.Empty;
        }
    }


    /// <summary>
    /// 调价事件，统一明细计算与原始单价有关系
    /// </summary>
    protected void btnAdjust_Click(object sender, EventArgs e)
    {
        // The grid counts as empty when it has no rows or its first row's second column is blank;
        // otherwise the client SelectAdjust function is started.
        if (this.gvItemList.DtSource.Rows.Count == 0 || (this.gvItemList.DtSource.Rows[0][1] ?? "").ToString() == "")
        {
            BasePage.Alert("明细为空,无法调价", Page);
            BasePage.RegisterJs("TabShowDiv('divBlock2','btnItemPrice');", Page);
            return;
        }
        BasePage.RegisterJs("SelectAdjust();TabShowDiv('divBlock2','btnItemPrice');", Page);
    }


    /// <summary>
    /// 调价查询，调价按钮触发的事件
    /// </summary>
    protected void btnRefreshItem_Click(object sender, EventArgs e)
    {
        // Applies a price formula to every grid row whose item_clsno starts with classNo; an empty
        // class number matches every row with a class. appointed_price becomes price times ratio
        // plus the price offset, and profit_per becomes (appointed minus price) divided by
        // appointed, or 0 when appointed is 0. Example: price 8, ratio 1.2, offset 0.5 gives 10.1
        // and about 0.208.
        DataTable dt = this.gvItemList.DtSource;
        string strClassNo = classNo.Value;
        // Empty or non-numeric ratio or price values make Convert.ToDecimal throw.
        decimal ratioVal = Convert.ToDecimal(ratio.Value);
        decimal priceVal = Convert.ToDecimal(price.Value.ToString());
        DataRow[] dr = dt.Select(" item_clsno like '" + strClassNo + "%'");
        foreach (DataRow r in dr)
        {
            r["appointed_price"] = (Convert.ToDecimal(r["price"]) * ratioVal + priceVal).ToString();
            r["profit_per"] = Convert.ToDecimal(r["appointed_price"]) == 0 ? 0 : (Convert.ToDecimal(r["appointed_price"]) - Convert.ToDecimal(r["price"])) / Convert.ToDecimal(r["appointed_price"]);
        }
        gvItemList.DtSource = dt;
        gvItemList.DataTableBing();
        BasePage.RegisterJs("TabShowDiv('divBlock2','btnItemPrice');", Page);
    }
    /// <summary>
    /// 业务单位商品编辑事件
    /// </summary>
    protected void gvItemList_CellEdit(object sender, GridViewCellEventArgs e)
    {
        // scrollVal stores an offset of 22 per row for the client; editing row index 4 gives 110.
        scrollVal.Text = ((e.RowIndex + 1) * 22).ToString();
        DataRow r = e.CurrentRow;
        object oldVal = r[e.ColumnName];
        string theCol = e.ColumnName.ToLower();
        switch (theCol)
        {
            // Editing the appointed price recomputes profit_per against the row's price: price 8
            // and appointed price 10 give 0.2, and an appointed price of 0 gives 0 instead of
            // dividing by zero.
            case "appointed_price":
                r["profit_per"] = Convert.ToDecimal(r["appointed_price"]) == 0 ? 0 : (Convert.ToDecimal(r["appointed_price"]) - Convert.ToDecimal(r["price"])) / Convert.ToDecimal(r["appointed_price"]);
                break;
            // Other columns register a script for the first tab, but the script registered after
            // the switch returns the view to the item price tab.
            default:
                BasePage.RegisterJs("TabShowDiv('divBlock1','hidCustomerCode');", Page);
                break;
        }
        BasePage.RegisterJs("TabShowDiv('divBlock2','btnItemPrice');", Page);
    }
    protected void gvItemList_Bind()
    {
        // Applies the general column settings of ColumnsSetting to the item grid.
        ColumnsSetting.SetGeneralColunms(gvItemList);
    }
    /// <summary>
    /// 过滤列表中为空的记录
    /// </summary>
    /// <param name="dt">被过滤的数据</param>
    private void FilterNullOrEmptygvItemList(DataTable dt)
    {
        // Removes blank rows walking backwards, so each removal leaves the indexes still to visit
        // unchanged; a null or empty table is left alone.
        if (dt!=null&&dt.Rows!=null&&dt.Rows.Count>0)
        {
            for (int i =dt.Rows.Count-1; i >=0; i--)
            {
                if (dt.Rows[i]==null||dt.Rows[i]["item_no"]==null||string.IsNullOrWhiteSpace(dt.Rows[i]["item_no"].ToString()))
                {
                    dt.Rows.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// 上传文件
    /// </summary>
    private void UploadAndImportFile(string fileName, string strUploadType)
    {
        // Saves the uploaded Excel file under a time-stamped name, reads item codes from column A
        // of the first sheet, drops codes already in the grid, looks the rest up and appends them
        // the same way as the batch selection.
        DataTable dataSource =gvItemList.DtSource;

        FilterNullOrEmptygvItemList(dataSource);

        List<string> itemNos = new List<string>();
        //保存路径
        string path = string.Empty;
        try
        {
            // The upload folder comes from the ChartImageHandler app setting: its third
            // semicolon-separated part with the first four characters removed, mapped to a server
            // path. For example a part dir=~/up/ gives ~/up/. A missing setting or a part that is
            // too short throws and is reported as a configuration alert.
            path = Server.MapPath(ConfigurationManager.AppSettings["ChartImageHandler"].Split(';')[2].Substring(4));
        }
        catch
        {
            BasePage.Alert("Web.config配置文件中上传路径ChartImageHandler未配置正确!", Page);
            return;
        }
        //路径不存在创建
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        //旧文件名 
        string oldName = Path.GetFileNameWithoutExtension(fileName);//例如：“示例”
        //文件后缀名 
        string ext = Path.GetExtension(fileName);//例如：“.xls”
        //用时间保留文件
        string newName = string.Format("{0}{1}{2}", oldName, DateTime.Now.ToString("yyyyMMddhhmmss"), ext);//例如：“示例2014120907444232.xls”
        //解析出完整文件名 
        string fileNameFull = Path.Combine(path, newName);
        //判断文件是否已经存在
        if (File.Exists(fileNameFull))
        {
            File.Delete(fileNameFull);
        }
        //判断导入文件是否为excel 
        if (!(ext.ToUpper().Equals(".XLS") || ext.ToUpper().Equals(".XLSX")))
        {
            BasePage.Alert("导入的格式不正确，只能导入Excel文件!", Page);
            return;
        }
        //保存文件
        fileUploadItemNo.PostedFile.SaveAs(fileNameFull);
        //修改选择商品模块
        if (ext.ToUpper().Equals(".XLS"))
        {
            // .xls is read with HSSFWorkbook and .xlsx with XSSFWorkbook. Both read column A of
            // the first sheet from FirstRowNum to LastRowNum and skip missing rows and cells, so a
            // header row is read as a code like any other row.
            using (FileStream fileStream = new FileStream(fileNameFull, FileMode.Open, FileAccess.Read))
            {
                HSSFWorkbook workbook = new HSSFWorkbook(fileStream);
                ISheet sheet = workbook.GetSheetAt(0);
                for (int i = sheet.FirstRowNum; i <= sheet.LastRowNum; i++)
                {
                    if (sheet.GetRow(i) != null && sheet.GetRow(i).GetCell(0)!=null)
                    {
                        itemNos.Add(sheet.GetRow(i).GetCell(0).ToString());
                    }
                    
                }
            }
        }
        //新修改选择商品模块
        if (ext.ToUpper().Equals(".XLSX"))
        {
            using (FileStream fileStream = new FileStream(fileNameFull, FileMode.Open, FileAccess.Read))
            {
                XSSFWorkbook workbook = new XSSFWorkbook(fileStream);
                ISheet sheet = workbook.GetSheetAt(0);
                for (int i = sheet.FirstRowNum; i <= sheet.LastRowNum; i++)
                {
                    if (sheet.GetRow(i) != null && sheet.GetRow(i).GetCell(0) != null)
                    {
                        itemNos.Add(sheet.GetRow(i).GetCell(0).ToString());
                    }

                }
            }
        }
        //没有有效的商品编码
        if (itemNos == null || itemNos.Count <= 0)
        {
            // Without any code, the method returns with an alert.
            BasePage.Alert("未找到有效的数据", Page);
            return;
        }

        //删除文件
        if (File.Exists(fileNameFull))
        {
            // The saved file is deleted once the codes have been read.
            File.Delete(fileNameFull);
        }

        //过滤明细表中已经存在商品编码
        if (dataSource != null && dataSource.Rows != null && dataSource.Rows.Count > 0)
        {
            for (int i = 0; i < dataSource.Rows.Count; i++)
            {
                if (dataSource.Rows[i] != null && dataSource.Rows[i]["item_no"] != null && !string.IsNullOrWhiteSpace(dataSource.Rows[i]["item_no"].ToString()))
                {
                    // Filters out codes already in the grid, one grid row at a time.
                    itemNos = itemNos.Where(p => p != dataSource.Rows[i]["item_no"].ToString()).ToList();
                }
            }
        }
        //过滤之后没有有效的商品编码
        if (itemNos == null || itemNos.Count <= 0)
        {
            BasePage.Alert("过滤结束,未找到任何有效的数据", Page);
            return;

        }
        //根据编码查询
        EVMETOR.ISHOP4.BLL.BDItemInfoBll item = new EVMETOR.ISHOP4.BLL.BDItemInfoBll();
        // Codes not returned by the lookup are skipped; each added row starts with appointed price
        // 0 and profit share 0.
        DataTable dt = item.GetItemListByNos(itemNos.ToArray());
        if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow workRow = dataSource.NewRow();
                workRow["item_no"] = dt.Rows[i]["item_no"].ToString();
                workRow["item_name"] = dt.Rows[i]["item_name"].ToString();
                workRow["appointed_price"] = "0";
                workRow["price"] = dt.Rows[i]["price"].ToString();
                workRow["profit_per"] = "0";
                workRow["item_clsno"] = dt.Rows[i]["item_clsno"].ToString();
                dataSource.Rows.Add(workRow);
            }
        }
        gvItemList.DtSource = dataSource;
        gvItemList.DataTableBing();
    }


    /// <summary>
    /// 根据编码取已存在的定价策略
    /// </summary>
    /// <param name="no">编码</param>
    /// <returns>数据表</returns>
    private void BindItems(string no, string flag)
    {
        //编码为空禁止调用取数据方法
        if (string.IsNullOrEmpty(no))
        {
            // No code means a new record, so there is nothing to load.
            return;
        }
        //禁用供应商明细处理，供应商明细有来更新其他模块批量处理时会有问题(比如商品档案的数据批量处理时会提示没有初始化客户清单)
        if (flag == "S" && PubClass.GetSystemValue("disable_sup_appoint") == "1")
        {
            // Suppliers get no item list when disable_sup_appoint is 1; customers are always
            // loaded.
            return;
        }
        // Loads the partner's item prices by code and kind and binds the grid.
        gvItemList.DtSource = _objSupcustItemBll.GetItemBySupCustNo(no, flag);
        gvItemList.DataTableBing();
    }
    #endregion
}
