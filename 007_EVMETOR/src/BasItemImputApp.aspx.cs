/*
 * Code-behind for a new-item application form: on the first request it loads a stored application
 * (edit), clones one (copy) or prepares a blank one (new), and on save it validates the form,
 * copies it into a t_bd_appitem_info model and writes it through BDAppitemInfoBll. Page_Load reads
 * the mode from the query string "type" and calls setOrderMessage, CopyAdd or NewToControl.
 * btnSave_Click runs a long chain of checks, each of which returns early with a client alert, then
 * calls ControlToModel before UpdateApp or InsertItem. System values read through
 * PubClass.GetSystemValue drive most behaviour, and GVar.PriceRight, a string of per-price flags,
 * decides which price boxes are editable or masked. The hidden fields hidItem and hidBtnState and
 * the ViewState-backed strTitle carry the current item and mode across postbacks, and AjaxPro
 * methods answer lookups from client script.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using EVMETOR.Common;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.MODEL.Common;
using EVMETOR.ISHOP4.DAL;


public partial class ProCode_Bas_BasItemImputApp : BasePage
{
    #region 变量定义
    /// <summary>
    /// Used only for CheckItemNOUique, which looks an item number up in the discarded-items table.
    /// Both the insert path of btnSave_Click and the ExistItemDis Ajax call use it, so a number
    /// found there can never be used for a new application.
    /// </summary>
    private ItemOutDal _iso = new ItemOutDal();
    /// <summary>
    /// Kept in ViewState so it survives postbacks. NewToControl, CopyAdd and Page_Load set it to
    /// the new, copy or edit title, and btnSave_Click compares it with the new-application title to
    /// decide whether the continue-adding checkboxes apply after a save.
    /// </summary>
    private string strTitle { get { return ViewState["strTitle"] as string; } set { ViewState["strTitle"] = value; } }
    private BDItemClsBll _objItemClsBll = new BDItemClsBll();
    private BDItemInfoBll _objItemInfoBll = new BDItemInfoBll();
    private BDSupcustInfoBll _objSupcustBll = new BDSupcustInfoBll();
    private BDBranchInfoBll _branchBll = new BDBranchInfoBll();
    private BDAppitemInfoBll _objAppItemBll = new BDAppitemInfoBll();
    /// <summary>
    /// Filled by ControlToModel and then passed to UpdateApp, InsertItem and BatchApprove in
    /// btnSave_Click. ASP.NET builds a new page instance for each request, so this model and its
    /// subcodes list start empty on every postback.
    /// </summary>
    private t_bd_appitem_info model = new t_bd_appitem_info();
    private BDItemBarcodeBll _objItemBarcodeBll = new BDItemBarcodeBll();
    private BDSupcustItemBll _objSupBll = new BDSupcustItemBll();
    private SIFunctions _comFun = new SIFunctions();
    /// <summary>
    /// Set only on the first request. As an instance field it goes back to false on every postback,
    /// because nothing stores it between requests.
    /// </summary>
    public bool isOpenAutoProcess = false; //是否设置新商品走新品自采审批工作流
    /// <summary>
    /// Copied into the hidden field Hnew_item_app, and btnSave_Click reads that hidden field rather
    /// than this field. This field itself goes back to false with each new page instance.
    /// </summary>
    public bool new_item_app = false; //是否设置新商品走新品自采审批工作流
    private BDItemBrandBll _dbBrand = new BDItemBrandBll();
    private SYSOperatorBll _sysOperatorBll = new SYSOperatorBll();
    private PCPriceFlowMasterBll _objPcPriceFlowMasterBll = new PCPriceFlowMasterBll();
    public bool isAdd = true;//新增判断
    /// <summary>
    /// When true, the supplier name is shown as "****" while the supplier code stays visible.
    /// setOrderMessage and btnHid_Click compute it from CommonDAL.GetIsSupVisible for the login
    /// branch and from the trade type.
    /// </summary>
    public bool _isSupVisible = true;//供应商或结算方式控制
    /// <summary>
    /// Declared static, so a single table instance is shared by every request and page instance in
    /// the application domain.
    /// </summary>
    private static DataTable dtSupStar = new DataTable();
    #endregion
    /// <summary>
    /// btnSave_Click sets this to true when the user typed the item number rather than having it
    /// generated. After a save with continue-adding checked, it adds a script that relabels the
    /// parent dialog title and clears the client subcodes.
    /// </summary>
    private bool isInputItemNo = false;
    /// <summary>
    /// Static, so the value taken from the Refreshid query parameter persists across requests and
    /// page instances. A later first load without the parameter writes the last stored value into
    /// hidRefreshid.
    /// </summary>
    public  static string Refreshid = "noRefreshid";
    #region 初始化
    protected void Page_Load(object sender, EventArgs e)
    {
        // Area operators get a read-only form unless the appr_area_new setting is something other
        // than "0". This block runs on every request, before any event handler, so it applies to
        // postbacks as well as the first load.
        if (GVar.IsAreaOper && PubClass.GetSystemValue("appr_area_new", "0").Trim() == "0")
        {
            btnSave.Enabled = false;
            cbxAdd2.Visible = false;
            pnlData.Enabled = false;
            cbxAdd.Enabled = false;
            btnInsert.Enabled = false;
            btnCopy.Enabled = false;
        }
        // Sets the page name on the upload control so it can tell this form's images apart from
        // other pages.
        upLoadImg.PageName = "AppItem";

        // File inputs are not sent in an UpdatePanel partial postback. The upload control's
        // UniqueID is therefore registered as a PostBackTrigger of UpdatePanel1, which makes the
        // upload use a full postback.
        System.Web.UI.PostBackTrigger tri = new System.Web.UI.PostBackTrigger();

        // Registers this page type with AjaxPro so client script can call the [AjaxMethod] members
        // ChineseCap, ExistItem and ExistItemDis without a postback.
        AjaxPro.Utility.RegisterTypeForAjax(typeof(ProCode_Bas_BasItemImputApp), this.Page);

        tri.ControlID = upLoadImg.UniqueID;

        UpdatePanel1.Triggers.Add(tri);


        // hidSetDefaultSizeAndColor mirrors the set_default_size_and_color setting as "1" or "0"
        // for client script. Any value other than exactly "1", including an empty one, gives "0".
        if (PubClass.GetSystemValue("set_default_size_and_color") != "1")
        {
            this.hidSetDefaultSizeAndColor.Value = "0";
        }
        else
        {
            hidSetDefaultSizeAndColor.Value = "1";
        }


        // hidItemNameValid and hidItemNoValid pass the item_name_valid and item_no_valid settings
        // to client validation. The item-number tooltip changes with item_name_valid so it names
        // the characters that check rejects in each mode.
        hidItemNameValid.Value = "1";
        txtItemNo.ToolTip = "款号不允许有引号";
        if (PubClass.GetSystemValue("item_name_valid", "1") == "0")
        {
            hidItemNameValid.Value = "0";
            txtItemNo.ToolTip = "款号不允许有+,×,%,'+'等特殊的符号";
        }
        hidItemNoValid.Value = "0";
        if (PubClass.GetSystemValue("item_no_valid", "0") == "1")
        {
            hidItemNoValid.Value = "1";
        }

        // First request only: bind the lookup lists, choose edit, copy or new mode from the query
        // string, and apply the demo limits. Later postbacks keep the controls' state from
        // ViewState instead of rebinding them.
        if (!IsPostBack)
        {

            // Open_Auto_Process and new_item_app count as on only when the trimmed value is
            // exactly "1". An empty or missing value uses the default "0" and counts as off.
            isOpenAutoProcess = PubClass.GetSystemValue("Open_Auto_Process", "0").Trim().Equals("1");
            new_item_app = PubClass.GetSystemValue("new_item_app", "0").Trim().Equals("1");
            this.Hnew_item_app.Value = new_item_app ? "1" : "0";

            #region 基本参数设置输入框控制
            // Shows the first tab (basic item information) in the browser on the first load.
            BasePage.RegisterJs("TabShowDiv('divBlock1','btn1ItemInfo');", this.Page);
            #endregion

            #region 初始化页面
            // Starts from the static Refreshid value. The hidden field and the static value are
            // both overwritten when the query string carries Refreshid.
            hidRefreshid.Value = Refreshid;
            if (Request.QueryString["Refreshid"] != null)
            {
                Refreshid = Request.QueryString["Refreshid"].ToString();
                hidRefreshid.Value = Refreshid;
            }

            // Each tab button calls the client ShowIsDiv function and cancels its own postback
            // when that function returns false.
            btn1ItemInfo.Attributes.Add("onclick", "if(!ShowIsDiv(1,'btn1ItemInfo')) return false;");
            btn1Attribute.Attributes.Add("onclick", "if(!ShowIsDiv(2,'btn1Attribute')) return false;");
            btn1PriceAttribute.Attributes.Add("onclick", "if(!ShowIsDiv(3,'btn1PriceAttribute')) return false;");
            btnSave.Attributes.Add("onclick", "ComparisonValue()");

            // Shows or hides the fifteen custom-attribute rows and sets their captions from system
            // values. This happens before any record is loaded into them.
            initUProcodeUI();

            // Disables and zeroes the extra VIP and wholesale price boxes that lie beyond the
            // configured counts or that the user has no right to edit. Edit mode later overwrites
            // their text from the stored record, but they stay disabled.
            InitOtherPrice();
            // The season list is bound before the mode branch so that setOrderMessage and
            // NewToControl can select a stored season value in it.
            ddlSeason.DataSource = _objItemClsBll.GetSeasonData(false, "");
            ddlSeason.DataBind();
         
                BDBaseCodeBll _bll = new BDBaseCodeBll();
                // Units come from base code type "DW"; each list item's text is the unit name and
                // its value is the code id. setOrderMessage and NewToControl select units by text,
                // and ControlToModel saves the selected text as unit_no.
                DataTable dtUnit = _bll.SelectByTypeNoAndCodeId("DW", "");
                if (dtUnit != null && dtUnit.Rows.Count > 0)
                {
                    foreach (DataRow dr in dtUnit.Rows)
                    {
                        this.ddlUnitNo.Items.Add(new ListItem(dr["code_name"].ToString(), dr["code_id"].ToString()));
                    }
                }


            // The price-feature and age-group lists are also bound first. GenItemNo and
            // ValidateInput later read their selected values.
            ddlPriceProperty.DataSource = _objItemClsBll.GetPriceFeatureData();
            ddlPriceProperty.DataBind();
            ddlAgeGroup.DataSource = _objItemClsBll.GetAgeGroup();
            ddlAgeGroup.DataBind();

            // Edit mode is type "3" with an item_no in the query string. It loads the stored
            // application and locks the item number and the subcode rule so neither can change
            // while editing.
            if (Request.QueryString["type"] == "3")//修改
            {
                if (!string.IsNullOrEmpty(Request.QueryString["item_no"]))
                {
                    // hidItem holds the number of the record being edited. btnSave_Click treats a
                    // non-empty hidItem as an update and an empty one as an insert, and the name
                    // and sub-number uniqueness checks exclude this number.
                    hidItem.Value = PubClass.ConvertNumbersToString(Request.QueryString["item_no"]);
                    strTitle = "修改商品";
                    txtItemNo.Enabled = false;
                    this.ddlSubCodeRule.Enabled = false;
                    // This is computed before the record is loaded, so it uses the lists' initial
                    // selections. setOrderMessage recomputes it from the stored rule and item
                    // type.
                    btnColorSize.Enabled = !string.Equals(this.ddlSubCodeRule.SelectedValue, "3") && !string.Equals(this.ddlItemType.SelectedValue, "1");
                    setOrderMessage(hidItem.Value.Trim());
                }
            }
            else if (Request.QueryString["type"] == "2")//复制增加
            {
                // Copy mode loads the source record first. CopyAdd then clears the item number,
                // the sub number and hidItem so that the next save inserts a new application
                // instead of updating the source.
                hidItem.Value = PubClass.ConvertNumbersToString(Request.QueryString["item_no"]);
                setOrderMessage(hidItem.Value.Trim());
                CopyAdd();
            }
            else//新增
            {
                // New mode covers every other value of type, including a missing one.
                NewToControl();
            }
            // Demo limits count days from GVar.SysNewDate when that string is at least ten
            // characters long; otherwise they count from today, which gives zero days. For
            // example, a start date twelve days back gives 12 > 10 and blocks adding, as does
            // having 100 or more rows from _objItemInfoBll.Select().
            if (GVar.IsDemo)
            {
                DateTime dt = DateTime.Now;
                dt = dt.Date;

                if (!string.IsNullOrEmpty(GVar.SysNewDate) && GVar.SysNewDate.Length > 9)
                {
                    string strsysdate = GVar.SysNewDate;
                    dt = DateTime.Parse(strsysdate);
                }

                TimeSpan ts = DateTime.Now - dt;
                int days = ts.Days;
                DataTable Item_RecordCount = _objItemInfoBll.Select();
                if (days > 10 || (Item_RecordCount != null && Item_RecordCount.Rows.Count >= 100))
                {
                    // For types "1" and "2" the whole form is locked. Any other type, such as edit
                    // mode "3", still allows saving the loaded record but not starting a new or
                    // copied one.
                    if (Request.QueryString["type"] == "1" || Request.QueryString["type"] == "2")//新增和复制
                    {

                        this.lblJalvonor.Text = days > 10 ? "演示版：安装超过10天不能新增" : "演示版：记录超过100不能新增";
                        this.btnSave.Enabled = false;
                        this.btnInsert.Enabled = false;
                        this.btnCopy.Enabled = false;
                        this.pnlData.Enabled = false;
                        this.cbxAdd2.Visible = false;
                    }
                    else//修改
                    {
                        this.btnInsert.Enabled = false;
                        this.btnCopy.Enabled = false;
                    }
                }
            }
            #endregion
            // Passes the login branch and the trade type to the supplier picker control.
            txtSupNo.LoginBranchNo = GVar.LoginBranchNo;
            txtSupNo.TradeType = GVar.TradeType;
            // The CheckedChanged handler of this checkbox writes a global system value; on first
            // load the box is hidden and unchecked.
            cbxCheckItem.Visible = false;
            cbxCheckItem.Checked = false;
        }
        // These client calls are registered on every request, postbacks included, so selectText
        // and bindTxtKeyDown run again after each round trip.
        BasePage.RegisterJs2("setselect", "selectText();", this.Page);
        BasePage.RegisterJs2("bindKd", "bindTxtKeyDown();", this.Page);
        
        // Packs the twelve price-rate settings into one pipe-separated string for client script,
        // in this order: type, wholesale 1 and 2, VIP 1 and 2, sale 1 and 2, dcm 1 and 2, minimum
        // sale 1 and 2, rounding. With every default the string is
        // "0|0.00|0.00|0.00|0.00|0.00|0.00|0.00|0.00|0.00|0.00|0", and any reader that splits on
        // '|' relies on this order.
        string price_rate_type = PubClass.GetSystemValue("price_rate_type", "0");
        string pr_wsm_price1 = PubClass.GetSystemValue("pr_wsm_price1", "0.00");
        string pr_wsm_price2 = PubClass.GetSystemValue("pr_wsm_price2", "0.00");
        string pr_vip_price1 = PubClass.GetSystemValue("pr_vip_price1", "0.00");
        string pr_vip_price2 = PubClass.GetSystemValue("pr_vip_price2", "0.00");
        string pr_sale_price1 = PubClass.GetSystemValue("pr_sale_price1", "0.00");
        string pr_sale_price2 = PubClass.GetSystemValue("pr_sale_price2", "0.00");
        string pr_dcm_price1 = PubClass.GetSystemValue("pr_dcm_price1", "0.00");
        string pr_dcm_price2 = PubClass.GetSystemValue("pr_dcm_price2", "0.00");
        string pr_min_sale_price1 = PubClass.GetSystemValue("pr_min_sale_price1", "0.00");
        string pr_min_sale_price2 = PubClass.GetSystemValue("pr_min_sale_price2", "0.00");
        string pr_result_round = PubClass.GetSystemValue("pr_result_round", "0");
        this.hidPriceRate.Value = string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}|{10}|{11}", price_rate_type, pr_wsm_price1, pr_wsm_price2, pr_vip_price1, pr_vip_price2, pr_sale_price1, pr_sale_price2, pr_dcm_price1, pr_dcm_price2, pr_min_sale_price1, pr_min_sale_price2, pr_result_round);
    }
    #endregion

    /// <summary>
    /// Each of the fifteen settings item_pro_code1 to item_pro_code9 and item_pro_codeM, F, G, H, N
    /// and J turns on its attribute row when the value starts with "1". The caption is the text
    /// from the third character on, so a setting "1,Fabric" shows "Fabric：". Any other value hides
    /// the whole row, and setOrderMessage reads the matching base-code types in the same order.
    /// </summary>
    private void initUProcodeUI()
    {
        string uProCode1 = PubClass.GetSystemValue("item_pro_code1").Trim();
        string uProCode2 = PubClass.GetSystemValue("item_pro_code2").Trim();
        string uProCode3 = PubClass.GetSystemValue("item_pro_code3").Trim();
        string uProCode4 = PubClass.GetSystemValue("item_pro_code4").Trim();
        string uProCode5 = PubClass.GetSystemValue("item_pro_code5").Trim();
        string uProCode6 = PubClass.GetSystemValue("item_pro_code6").Trim();
        string uProCode7 = PubClass.GetSystemValue("item_pro_code7").Trim();
        string uProCode8 = PubClass.GetSystemValue("item_pro_code8").Trim();
        string uProCode9 = PubClass.GetSystemValue("item_pro_code9").Trim();
        string uProCode10 = PubClass.GetSystemValue("item_pro_codeM").Trim();
        string uProCode11 = PubClass.GetSystemValue("item_pro_codeF").Trim();
        string uProCode12 = PubClass.GetSystemValue("item_pro_codeG").Trim();
        string uProCode13 = PubClass.GetSystemValue("item_pro_codeH").Trim();
        string uProCode14 = PubClass.GetSystemValue("item_pro_codeN").Trim();
        string uProCode15 = PubClass.GetSystemValue("item_pro_codeJ").Trim();
        string lableText = "";
        int showTdCount = 0;
        // Substring(2) skips the "1" flag and the character after it; the rest, trimmed, becomes
        // the caption with a full-width colon appended.
        if (uProCode1.StartsWith("1"))
        {
            lbZdy1.Visible = true;
            txtProCode1.Visible = true;
            lableText = uProCode1.Substring(2);
            lbZdy1.Text = lableText.ToString().Trim() + "：";
            lableText = "";
            showTdCount++;
        }
        else
        {
            trProCode1.Visible = false;
        }
        if (uProCode2.StartsWith("1"))
        {
            lbZdy2.Visible = true;
            txtProCode2.Visible = true;
            lableText = uProCode2.Substring(2);
            lbZdy2.Text = lableText.ToString().Trim() + "：";
            lableText = "";
            showTdCount++;
        }
        else
        {
            trProCode2.Visible = false;
        }
        if (uProCode3.StartsWith("1"))
        {
            lbZdy3.Visible = true;
            txtProCode3.Visible = true;
            lableText = uProCode3.Substring(2);
            lbZdy3.Text = lableText.ToString().Trim() + "：";
            lableText = "";
            showTdCount++;
        }
        else
        {
            trProCode3.Visible = false;
        }
        if (uProCode4.StartsWith("1"))
        {
            lbZdy4.Visible = true;
            txtProCode4.Visible = true;
            lableText = uProCode4.Substring(2);
            lbZdy4.Text = lableText.ToString().Trim() + "：";
            lableText = "";
            showTdCount++;
        }
        else
        {
            trProCode4.Visible = false;
        }
        if (uProCode5.StartsWith("1"))
        {
            lbZdy5.Visible = true;
            txtProCode5.Visible = true;
            lableText = uProCode5.Substring(2);
            lbZdy5.Text = lableText.ToString().Trim() + "：";
            lableText = "";
            showTdCount++;
        }
        else
        {
            trProCode5.Visible = false;
        }
        if (uProCode6.StartsWith("1"))
        {
            lbZdy6.Visible = true;
            txtProCode6.Visible = true;
            lableText = uProCode6.Substring(2);
            lbZdy6.Text = lableText.ToString().Trim() + "：";
            lableText = "";
            showTdCount++;
        }
        else
        {
            trProCode6.Visible = false;
        }
        if (uProCode7.StartsWith("1"))
        {
            lbZdy7.Visible = true;
            txtProCode7.Visible = true;
            lableText = uProCode7.Substring(2);
            lbZdy7.Text = lableText.ToString().Trim() + "：";
            lableText = "";
            showTdCount++;
        }
        else
        {
            trProCode7.Visible = false;
        }
        if (uProCode8.StartsWith("1"))
        {
            lbZdy8.Visible = true;
            txtProCode8.Visible = true;
            lableText = uProCode8.Substring(2);
            lbZdy8.Text = lableText.ToString().Trim() + "：";
            lableText = "";
            showTdCount++;
        }
        else
        {
            trProCode8.Visible = false;
        }
        if (uProCode9.StartsWith("1"))
        {
            lbZdy9.Visible = true;
            txtProCode9.Visible = true;
            lableText = uProCode9.Substring(2);
            lbZdy9.Text = lableText.ToString().Trim() + "：";
            lableText = "";
            showTdCount++;
        }
        else
        {
            trProCode9.Visible = false;
        }
        if (uProCode10.StartsWith("1"))
        {
            lbZdy10.Visible = true;
            txtProCode10.Visible = true;
            lableText = uProCode10.Substring(2);
            lbZdy10.Text = lableText.ToString().Trim() + "：";
            lableText = "";
            showTdCount++;
        }
        else
        {
            trProCode10.Visible = false;
        }
        if (uProCode11.StartsWith("1"))
        {
            lbZdy11.Visible = true;
            txtProCode11.Visible = true;
            lableText = uProCode11.Substring(2);
            lbZdy11.Text = lableText.ToString().Trim() + "：";
            lableText = "";
            showTdCount++;
        }
        else
        {
            trProCode11.Visible = false;
        }
        if (uProCode12.StartsWith("1"))
        {
            lbZdy12.Visible = true;
            txtProCode12.Visible = true;
            lableText = uProCode12.Substring(2);
            lbZdy12.Text = lableText.ToString().Trim() + "：";
            lableText = "";
            showTdCount++;
        }
        else
        {
            trProCode12.Visible = false;
        }
        if (uProCode13.StartsWith("1"))
        {
            lbZdy13.Visible = true;
            txtProCode13.Visible = true;
            lableText = uProCode13.Substring(2);
            lbZdy13.Text = lableText.ToString().Trim() + "：";
            lableText = "";
            showTdCount++;
        }
        else
        {
            trProCode13.Visible = false;
        }
        if (uProCode14.StartsWith("1"))
        {
            lbZdy14.Visible = true;
            txtProCode14.Visible = true;
            lableText = uProCode14.Substring(2);
            lbZdy14.Text = lableText.ToString().Trim() + "：";
            lableText = "";
            showTdCount++;
        }
        else
        {
            trProCode14.Visible = false;
        }
        if (uProCode15.StartsWith("1"))
        {
            lbZdy15.Visible = true;
            txtProCode15.Visible = true;
            lableText = uProCode15.Substring(2);
            lbZdy15.Text = lableText.ToString().Trim() + "：";
            lableText = "";
            showTdCount++;
        }
        else
        {
            trProCode15.Visible = false;
        }
        // showTdCount only counts enabled rows. When none is enabled, the tab button
        // btn1ZdyAttribute is hidden.
        if (showTdCount == 0)
        {
            btn1ZdyAttribute.Visible = false;
        }


    }
    #region 初始化其他价格
    /// <summary>
    /// 初始化其他价格
    /// </summary>
    public void InitOtherPrice()
    {
        // vip_price_num (default 5) and ws_price_num (default 8) give the number of VIP and
        // wholesale price levels in use. Position 4 of GVar.PriceRight gates the VIP prices and
        // position 3 the wholesale prices. A box is enabled only when its level is within the
        // count and the right is "1"; otherwise it is disabled and reset to "0.00". For example,
        // vip_price_num 3 keeps VIP2 and VIP3 editable for a user with the right, but disables and
        // zeroes VIP4 and VIP5.
        int intvipnum = Convert.ToInt32(PubClass.GetSystemValue("vip_price_num", "5"));
        int intwsmnum = Convert.ToInt32(PubClass.GetSystemValue("ws_price_num", "8"));
        if (intvipnum >= 2 && GVar.PriceRight.Substring(4, 1).Equals("1"))
            txtVipPrice2.Enabled = true;
        else
        {
            txtVipPrice2.Enabled = false;
            txtVipPrice2.Text = "0.00";
        }
        if (intvipnum >= 3 && GVar.PriceRight.Substring(4, 1).Equals("1"))
            txtVipPrice3.Enabled = true;
        else
        {
            txtVipPrice3.Enabled = false;
            txtVipPrice3.Text = "0.00";
        }
        if (intvipnum >= 4 && GVar.PriceRight.Substring(4, 1).Equals("1"))
            txtVipPrice4.Enabled = true;
        else
        {
            txtVipPrice4.Enabled = false;
            txtVipPrice4.Text = "0.00";
        }
        if (intvipnum >= 5 && GVar.PriceRight.Substring(4, 1).Equals("1"))
            txtVipPrice5.Enabled = true;
        else
        {
            txtVipPrice5.Enabled = false;
            txtVipPrice5.Text = "0.00";
        }

        //批发价格1
        if (intwsmnum >= 1 && GVar.PriceRight.Substring(3, 1).Equals("1"))
            txtBasePrice1.Enabled = true;
        else
        {
            txtBasePrice1.Enabled = false;
            txtBasePrice1.Text = "0.00";
        }
        if (intwsmnum >= 2 && GVar.PriceRight.Substring(3, 1).Equals("1"))
            txtBasePrice2.Enabled = true;
        else
        {
            txtBasePrice2.Enabled = false;
            txtBasePrice2.Text = "0.00";
        }
        if (intwsmnum >= 3 && GVar.PriceRight.Substring(3, 1).Equals("1"))
            txtBasePrice3.Enabled = true;
        else
        {
            txtBasePrice3.Enabled = false;
            txtBasePrice3.Text = "0.00";
        }
        if (intwsmnum >= 4 && GVar.PriceRight.Substring(3, 1).Equals("1"))
            txtBasePrice4.Enabled = true;
        else
        {
            txtBasePrice4.Enabled = false;
            txtBasePrice4.Text = "0.00";
        }
        if (intwsmnum >= 5 && GVar.PriceRight.Substring(3, 1).Equals("1"))
            txtBasePrice5.Enabled = true;
        else
        {
            txtBasePrice5.Enabled = false;
            txtBasePrice5.Text = "0.00";
        }
        if (intwsmnum >= 6 && GVar.PriceRight.Substring(3, 1).Equals("1"))
            txtBasePrice6.Enabled = true;
        else
        {
            txtBasePrice6.Enabled = false;
            txtBasePrice6.Text = "0.00";
        }
        if (intwsmnum >= 7 && GVar.PriceRight.Substring(3, 1).Equals("1"))
            txtBasePrice7.Enabled = true;
        else
        {
            txtBasePrice7.Enabled = false;
            txtBasePrice7.Text = "0.00";
        }
        if (intwsmnum >= 8 && GVar.PriceRight.Substring(3, 1).Equals("1"))
            txtBasePrice8.Enabled = true;
        else
        {
            txtBasePrice8.Enabled = false;
            txtBasePrice8.Text = "0.00";
        }
    }
    #endregion

    /// <summary>
    /// 查询订货单赋值
    /// </summary>
    /// <param name="strItemNO">款号</param>
    protected void setOrderMessage(string strItemNO)
    {

        // Fills the whole form from the first row of SelectOrderMessage; when no row comes back,
        // nothing on the form changes. The item type is applied before the supplier flag, and both
        // come before the stored item_stock. As a result, the stock box's Enabled state comes from
        // the type and flag rules, while its Checked state ends up as the stored value.
        DataTable dt = _objAppItemBll.SelectOrderMessage(strItemNO);
        if (dt.Rows.Count > 0)
        {

            txtApprove.Text = dt.Rows[0]["approve_flag"].ToString().Trim();//审核状态:0、未审请 1、已审核
            txtItemNo.Text = dt.Rows[0]["item_no"].ToString().Trim();
            txtItemName.Text = dt.Rows[0]["item_name"].ToString().Trim();
            txtSubName.Text = dt.Rows[0]["item_subname"].ToString().Trim();
            txtSubNo.Text = dt.Rows[0]["item_subno"].ToString().Trim();
            txtHelpCode.Text = dt.Rows[0]["item_rem"].ToString().Trim();
            txtItemCls.objNo.Text = dt.Rows[0]["item_clsno"].ToString().Trim();
            txtItemCls.objName.Text = dt.Rows[0]["item_clsname"].ToString().Trim();
            // The picker controls keep the code and the name separately and show "[code]name" in
            // their display box, so all three parts are set together.
            txtItemCls.objTextShow.Text = string.Format("[{0}]{1}", txtItemCls.objNo.Text, txtItemCls.objName.Text);
            txtBranch.objNo.Text = dt.Rows[0]["item_brand"].ToString().Trim();
            txtBranch.objName.Text = dt.Rows[0]["brand_name"].ToString().Trim();
            txtBranch.objTextShow.Text = string.Format("[{0}]{1}", txtBranch.objNo.Text, txtBranch.objName.Text);
            txtBranchNo.Text = dt.Rows[0]["app_branch_no"].ToString().Trim();
            // The size and color group ids go into hidden fields. ControlToModel writes them back
            // to the model, and btnUpDown_Click passes them to the client subcode loader.
            this.hidSizeGroupId.Value = dt.Rows[0]["size_group_id"].ToString().Trim();
            this.hidColorGroupId.Value = dt.Rows[0]["color_group_id"].ToString().Trim();

            // Setting SelectedValue to a value that is not in the list throws. The empty catch
            // then skips the stock rules below it, leaving ckStock as it was before this block.
            try
            {
                if (dt.Rows[0]["combine_sta"].ToString() == "" || dt.Rows[0]["combine_sta"].ToString() == null)
                {
                    ddlItemType.SelectedIndex = 0;//商品类型后面加上默认值
                }
                else
                {
                    // Types "4" and "P" are added to the list only when needed, so an item stored
                    // with one of them can be selected. ListItem equality compares both text and
                    // value, which prevents duplicates when the page loads records one after
                    // another.
                    if(dt.Rows[0]["combine_sta"].ToString() == "4" && !ddlItemType.Items.Contains(new ListItem("自动转货", "4"))){
                        ddlItemType.Items.Add(new ListItem("自动转货", "4"));
                    }

                    if(dt.Rows[0]["combine_sta"].ToString() == "P" && !ddlItemType.Items.Contains(new ListItem("自动加工", "P"))){
                        ddlItemType.Items.Add(new ListItem("自动加工", "P"));
                    }

                    ddlItemType.SelectedValue = dt.Rows[0]["combine_sta"].ToString();
                }


                // Item types "1", "A" and "P" force stock management off and lock the box; type
                // "4" forces it on and locks it. For any other type the outcome depends on
                // TradeVersions.
                if (ddlItemType.SelectedValue.Trim() == "1" || ddlItemType.SelectedValue.Trim() == "A" || ddlItemType.SelectedValue.Trim() == "P")
                {
                    ckStock.Checked = false;
                    ckStock.Enabled = false;
                }
                else if (ddlItemType.SelectedValue.Trim() == "4"){
                    ckStock.Checked = true;
                    ckStock.Enabled = false;
                }
                else
                {
                    // Under TradeVersions "A", itemCombExists gives an item number, or an empty
                    // string when there is none, and that item's stored combine_sta is read. Type
                    // "4" there locks stock off for this item.
                    if (PubClass.GetSystemValue("TradeVersions").Trim() == "A")//对我方需要控制
                    {
                        //检查是否为成分商品。并且是扣率代销的供应商
                        BDItemCombsplitBll _objItemCombsplit = new BDItemCombsplitBll();
                        string combineItemno = _objItemCombsplit.itemCombExists(txtItemNo.Text.Trim()).Trim();
                        if (combineItemno.Length > 0)
                        {
                            DataTable dtCmbItemInfo = _objItemInfoBll.GetItemInfoByItem(combineItemno);
                            if (dtCmbItemInfo.Rows.Count > 0)
                            {
                                string itemCmbType = dtCmbItemInfo.Rows[0]["combine_sta"].ToString().Trim();
                                if (itemCmbType == "4")
                                {
                                    ckStock.Checked = false;
                                    ckStock.Enabled = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Outside TradeVersions "A" the box is only unlocked here. Its checked
                        // state is set later from the stored item_stock.
                        ckStock.Enabled = true;
                    }
                }
            }
            catch (Exception exp)
            { }

            #region 供应商
            // Maps the stored supplier flag letter to its display text: A, B, C and F, with any
            // other letter shown as 购销. B and F lock stock on, C locks it off, and C and F enable
            // the rate box filled from sup_ly_rate. On save, ControlToModel maps the text back to
            // a letter.
            switch (dt.Rows[0]["item_sup_flag"].ToString().Trim())
            {
                case "A":
                    txtSupFlag.Text = "购销";
                    this.txtCombRate.Enabled = false;
                    break;
                case "B":
                    txtSupFlag.Text = "代销";
                    this.txtCombRate.Enabled = false;
                    ckStock.Checked = true;
                    ckStock.Enabled = false;
                    break;
                case "C":
                    txtSupFlag.Text = "联营";
                    txtCombRate.Text = PubClass.FormatRate(dt.Rows[0]["sup_ly_rate"].ToString().Trim()).Trim();
                    txtCombRate.Enabled = true;
                    this.lblCombRate.Text = "联营扣率：";
                    ckStock.Checked = false;
                    ckStock.Enabled = false;
                    break;
                case "F":
                    txtSupFlag.Text = "扣率代销";
                    txtCombRate.Text = PubClass.FormatRate(dt.Rows[0]["sup_ly_rate"].ToString().Trim()).Trim();
                    txtCombRate.Enabled = true;
                    this.lblCombRate.Text = "代销扣率：";
                    ckStock.Checked = true;
                    ckStock.Enabled = false;
                    break;
                default:
                    txtSupFlag.Text = "购销";
                    this.txtCombRate.Enabled = false;
                    break;
            }
            #endregion
            txtPoCycle.Text = dt.Rows[0]["po_cycle"].ToString().Trim();
            txtVipAccNum.Text = PubClass.FormatNum(dt.Rows[0]["vip_acc_num"].ToString().Trim());
            //毛利率为零售价和进价计算出来的毛利率
            if (SIString.TryDec(dt.Rows[0]["sale_price"]) > 0)
            {
                // Gross margin is (sale price − purchase price) / sale price, rounded to four
                // places before FormatRate. For example, sale 100 and purchase 60 give (100 − 60)
                // / 100 = 0.4000. A zero or negative sale price skips the division and shows 0.00.
                txtMlRate.Text = PubClass.FormatRate((((SIString.TryDec(dt.Rows[0]["sale_price"]) - SIString.TryDec(dt.Rows[0]["price"])) / SIString.TryDec(dt.Rows[0]["sale_price"])).ToString("0.0000")));
            }
            else
            {
                txtMlRate.Text = PubClass.FormatRate("0.00");
            }
            // Without the purchase-price right at position 0 of PriceRight, the margin is masked.
            // A password-mode TextBox does not render its Text, so the value is also written into
            // the value attribute.
            if (!GVar.PriceRight.Substring(0, 1).Equals("1"))
            {
                txtMlRate.TextMode = TextBoxMode.Password;
                txtMlRate.Enabled = false;
                txtMlRate.Attributes.Add("value", txtMlRate.Text);
            }

            txtItemSize.Text = dt.Rows[0]["item_size"].ToString().Trim();
            txtProductArea.Text = dt.Rows[0]["product_area"].ToString().Trim();
            txtPurchaseSpec.Text = dt.Rows[0]["purchase_spec"].ToString().Trim();
            if (dt.Rows[0]["build_date"].ToString().Trim() == null)
                txtBuildDate.Text = string.Empty;
            else
                txtBuildDate.Text = dt.Rows[0]["build_date"].ToString();
            // With newprod_tiem set to "1", an empty new-product date falls back to the build-date
            // text. Otherwise a stored date is shown as yyyy-MM-dd and a null one as empty.
            if (PubClass.GetSystemValue("newprod_tiem").Trim() == "1" && dt.Rows[0]["newprod_tiem"].Equals(DBNull.Value))
                txtNewProd.Text = txtBuildDate.Text;
            else
                txtNewProd.Text = dt.Rows[0]["newprod_tiem"].Equals(DBNull.Value) ? string.Empty : Convert.ToDateTime(dt.Rows[0]["newprod_tiem"]).ToString("yyyy-MM-dd");
                
                // The creator's name is looked up from oper_id, and the raw id goes to txtBuildNo.
                // ControlToModel saves txtBuildNo whenever the displayed name is not the current
                // operator, so the original creator is kept on edit.
                txtBuildMan.Text = _sysOperatorBll.GetOperatorName(dt.Rows[0]["oper_id"].ToString().Trim());
                txtBuildNo.Text = dt.Rows[0]["oper_id"].ToString().Trim();
            txtModiDate.Text = PubClass.FormatDate(dt.Rows[0]["modify_date"].ToString().Trim());

            if (dt.Rows[0]["modify_oper_id"].ToString().Trim() != "")
            {
                txtModiOper.Text = _sysOperatorBll.GetOperatorName(dt.Rows[0]["modify_oper_id"].ToString().Trim());
            }
            else
            {
                txtModiOper.Text = "";
            }
            txtProductArea.Text = dt.Rows[0]["product_area"].ToString().Trim();

            // True only when GetIsSupVisible returns "0" for the login branch and the trade type
            // is neither "0" nor "99". In that case the supplier name is replaced by "****" in
            // both the name box and the display box.
            _isSupVisible = CommonDAL.GetIsSupVisible(GVar.LoginBranchNo) == "0" && GVar.TradeType != "0" && GVar.TradeType != "99";
            txtSupNo.objNo.Text = dt.Rows[0]["main_supcust"].ToString().Trim();
            txtSupNo.objName.Text = !_isSupVisible ? dt.Rows[0]["supcust_name"].ToString().Trim() : "****";
            txtSupNo.objTextShow.Text = string.Format("[{0}]{1}", txtSupNo.objNo.Text, !_isSupVisible ? txtSupNo.objName.Text : "****");
            txtPurchaseTax.Text = PubClass.FormatRate(dt.Rows[0]["purchase_tax"].ToString());
            txtSaleTax.Text = PubClass.FormatRate(dt.Rows[0]["sale_tax"].ToString());
            //===进价===//
            if (GVar.PriceRight.Substring(0, 1).Equals("1"))
            {
                // Each price block below follows the same pattern. With the matching PriceRight
                // position set to "1" the value is shown; otherwise the box is switched to
                // password mode, disabled, and given the value through the value attribute.
                // Position 0 is the purchase price, 2 the retail and minimum price, 3 wholesale, 4
                // VIP and 5 the scheme price.
                txtPrice.Text = PubClass.FormatPrice(dt.Rows[0]["price"].ToString().Trim());
            }
            else
            {
                txtPrice.TextMode = TextBoxMode.Password;
                txtPrice.Enabled = false;
                txtPrice.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["price"].ToString().Trim()));
            }
            //===零售价===//
            if (GVar.PriceRight.Substring(2, 1).Equals("1"))
            {
                txtSalePrice.Text = PubClass.FormatPrice(dt.Rows[0]["sale_price"].ToString().Trim());
            }
            else
            {
                txtSalePrice.TextMode = TextBoxMode.Password;
                txtSalePrice.Enabled = false;
                txtSalePrice.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["sale_price"].ToString().Trim()));
            }
            //===批发价===//

            if (GVar.PriceRight.Substring(3, 1).Equals("1"))
            {
                txtBasePrice.Text = PubClass.FormatPrice(dt.Rows[0]["base_price"].ToString().Trim());
                txtBasePrice1.Text = PubClass.FormatPrice(dt.Rows[0]["base_price1"].ToString().Trim());
                txtBasePrice2.Text = PubClass.FormatPrice(dt.Rows[0]["base_price2"].ToString().Trim());
                txtBasePrice3.Text = PubClass.FormatPrice(dt.Rows[0]["base_price3"].ToString().Trim());
                txtBasePrice4.Text = PubClass.FormatPrice(dt.Rows[0]["base_price4"].ToString().Trim());
                txtBasePrice5.Text = PubClass.FormatPrice(dt.Rows[0]["base_price5"].ToString().Trim());
                txtBasePrice6.Text = PubClass.FormatPrice(dt.Rows[0]["base_price6"].ToString().Trim());
                txtBasePrice7.Text = PubClass.FormatPrice(dt.Rows[0]["base_price7"].ToString().Trim());
                txtBasePrice8.Text = PubClass.FormatPrice(dt.Rows[0]["base_price8"].ToString().Trim());
            }
            else
            {
                txtBasePrice.TextMode = TextBoxMode.Password;
                txtBasePrice.Enabled = false;
                txtBasePrice.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["base_price"].ToString().Trim()));

                txtBasePrice1.TextMode = TextBoxMode.Password;
                txtBasePrice1.Enabled = false;
                txtBasePrice1.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["base_price1"].ToString().Trim()));
                txtBasePrice2.TextMode = TextBoxMode.Password;
                txtBasePrice2.Enabled = false;
                txtBasePrice2.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["base_price2"].ToString().Trim()));
                txtBasePrice3.TextMode = TextBoxMode.Password;
                txtBasePrice3.Enabled = false;
                txtBasePrice3.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["base_price3"].ToString().Trim()));
                txtBasePrice4.TextMode = TextBoxMode.Password;
                txtBasePrice4.Enabled = false;
                txtBasePrice4.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["base_price4"].ToString().Trim()));
                txtBasePrice5.TextMode = TextBoxMode.Password;
                txtBasePrice5.Enabled = false;
                txtBasePrice5.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["base_price5"].ToString().Trim()));
                txtBasePrice6.TextMode = TextBoxMode.Password;
                txtBasePrice6.Enabled = false;
                txtBasePrice6.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["base_price6"].ToString().Trim()));
                txtBasePrice7.TextMode = TextBoxMode.Password;
                txtBasePrice7.Enabled = false;
                txtBasePrice7.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["base_price7"].ToString().Trim()));
                txtBasePrice8.TextMode = TextBoxMode.Password;
                txtBasePrice8.Enabled = false;
                txtBasePrice8.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["base_price8"].ToString().Trim()));
            }
            //===VIP价格===//

            if (GVar.PriceRight.Substring(4, 1).Equals("1"))
            {
                txtVipPrice.Text = PubClass.FormatPrice(dt.Rows[0]["vip_price"].ToString());
                txtVipPrice2.Text = PubClass.FormatPrice(dt.Rows[0]["vip_price2"].ToString());
                txtVipPrice3.Text = PubClass.FormatPrice(dt.Rows[0]["vip_price3"].ToString());
                txtVipPrice4.Text = PubClass.FormatPrice(dt.Rows[0]["vip_price4"].ToString());
                txtVipPrice5.Text = PubClass.FormatPrice(dt.Rows[0]["vip_price5"].ToString());

            }
            else
            {
                txtVipPrice.TextMode = TextBoxMode.Password;
                txtVipPrice.Enabled = false;
                txtVipPrice.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["vip_price"].ToString().Trim()));
                txtVipPrice2.TextMode = TextBoxMode.Password;
                txtVipPrice2.Enabled = false;
                txtVipPrice2.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["vip_price2"].ToString().Trim()));
                txtVipPrice3.TextMode = TextBoxMode.Password;
                txtVipPrice3.Enabled = false;
                txtVipPrice3.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["vip_price3"].ToString().Trim()));
                txtVipPrice4.TextMode = TextBoxMode.Password;
                txtVipPrice4.Enabled = false;
                txtVipPrice4.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["vip_price4"].ToString().Trim()));
                txtVipPrice5.TextMode = TextBoxMode.Password;
                txtVipPrice5.Enabled = false;
                txtVipPrice5.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["vip_price5"].ToString().Trim()));
            }
            //政策售价//

            if (GVar.PriceRight.Substring(5, 1).Equals("1"))
                txtSchemePrice.Text = PubClass.FormatPrice(dt.Rows[0]["scheme_price"].ToString());
            else
            {
                txtSchemePrice.TextMode = TextBoxMode.Password;
                txtSchemePrice.Enabled = false;
                txtSchemePrice.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["scheme_price"].ToString().Trim()));
            }
            //===最低售价===//

            if (GVar.PriceRight.Substring(2, 1).Equals("1"))
                txtSaleMinPrice.Text = PubClass.FormatPrice(dt.Rows[0]["sale_min_price"].ToString());
            else
            {
                txtSaleMinPrice.TextMode = TextBoxMode.Password;
                txtSaleMinPrice.Enabled = false;
                txtSaleMinPrice.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["sale_min_price"].ToString().Trim()));
            }

            if (dt.Rows[0]["branch_price"].ToString().Trim() == "1"){
                ckBranchPrice.Checked = true;
            }
            else{
                ckBranchPrice.Checked = false;
            }

            if (dt.Rows[0]["change_price"].ToString().Trim() == "1")
                ckChangePrice.Checked = true;
            else
                ckChangePrice.Checked = false;

            ddlSaleFlag.SelectedValue = dt.Rows[0]["sale_flag"].ToString().Trim();

            if (dt.Rows[0]["en_gift"].ToString().Trim() == "1"){
                ckPresentPrice.Checked = true;
            }
            else{
                ckPresentPrice.Checked = false;
            }

            txtItemSupcust.Text = dt.Rows[0]["item_supcust"].ToString().Trim();
            txtItemRemark.Text = dt.Rows[0]["memo"].ToString().Trim();

            // This runs after the item-type and supplier-flag rules, so the stored item_stock
            // decides the final checked state even where those rules locked the box in another
            // state.
            if (dt.Rows[0]["item_stock"].ToString().Trim() == "1")
                ckStock.Checked = true;
            else
                ckStock.Checked = false;

            if (dt.Rows[0]["en_dis"].ToString().Trim() == "1")
                ckDiscount.Checked = true;
            else
                ckDiscount.Checked = false;

            if (dt.Rows[0]["vip_acc_flag"].ToString().Trim() == "1")
                ckPoint.Checked = true;
            else
                ckPoint.Checked = false;

            // An empty promote_flag counts as on, the same as "1"; only another non-empty value
            // turns it off.
            if (string.IsNullOrEmpty(dt.Rows[0]["promote_flag"].ToString().Trim()) || dt.Rows[0]["promote_flag"].ToString().Trim() == "1")
                ckPromoteflag.Checked = true;
            else
                ckPromoteflag.Checked = false;

            ddlListDpfmType.SelectedValue = dt.Rows[0]["dpfm_type"].ToString().Trim();

            txtRate.Text = PubClass.FormatRate(dt.Rows[0]["return_rate"].ToString());//扣率

            // The unit list is matched by display text, because unit_no is stored as the unit
            // name. A unit that is not in the list leaves the current selection unchanged.
            string unit = dt.Rows[0]["unit_no"].ToString().Trim();
            if (!string.IsNullOrEmpty(unit) && ddlUnitNo.Items.FindByText(unit) != null)
            {
                ddlUnitNo.ClearSelection();
                ddlUnitNo.Items.FindByText(unit).Selected = true;
            }
            ucFabric.objNo.Text = dt.Rows[0]["fabric_no"].ToString().Trim();
            ucFabric.objName.Text = dt.Rows[0]["fabric_name"].ToString().Trim();
            ucLining.objNo.Text = dt.Rows[0]["lining_no"].ToString().Trim();
            ucLining.objName.Text = dt.Rows[0]["lining_name"].ToString().Trim();
            // An empty code_order defaults to rule "0". The color/size button can be used unless
            // the rule is "3" or the item type is "1".
            this.ddlSubCodeRule.SelectedValue = string.IsNullOrEmpty(dt.Rows[0]["code_order"].ToString().Trim()) ? "0" : dt.Rows[0]["code_order"].ToString().Trim();
            this.btnColorSize.Enabled = !string.Equals(this.ddlSubCodeRule.SelectedValue, "3") && !string.Equals(this.ddlItemType.SelectedValue, "1");
            txtYear.Text = dt.Rows[0]["year_no"].ToString().Trim();
            if (!string.IsNullOrWhiteSpace(dt.Rows[0]["season_no"].ToString()))
            {
                ddlSeason.SelectedValue = dt.Rows[0]["season_no"].ToString().Trim();
            }
            txtSafeStandard.Text = dt.Rows[0]["safe_standard"].ToString().Trim();
            txtExecStandard.Text = dt.Rows[0]["exec_standard"].ToString().Trim();
            txtItemLevel.Text = dt.Rows[0]["item_level"].ToString().Trim();
            txtItemModel.Text = dt.Rows[0]["model"].ToString().Trim();
            // Season, price feature and age group are selected only when a value is stored, so an
            // empty column keeps the list's current default.
            if (dt.Rows[0]["price_property"] != DBNull.Value && !string.IsNullOrWhiteSpace(dt.Rows[0]["price_property"].ToString()))
            {
                ddlPriceProperty.SelectedValue = dt.Rows[0]["price_property"].ToString().Trim();
            }
            string ageid = dt.Rows[0]["age_id"].ToString().Trim();
            if (ageid.Length > 0)
            {
                ddlAgeGroup.SelectedValue = ageid;
            }
            // Gives the upload control the stored picture path. CopyAdd later reads this path back
            // through imgUrl when it copies the file.
            upLoadImg.SetImage(dt.Rows[0]["item_picture"].ToString());
            #region 自定义属性
            // The fifteen custom codes are looked up in base-code types S1 to S9, SM, SF, SG, SH,
            // SN and SJ, the same suffix order as the item_pro_code settings in initUProcodeUI. A
            // code that is found shows both its code and name. A code with no match still keeps
            // its number, so ControlToModel saves it back unchanged.
            string uProCode1 = dt.Rows[0]["pro_code1"].ToString().Trim();
            string uProCode2 = dt.Rows[0]["pro_code2"].ToString().Trim();
            string uProCode3 = dt.Rows[0]["pro_code3"].ToString().Trim();
            string uProCode4 = dt.Rows[0]["pro_code4"].ToString().Trim();
            string uProCode5 = dt.Rows[0]["pro_code5"].ToString().Trim();
            string uProCode6 = dt.Rows[0]["pro_code6"].ToString().Trim();
            string uProCode7 = dt.Rows[0]["pro_code7"].ToString().Trim();
            string uProCode8 = dt.Rows[0]["pro_code8"].ToString().Trim();
            string uProCode9 = dt.Rows[0]["pro_code9"].ToString().Trim();
            string uProCode10 = dt.Rows[0]["pro_code10"].ToString().Trim();
            string uProCode11 = dt.Rows[0]["pro_code11"].ToString().Trim();
            string uProCode12 = dt.Rows[0]["pro_code12"].ToString().Trim();
            string uProCode13 = dt.Rows[0]["pro_code13"].ToString().Trim();
            string uProCode14 = dt.Rows[0]["pro_code14"].ToString().Trim();
            string uProCode15 = dt.Rows[0]["pro_code15"].ToString().Trim();
            BDBaseCodeBll _objdb = new BDBaseCodeBll();
            #region 检验自定义属性是否存在,用于新品申请界面
            if (!string.IsNullOrEmpty(uProCode1))
            {
                DataTable dtPro1 = _objdb.SelectByTypeNoAndCodeId("S1", uProCode1);
                if (dtPro1.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(uProCode1))
                    {
                        txtProCode1.objNo.Text = uProCode1;
                        txtProCode1.objName.Text = dtPro1.Rows[0]["code_name"].ToString().Trim();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(uProCode1))//为空时不报错
                        txtProCode1.objNo.Text = uProCode1;
                }
            }
            if (!string.IsNullOrEmpty(uProCode2))
            {
                DataTable dtPro2 = _objdb.SelectByTypeNoAndCodeId("S2", uProCode2);
                if (dtPro2.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(uProCode2))
                    {
                        txtProCode2.objNo.Text = uProCode2;
                        txtProCode2.objName.Text = dtPro2.Rows[0]["code_name"].ToString().Trim();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(uProCode2))//为空时不报错
                        txtProCode2.objNo.Text = uProCode2;
                }
            }
            if (!string.IsNullOrEmpty(uProCode3))
            {
                DataTable dtPro3 = _objdb.SelectByTypeNoAndCodeId("S3", uProCode3);
                if (dtPro3.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(uProCode3))
                    {
                        txtProCode3.objNo.Text = uProCode3;
                        txtProCode3.objName.Text = dtPro3.Rows[0]["code_name"].ToString().Trim();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(uProCode3))//为空时不报错
                        txtProCode3.objNo.Text = uProCode3;
                }
            }
            if (!string.IsNullOrEmpty(uProCode4))
            {
                DataTable dtPro4 = _objdb.SelectByTypeNoAndCodeId("S4", uProCode4);
                if (dtPro4.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(uProCode4))
                    {
                        txtProCode4.objNo.Text = uProCode4;
                        txtProCode4.objName.Text = dtPro4.Rows[0]["code_name"].ToString().Trim();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(uProCode4))//为空时不报错
                        txtProCode4.objNo.Text = uProCode4;
                }
            }
            if (!string.IsNullOrEmpty(uProCode5))
            {
                DataTable dtPro5 = _objdb.SelectByTypeNoAndCodeId("S5", uProCode5);
                if (dtPro5.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(uProCode5))
                    {
                        txtProCode5.objNo.Text = uProCode5;
                        txtProCode5.objName.Text = dtPro5.Rows[0]["code_name"].ToString().Trim();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(uProCode5))//为空时不报错
                        txtProCode5.objNo.Text = uProCode5;
                }
            }
            if (!string.IsNullOrEmpty(uProCode6))
            {
                DataTable dtPro6 = _objdb.SelectByTypeNoAndCodeId("S6", uProCode6);
                if (dtPro6.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(uProCode6))
                    {
                        txtProCode6.objNo.Text = uProCode6;
                        txtProCode6.objName.Text = dtPro6.Rows[0]["code_name"].ToString().Trim();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(uProCode6))//为空时不报错
                        txtProCode6.objNo.Text = uProCode6;
                }
            }
            if (!string.IsNullOrEmpty(uProCode7))
            {
                DataTable dtPro7 = _objdb.SelectByTypeNoAndCodeId("S7", uProCode7);
                if (dtPro7.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(uProCode7))
                    {
                        txtProCode7.objNo.Text = uProCode7;
                        txtProCode7.objName.Text = dtPro7.Rows[0]["code_name"].ToString().Trim();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(uProCode7))//为空时不报错
                        txtProCode7.objNo.Text = uProCode7;
                }
            }
            if (!string.IsNullOrEmpty(uProCode8))
            {
                DataTable dtPro8 = _objdb.SelectByTypeNoAndCodeId("S8", uProCode8);
                if (dtPro8.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(uProCode8))
                    {
                        txtProCode8.objNo.Text = uProCode8;
                        txtProCode8.objName.Text = dtPro8.Rows[0]["code_name"].ToString().Trim();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(uProCode8))//为空时不报错
                        txtProCode8.objNo.Text = uProCode8;
                }
            }
            if (!string.IsNullOrEmpty(uProCode9))
            {
                DataTable dtPro9 = _objdb.SelectByTypeNoAndCodeId("S9", uProCode9);
                if (dtPro9.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(uProCode9))
                    {
                        txtProCode9.objNo.Text = uProCode9;
                        txtProCode9.objName.Text = dtPro9.Rows[0]["code_name"].ToString().Trim();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(uProCode9))//为空时不报错
                        txtProCode9.objNo.Text = uProCode9;
                }
            }
            if (!string.IsNullOrEmpty(uProCode10))
            {
                DataTable dtPro10 = _objdb.SelectByTypeNoAndCodeId("SM", uProCode10);
                if (dtPro10.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(uProCode10))
                    {
                        txtProCode10.objNo.Text = uProCode10;
                        txtProCode10.objName.Text = dtPro10.Rows[0]["code_name"].ToString().Trim();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(uProCode10))//为空时不报错
                        txtProCode10.objNo.Text = uProCode10;
                }
            }
            if (!string.IsNullOrEmpty(uProCode11))
            {
                DataTable dtPro11 = _objdb.SelectByTypeNoAndCodeId("SF", uProCode11);
                if (dtPro11.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(uProCode11))
                    {
                        txtProCode11.objNo.Text = uProCode11;
                        txtProCode11.objName.Text = dtPro11.Rows[0]["code_name"].ToString().Trim();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(uProCode11))//为空时不报错
                        txtProCode11.objNo.Text = uProCode11;
                }
            }
            if (!string.IsNullOrEmpty(uProCode12))
            {
                DataTable dtPro12 = _objdb.SelectByTypeNoAndCodeId("SG", uProCode12);
                if (dtPro12.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(uProCode12))
                    {
                        txtProCode12.objNo.Text = uProCode12;
                        txtProCode12.objName.Text = dtPro12.Rows[0]["code_name"].ToString().Trim();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(uProCode12))//为空时不报错
                        txtProCode12.objNo.Text = uProCode12;
                }
            }
            if (!string.IsNullOrEmpty(uProCode13))
            {
                DataTable dtPro13 = _objdb.SelectByTypeNoAndCodeId("SH", uProCode13);
                if (dtPro13.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(uProCode13))
                    {
                        txtProCode13.objNo.Text = uProCode13;
                        txtProCode13.objName.Text = dtPro13.Rows[0]["code_name"].ToString().Trim();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(uProCode13))//为空时不报错
                        txtProCode13.objNo.Text = uProCode13;
                }
            }
            if (!string.IsNullOrEmpty(uProCode14))
            {
                DataTable dtPro14 = _objdb.SelectByTypeNoAndCodeId("SN", uProCode14);
                if (dtPro14.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(uProCode14))
                    {
                        txtProCode14.objNo.Text = uProCode14;
                        txtProCode14.objName.Text = dtPro14.Rows[0]["code_name"].ToString().Trim();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(uProCode14))//为空时不报错
                        txtProCode14.objNo.Text = uProCode14;
                }
            }
            if (!string.IsNullOrEmpty(uProCode15))
            {
                DataTable dtPro15 = _objdb.SelectByTypeNoAndCodeId("SJ", uProCode15);
                if (dtPro15.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(uProCode15))
                    {
                        txtProCode15.objNo.Text = uProCode15;
                        txtProCode15.objName.Text = dtPro15.Rows[0]["code_name"].ToString().Trim();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(uProCode15))//为空时不报错
                        txtProCode15.objNo.Text = uProCode15;
                }
            }
            #endregion
            #endregion
            // A loaded record cannot use continue-adding. OnSupplyEnabled then decides whether the
            // supplier picker can be edited for the application branch.
            cbxAdd.Enabled = false;
            OnSupplyEnabled();
        }
    }
    /// <summary>
    /// 供应商控制可编辑
    /// </summary>
    private void OnSupplyEnabled()
    {
        //============控制可以修改的据点===============================//
        try
        {
            // Only when the page was opened with menuId "1209" is the supplier picker adjusted.
            // The application branch is looked up among all branches; trade_type "1" or a
            // branch_header other than "0000" makes the picker read-only, and any other branch
            // makes it editable. When no branch matches, the picker is left as it is, and any
            // exception is shown as an alert.
            string strMenuID = "";
            strMenuID = Request.QueryString["menuId"].ToString();

            string branchNo = txtBranchNo.Text.Trim();
            if (strMenuID == "1209")
            {
                DataTable dt = _branchBll.SelectBranch();
                List<t_bd_branch_info> list = dt.ToList<t_bd_branch_info>()
                                                .Where(x => x.branch_no == branchNo)
                                                .ToList();
                // DefaultIfEmpty(null).First() returns null instead of throwing when no branch
                // matches, which the null check below relies on.
                t_bd_branch_info model = list.DefaultIfEmpty(null)
                                             .First();

                if (model != null)
                {
                    if (model.trade_type == "1" || model.branch_header != "0000")//表示非总部
                    {
                        txtSupNo.ctlEnabled = false;
                    }
                    else//总部
                    {
                        txtSupNo.ctlEnabled = true;
                    }
                }
            }
        }
        catch (Exception eee)
        {
            BasePage.Alert(eee.Message, this.Page);
        }
    }
   
    #region 新增
    /// <summary>
    /// 新增
    /// </summary>
    private void NewToControl()
    {
        // Resets the form for a new application in four stages: fixed defaults; then class, brand
        // and supplier from the query string; then the price boxes reset and gated by PriceRight;
        // finally the "default" item setup row. Each later stage overwrites the earlier ones where
        // it has a value.
        strTitle = "新品申请";
        upLoadImg.SetImage("");
        txtItemNo.Enabled = true;
        //=======将登录信息显示在新增界面上=====//

        txtSize.Value = "";
        txtItemName.Text = "";
        txtSubName.Text = "";
        txtItemNo.Text = "";
        txtSubNo.Text = "";
        txtHelpCode.Text = "";
        cbxAdd.Enabled = true;
        if (ddlItemType.Items.Count > 0)
        {
            ddlItemType.SelectedIndex = 0;//商品类型后面加上默认值
        }
        txtPoCycle.Text = "0";
        txtVipAccNum.Text = "0.00";
        ckBranchPrice.Checked =false;
        ckChangePrice.Checked = true;
        ckDiscount.Checked = true;

        // When bi_auto_itemno_set is neither empty nor "0", the item number is generated on save.
        // spItem_no is then hidden and txtItemNoSet is set to "1" for the client.
        string auto_itemno_set = PubClass.GetSystemValue("bi_auto_itemno_set").Trim();
        if (auto_itemno_set != "0" && auto_itemno_set != "")
        {
            this.spItem_no.Visible = false;
            this.txtItemNoSet.Text = "1";
        }
        ckPresentPrice.Checked = true;
        txtItemRemark.Text = "";
        txtItemSupcust.Text = "";
        // The application branch defaults to the login branch. btnSave_Click also falls back to
        // the login branch if this box is empty at save time.
        txtBranchNo.Text = GVar.LoginBranchNo;
        ckStock.Checked = true;
        // The creator name is filled only when the box is empty, so a name already on the form is
        // kept.
        if (txtBuildMan.Text.Trim() == "")
        {
            txtBuildMan.Text = GVar.OperName;
        }
        // The build date is set to now. When newprod_tiem is "1", the new-product date copies the
        // same text.
        txtBuildDate.Text = DateTime.Now.ToString();
        if (PubClass.GetSystemValue("newprod_tiem").Trim() == "1")
            txtNewProd.Text = txtBuildDate.Text;
        txtModiOper.Text = "";
        txtModiDate.Text = "";

        //====分类代码和品牌绑定====
        if (!string.IsNullOrEmpty(Request.QueryString["item_clsno"]))
        {
            // Class and brand can be preset through the query string. Without item_clsno, the
            // class code defaults to "LB" with an empty name.
            txtItemCls.objNo.Text = Request.QueryString["item_clsno"].ToString();
            txtItemCls.objName.Text = Request.QueryString["item_clsname"].ToString();
            txtItemCls.objTextShow.Text = string.Format("[{0}]{1}", txtItemCls.objNo.Text, txtItemCls.objName.Text);
        }
        else
        {
            //===默认为劳保分类===//
            txtItemCls.objNo.Text = "LB";
            txtItemCls.objName.Text = "";
        }
        if (!string.IsNullOrEmpty(Request.QueryString["item_brand"]))
        {
            txtBranch.objNo.Text = Request.QueryString["item_brand"].ToString();
            txtBranch.objName.Text = Request.QueryString["brand_name"].ToString();
            txtBranch.objTextShow.Text = string.Format("[{0}]{1}", txtBranch.objNo.Text, txtBranch.objName.Text);
        }
        else
        {
            txtBranch.objNo.Text = "";
            txtBranch.objName.Text = "";
            txtBranch.objTextShow.Text = "";
        }
        ckStock.Enabled = true;
        // A supplier from the query string also sets the supplier flag and rate. selSupFlag2
        // returns "flag#rate", so for example "联营#0.15" gives the flag 联营 and a rate of 0.15
        // formatted by FormatRate. A result without '#' leaves the flag box untouched.
        if (!string.IsNullOrEmpty(Request.QueryString["main_supcust"]))
        {
            txtSupNo.objNo.Text = Request.QueryString["main_supcust"].ToString();
            txtSupNo.objName.Text = Request.QueryString["supcust_name"].ToString();
            txtSupNo.objTextShow.Text = string.Format("[{0}]{1}", txtSupNo.objNo.Text, txtSupNo.objName.Text); 

            string supFlag = _objSupBll.selSupFlag2(txtSupNo.objNo.Text.Trim());
            if (supFlag != "")
            {
                if (supFlag.Split('#').Length > 1)
                {
                    txtSupFlag.Text = supFlag.Split('#')[0];
                    //============销售方式==============//
                    switch (txtSupFlag.Text.Trim())
                    {
                        // 购销 and the default keep stock on and the rate off. 代销 locks stock on. 联营
                        // locks stock off and enables the rate. 扣率代销 locks stock on and enables
                        // the rate.
                        case "购销":
                            ckStock.Checked = true;
                            txtCombRate.Enabled = false;
                            break;
                        case "代销":
                            ckStock.Checked = true;
                            ckStock.Enabled = false;
                            txtCombRate.Enabled = false;
                            break;
                        case "联营":
                            ckStock.Checked = false;
                            ckStock.Enabled = false;
                            this.lblCombRate.Text = "联营扣率：";
                            txtCombRate.Enabled = true;
                            txtCombRate.Text = PubClass.FormatRate(supFlag.Split('#')[1]);
                            break;
                        case "扣率代销":
                            ckStock.Checked = true;
                            ckStock.Enabled = false;
                            this.lblCombRate.Text = "代销扣率：";
                            txtCombRate.Enabled = true;
                            txtCombRate.Text = PubClass.FormatRate(supFlag.Split('#')[1]);
                            break;
                        default:
                            ckStock.Checked = true;
                            txtCombRate.Enabled = false;
                            break;
                    }
                }
            }
        }
        else
        {
            txtSupNo.objNo.Text = "";
            txtSupNo.objName.Text = "";
            txtSupNo.objTextShow.Text = "";
            txtSupFlag.Text = "";
            txtCombRate.Text =PubClass.FormatRate("0");
        }
        ckPoint.Checked = true;
        ckPromoteflag.Checked = true;

        
           // 新增时相应的金额或者数量赋初始值
        txtPrice.Text = "0.00";
        txtSalePrice.Text = "0.00";
        txtBasePrice.Text = "0.00";
        txtSaleMinPrice.Text = "0.00";
        txtVipPrice.Text = "0.00";
        txtSchemePrice.Text = "0.00";
        // Applies the level counts and rights again to the extra VIP and wholesale boxes after the
        // main prices are reset.
        InitOtherPrice();
        //====税率都为13%====
        txtPurchaseTax.Text = "0.13";
        txtSaleTax.Text = "0.13";
        txtRate.Text = "0.00";//扣率
        if (ddlListDpfmType.Items.Count > 0)
        {
            ddlListDpfmType.SelectedValue = "0";//商品系列供应商品
        }
        txtItemSize.Text = "";
        txtPurchaseSpec.Text = "1.00";
        txtProductArea.Text = "";
        this.ddlUnitNo.ClearSelection();
        this.ddlUnitNo.SelectedIndex = 0;
        btnUp.Enabled = false;
        btnDown.Enabled = false;
        // Edit mode may have switched price boxes to password mode, and TextMode persists in
        // ViewState. The boxes are therefore set back to single-line before the rights are
        // applied.
        txtPrice.TextMode = TextBoxMode.SingleLine;
        txtSalePrice.TextMode = TextBoxMode.SingleLine;
        txtSaleMinPrice.TextMode = TextBoxMode.SingleLine;
        txtBasePrice.TextMode = TextBoxMode.SingleLine;
        txtBasePrice1.TextMode = TextBoxMode.SingleLine;
        txtBasePrice2.TextMode = TextBoxMode.SingleLine;
        txtBasePrice3.TextMode = TextBoxMode.SingleLine;
        txtBasePrice4.TextMode = TextBoxMode.SingleLine;
        txtBasePrice5.TextMode = TextBoxMode.SingleLine;
        txtBasePrice6.TextMode = TextBoxMode.SingleLine;
        txtBasePrice7.TextMode = TextBoxMode.SingleLine;
        txtBasePrice8.TextMode = TextBoxMode.SingleLine;
        txtVipPrice.TextMode = TextBoxMode.SingleLine;
        txtVipPrice2.TextMode = TextBoxMode.SingleLine;
        txtVipPrice3.TextMode = TextBoxMode.SingleLine;
        txtVipPrice4.TextMode = TextBoxMode.SingleLine;
        txtVipPrice5.TextMode = TextBoxMode.SingleLine;
        txtSchemePrice.TextMode = TextBoxMode.SingleLine;

        //===权限控制===//
        txtPrice.Enabled = GVar.PriceRight.Substring(0, 1).Equals("1");
        // The main price boxes are enabled by PriceRight positions 0, 2, 3, 4 and 5, and the
        // margin box follows position 0.
        txtSalePrice.Enabled = GVar.PriceRight.Substring(2, 1).Equals("1");
        txtSaleMinPrice.Enabled = GVar.PriceRight.Substring(2, 1).Equals("1");
        txtBasePrice.Enabled = GVar.PriceRight.Substring(3, 1).Equals("1");
        txtVipPrice.Enabled = GVar.PriceRight.Substring(4, 1).Equals("1");
        txtSchemePrice.Enabled = GVar.PriceRight.Substring(5, 1).Equals("1");
        txtMlRate.Enabled = GVar.PriceRight.Substring(0, 1).Equals("1");
        txtMlRate.TextMode = TextBoxMode.SingleLine;
        txtMlRate.Text = PubClass.FormatRate("0.00");
        // SelectedIndex -1 clears the age-group selection, so GenItemNo and ValidateInput treat
        // the age group as empty until the user picks one.
        ddlAgeGroup.SelectedIndex = -1;

        #region default,设定基本参数

        // The setup row whose item_no is "default" supplies house defaults. Each of its values
        // overwrites what was set above, except class, brand and supplier, which apply only when
        // not empty.
        BDItemSetupBll objitemSetup = new BDItemSetupBll();
        if (objitemSetup.Exists("default"))
        {
            DataTable dtdefault = objitemSetup.Select();
            DataRow[] dr = dtdefault.Select(" item_no='default'");
            if (dr != null && dr.Length > 0)
            {
                #region  类别信息

                if (dr[0]["item_clsno"].ToString().Trim() != "")
                {
                    txtItemCls.objNo.Text = dr[0]["item_clsno"].ToString().Trim();
                }

                #endregion

                #region  品牌信息

                if (dr[0]["item_brand"].ToString().Trim() != "")
                {
                    txtBranch.objNo.Text = dr[0]["item_brand"].ToString().Trim();
                    txtBranch.objName.Text = dr[0]["item_brandname"].ToString().Trim();
                }

                #endregion

                try
                {
                    // Uses the same on-demand item-type handling as setOrderMessage. Types "1" and
                    // "P" lock stock off; any other type unlocks the box and checks it.
                    // Exceptions, such as a stored type that is not in the list, are swallowed.
                    if (dr[0]["combine_sta"].ToString() == "" || dr[0]["combine_sta"].ToString() == null)
                    {
                        ddlItemType.SelectedIndex = 0;//商品类型后面加上默认值
                    }
                    else
                    {
                        if(dtdefault.Rows[0]["combine_sta"].ToString() == "4" && !ddlItemType.Items.Contains(new ListItem("自动转货", "4"))){
                            ddlItemType.Items.Add(new ListItem("自动转货", "4"));
                        }

                        if(dtdefault.Rows[0]["combine_sta"].ToString() == "P" && !ddlItemType.Items.Contains(new ListItem("自动加工", "P"))){
                            ddlItemType.Items.Add(new ListItem("自动加工", "P"));
                        }

                        ddlItemType.SelectedValue = dr[0]["combine_sta"].ToString();


                    }


                    if (ddlItemType.SelectedValue.Trim() == "1" || ddlItemType.SelectedValue.Trim() == "P") {
                        ckStock.Checked = false;
                        ckStock.Enabled = false;
                    }
                    else
                    {
                        ckStock.Checked = true;
                        ckStock.Enabled = true;
                    }
                }
                catch (Exception exp)
                { }

                #region  商品名称和助记码

                txtSubName.Text = dr[0]["item_subname"].ToString();
                txtHelpCode.Text = dr[0]["item_rem"].ToString();
                txtYear.Text = dr[0]["year_no"] == DBNull.Value ? "" : dr[0]["year_no"].ToString().Trim();
                ddlSeason.SelectedValue = dr[0]["season_no"] == DBNull.Value ? "" : dr[0]["season_no"].ToString().Trim();

                #endregion

                #region 供应商信息

                // A default supplier is resolved to its flag and rate in the same way as a
                // supplier from the query string.
                if (dr[0]["main_supcust"].ToString().Trim() != "")
                {
                    txtSupNo.objNo.Text = dr[0]["main_supcust"].ToString().Trim();

                    string supFlag = _objSupBll.selSupFlag2(txtSupNo.objNo.Text.Trim());
                    if (supFlag != "")
                    {
                        if (supFlag.Split('#').Length > 1)
                        {
                            txtSupFlag.Text = supFlag.Split('#')[0];
                            //============销售方式==============//
                            switch (txtSupFlag.Text.Trim())
                            {
                                case "购销":
                                    ckStock.Checked = true;
                                    txtCombRate.Enabled = false;
                                    break;
                                case "代销":
                                    ckStock.Checked = true;
                                    ckStock.Enabled = false;
                                    txtCombRate.Enabled = false;
                                    break;
                                case "联营":
                                    ckStock.Checked = false;
                                    ckStock.Enabled = false;
                                    this.lblCombRate.Text = "联营扣率：";
                                    txtCombRate.Enabled = true;
                                    txtCombRate.Text = PubClass.FormatRate(supFlag.Split('#')[1]);
                                    break;
                                case "扣率代销":
                                    ckStock.Checked = true;
                                    ckStock.Enabled = false;
                                    this.lblCombRate.Text = "代销扣率：";
                                    txtCombRate.Enabled = true;
                                    txtCombRate.Text = PubClass.FormatRate(supFlag.Split('#')[1]);
                                    break;
                                default:
                                    ckStock.Checked = true;
                                    txtCombRate.Enabled = false;
                                    break;
                            }
                        }
                    }
                }

                #endregion

                #region 初始化单位
                string unit = dr[0]["unit_no"].ToString().Trim();
                if (!string.IsNullOrEmpty(unit) && ddlUnitNo.Items.FindByText(unit) != null)
                {
                    ddlUnitNo.ClearSelection();
                    ddlUnitNo.Items.FindByText(unit).Selected = true;
                }
                #endregion
                txtItemSize.Text = dr[0]["item_size"].ToString().Trim();
                // A tax equal to 0.13 is shown as the formatted "0.13"; any other stored value is
                // passed through FormatRate.
                txtPurchaseTax.Text = SIString.TryDec(dr[0]["purchase_tax"].ToString()).Equals(0.13m) ? PubClass.FormatRate("0.13") : PubClass.FormatRate(dr[0]["purchase_tax"].ToString());
                txtSaleTax.Text = SIString.TryDec(dr[0]["sale_tax"].ToString()).Equals(0.13m) ? PubClass.FormatRate("0.13") : PubClass.FormatRate(dr[0]["sale_tax"].ToString());
                txtPrice.Text = PubClass.FormatPrice(dr[0]["price"].ToString().Trim());
                txtSalePrice.Text = PubClass.FormatPrice(dr[0]["sale_price"].ToString().Trim());
                txtBasePrice.Text = PubClass.FormatPrice(dr[0]["base_price"].ToString().Trim());
                txtVipPrice.Text = PubClass.FormatPrice(dr[0]["vip_price"].ToString());
                txtPoCycle.Text = PubClass.FormatPrice(dr[0]["po_cycle"].ToString());
                txtSaleMinPrice.Text = PubClass.FormatPrice(dr[0]["sale_min_price"].ToString());
                // The scheme price box is filled from the setup row's trans_price column.
                txtSchemePrice.Text = PubClass.FormatPrice(dr[0]["trans_price"].ToString());

                // The checkbox defaults follow the setup row. The promote flag stays on unless the
                // stored value is non-empty and not "1", so an empty column keeps it on.
                ckStock.Checked = dr[0]["item_stock"].ToString().Trim() == "1" ? true : false;
                ckDiscount.Checked = dr[0]["en_dis"].ToString().Trim() == "1" ? true : false;
                ckPoint.Checked = dr[0]["vip_acc_flag"].ToString().Trim() == "1" ? true : false;
                ckPromoteflag.Checked = (!string.IsNullOrEmpty(dr[0]["promote_flag"].ToString().Trim()) && dr[0]["promote_flag"].ToString().Trim() != "1") ? false : true;
                ckBranchPrice.Checked = dr[0]["branch_price"].ToString().Trim() == "1" ? true : false;
                ckChangePrice.Checked = dr[0]["change_price"].ToString().Trim() == "1" ? true : false;
                ckPresentPrice.Checked = dr[0]["en_gift"].ToString().Trim() == "1" ? true : false;
                ddlListDpfmType.SelectedValue = dr[0]["dpfm_type"].ToString().Trim();
                txtRate.Text = PubClass.FormatRate(dr[0]["return_rate"].ToString());//扣率
                this.ddlSubCodeRule.SelectedValue = string.IsNullOrEmpty(dr[0]["code_order"].ToString().Trim()) ? "0" : dr[0]["code_order"].ToString().Trim();
                txtSafeStandard.Text = SIString.TryStr(dr[0]["safe_standard"]);
                txtExecStandard.Text = SIString.TryStr(dr[0]["exec_standard"]);
                txtItemLevel.Text = SIString.TryStr(dr[0]["item_level"]);
                txtItemModel.Text = SIString.TryStr(dr[0]["model"]);
            }
        }

        #endregion
        // Applies the menu-dependent supplier edit rule for the branch set above.
        OnSupplyEnabled();

    }
    #endregion
    #region 复制
    /// <summary>
    /// 复制商品
    /// </summary>
    private void CopyAdd()
    {
        // Turns the loaded record into a new one. The item number, sub number and hidItem are
        // cleared so the save inserts; the creator and dates become the current ones; price rights
        // are applied again; and the picture file is duplicated under a new name so the copy does
        // not share the source file.
        strTitle = "复制新品";
        cbxAdd.Enabled = false;
        btnUp.Enabled = false;
        btnDown.Enabled = false;

        txtItemNo.Text = "";
        txtItemNo.Enabled = true;

        txtSubNo.Text = "";//自编码自动生成,必须复制为空

        if (txtBuildMan.Text.Trim() == "")
        {
            txtBuildMan.Text = GVar.OperName;
        }
        txtBuildDate.Text = DateTime.Now.ToString();
        if (PubClass.GetSystemValue("newprod_tiem").Trim() == "1")
            txtNewProd.Text = txtBuildDate.Text;
        txtModiOper.Text = "";
        txtModiDate.Text = "";
        // Clearing hidItem is what makes btnSave_Click take the insert path and run the uniqueness
        // checks in their new-record form.
        hidItem.Value = "";

        txtItemNo.Focus();
        //===权限控制===//

        txtPrice.Enabled = GVar.PriceRight.Substring(0, 1).Equals("1");
        txtSalePrice.Enabled = GVar.PriceRight.Substring(2, 1).Equals("1");
        txtSaleMinPrice.Enabled = GVar.PriceRight.Substring(2, 1).Equals("1");
        txtBasePrice.Enabled = GVar.PriceRight.Substring(3, 1).Equals("1");
        txtVipPrice.Enabled = GVar.PriceRight.Substring(4, 1).Equals("1");
        txtSchemePrice.Enabled = GVar.PriceRight.Substring(5, 1).Equals("1");
        txtMlRate.Enabled = GVar.PriceRight.Substring(0, 1).Equals("1");
        InitOtherPrice();
        txtBranchNo.Text = GVar.LoginBranchNo;
        this.btnColorSize.Enabled = !string.Equals(this.ddlSubCodeRule.SelectedValue, "3") && !string.Equals(this.ddlItemType.SelectedValue, "1");
        OnSupplyEnabled();

        // When the record has no picture there is nothing to duplicate, so the copy keeps no image
        // path.
        if (string.IsNullOrWhiteSpace(upLoadImg.imgUrl)) return;
        string oldPicPath = string.Empty;
        string newPicPath = string.Empty;
        string currentPicName = string.Empty;
        string newName = Guid.NewGuid().ToString();

        // The file name between the last '/' and the last '.' is replaced with a new GUID. For
        // example, "/img/AppItem/abc.jpg" gives istart 13 and ilength 16 − 12 − 1 = 3, so "abc"
        // becomes the GUID and ".jpg" stays. When the last '.' is not after the last '/', ilength
        // is negative and the method returns, keeping the original path.
        oldPicPath = upLoadImg.imgUrl;
        int istart = oldPicPath.LastIndexOf('/') + 1;
        int ilength = oldPicPath.LastIndexOf('.') - oldPicPath.LastIndexOf('/') - 1;
        if (istart + ilength >= oldPicPath.Length || istart < 0 || ilength < 0) return;
        currentPicName = upLoadImg.imgUrl.Substring(istart, ilength);
        if (!string.IsNullOrWhiteSpace(currentPicName))
        {
            newPicPath = oldPicPath.Replace(currentPicName, newName);
        }
        #region 复制图片
        // The file is copied only when the source exists under Server.MapPath. The control is then
        // pointed at newPicPath either way, and that path is empty when no name was found.
        if (File.Exists(Server.MapPath(oldPicPath)) && !string.IsNullOrWhiteSpace(newPicPath))
        {
            File.Copy(Server.MapPath(oldPicPath), Server.MapPath(newPicPath));
        }
        #endregion
        upLoadImg.SetImage(newPicPath);
    }
    #endregion
    //================界面到数据转换部分=======================//
    #region 界面到数据转换部分

    #region ControlToModel
    private void ControlToModel()
    {
        // Copies every form field into the model for btnSave_Click. Text is trimmed, class and
        // brand codes are upper-cased, and empty numeric boxes become 0. The subcodes come
        // straight from the posted form fields "subcodes", "customcodes", "color<code>" and
        // "size<code>" rather than from server controls.
        model.item_no = txtItemNo.Text.Trim();
        model.item_name = txtItemName.Text.Trim();
        model.item_subname = txtSubName.Text.Trim();
        // With bi_sub_have_set set to "1", an empty sub number is stored as "0"; otherwise the box
        // text is stored as typed, including an empty string.
        if (PubClass.GetSystemValue("bi_sub_have_set") != "1")
            model.item_subno = txtSubNo.Text.Trim();
        else
        {
            if (txtSubNo.Text.Trim() == "")
                model.item_subno = "0";
            else
                model.item_subno = txtSubNo.Text.Trim();
        }
        model.item_rem = txtHelpCode.Text.Trim();
        model.item_clsno = txtItemCls.objNo.Text.Trim().ToUpper();
        model.item_brand = txtBranch.objNo.Text.Trim().ToUpper();
        // Maps the display text back to the stored flag letter. 租赁 maps to "D", and any unknown
        // text, including an empty one, maps to "A".
        switch (txtSupFlag.Text.Trim())
        {
            case "购销":
                model.item_sup_flag = "A";
                break;
            case "代销":
                model.item_sup_flag = "B";
                break;
            case "联营":
                model.item_sup_flag = "C";
                break;
            case "租赁":
                model.item_sup_flag = "D";
                break;
            case "扣率代销":
                model.item_sup_flag = "F";
                break;
            default:
                model.item_sup_flag = "A";
                break;
        }
        // TryDec with a fallback of 0, so a rate that does not parse is saved as 0.
        model.sup_ly_rate = SIString.TryDec(txtCombRate.Text.Trim(), 0);
        model.main_supcust = txtSupNo.objNo.Text.Trim();
        // unit_no stores the unit's display name. btnSave_Click checks that ddlUnitNo has a
        // selected item before this runs, since SelectedItem would otherwise be null.
        model.unit_no = ddlUnitNo.SelectedItem.Text;
        model.item_picture = upLoadImg.imgUrl;
        model.combine_sta = ddlItemType.SelectedValue;

        model.po_cycle = SIString.TryInt(txtPoCycle.Text.Trim());
        model.vip_acc_num = SIString.TryDec(txtVipAccNum.Text.Trim(), 0);
        model.measure_flag = "0";
        model.sale_flag = ddlSaleFlag.SelectedValue;
        model.item_supcust = txtItemSupcust.Text.Trim();
        model.memo = txtItemRemark.Text.Trim();
        model.valid_days = 0;
        model.item_size = txtItemSize.Text.Trim();
        model.product_area = txtProductArea.Text.Trim();
        model.purchase_spec = SIString.TryDec(txtPurchaseSpec.Text.Trim(), 0);
        // An empty build date means now; otherwise Convert.ToDateTime parses the box, and a date
        // it cannot parse throws into btnSave_Click's catch.
        if (txtBuildDate.Text.Trim() == "")
            model.build_date = DateTime.Now;
        else
            model.build_date = Convert.ToDateTime(txtBuildDate.Text.Trim());
        // With newprod_tiem set to "1", an empty new-product date takes the build date's day
        // formatted as yyyy-MM-dd.
        if (PubClass.GetSystemValue("newprod_tiem").Trim() == "1" && string.IsNullOrEmpty(txtNewProd.Text.Trim()))
            model.newprod_tiem = model.build_date.Value.Date.ToString("yyyy-MM-dd");
        else
            model.newprod_tiem = txtNewProd.Text.Trim();
        // If the creator shown is empty or is the current operator, the current operator id is
        // saved. A record loaded for editing keeps its original creator id from txtBuildNo.
        if (txtBuildMan.Text.Trim() == "" || txtBuildMan.Text.Trim() == GVar.OperName)
            model.oper_id = GVar.OperId;
        else
            model.oper_id = txtBuildNo.Text.Trim();
        model.unit_no = ddlUnitNo.SelectedItem.Text;
        model.code_order = ddlSubCodeRule.SelectedValue;
        model.year_no = txtYear.Text;
        model.season_no = ddlSeason.SelectedValue;
        model.fabric_no = ucFabric.objNo.Text.Trim();
        model.lining_no = ucLining.objNo.Text.Trim();
        model.item_level = txtItemLevel.Text.Trim();
        model.model = txtItemModel.Text.Trim();
        model.safe_standard = txtSafeStandard.Text.Trim();
        model.exec_standard = txtExecStandard.Text.Trim();
        model.price_property = ddlPriceProperty.SelectedValue;
        model.age_id = ddlAgeGroup.SelectedValue;
        // Group ids are written only when the hidden fields hold a value; otherwise the model
        // keeps its default.
        if (!string.IsNullOrWhiteSpace(this.hidSizeGroupId.Value))
        {
            model.size_group_id = this.hidSizeGroupId.Value;
        }
        if (!string.IsNullOrWhiteSpace(this.hidColorGroupId.Value))
        {
            model.color_group_id = this.hidColorGroupId.Value;
        }
        string autoGen = PubClass.GetSystemValue("bi_auto_itemno_set").Trim();
        // customcodes is split keeping empty entries so its positions line up with subcodes, and
        // an empty or missing custom code falls back to the subcode. For example, subcodes
        // "A01,A02" with customcodes ",X9" give the barcodes "A01" and "X9". Color and size are
        // read from the form fields named after each subcode.
        if (!string.IsNullOrWhiteSpace(Request.Form["subcodes"]))
        {
            int counter = 0;
            string[] customcodes = Request.Form["customcodes"] == null ? new string[0] : Request.Form["customcodes"].Split(new char[] { ',' }, StringSplitOptions.None);
            string[] subcodes = Request.Form["subcodes"].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string subcode in subcodes)
            {
                string code = customcodes.Length <= counter || string.IsNullOrEmpty(customcodes[counter]) ? subcode : customcodes[counter];
                string color = Request.Form[string.Format("color{0}", subcode)];
                string size = Request.Form[string.Format("size{0}", subcode)];
                // The choice depends on isAdd, which btnSave_Click sets before calling this
                // method.
                if (autoGen != "0" && !string.IsNullOrEmpty(autoGen) && isAdd)//款号自动生成的新增商品,子码中的款号占位符替换为实际款号
                {
                    model.subcodes.Add(new t_bd_item_barcode
                    {
                        item_no = model.item_no,
                        item_barcode = code.Replace("********", model.item_no),
                        modify_date = DateTime.Now,
                        color_code = color,
                        size_code = size
                    });
                }
                else
                {
                    model.subcodes.Add(new t_bd_item_barcode
                    {
                        item_no = model.item_no,
                        item_barcode = code,
                        modify_date = DateTime.Now,
                        color_code = color,
                        size_code = size
                    });
                }
                counter++;
            }
        }
        else if (string.Equals(model.code_order, "3"))
        {
            // Rule "3" with no posted subcodes produces exactly one barcode equal to the item
            // number, with color and size "00".
            model.subcodes.Clear();
            model.subcodes.Add(new t_bd_item_barcode
            {
                item_no = model.item_no,
                item_barcode = model.item_no,
                modify_date = DateTime.Now,
                color_code = "00",
                size_code = "00"
            });
        }

        // Purchase tax uses Decimal.Parse, so text that is not numeric throws and ends in
        // btnSave_Click's failure alert. The other rates and prices use TryDec.
        model.purchase_tax = (txtPurchaseTax.Text.Trim() != "") ? Decimal.Parse(txtPurchaseTax.Text.Trim()) : 0;
        model.sale_tax = (txtSaleTax.Text.Trim() != "") ? SIString.TryDec(txtSaleTax.Text) : 0;
        model.price = (txtPrice.Text.Trim() != "") ? SIString.TryDec(txtPrice.Text) : 0;
        model.sale_price = (txtSalePrice.Text.Trim() != "") ? SIString.TryDec(txtSalePrice.Text) : 0;
        model.base_price = (txtBasePrice.Text.Trim() != "") ? SIString.TryDec(txtBasePrice.Text) : 0;
        model.base_price1 = (txtBasePrice1.Text.Trim() != "") ? SIString.TryDec(txtBasePrice1.Text) : 0;
        model.base_price2 = (txtBasePrice2.Text.Trim() != "") ? SIString.TryDec(txtBasePrice2.Text) : 0;
        model.base_price3 = (txtBasePrice3.Text.Trim() != "") ? SIString.TryDec(txtBasePrice3.Text) : 0;
        model.base_price4 = (txtBasePrice4.Text.Trim() != "") ? SIString.TryDec(txtBasePrice4.Text) : 0;
        model.base_price5 = (txtBasePrice5.Text.Trim() != "") ? SIString.TryDec(txtBasePrice5.Text) : 0;
        model.base_price6 = (txtBasePrice6.Text.Trim() != "") ? SIString.TryDec(txtBasePrice6.Text) : 0;
        model.base_price7 = (txtBasePrice7.Text.Trim() != "") ? SIString.TryDec(txtBasePrice7.Text) : 0;
        model.base_price8 = (txtBasePrice8.Text.Trim() != "") ? SIString.TryDec(txtBasePrice8.Text) : 0;
        model.vip_price = (txtVipPrice.Text.Trim() != "") ? SIString.TryDec(txtVipPrice.Text) : 0;
        model.vip_price2 = (txtVipPrice2.Text.Trim() != "") ? SIString.TryDec(txtVipPrice2.Text) : 0;
        model.vip_price3 = (txtVipPrice3.Text.Trim() != "") ? SIString.TryDec(txtVipPrice3.Text) : 0;
        model.vip_price4 = (txtVipPrice4.Text.Trim() != "") ? SIString.TryDec(txtVipPrice4.Text) : 0;
        model.vip_price5 = (txtVipPrice5.Text.Trim() != "") ? SIString.TryDec(txtVipPrice5.Text) : 0;
        model.scheme_price = (txtSchemePrice.Text.Trim() != "") ? SIString.TryDec(txtSchemePrice.Text.Trim()) : 0;
        model.sale_min_price = (txtSaleMinPrice.Text.Trim() != "") ? SIString.TryDec(txtSaleMinPrice.Text.Trim()) : 0;
        if (ckBranchPrice.Checked)
            model.branch_price = "1";
        else
            model.branch_price = "0";
        if (ckChangePrice.Checked)
            model.change_price = "1";
        else
            model.change_price = "0";
        if (ckPresentPrice.Checked)
            model.en_gift = "1";
        else
            model.en_gift = "0";
        if (ckStock.Checked)
            model.item_stock = "1";
        else
            model.item_stock = "0";

        // Item types "1" and "P" never manage stock, whatever the checkbox says; this runs after
        // the checkbox is read, so it wins.
        if (model.combine_sta == "1" || model.combine_sta == "P"){
            model.item_stock = "0";
        }
        
        // status is always saved as "1".
        model.status = "1";
        if (ckDiscount.Checked)
            model.en_dis = "1";
        else
            model.en_dis = "0";
        if (ckPoint.Checked)
            model.vip_acc_flag = "1";
        else
            model.vip_acc_flag = "0";
        if (ckPromoteflag.Checked)
            model.promote_flag = "1";
        else
            model.promote_flag = "0";

        model.dpfm_type = ddlListDpfmType.SelectedValue;
        if(string.IsNullOrEmpty(txtRate.Text))
            model.return_rate = 0;
        else
            model.return_rate = SIString.TryDec(txtRate.Text);
        #region 自编码
        // Only the custom attributes' codes are saved; their names are looked up again from base
        // codes when the record is loaded.
        model.product_area = txtProductArea.Text.Trim();
        model.pro_code1 = txtProCode1.objNo.Text;
        model.pro_code2 = txtProCode2.objNo.Text;
        model.pro_code3 = txtProCode3.objNo.Text;
        model.pro_code4 = txtProCode4.objNo.Text;
        model.pro_code5 = txtProCode5.objNo.Text;
        model.pro_code6 = txtProCode6.objNo.Text;
        model.pro_code7 = txtProCode7.objNo.Text;
        model.pro_code8 = txtProCode8.objNo.Text;
        model.pro_code9 = txtProCode9.objNo.Text;
        model.pro_code10 = txtProCode10.objNo.Text;
        model.pro_code11 = txtProCode11.objNo.Text;
        model.pro_code12 = txtProCode12.objNo.Text;
        model.pro_code13 = txtProCode13.objNo.Text;
        model.pro_code14 = txtProCode14.objNo.Text;
        model.pro_code15 = txtProCode15.objNo.Text;
        #endregion
    }
    #endregion

    #region ModelToControl
    /// <summary>
    /// Fills the main text boxes, prices and checkboxes from the given model. Unlike
    /// setOrderMessage, it applies no price rights or masking. It calls Trim or ToString on the
    /// string properties, so those must not be null.
    /// </summary>
    private void ModelToControl(t_bd_appitem_info model)
    {
        //（修改）
        txtItemNo.Text = model.item_no.Trim();
        txtItemName.Text = model.item_name.Trim();
        txtSubName.Text = model.item_subname.Trim();
        txtSubNo.Text = model.item_subno.Trim();
        txtHelpCode.Text = model.item_rem.Trim();
        txtItemCls.objNo.Text = model.item_clsno.Trim();
        txtBranch.objNo.Text = model.item_brand.Trim();

        txtItemSize.Text = model.item_size.Trim();
        txtProductArea.Text = model.product_area.Trim();
        txtPurchaseSpec.Text = model.purchase_spec.ToString();
        if (model.build_date == null)
            txtBuildDate.Text = string.Empty;
        else
            txtBuildDate.Text = model.build_date.ToString();
        // Shows the operator id, not a name, in the creator box.
        txtBuildMan.Text = model.oper_id.ToString().Trim();

        txtModiDate.Text = PubClass.FormatDate(model.modify_date);
        txtModiOper.Text = model.modify_oper_id.Trim();
        txtProductArea.Text = model.product_area.Trim();
        txtSupNo.objNo.Text = model.main_supcust.Trim();
        txtPurchaseTax.Text = PubClass.FormatRate(model.purchase_tax);
        txtSaleTax.Text = PubClass.FormatRate(model.sale_tax);
        //===进价===//

        txtPrice.Text = PubClass.FormatPrice(model.price.ToString().Trim());
        //===零售价===//

        txtSalePrice.Text = PubClass.FormatPrice(model.sale_price.ToString().Trim());
        //===批发价===//
        txtBasePrice.Text = PubClass.FormatPrice(model.base_price.ToString().Trim());
        //===VIP价格===//
        txtVipPrice.Text = PubClass.FormatPrice(model.vip_price);
        txtVipPrice2.Text = PubClass.FormatPrice(model.vip_price2);
        txtVipPrice3.Text = PubClass.FormatPrice(model.vip_price3);
        txtVipPrice4.Text = PubClass.FormatPrice(model.vip_price4);
        txtVipPrice5.Text = PubClass.FormatPrice(model.vip_price5);
        txtSchemePrice.Text = PubClass.FormatPrice(model.scheme_price);

        if (model.item_stock.ToString().Trim() == "1")
            ckStock.Checked = true;
        else
            ckStock.Checked = false;
        if (model.en_dis.ToString().Trim() == "1")
            ckDiscount.Checked = true;
        else
            ckDiscount.Checked = false;
        if (model.vip_acc_flag.ToString().Trim() == "1")
            ckPoint.Checked = true;
        else
            ckPoint.Checked = false;
        if (string.IsNullOrEmpty(model.promote_flag.ToString().Trim()) || model.promote_flag.ToString().Trim() == "1")
            ckPromoteflag.Checked = true;
        else
            ckPromoteflag.Checked = false;
        if (model.en_gift.ToString().Trim() == "1")
            ckPresentPrice.Checked = true;
        else
            ckPresentPrice.Checked = false;
        txtItemSupcust.Text = model.item_supcust.Trim();
        txtItemRemark.Text = model.memo.Trim();
        txtSaleMinPrice.Text = PubClass.FormatPrice(model.sale_min_price);
        ddlListDpfmType.SelectedValue = model.dpfm_type.Trim();
        txtRate.Text = PubClass.FormatRate(model.return_rate);//扣率
    }
    #endregion

    #region 表格绑定和多商品一起插入
    protected void gvList_Bind()
    {
    }
    #endregion

    //操作部分
    #region 隐藏按钮
    protected void btnHid_Click(object sender, EventArgs e)
    {
        //====自动检查此供应商供应商是否扣率代销===//
        string strTradeVersions = PubClass.GetSystemValue("TradeVersions");
        // Runs after a supplier is chosen. The supplier must pass OnSupplyValidate for the
        // application branch; otherwise the picker is cleared and the reason is alerted. A valid
        // supplier's flag and rate then drive the stock box and the rate box, with extra limits
        // under TradeVersions "A".
        string supcustNo = txtSupNo.objNo.Text.Trim();
        string branchNo = txtBranchNo.Text.Trim();
        string errMessage = string.Empty;

        if (!OnSupplyValidate(supcustNo, branchNo, ref errMessage))
        {
            this.txtSupNo.objNo.Text = "";
            this.txtSupNo.objTextShow.Text = "";
            BasePage.Alert(errMessage, this.Page);
            return;
        }

        // selSupFlag2 returns "flag#rate"; a result without '#' leaves the flag box and stock
        // settings unchanged.
        string supFlag = _objSupBll.selSupFlag2(txtSupNo.objNo.Text.Trim());
        if (supFlag != "")
        {
            if (supFlag.Split('#').Length > 1)
            {
                txtSupFlag.Text = supFlag.Split('#')[0];
                //============销售方式==============//
                switch (txtSupFlag.Text.Trim())
                {
                    // Under TradeVersions "A", item type "A" leaves the stock box as it is. Type
                    // "4" is checked but not unlocked, because btnSave_Click requires type 4 to
                    // manage stock.
                    case "购销":
                        if (strTradeVersions == "A")//对我方需要控制
                        {
                            if (this.ddlItemType.SelectedValue.Trim() != "A"){
                                ckStock.Checked = true;
                                if(this.ddlItemType.SelectedValue.Trim() != "4"){
                                    ckStock.Enabled = true;
                                }
                            }
                        }
                        else
                        {
                            ckStock.Checked = true;
                            ckStock.Enabled = true;
                        }
                        txtCombRate.Enabled = false;
                        break;
                    // For 扣率代销, checkSupplyWithWeight runs before the stock and rate updates; for
                    // 联营 it runs after them. That check may replace the supplier and reset these
                    // boxes for combined, mixed-sale or automatic-transfer items.
                    case "扣率代销":
                        checkSupplyWithWeight();
                        if (strTradeVersions == "A")//对我方需要控制
                        {
                            if (this.ddlItemType.SelectedValue.Trim() != "A"){
                                ckStock.Checked = true;
                                ckStock.Enabled = false;
                            }
                        }
                        else
                        {
                            ckStock.Checked = true;
                            ckStock.Enabled = false;
                        }
                        lblCombRate.Text = "代销扣率：";
                        txtCombRate.Enabled = true;
                        txtCombRate.Text = PubClass.FormatRate(supFlag.Split('#')[1]);
                        break;
                    case "联营":
                        ckStock.Checked = false;
                        ckStock.Enabled = false;
                        lblCombRate.Text = "联营扣率：";
                        txtCombRate.Enabled = true;
                        txtCombRate.Text = PubClass.FormatRate(supFlag.Split('#')[1]);
                        checkSupplyWithWeight();
                        break;
                    default:
                        ckStock.Checked = true;
                        ckStock.Enabled = true;
                        txtCombRate.Enabled = false;
                        break;
                }
            }
        }

        // When supplier names are hidden, the display box is rewritten as "[code]****".
        _isSupVisible = CommonDAL.GetIsSupVisible(GVar.LoginBranchNo) == "0" && GVar.TradeType != "0" && GVar.TradeType != "99";
        if (_isSupVisible)
        {
            txtSupNo.objTextShow.Text = string.Format("[{0}]{1}", txtSupNo.objNo.Text, !_isSupVisible ? txtSupNo.objName.Text.Trim() : "****");
        }

        // Calls the client function rebindSubcodeEventsHandle after this postback, as every alert
        // on this page also does.
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "reload", "rebindSubcodeEventsHandle();", true);

    }


    /// <summary>
    /// 判断该据点是否有供应商权限
    /// </summary>
    /// <param name="supplyNo">供应商档号</param>
    /// <param name="branchNo">据点</param>
    /// <returns></returns>
    public bool OnSupplyValidate(string supplyNo, string branchNo, ref string message)
    {
        #region 权限控制
        // Returns true only when the supplier and the branch both exist and the supplier's
        // branch_grant allows the branch. A grant of "0000" passes for any branch, and a
        // headquarters branch accepts nothing else. Every failure, including an exception, sets
        // message and falls through to return false.
        try
        {
            DataTable dt = _branchBll.SelectBranch();
            List<t_bd_branch_info> list = dt.ToList<t_bd_branch_info>()
                                            .Where(x => x.branch_no == branchNo)
                                            .ToList();
            t_bd_branch_info model = list.DefaultIfEmpty(null)
                                         .First();

            // SelectSup results are filtered again by exact supcust_no. No match gives null and
            // the "supplier does not exist" message.
            dt = _objSupcustBll.SelectSup(supplyNo);
            List<t_bd_supcust_info> suppliers = dt.ToList<t_bd_supcust_info>()
                                                  .Where(x => x.supcust_no == supplyNo)
                                                  .ToList();
            t_bd_supcust_info supplier = suppliers.DefaultIfEmpty(null)
                                                  .First();
            if (supplier != null)
            {
                if (model != null)
                {
                    if (model.trade_type == "1" || model.branch_header != "0000")//表示非总部
                    {
                        // A trade_type "1" branch compares the grant with its own number; other
                        // non-headquarters branches compare it with their branch_header. For
                        // example, branch B01 with trade_type "1" accepts grant "B01" or "0000"
                        // and refuses "B02".
                        string branch_header = model.trade_type == "1" ? model.branch_no : model.branch_header;
                        if (supplier.branch_grant == "0000"){ return true; }
                        else if (supplier.branch_grant == branch_header){ return true; }
                        else{ message = string.Format("供应商{0}不属于加盟商{1},不能使用！", supplyNo, branch_header); }
                    }
                    else//总部
                    {
                        if (supplier.branch_grant == "0000") { return true; }
                        else{ message = string.Format("机构[{0}]没有供应商权限或供应商{1}不属于总部,不能使用！", branchNo, supplyNo); }
                    }
                }
                else{ message = string.Format("门店{0}不存在！", branchNo); }
            }
            else{ message = string.Format("供应商{0}不存在！", supplyNo); }
        }
        catch (Exception ex)
        { message = ex.Message; }

        return false;


        #endregion
    }


    #endregion
    #endregion
    protected void btnSave_Click(object sender, EventArgs e)
    {
        // The demo check is like Page_Load's, but only the new mode (type "1") is blocked here,
        // and the handler carries on after disabling the buttons.
        if (GVar.IsDemo)
        {
            DateTime dt = DateTime.Now;
            dt = dt.Date;

            if (!string.IsNullOrEmpty(GVar.SysNewDate) && GVar.SysNewDate.Length > 9)
            {
                string strsysdate = GVar.SysNewDate;
                dt = DateTime.Parse(strsysdate);
            }

            TimeSpan ts = DateTime.Now - dt;
            int days = ts.Days;
            DataTable Item_RecordCount = _objItemInfoBll.Select();
            if (days > 10 || (Item_RecordCount != null && Item_RecordCount.Rows.Count >= 100))
            {
                if (Request.QueryString["type"] == "1")
                {
                    string message = days > 10 ? "演示版：安装超过10天不能新增" : "演示版：记录超过100不能新增";
                    System.Web.UI.ScriptManager.RegisterStartupScript(this, this.GetType(), "popscript", "<script>alert('" + message + "');rebindSubcodeEventsHandle();</script>", false);
                    btnSave.Enabled = false;
                    btnInsert.Enabled = false;
                    btnCopy.Enabled = false;
                    pnlData.Enabled = false;
                }
            }
        }
        //=========还原选项卡==========//
        BasePage.RegisterJs("ShowIsDiv(" + HLastID.Value + ",'" + HLastName.Value + "');", this.Page);

        // isAdd is true for an empty item number, or for one that ExistsBar does not find in the
        // item table. ControlToModel relies on this value.
        isAdd = string.IsNullOrEmpty(txtItemNo.Text);
        if (!isAdd && !_objItemInfoBll.ExistsBar(txtItemNo.Text))
        {
            isAdd = true;
        }
        //==========如果保存成功，还需要保存==============//
        HisSave.Value = "1";

        // Reset on each save; the branches below set it again only when the user typed the number.
        isInputItemNo = false;
       //==========商品编号自动生成==============//如 1001，1002，1003...，或 001，002，003...
       string auto_itemno_set = PubClass.GetSystemValue("bi_auto_itemno_set").Trim();
       //==========商品子编码自动生成==============//如 1001，1002，1003...，或 001，002，003...
       string auto_subno_set = PubClass.GetSystemValue("bi_auto_subno_set").Trim();

       //==========联营或扣率，消息提示，但是不阻断==========//
       if (txtSupFlag.Text.Trim() == "联营" || txtSupFlag.Text.Trim() == "扣率代销")
        {
            // A zero rate for 联营 or 扣率代销 only warns; the save continues.
            if (SIString.TryDec(txtCombRate.Text.Trim(), 0) == 0)
            {
                System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('联营或扣率代销的商品,扣率等于0');rebindSubcodeEventsHandle();</script>", false);
            }
        }

        //==========商品号输入框值为空==========//
        if (string.IsNullOrEmpty(txtItemNo.Text.Trim()))
        {
            // With auto numbering, GenItemNo fills txtItemNo, and a false result means it has
            // already shown an alert. Without auto numbering, an empty item number stops the save.
            if (auto_itemno_set != "0" && auto_itemno_set != "")
            {
                if (!this.GenItemNo(auto_itemno_set))
                {
                    return;
                }
            }
            else
            {
                System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('款号不能为空，请输入！');rebindSubcodeEventsHandle();</script>", false);
                txtItemNo.Focus();
                return;
            }
        }
        else
        {
            isInputItemNo = true;
            // Only for a new application with verify_plu set to "1" is a typed number passed
            // through GetPLU. That function appends a check digit to 7- or 12-digit numbers and
            // recomputes it for 8- or 13-digit ones.
            if (hidItem.Value.Trim() == "" && PubClass.GetSystemValue("verify_plu") == "1")//新增,检验PLU
            {
                txtItemNo.Text = GetPLU(txtItemNo.Text.Trim());
            }
        }
        
        //==========商品名称输入框值为空==========//
        if (string.IsNullOrEmpty(txtItemName.Text.Trim()))
        {
            // With bi_auto_name_set set to "1", an empty name becomes the brand name followed by
            // the item number. The short name and a help code of at most 10 characters from
            // getZJMCode are derived from it, and a brand must be chosen first.
            if (PubClass.GetSystemValue("bi_auto_name_set") == "1")
            {
                if (string.IsNullOrEmpty(txtBranch.objNo.Text.Trim()))
                {
                    System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('设定了品名按品牌+款号自动生成,请先选择品牌！');rebindSubcodeEventsHandle();</script>", false);
                    txtBranch.objNo.Focus();
                    return;
                }
                txtItemName.Text = txtBranch.objName.Text.Trim() + txtItemNo.Text.Trim();
                txtItemName.Text = SIString.GetString(txtItemName.Text, 80);
                txtSubName.Text = SIString.GetString(txtItemName.Text, 20);
                string zjm = PubClass.getZJMCode(txtItemName.Text.Trim());
                if (zjm.Length > 10)
                {
                    zjm = zjm.Substring(0, 10);
                }
                txtHelpCode.Text = zjm;
            }
            else
            {
                System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('商品名称不能为空，请输入！');rebindSubcodeEventsHandle();</script>", false);
                txtSubName.Focus();
                txtItemName.Focus();
                return;
            }
        }
        else
        {
            // A typed name is also limited to 80 characters. The short name and help code are
            // filled only when empty, and the help code is cut to 10 characters in either case.
            txtItemName.Text = SIString.GetString(txtItemName.Text, 80);
            if (string.IsNullOrEmpty(txtSubName.Text.Trim()))
            {
                txtSubName.Text = SIString.GetString(txtItemName.Text, 20);//;文本数据会被截取
            }
            string zjm;
            if (string.IsNullOrEmpty(txtHelpCode.Text.Trim()))
            {
                zjm = PubClass.getZJMCode(txtItemName.Text.Trim());
            }
            else
            {
                zjm = txtHelpCode.Text.Trim();
            }
            if (zjm.Length > 10)
            {
                zjm = zjm.Substring(0, 10);
            }
            txtHelpCode.Text = zjm;
        }

        //==========判断商品名称是否存在==========//
        if (PubClass.GetSystemValue("bd_repeat_itemname") != "1")
        {
            // Unless bd_repeat_itemname is "1", duplicate names are refused. A new application
            // checks with mode "1&", and an edit checks with "3&" followed by the edited item
            // number.
            bool bItemNameExists = false;
            if (hidItem.Value.Trim() == "")
            {
                bItemNameExists = _objItemInfoBll.ItemExist(txtItemName.Text.Trim(), "1&");//此参数,只有名称不为空的情况下使用
            }
            else
            {
                bItemNameExists = _objItemInfoBll.ItemExist(txtItemName.Text.Trim(), "3&" + hidItem.Value.Trim());//此参数,只有名称不为空的情况下使用
            }
            if (bItemNameExists)
            {
                System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('商品名称已经存在,请在[基本档案]->[商品设置]中修改设置或者重新输入商品名称！');rebindSubcodeEventsHandle();</script>", false);
                txtItemName.Focus();
                return;
            }
        }

        // With item_cls_end set to "1", only leaf classes are allowed: a code at least two
        // characters shorter than GetClslong's length is refused. For example, with length 6,
        // "0102" (4 ≤ 4) is refused and "010203" passes.
        if (PubClass.GetSystemValue("item_cls_end").Trim().Equals("1"))
        {
            string levelList = PubClass.GetSystemValue("item_cls_level").Trim();
            int cslLength = 0, dsplitLength = 0;
            dsplitLength = 0; int.TryParse(levelList, out dsplitLength);
            cslLength = _objItemInfoBll.GetClslong(txtItemCls.objNo.Text.Trim());
            if (txtItemCls.objNo.Text.Trim().Length <= cslLength - 2)
            {
                System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('系统设置了只能选择末级类别编码！');rebindSubcodeEventsHandle();</script>", false);
                txtItemCls.objNo.Focus();
                return;
            }
        }

        //==========商品自编码输入框值为空==========//
        if (string.IsNullOrWhiteSpace(txtSubNo.Text.Trim()))
        {
            // An empty sub number is generated only when bi_auto_subno_set is set. Otherwise it
            // stays empty, and a later check decides whether that is allowed.
            if (auto_subno_set != "0" && auto_subno_set != "")
            {
                //==========款号按前缀分类设置==========//
                if (string.IsNullOrEmpty(txtItemCls.objNo.Text.Trim()) && auto_itemno_set.StartsWith("cls/"))
                {
                    System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('设定了款号按类别为前缀自动生成，请先选择类别！');rebindSubcodeEventsHandle();</script>", false);
                    txtItemCls.objNo.Focus();
                    return;
                }
               

                #region 款号前几位
                // itemno/N takes the last N characters of the item number, or the whole number
                // when it is shorter; for example, "itemno/3" with "AB12345" gives "345". equalno/
                // copies the item number, month/ gives the bill month as yyyyMM followed by 0001,
                // and any other rule asks AutoItemNo using the class and supplier.
                if (auto_subno_set.StartsWith("itemno/"))
                {
                    string[] array = auto_subno_set.Split('/');
                    int length = Convert.ToInt32(array[1]);
                    if (txtItemNo.Text.Length < length)
                    {
                        length = txtItemNo.Text.Length;
                    }
                    txtSubNo.Text = txtItemNo.Text.Substring(txtItemNo.Text.Length - length);
                }
                else if (auto_subno_set.StartsWith("equalno/"))
                {
                    txtSubNo.Text = txtItemNo.Text;
                }
                else if (auto_subno_set.StartsWith("month/"))
                {
                    SIFunctions si = new SIFunctions();
                    DateTime dtime = si.GetSystemBill(DateTime.Now.Date);
                    txtSubNo.Text = dtime.ToString("yyyyMM") + "0001";
                }
                else
                {
                   
                   txtSubNo.Text=_objItemInfoBll.AutoItemNo(auto_subno_set,txtItemCls.objNo.Text.Trim(),"subno",txtSupNo.objNo.Text);
                  
                }
                #endregion
                // An empty generated value is treated as a clash and stops the save.
                if (string.IsNullOrEmpty(txtSubNo.Text.Trim()))
                {
                    System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('商品自编码已经存在,请在[基本档案]->[商品设置]中修改设置或者重新输入商品自编码！');rebindSubcodeEventsHandle();</script>", false);
                    txtSubNo.Focus();
                    return;
                }
                //==========商品自编码重复判断==========//
                if (PubClass.GetSystemValue("bi_code_repeatabili") != "1")
                {
                    // Unless bi_code_repeatabili is "1", the sub number must be unique. A new
                    // application uses mode "2&", and an edit uses "4&" followed by the edited
                    // item number.
                    bool bSubNoExists = false;//商品自编码存在或不在
                    if (hidItem.Value.Trim() == "")
                    {
                        bSubNoExists = _objItemInfoBll.ItemExist(txtSubNo.Text.Trim(), "2&");
                    }
                    else
                    {
                        bSubNoExists = _objItemInfoBll.ItemExist(txtSubNo.Text.Trim(), "4&" + hidItem.Value.Trim());
                    }
                    if (bSubNoExists)
                    {
                        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('商品自编码已经存在,请在[基本档案]->[商品设置]中修改设置或者重新输入商品自编码！');rebindSubcodeEventsHandle();</script>", false);
                        txtSubNo.Focus();
                        return;
                    }
                }
            }
        }
        else
        {

            //==========商品自编码重复判断==========//
            if (PubClass.GetSystemValue("bi_code_repeatabili") != "1")
            {
                // The uniqueness check is skipped for a sub number of "0" when bi_sub_have_set is
                // not "1".
                if (!(PubClass.GetSystemValue("bi_sub_have_set") != "1" && txtSubNo.Text.Trim() == "0"))//自动设置并且为0时,不用判断
                {
                    bool bSubNoExists = false;//商品自编码存在或不在
                    if (hidItem.Value.Trim() == "")
                    {
                        bSubNoExists = _objItemInfoBll.ItemExist(txtSubNo.Text.Trim(), "2&");
                    }
                    else
                    {
                        bSubNoExists = _objItemInfoBll.ItemExist(txtSubNo.Text.Trim(), "4&" + hidItem.Value.Trim());
                    }
                    if (bSubNoExists)
                    {
                        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('商品自编码已经存在,请在[基本档案]->[商品设置]中修改设置或者重新输入商品自编码！');rebindSubcodeEventsHandle();</script>", false);
                        txtSubNo.Focus();
                        return;
                    }
                }
            }
        }

        //商品自编码1  （不能为空，只有商品表的自编码可以为空）
        if (string.IsNullOrWhiteSpace(txtSubNo.Text.Trim()) && PubClass.GetSystemValue("bi_sub_have_set") != "1")
        {
            // An empty sub number is allowed only when bi_sub_have_set is "1", in which case
            // ControlToModel stores it as "0".
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('自编码不能为空，请输入！');rebindSubcodeEventsHandle();</script>", false);
            txtSubNo.Focus();
            return;
        }

        //==========品牌不能为空==========//
        if (string.IsNullOrEmpty(txtBranch.objNo.Text.Trim()))
        {
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('品牌不能为空，请输入！');rebindSubcodeEventsHandle();</script>", false);
            txtBranch.objNo.Focus();
            return;
        }

        // The brand must exist in the brand table, not just be non-empty.
        if (!_dbBrand.Exists(txtBranch.objNo.Text.Trim()))
        {
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('输入的品牌不存在，请重新输入！');rebindSubcodeEventsHandle();</script>", false);
            txtBranch.objNo.Focus();
            return;
        }

        //==========进货规格不能为空==========//
        if (string.IsNullOrEmpty(txtPurchaseSpec.Text.Trim()))
        {
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>TabShowDiv('divBlock2','btn1Attribute');alert('进货规格不能为空，请重新输入！');rebindSubcodeEventsHandle();</script>", false);
            txtPurchaseSpec.Focus();
            return;
        }

        // The purchase spec must parse to a positive number; text that fails to parse counts as 0
        // and is refused. The alert script also switches to the second tab, where this box is.
        if (SIString.TryDec(txtPurchaseSpec.Text.Trim(), 0) <= 0)
        {
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>TabShowDiv('divBlock2','btn1Attribute');alert('进货规格不能为0，请重新输入！');rebindSubcodeEventsHandle();</script>", false);
            txtPurchaseSpec.Focus();
            return;
        }

        //=========判断文本框输入是否合理==========//
        if (!ValidateInput())
        {
            return;
        }

        // Refuses a minimum price above the retail price, for example retail 50 with a minimum of
        // 60.
        if (SIString.TryDec(txtSalePrice.Text.Trim(), 0) < SIString.TryDec(txtSaleMinPrice.Text.Trim()))
        {
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('最低售价不能大于零售价！');rebindSubcodeEventsHandle();</script>", false);
            txtSaleMinPrice.Focus();
            return;
        }
        //==========供应商输入框值为空==========//
        if (string.IsNullOrEmpty(txtSupNo.objNo.Text.Trim()))
        {
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('供应商不能为空，请输入！');rebindSubcodeEventsHandle();</script>", false);
            txtSupNo.objNo.Focus();
            return;
        }
        //==========当前子码规则非3,必需选择子码信息==========//
        if (!string.Equals(this.ddlSubCodeRule.SelectedValue, "3") &&
            string.IsNullOrWhiteSpace(Request.Form["subcodes"]))
        {
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('当前子码规则下必需选择商品的花色尺码信息！');rebindSubcodeEventsHandle();</script>", false);
            return;
        }
        //==========判断该供应商是否扣率代销==========//
        string strTradeVersions = PubClass.GetSystemValue("TradeVersions");
        string supcustNo = txtSupNo.objNo.Text.Trim();
        string branchNo = txtBranchNo.Text.Trim();
        string errMessage = string.Empty;
        // Repeats the branch permission check done when a supplier is picked, so it also covers a
        // supplier loaded with the record or set by default.
        if (!OnSupplyValidate(supcustNo, branchNo, ref errMessage))
        {
            this.txtSupNo.objNo.Text = "";
            this.txtSupNo.objTextShow.Text = "";
            BasePage.Alert(errMessage, this.Page);
            return;
        }
        string tradeVersions = PubClass.GetSystemValue("TradeVersions");
        // Under TradeVersions "A", a mixed-sale item (type "A") may not use a 扣率代销 supplier.
        if (tradeVersions == "A" && ddlItemType.SelectedValue == "A" && txtSupFlag.Text.Trim() == "扣率代销")
        {
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('混售商品的供应商不能是扣率代销！');rebindSubcodeEventsHandle();</script>", false);
            txtSupNo.objNo.Focus();
            return;
        }
        //==========判断管理库存==========//
        if (ddlItemType.SelectedValue == "4" && !ckStock.Checked)
        {
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('自动转货的商品必须管理库存！');rebindSubcodeEventsHandle();</script>", false);
            return;
        }
        //==========商品类别输入框值为空
        if (string.IsNullOrEmpty(txtItemCls.objNo.Text.Trim()))
        {
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('商品类别不能为空，请输入！');rebindSubcodeEventsHandle();</script>", false);
            txtItemCls.objNo.Focus();
            return;
        }


       
        // The class must also exist according to _objItemClsBll.Exists, called with "0" as its
        // second argument.
        if (!_objItemClsBll.Exists(txtItemCls.objNo.Text.Trim(), "0"))
        {
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('输入的类别不存在，请重新输入！');rebindSubcodeEventsHandle();</script>", false);
            txtItemCls.objNo.Focus();
            return;
        }
        //==========商品类别权限==========//
        if (GVar.ItemClsDataGrant.Trim().ToUpper() != "ALL" && GVar.ItemClsDataGrant.Trim() != "")
        {
            // Unless the grant is "ALL" or empty, the class's first two characters (or the whole
            // code if it is shorter) must appear in ItemClsDataGrant. For example, grant "01,02"
            // accepts "0105" and refuses "0305". Contains is a plain substring test on the grant
            // string.
            bool isFound = false;
            if (txtItemCls.objNo.Text.Trim().Length <= 2)
            {
                isFound = GVar.ItemClsDataGrant.Contains(txtItemCls.objNo.Text.Trim());
            }
            else
            {
                isFound = GVar.ItemClsDataGrant.Contains(txtItemCls.objNo.Text.Trim().Substring(0, 2));
            }
            if (!isFound)
            {
                System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('你没有该商品类别的权限，请重新输入！');rebindSubcodeEventsHandle();</script>", false);
                txtItemCls.objNo.Focus();
                return;
            }
        }


        //==========售价不能小于进价==========//
        if (PubClass.GetSystemValue("bi_inprc_saleprc") != "0")
        {
            // Unless bi_inprc_saleprc is "0", a retail price below the purchase price is refused,
            // for example retail 8 with purchase 10.
            if (SIString.TryDec(txtSalePrice.Text.Trim(), 0) < SIString.TryDec(txtPrice.Text.Trim()))
            {
                System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('零售价必须大于或等于进价！');rebindSubcodeEventsHandle();</script>", false);
                txtSalePrice.Focus();
                return;
            }
        }

        //==========已经存在的商品，如果做处理时就该文本框值不为空的情况下==========//
        if (hidItem.Value.Trim() != "")
        {
            // For an edit, changing the item type is refused while stock exists, unless the new
            // type is "2" or "3".
            if (ddlItemType.SelectedValue != "2" && ddlItemType.SelectedValue != "3")
            {
                string combinesta = _objItemInfoBll.GetItemType(txtItemNo.Text.Trim());
                if (ddlItemType.SelectedValue.ToString().Trim() != combinesta.Trim() && _objPcPriceFlowMasterBll.ExistStockQty(txtItemNo.Text.Trim()))
                {
                    System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('当前库存不为零，无法修改商品类型。请先将该商品的库存调整为0！');rebindSubcodeEventsHandle();</script>", false);
                    ddlItemType.Focus();
                    return;
                }
            }
            // Turning stock management off is refused while stock exists. The message differs for
            // 联营 suppliers and type "1" items, where stock cannot be managed at all.
            if (!ckStock.Checked && _objPcPriceFlowMasterBll.ExistStockQty(txtItemNo.Text.Trim()))
            {
                if(txtSupFlag.Text.Trim() == "联营" || ddlItemType.SelectedValue.Trim() == "1")
                {
                    System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('当前库存不为零。请先将该商品的库存调整为0！');rebindSubcodeEventsHandle();</script>", false);
                }
                else
                {
                    System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('当前库存不为零，无法修改管理库存。请先将该商品的库存调整为0！');rebindSubcodeEventsHandle();</script>", false);
                }
                ckStock.Focus();
                return;
            }
        }

        // Guards ControlToModel's use of ddlUnitNo.SelectedItem. An empty unit list means no "DW"
        // base codes were set up.
        if (ddlUnitNo.SelectedItem==null || ddlUnitNo.Items == null || ddlUnitNo.Items.Count < 1)
        {
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('请先在[基础代码]中维护单位信息！');rebindSubcodeEventsHandle();</script>", false);
            return;
        }


        #region 保存

        try
        {
            //修改操作：应该保存在属性记录表中
            if (hidItem.Value.Trim() != "")//已经存在
            {
                // Update path: the modify date and operator are stamped after ControlToModel, and
                // the application branch falls back to the login branch when the box is empty.
                ControlToModel();
                model.modify_date = DateTime.Now;
                model.modify_oper_id = GVar.OperId;
                if (txtBranchNo.Text.Trim() == "")
                    model.app_branch_no = GVar.LoginBranchNo;
                else
                    model.app_branch_no = txtBranchNo.Text.Trim();
                _objAppItemBll.UpdateApp(model, txtItemNo.Text.Trim());
                txtModiOper.Text = GVar.OperName;
                txtModiDate.Text = PubClass.FormatDate(DateTime.Now);
            }
            else//还不存在
            {
                // Insert path: a number found in the discarded-item table, an existing item, or an
                // existing application stops the insert before InsertItem is called.
                DataTable dtDiscard = _iso.CheckItemNOUique(txtItemNo.Text.Trim());
                if (dtDiscard != null && dtDiscard.Rows.Count > 0)
                {
                    System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('商品款号已存在于商品废弃表中,请直接重新输入款号！');rebindSubcodeEventsHandle();</script>", false);
                    txtItemNo.Focus();
                    return;
                }
                ControlToModel();

                if (txtBranchNo.Text.Trim() == "")
                    model.app_branch_no = GVar.LoginBranchNo;
                else
                    model.app_branch_no = txtBranchNo.Text.Trim();
                // Under rule "2", all subcodes must share one color when the first distinct color
                // is non-empty. For example, colors 01, 01 and 02 give two distinct colors and are
                // refused.
                if (string.Equals(model.code_order, "2"))
                {
                    if (!string.IsNullOrWhiteSpace(model.subcodes.Select(c => c.color_code).Distinct().FirstOrDefault()))
                    {
                        if (model.subcodes.Select(c => c.color_code).Distinct().Count() != 1)
                        {
                            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('子码规则设置为：款号+尺码时必需且只能选择一种花色！');rebindSubcodeEventsHandle();</script>", false);
                            return;
                        }
                    }
                }
                //==========SKU制单一级判断是否有重复商品和申请单==========//
                if (_objItemInfoBll.ExistsBar(model.item_no))
                {
                    System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('该款号已经存在或者存在相同的商品,请重新输入或进行自采申请处理！');rebindSubcodeEventsHandle();</script>", false);
                    txtItemNo.Focus();
                    return;
                }
                if (_objAppItemBll.ExistsBar(model.item_no))
                {
                    System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('该款号已经存在或者存在相同的新品申请记录,请重新输入或进行自采申请处理！');rebindSubcodeEventsHandle();</script>", false);
                    txtItemNo.Focus();
                    return;
                }
                _objAppItemBll.InsertItem(model, txtItemNo.Text.Trim());
                // Writes an operation log entry for the new application; strKey is empty, so the
                // record text is not changed by it.
                string strKey = string.Empty;
                string strOptionModule = "新品申请";
                string strOptionRecord = "新增新品申请[" + txtItemNo.Text.Trim() + "]";
                string strIP = "U"; string strInterId = txtItemNo.Text.Trim();
                string strTableName = "t_bd_appitem_info";
                strOptionRecord = strOptionRecord + strKey.Trim();

                PubClass.GetOperLog(strOptionModule, strOptionRecord, strIP, strInterId, strTableName);

            }
            //SKU制单一级自动执行审批流程
            if (this.Hnew_item_app.Value == "1")
            {
                // With Hnew_item_app set to "1", the saved application is approved at once. A
                // false result returns before the success messages and form reset.
                string appId = string.Empty;
                if(!_objAppItemBll.BatchApprove(new string[]{model.item_no},ref appId))
                {
                    return;
                }
            }
            //设置款号为不能编辑  
            txtItemNo.Enabled = false;
            // When no button action is pending and the form is in new-application mode,
            // continue-adding decides the next form. With cbxAdd2 checked and a number present,
            // the saved record is copied; otherwise a blank form is prepared. Without
            // continue-adding, the form keeps the saved record.
            if (hidBtnState.Value == "" && strTitle == "新品申请")
            {
                if (cbxAdd.Checked == true)
                {
                    //保存结束处理+C
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript", string.Format("<script>alert('保存成功!');rebindSubcodeEventsHandle();reloadSubcodeEventsHandle('{0}');{1}</script>", HttpUtility.JavaScriptStringEncode(model.item_no), string.Equals(this.ddlSubCodeRule.SelectedValue, "3") ? string.Format("$('#{0}').attr('disabled', true);", this.btnColorSize.ClientID) : string.Empty), false);
                    if (cbxAdd2.Checked && txtItemNo.Text.Trim() != "")
                    {
                        CopyAdd();
                        txtItemNo.Focus();
                        cbxAdd.Enabled = true;
                        strTitle = "新品申请";
                    }
                    else
                    {
                        NewToControl();
                    }
                    if (isInputItemNo)
                    {
                        BasePage.RegisterJs2("aa", "for(var i = 5;i >= 1;i--) {if (parent.document.getElementById('ui-dialog-title-MasterModalDiv'+i)) {parent.document.getElementById('ui-dialog-title-MasterModalDiv'+i).innerText = '新品申请';break;}}clearCurrentSubcodes();", this.Page);
                    }
                }
            }
            else
            {
                #region
                // Otherwise hidBtnState names the action chosen before saving: "add" opens a blank
                // or copied form, "copy" clones the saved record, and "close" runs the close
                // handler.
                switch (hidBtnState.Value)
                {
                    case "add":
                        btnInsert_Click(sender, e);
                        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript", string.Format("<script>alert('保存成功!');rebindSubcodeEventsHandle();reloadSubcodeEventsHandle('{0}');</script>", HttpUtility.JavaScriptStringEncode(model.item_no)), false);
                        txtItemNo.Focus();
                        break;
                    case "copy":
                        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript", string.Format("<script>alert('保存成功!');rebindSubcodeEventsHandle();reloadSubcodeEventsHandle('{0}');</script>", HttpUtility.JavaScriptStringEncode(model.item_no)), false);
                        btnCopy_Click(sender, e);
                        txtItemNo.Focus();
                        break;
                    case "close":
                        btnClose_Click(sender, e);
                        break;
                }
                #endregion
            }
            // hidItem takes the number now in the box. That is the saved number when the form
            // keeps the record, so the next save updates it; it is empty after a copy or blank
            // form, so the next save inserts.
            hidItem.Value = txtItemNo.Text.Trim();
            // Reloads the subcodes for the saved number, disables the color/size button under rule
            // "3", and then alerts success.
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript", string.Format("<script>rebindSubcodeEventsHandle();reloadSubcodeEventsHandle('{0}');{1};alert('保存成功!');</script>", HttpUtility.JavaScriptStringEncode(model.item_no), string.Equals(this.ddlSubCodeRule.SelectedValue, "3") ? string.Format("$('#{0}').attr('disabled', true);", this.btnColorSize.ClientID) : string.Empty), false);
            // HisSave goes back to "0" only after a successful save; every early return leaves it
            // at "1".
            HisSave.Value = "0";//保存设置为不是保存了新增时除外
        }
        catch (Exception ex)
        {
            // Double quotes in the exception message are replaced so the text fits inside the
            // double-quoted alert string.
            string message = ex.Message;
            if (!string.IsNullOrEmpty(message))
            {
                message = message.Replace("\"", "“").Replace("'", "'");
            }
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript0", "<script>alert(\"保存失败!" + message + "\");rebindSubcodeEventsHandle();</script>", false);
        }
        #endregion
    }
    /// <summary>
    /// 按系统设置的规则产生下一个款号，再显示在[款号]的文本框中
    /// </summary>
    private bool GenItemNo(string rule)
    {
        // rule is bi_auto_itemno_set split on '/'. Fewer than five parts returns true with no
        // number and leaves txtItemNo as it was. The optional bi_auto_itemno_set_ex setting,
        // written as "lengths#ids", adds year, season, age-group, price-feature, brand and
        // build-date parts. A "cls" or "gd" rule then adds the total length, step, prefix and
        // supplier part, and GetItemNo builds the number from args.
        string[] array = rule.Split('/');
        if (array.Length < 5)
        {
            return true;
        }
        FuncArgCollection args = new FuncArgCollection();
        string wherenessClause = PubClass.GetSystemValue("bi_auto_itemno_set_ex");
        // The part before '#' gives, for each field, how many characters to take, with 0 skipping
        // that field: year, season, age group, price feature, an optional brand, and a sixth flag
        // "1" that adds today's date as yyyyMMdd. For example, "2/1/0/0" takes 2 characters of the
        // year and 1 of the season, and alerts if either is empty.
        if (wherenessClause.IndexOf("#") > -1)
        {
            string[] tpl = wherenessClause.Split('#');
            string[] array2 = tpl[0].Split('/');
            string[] array3 = tpl[1].Split('/');
            if (array2.Length >= 4)
            {
                int iLen = SIString.TryInt(array2[0]);
                if (iLen > 0)
                {
                    wherenessClause = txtYear.Text.Trim();
                    if (wherenessClause.Length == 0)
                    {
                        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('设定了款号按年份自动生成，请输入年份！');rebindSubcodeEventsHandle();</script>", false);
                        txtYear.Focus();
                        return false;
                    }
                    args["year_no"].SubRight(wherenessClause, iLen);
                }
                iLen = SIString.TryInt(array2[1]);
                if (iLen > 0)
                {
                    wherenessClause = this.ddlSeason.SelectedValue.Trim();
                    if (wherenessClause.Length == 0)
                    {
                        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('设定了款号按季节自动生成，请选择季节！');rebindSubcodeEventsHandle();</script>", false);
                        this.ddlSeason.Focus();
                        return false;
                    }
                    args["season_no"].SubLeft(wherenessClause, iLen);
                }
                iLen = SIString.TryInt(array2[2]);
                if (iLen > 0)
                {
                    wherenessClause = this.ddlAgeGroup.SelectedValue.Trim();
                    if (wherenessClause.Length == 0)
                    {
                        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('设定了款号按年龄段自动生成，请选择年龄段！');rebindSubcodeEventsHandle();</script>", false);
                        this.ddlAgeGroup.Focus();
                        return false;
                    }
                    args["age_group"].SubLeft(wherenessClause, iLen);
                }
                iLen = SIString.TryInt(array2[3]);
                if (iLen > 0)
                {
                    wherenessClause = this.ddlPriceProperty.SelectedValue.Trim();
                    if (wherenessClause.Length == 0)
                    {
                        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('设定了款号按价格特性自动生成，请选择价格特性！');rebindSubcodeEventsHandle();</script>", false);
                        this.ddlPriceProperty.Focus();
                        return false;
                    }
                    args["price_fea"].SubLeft(wherenessClause, iLen);
                }
                iLen = 0;
                if (array2.Length >= 5)
                {
                    iLen = SIString.TryInt(array2[4]);
                }
                if (iLen > 0)
                {
                    wherenessClause = this.txtBranch.objNo.Text.Trim();
                    if (wherenessClause.Length == 0)
                    {
                        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('设定了款号按品牌自动生成，请选择品牌！');rebindSubcodeEventsHandle();</script>", false);
                        this.txtBranch.objNo.Focus();
                        return false;
                    }
                    args["brand_no"].SubLeft(wherenessClause, iLen);
                }
                iLen = 0;
                if (array2.Length >= 6 && array2[5] == "1")
                {
                    args["build_date"].Value = DateTime.Today.ToString("yyyyMMdd");
                }
            }
            // The part after '#' sets each argument's Id, and fixed_no and cls_no share the first
            // value. args.Sort() is called once all Ids are set, and only when at least six values
            // are present.
            if (array3.Length >= 6)
            {
                args["fixed_no"].Id = SIString.TryInt(array3[0]);
                args["cls_no"].Id = SIString.TryInt(array3[0]);
                args["sup_no"].Id = SIString.TryInt(array3[1]);
                args["year_no"].Id = SIString.TryInt(array3[2]);
                args["season_no"].Id = SIString.TryInt(array3[3]);
                args["age_group"].Id = SIString.TryInt(array3[4]);
                args["price_fea"].Id = SIString.TryInt(array3[5]);
                if (array3.Length >= 7)
                {
                    args["brand_no"].Id = SIString.TryInt(array3[6]);
                }
                if (array3.Length >= 8)
                {
                    args["build_date"].Id = SIString.TryInt(array3[7]);
                }
                args.Sort();
            }
        }
        int l;
        // For a "cls" rule: part 4 is the total length (0 or less returns true without a number),
        // part 3 the step (at least 1), part 1 the number of class characters, and part 5 the
        // number of supplier characters. For example, "cls/2/0/1/6/0" gives total length 6, step
        // 1, two class characters and no supplier part. Part 2 is not read here.
        if (array[0] == "cls")
        {
            l = SIString.TryInt(array[4]);
            if (l <= 0)
            {
                return true;
            }
            args["total_len"].Value = l.ToString();
            l = SIString.TryInt(array[3]);
            if (l <= 0)
            {
                l = 1;
            }
            args["step"].Value = l.ToString();
            l = SIString.TryInt(array[1]);
            if (l > 0)
            {
                wherenessClause = txtItemCls.objNo.Text.Trim();
                if (wherenessClause.Length == 0)
                {
                    System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('设定了款号按类别自动生成，请选择类别！');rebindSubcodeEventsHandle();</script>", false);
                    txtItemCls.objNo.Focus();
                    return false;
                }
                args["cls_no"].SubLeft(wherenessClause, l);
            }
            l = SIString.TryInt(array[5]);
            if (l > 0)
            {
                wherenessClause = txtSupNo.objNo.Text.Trim();
                if (wherenessClause.Length == 0)
                {
                    System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('设定了款号按供应商自动生成，请选择供应商！');rebindSubcodeEventsHandle();</script>", false);
                    txtSupNo.objNo.Focus();
                    return false;
                }
                args["sup_no"].SubRight(wherenessClause, l);
            }
        }
        else if (array[0] == "gd")
        {
            // For a "gd" rule: part 3 is the total length, part 2 the step, part 1 a fixed prefix
            // with spaces removed, and part 4 the number of supplier characters. For example,
            // "gd/A B/1/8/0" gives the prefix "AB", step 1 and total length 8.
            l = SIString.TryInt(array[3]);
            if (l <= 0)
            {
                return true;
            }
            args["total_len"].Value = l.ToString();
            l = SIString.TryInt(array[2]);
            if (l <= 0)
            {
                l = 1;
            }
            args["step"].Value = l.ToString();
            args["fixed_no"].Value = array[1].Replace(" ", string.Empty);
            l = SIString.TryInt(array[4]);
            if (l > 0)
            {
                wherenessClause = txtSupNo.objNo.Text.Trim();
                if (wherenessClause.Length == 0)
                {
                    System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('设定了款号按供应商为前缀后几位自动生成，请选择供应商！');rebindSubcodeEventsHandle();</script>", false);
                    txtSupNo.objNo.Focus();
                    return false;
                }
                args["sup_no"].SubRight(wherenessClause, l);
            }
        }
        // On failure the service's message is alerted as is; on success its value becomes the item
        // number.
        FuncResult result = _objItemInfoBll.GetItemNo(args);
        if (!result.Success)
        {
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", string.Format("<script>alert('{0}');rebindSubcodeEventsHandle();</script>", result.Message), false);
            txtItemNo.Focus();
            return false;
        }
        txtItemNo.Text = (result.Value).ToString();
        return true;
    }
    public string GetPLU(string itemno)
    {
        // Only lengths 7, 8, 12 and 13 are handled. Other input is returned unchanged, as is any
        // text that Convert.ToInt64 rejects.
        int len = itemno.Length;
        if (len != 7 && len != 8 && len != 12 && len != 13)
        {
            //不是7,8,12,13
            return itemno;
        }
        try
        {
            Int64 c = Convert.ToInt64(itemno);
            // Input of 8 or 13 digits drops its last digit, so an existing check digit is
            // recomputed rather than trusted.
            if (len > 8)
            {
                len = 12;
            }
            else
            {
                len = 7;
            }
            itemno = itemno.Substring(0, len);
            // The check digit uses weights 3 and 1 as in EAN-8 and EAN-13. For 7 digits, positions
            // 0, 2, 4 and 6 are weighted 3 and positions 1, 3 and 5 are weighted 1; for 12 digits,
            // the odd positions are weighted 3. For example, "1234567" gives a = 3×(1+3+5+7) = 48
            // and b = 2+4+6 = 12.
            int a = 0, b = 0, c2 = 0;
            if (len == 7)
            {
                a += 3 * int.Parse(itemno.Substring(0, 1));
                for (int i = 1; i <= 3; i++)
                {
                    a += 3 * int.Parse(itemno.Substring(2 * i, 1));
                    b += int.Parse(itemno.Substring(2 * i - 1, 1));
                }
            }
            else
            {
                for (int i = 1; i <= 6; i++)
                {
                    a += 3 * int.Parse(itemno.Substring(2 * i - 1, 1));
                    b += int.Parse(itemno.Substring(2 * i - 2, 1));
                }
            }
            // The check digit is 10 minus the last digit of the sum, with 10 written as 0.
            // "1234567" sums to 60, giving "12345670"; "400638133393" sums to 20 + 3×23 = 89,
            // giving "4006381333931".
            c2 = a + b;
            a = 10 - int.Parse(c2.ToString().Substring(c2.ToString().Length - 1, 1));
            if (a == 10)
            {
                
                itemno = itemno + "0";
            }
            else
            {
                itemno = itemno + a;
            }


            return itemno;
        }


        catch
        {
            return itemno;
        }
    }



    /// <summary>
    /// 检查表中数据，是否重复
    /// </summary>
    /// <param name="dt"></param>
    public bool CheckData(DataTable dt)
    {
        // Returns true for any table, including null.
        return true;
    }
    #region 复制
    protected void btnCopy_Click(object sender, EventArgs e)
    {
        //====demo添加限制数据条数功能====//
        if (GVar.IsDemo)
        {
            // The demo limits disable saving and the new and copy buttons, but the copy below
            // still runs.
            DateTime dt = DateTime.Now.Date;

            if (!string.IsNullOrEmpty(GVar.SysNewDate) && GVar.SysNewDate.Length > 9)
            {
                string strsysdate = GVar.SysNewDate;
                dt = DateTime.Parse(strsysdate);
            }
            int days = (DateTime.Now - dt).Days;
            if (days > 10)
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "popscript", "<script>alert('演示版状态下：安装超过10天不能新品申请！');</script>", false);
                btnSave.Enabled = false;
                btnInsert.Enabled = false;
                btnCopy.Enabled = false;
            }
            else
            {
                DataTable Item_RecordCount = _objItemInfoBll.Select();
                if (Item_RecordCount != null && Item_RecordCount.Rows.Count >= 100)
                {
                    btnSave.Enabled = false;
                    btnInsert.Enabled = false;
                    btnCopy.Enabled = false;
                }
            }
        }
        #region 允许子码规则下拉框可编辑
        // Copying re-enables the subcode rule that edit mode locked.
        this.ddlSubCodeRule.Enabled = true;
        #endregion
        #region 自动清除款号花色码选择
        bool clearSizeGroupId = false;
        // Unless copysize_set is "1", the size group is dropped from the copy, and the client is
        // told to clear it as well through clearSizeGroupId.
        if (!string.Equals(PubClass.GetSystemValue("copysize_set"), "1"))
        {
            clearSizeGroupId = true;//不加载原尺码组
            hidSizeGroupId.Value = string.Empty; //不加载原尺码组
        }
        #endregion
        BasePage.RegisterJs("TabShowDiv('divBlock1','btn1ItemInfo');", this.Page);
        this.CopyAdd();
        // Clearing hidBtnState means a later save runs no pending add, copy or close action.
        hidBtnState.Value = "";
        txtItemNo.Focus();
        // Walks up to five levels of parent dialog titles, relabels the first one it finds, and
        // then calls clearCurrentSubcodes2.
        BasePage.RegisterJs2("aa", "for(var i = 5;i >= 1;i--) {if (parent.document.getElementById('ui-dialog-title-MasterModalDiv'+i)) {parent.document.getElementById('ui-dialog-title-MasterModalDiv'+i).innerText = '新增商品';break;}} clearCurrentSubcodes2({clearSizeGroupId: " + clearSizeGroupId.ToString().ToLowerInvariant() + "});", this.Page);
    }
    #endregion
    #region 新增按钮
    /// <summary>
    /// 新增按钮
    /// </summary>
    protected void btnInsert_Click(object sender, EventArgs e)
    {
        #region 允许子码规则下拉框可编辑
        // Re-enables the subcode rule and clears hidItem and hidBtnState, so whichever form
        // follows, the next save inserts.
        this.ddlSubCodeRule.Enabled = true;
        #endregion
        BasePage.RegisterJs("TabShowDiv('divBlock1','btn1ItemInfo');", this.Page);
        hidBtnState.Value = "";
        hidItem.Value = "";


        // With cbxAdd2 checked and an item number on the form, the current record is copied;
        // otherwise a blank form is prepared.
        if (cbxAdd2.Checked && txtItemNo.Text.Trim() != "")
        {
            CopyAdd();
            txtItemNo.Focus();
        }
        else
        {
            NewToControl();
        }
        // The demo limits run after the reset, so they disable the form the user would otherwise
        // fill in.
        if (GVar.IsDemo)
        {
            DateTime dt = DateTime.Now.Date;

            if (!string.IsNullOrEmpty(GVar.SysNewDate) && GVar.SysNewDate.Length > 9)
            {
                string strsysdate = GVar.SysNewDate;
                dt = DateTime.Parse(strsysdate);
            }

            int days = (DateTime.Now - dt).Days;
            if (days > 10)
            {
                this.btnSave.Enabled = false;
                this.btnInsert.Enabled = false;
                this.btnCopy.Enabled = false;
                this.pnlData.Enabled = false;
            }
            else
            {
                DataTable Item_RecordCount = _objItemInfoBll.Select();
                if (Item_RecordCount != null && Item_RecordCount.Rows.Count >= 100)
                {
                    btnSave.Enabled = false;
                    btnInsert.Enabled = false;
                    btnCopy.Enabled = false;
                    pnlData.Enabled = false;
                }
            }
        }
        BasePage.RegisterJs2("aa", "for(var i = 5;i >= 1;i--) {if (parent.document.getElementById('ui-dialog-title-MasterModalDiv'+i)) {parent.document.getElementById('ui-dialog-title-MasterModalDiv'+i).innerText = '新增商品';break;}}clearCurrentSubcodes();", this.Page);
    }
    #endregion
    #region 增加新记录到界面
    protected void AddNewToControl()
    {
        // Resets the form much like NewToControl, but with different checkbox defaults: branch
        // price on, and gift, price change and discount off. It also zeroes and applies rights to
        // every extra price box explicitly, and it applies no query-string, setup-row or supplier
        // defaults.
        BasePage.RegisterJs("TabShowDiv('divBlock1','btn1ItemInfo');", this.Page);
        hidBtnState.Value = "";
        hidItem.Value = "";
        strTitle = "新品申请";
        upLoadImg.SetImage("");
        txtItemNo.Enabled = true;
        //=======将登录信息显示在新增界面上=====//

        txtSize.Value = "";
        txtItemName.Text = "";
        txtSubName.Text = "";
        txtItemNo.Text = "";
        txtSubNo.Text = "";
        txtHelpCode.Text = "";
        cbxAdd.Enabled = true;
        if (ddlItemType.Items.Count > 0)
        {
            ddlItemType.SelectedIndex = 0;//商品类型后面加上默认值
        }
        txtPoCycle.Text = "0";
        txtVipAccNum.Text = "0.00";
        ckBranchPrice.Checked = true;
        PubClass.GetSystemValue("TradeVersions");
        ckPresentPrice.Checked = false;
        ckChangePrice.Checked = false;
        txtItemSupcust.Text = "";
        txtItemRemark.Text = "";
        ckDiscount.Checked = false;
        ckPoint.Checked = true;
        ckPromoteflag.Checked = true;
        if (txtBuildMan.Text.Trim() == "")
        {
            txtBuildMan.Text = GVar.OperName;
        }
        txtBuildDate.Text = DateTime.Now.ToString();
        txtModiOper.Text = "";
        txtModiDate.Text = "";
        //---------界面中的数值文本框作新增初始化--------
        // 新增时相应的金额或者数量赋初始值
        txtPrice.Text = "0.00";
        txtSalePrice.Text = "0.00";
        txtBasePrice.Text = "0.00";
        txtBasePrice1.Text = "0.00";
        txtBasePrice2.Text = "0.00";
        txtBasePrice3.Text = "0.00";
        txtBasePrice4.Text = "0.00";
        txtBasePrice5.Text = "0.00";
        txtBasePrice6.Text = "0.00";
        txtBasePrice7.Text = "0.00";
        txtBasePrice8.Text = "0.00";
        txtSaleMinPrice.Text = "0.00";
        txtVipPrice.Text = "0.00";
        txtVipPrice2.Text = "0.00";
        txtVipPrice3.Text = "0.00";
        txtVipPrice4.Text = "0.00";
        txtVipPrice5.Text = "0.00";
        txtSchemePrice.Text = "0.00";
        //====税率都为13%====
        txtPurchaseTax.Text = "0.13";
        txtSaleTax.Text = "0.13";
        txtRate.Text = "0.00";//扣率
        if (ddlListDpfmType.Items.Count > 0)
        {
            ddlListDpfmType.SelectedValue = "0";//商品系列供应商品
        }
        txtItemSize.Text = "";
        txtPurchaseSpec.Text = "1.00";
        txtProductArea.Text = "";
        ddlUnitNo.ClearSelection();
        ddlUnitNo.SelectedIndex = 0;
        btnUp.Enabled = false;
        btnDown.Enabled = false;
        txtPrice.TextMode = TextBoxMode.SingleLine;
        txtSalePrice.TextMode = TextBoxMode.SingleLine;
        txtSaleMinPrice.TextMode = TextBoxMode.SingleLine;
        txtBasePrice.TextMode = TextBoxMode.SingleLine;
        txtBasePrice1.TextMode = TextBoxMode.SingleLine;
        txtBasePrice2.TextMode = TextBoxMode.SingleLine;
        txtBasePrice3.TextMode = TextBoxMode.SingleLine;
        txtBasePrice4.TextMode = TextBoxMode.SingleLine;
        txtBasePrice5.TextMode = TextBoxMode.SingleLine;
        txtBasePrice6.TextMode = TextBoxMode.SingleLine;
        txtBasePrice7.TextMode = TextBoxMode.SingleLine;
        txtBasePrice8.TextMode = TextBoxMode.SingleLine;
        txtVipPrice.TextMode = TextBoxMode.SingleLine;
        txtVipPrice2.TextMode = TextBoxMode.SingleLine;
        txtVipPrice3.TextMode = TextBoxMode.SingleLine;
        txtVipPrice4.TextMode = TextBoxMode.SingleLine;
        txtVipPrice5.TextMode = TextBoxMode.SingleLine;
        txtSchemePrice.TextMode = TextBoxMode.SingleLine;
        //===权限控制===//

        txtPrice.Enabled = GVar.PriceRight.Substring(0, 1).Equals("1");
        txtSalePrice.Enabled = GVar.PriceRight.Substring(2, 1).Equals("1");
        txtSaleMinPrice.Enabled = GVar.PriceRight.Substring(2, 1).Equals("1");
        txtBasePrice.Enabled = GVar.PriceRight.Substring(3, 1).Equals("1");
        txtBasePrice1.Enabled = GVar.PriceRight.Substring(3, 1).Equals("1");
        txtBasePrice2.Enabled = GVar.PriceRight.Substring(3, 1).Equals("1");
        txtBasePrice3.Enabled = GVar.PriceRight.Substring(3, 1).Equals("1");
        txtBasePrice4.Enabled = GVar.PriceRight.Substring(3, 1).Equals("1");
        txtBasePrice5.Enabled = GVar.PriceRight.Substring(3, 1).Equals("1");
        txtBasePrice6.Enabled = GVar.PriceRight.Substring(3, 1).Equals("1");
        txtBasePrice7.Enabled = GVar.PriceRight.Substring(3, 1).Equals("1");
        txtBasePrice8.Enabled = GVar.PriceRight.Substring(3, 1).Equals("1");
        txtVipPrice.Enabled = GVar.PriceRight.Substring(4, 1).Equals("1");
        txtVipPrice2.Enabled = GVar.PriceRight.Substring(4, 1).Equals("1");
        txtVipPrice3.Enabled = GVar.PriceRight.Substring(4, 1).Equals("1");
        txtVipPrice4.Enabled = GVar.PriceRight.Substring(4, 1).Equals("1");
        txtVipPrice5.Enabled = GVar.PriceRight.Substring(4, 1).Equals("1");
        txtSchemePrice.Enabled = GVar.PriceRight.Substring(5, 1).Equals("1");

        txtMlRate.Enabled = GVar.PriceRight.Substring(0, 1).Equals("1");
        txtMlRate.TextMode = TextBoxMode.SingleLine;
        txtMlRate.Text = PubClass.FormatRate("0.00");
    }
    #endregion
    #region 关闭按钮
    /// <summary>
    /// 关闭按钮
    /// </summary>
    protected void btnClose_Click(object sender, EventArgs e)
    {
        
        // With CommPage "1" the browser window is closed. Any other CommPage value does nothing,
        // and without the parameter the first tab is shown again.
        if (Request.QueryString["CommPage"] != null)//表明关闭这一个页面
        {
            if (Request.QueryString["CommPage"].ToString() == "1")
            {
                ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOW", "<script> window.close();</script>", false);
            }
        }
        else
            BasePage.RegisterJs("TabShowDiv('divBlock1','btn1ItemInfo');", this.Page);
    }
    #endregion
    #region 上一条，下一条按钮
    protected void btnUpDown_Click(object sender, EventArgs e)
    {
        // Steps to the previous or next application within the list page's rows held in
        // Session["CataGlory"]; nothing happens when the session has no table. item_no is made the
        // primary key so Rows.Find can locate the current item.
        DataTable dt = Session["CataGlory"] as DataTable;
        if (dt == null) return;
        DataColumn[] keys = new DataColumn[1];
        foreach (DataColumn c in dt.Columns)
        {
            if (c.ColumnName.ToLower() == "item_no")
            {
                keys[0] = c;
                break;
            }
        }
        dt.PrimaryKey = keys;

        int flagCount = dt.Rows.Count;
        string strLastItem = dt.Rows[0]["item_no"].ToString();
        #region 向下或向上
        // Nothing happens while no item is loaded, that is, while hidItem is empty.
        if (!hidItem.Value.Trim().Equals(string.Empty))
            {
                DataRow last = dt.Rows.Find(hidItem.Value.Trim());
                int lastrow = 0;//当前行
                int lastRecordNum;
                int currengRow = 0;
                // If the current item is not in the session page, Up starts past the end and Down
                // before the start, since IndexOf returns -1. The next step therefore lands on the
                // last or first row; for example, with 20 rows, Up sets lastrow to 20 and moves to
                // row 19.
                if (last == null)
                {
                    if (sender.Equals(btnUp))
                    {
                        // Column 0 is read as a running record number across all pages and is used
                        // to detect the first and last record overall.
                        lastRecordNum = Convert.ToInt32(dt.Rows[dt.Rows.Count - 1][0].ToString());
                        lastrow = dt.Rows.Count;
                    }
                    else
                    {
                        lastRecordNum = Convert.ToInt32(dt.Rows[0][0].ToString());
                        lastrow = dt.Rows.IndexOf(last);
                    }
                }
                else
                {
                    lastRecordNum = Convert.ToInt32(last[0].ToString());
                    lastrow = dt.Rows.IndexOf(last);
                }
                #region ... 加载下一页
                currengRow = 0;
                string info = "";
                string btninfo = "";
                int rowcount = 0;
                //======当前页是否已经是最后一页了就要提示加载上一页或下一页======
                if (sender.Equals(btnUp))
                {
                    info = "该商品已是当前页第一条商品,是否加载上一页商品？\\r\\n加载后请重新点击上一条进行操作";
                    rowcount = 0;
                    btninfo = "btnUp";
                    currengRow = lastrow - 1;
                }
                else
                {
                    info = "该商品已是当前页最后一条商品,是否加载下一页商品？\\r\\n加载后请重新点击下一条进行操作";
                    rowcount = dt.Rows.Count - 1;
                    btninfo = "btnDown";
                    currengRow = lastrow + 1;
                }
                #endregion
                #region 是否是第一页  禁用向上按钮
                // Record number 1 with Up, or the gvCount query value with Down, means there is no
                // further record.
                if (lastRecordNum == 1 && sender.Equals(btnUp))
                {
                    ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "popscript", "<script>alert('当前商品已经是第一页的第一条!');</script>", false);
                    return;
                }
                #endregion
                #region 是否是最后一页  禁用向下按钮
                if (lastRecordNum == Convert.ToInt32(Request.QueryString["gvCount"]) && sender.Equals(btnDown))
                {
                    ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "popscript", "<script>alert('当前商品已经是最后一页的最后一条!');</script>", false);
                    return;
                }
                #endregion

                #region//======检查是否需要加载下一页或上一页======
                // At the edge of the page (row 0 for Up, the last row for Down), the client gvNext
                // function is asked to load the adjacent page, and the user must click again.
                if (lastrow == rowcount)
                {
                    BasePage.RegisterJs("gvNext('" + info + "','" + btninfo + "');", this.Page);
                    return;
                }
                #endregion
                DataRow dr = dt.Rows[currengRow];
                hidItem.Value = dr["item_no"].ToString();
                // setOrderMessage refills the form. The picker display texts are rebuilt here
                // because setOrderMessage sets only the code and name for the custom attributes,
                // fabric and lining.
                setOrderMessage(hidItem.Value.Trim());

                if (!string.IsNullOrEmpty(txtProCode1.objNo.Text))
                {
                    txtProCode1.objTextShow.Text = "[" + txtProCode1.objNo.Text.Trim() + "]" + txtProCode1.objName.Text.Trim();
                }
                if (!string.IsNullOrEmpty(txtProCode2.objNo.Text))
                {
                    txtProCode2.objTextShow.Text = "[" + txtProCode2.objNo.Text.Trim() + "]" + txtProCode2.objName.Text.Trim();
                }
                if (!string.IsNullOrEmpty(txtProCode3.objNo.Text))
                {
                    txtProCode3.objTextShow.Text = "[" + txtProCode3.objNo.Text.Trim() + "]" + txtProCode3.objName.Text.Trim();
                }
                if (!string.IsNullOrEmpty(txtProCode4.objNo.Text))
                {
                    txtProCode4.objTextShow.Text = "[" + txtProCode4.objNo.Text.Trim() + "]" + txtProCode4.objName.Text.Trim();
                }
                if (!string.IsNullOrEmpty(txtProCode5.objNo.Text))
                {
                    txtProCode5.objTextShow.Text = "[" + txtProCode5.objNo.Text.Trim() + "]" + txtProCode5.objName.Text.Trim();
                }
                if (!string.IsNullOrEmpty(txtProCode6.objNo.Text))
                {
                    txtProCode6.objTextShow.Text = "[" + txtProCode6.objNo.Text.Trim() + "]" + txtProCode6.objName.Text.Trim();
                }
                if (!string.IsNullOrEmpty(txtProCode7.objNo.Text))
                {
                    txtProCode7.objTextShow.Text = "[" + txtProCode7.objNo.Text.Trim() + "]" + txtProCode7.objName.Text.Trim();
                }
                if (!string.IsNullOrEmpty(txtProCode8.objNo.Text))
                {
                    txtProCode8.objTextShow.Text = "[" + txtProCode8.objNo.Text.Trim() + "]" + txtProCode8.objName.Text.Trim();
                }
                if (!string.IsNullOrEmpty(txtProCode9.objNo.Text))
                {
                    txtProCode9.objTextShow.Text = "[" + txtProCode9.objNo.Text.Trim() + "]" + txtProCode9.objName.Text.Trim();
                }
                if (!string.IsNullOrEmpty(txtProCode10.objNo.Text))
                {
                    txtProCode10.objTextShow.Text = "[" + txtProCode10.objNo.Text.Trim() + "]" + txtProCode10.objName.Text.Trim();
                }
                if (!string.IsNullOrEmpty(txtProCode11.objNo.Text))
                {
                    txtProCode11.objTextShow.Text = "[" + txtProCode11.objNo.Text.Trim() + "]" + txtProCode11.objName.Text.Trim();
                }
                if (!string.IsNullOrEmpty(txtProCode12.objNo.Text))
                {
                    txtProCode12.objTextShow.Text = "[" + txtProCode12.objNo.Text.Trim() + "]" + txtProCode12.objName.Text.Trim();
                }
                if (!string.IsNullOrEmpty(txtProCode13.objNo.Text))
                {
                    txtProCode13.objTextShow.Text = "[" + txtProCode13.objNo.Text.Trim() + "]" + txtProCode13.objName.Text.Trim();
                }
                if (!string.IsNullOrEmpty(txtProCode14.objNo.Text))
                {
                    txtProCode14.objTextShow.Text = "[" + txtProCode14.objNo.Text.Trim() + "]" + txtProCode14.objName.Text.Trim();
                }
                if (!string.IsNullOrEmpty(txtProCode15.objNo.Text))
                {
                    txtProCode15.objTextShow.Text = "[" + txtProCode15.objNo.Text.Trim() + "]" + txtProCode15.objName.Text.Trim();
                }
                ucLining.objTextShow.Text = string.IsNullOrEmpty(ucLining.objNo.Text) ? string.Empty : string.Format("[{0}]{1}", ucLining.objNo.Text.Trim(), ucLining.objName.Text.Trim());
                ucFabric.objTextShow.Text = string.IsNullOrEmpty(ucFabric.objNo.Text) ? string.Empty : string.Format("[{0}]{1}", ucFabric.objNo.Text.Trim(), ucFabric.objName.Text.Trim());
                // The subcode rule can be edited unless the item type is "1".
                this.ddlSubCodeRule.Enabled = !string.Equals(this.ddlItemType.SelectedValue, "1");
                this.btnColorSize.Enabled = !string.Equals(this.ddlSubCodeRule.SelectedValue, "3") && !string.Equals(this.ddlItemType.SelectedValue, "1");
                // Asks the client to load the subcodes and groups of the newly shown item. The
                // values are JavaScript-string-encoded before they are placed in the script.
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript", string.Format("<script>loadsubcodes('{0}', true, '{1}', '{2}');</script>", HttpUtility.JavaScriptStringEncode(hidItem.Value.Trim()), HttpUtility.JavaScriptStringEncode(this.hidSizeGroupId.Value), HttpUtility.JavaScriptStringEncode(this.hidColorGroupId.Value)), false);
            }
        #endregion
    }
    #endregion

    //============验证文本框输入值是否合理=========//
    private bool ValidateInput()
    {
        // item_required_option lists required fields separated by '/', for example
        // "year_no/season_no". Only year, season, fabric, lining, price feature and age group are
        // checked, and an empty setting requires nothing.
        string strRequiredOption = PubClass.GetSystemValue("item_required_option");
        if (string.IsNullOrEmpty(strRequiredOption))
        {
            return true;
        }
        string[] array = strRequiredOption.Split('/');
        if (array.Contains("year_no"))
        {
            strRequiredOption = txtYear.Text.Trim();
            if (strRequiredOption.Length == 0)
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('年份为必选项不能为空！');rebindSubcodeEventsHandle();</script>", false);
                return false;
            }
        }
        if (array.Contains("season_no"))
        {
            strRequiredOption = ddlSeason.SelectedValue;
            if (strRequiredOption.Length == 0)
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('季节为必选项不能为空！');rebindSubcodeEventsHandle();</script>", false);
                return false;
            }
        }
        if (array.Contains("fabric_no"))
        {
            strRequiredOption = ucFabric.objNo.Text.Trim();
            if (strRequiredOption.Length == 0)
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('面料为必选项不能为空！');rebindSubcodeEventsHandle();</script>", false);
                return false;
            }
        }
        if (array.Contains("lining_no"))
        {
            strRequiredOption = ucLining.objNo.Text.Trim();
            if (strRequiredOption.Length == 0)
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('里料为必选项不能为空！');rebindSubcodeEventsHandle();</script>", false);
                return false;
            }
        }
        if (array.Contains("price_property"))
        {
            strRequiredOption = ddlPriceProperty.SelectedValue;
            if (strRequiredOption.Length == 0)
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('价格特性为必选项不能为空！');rebindSubcodeEventsHandle();</script>", false);
                return false;
            }
        }
        if (array.Contains("age_id"))
        {
            strRequiredOption = ddlAgeGroup.SelectedValue;
            if (strRequiredOption.Length == 0)
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('年龄段为必选项不能为空！');rebindSubcodeEventsHandle();</script>", false);
                return false;
            }
        }
        return true;
    }


    #region 提取中文首拼
    [AjaxPro.AjaxMethod()]
    public string ChineseCap(string chrstr)
    {
        // Ajax helper for client script: returns the getZJMCode result cut to 10 characters, the
        // same limit btnSave_Click applies to the help code.
        string str = PubClass.getZJMCode(chrstr);
        if (str.Length > 10)
        {
            str = str.Substring(0, 10);
        }
        return str;
    }
    #endregion

    

    protected void ddlItemType_SelectedIndexChanged(object sender, EventArgs e)
    {
        #region 允许子码规则下拉框可编辑,选择商品非混售
        // Both the subcode rule and the color/size button are enabled unless the type is "1".
        this.ddlSubCodeRule.Enabled = this.btnColorSize.Enabled = !string.Equals(this.ddlItemType.SelectedValue, "1");
        #endregion
        //设置参数值
        switch (txtSupFlag.Text.Trim())
        {
            // The stock and rate boxes are reset by the current supplier flag. 购销, 代销 and the
            // default also reset the rate to 0, while 联营 and 扣率代销 keep the rate.
            case "购销":
                ckStock.Checked = true;
                ckStock.Enabled = true;
                txtCombRate.Enabled = false;
                txtCombRate.Text = PubClass.FormatRate("0");
                break;
            case "代销":
                ckStock.Checked = true;
                ckStock.Enabled = false;
                txtCombRate.Enabled = false;
                txtCombRate.Text = PubClass.FormatRate("0");
                break;
            case "联营":
                ckStock.Checked = false;
                ckStock.Enabled = false;
                txtCombRate.Enabled = true;
                break;
            case "扣率代销":
                ckStock.Checked = true;
                ckStock.Enabled = false;
                txtCombRate.Enabled = true;
                break;
            default:
                ckStock.Checked = true;
                ckStock.Enabled = true;
                txtCombRate.Enabled = false;
                txtCombRate.Text = PubClass.FormatRate("0");
                break;
        }
        // Types "1" and "P" force subcode rule "3" and no stock; every other type resets the rule
        // to "0".
        if (this.ddlItemType.SelectedValue.Trim() == "1" || this.ddlItemType.SelectedValue.Trim() == "P")
        {
            this.ddlSubCodeRule.SelectedValue = "3";
            ckStock.Checked = false;
            ckStock.Enabled = false;
        }
        else
        {
            this.ddlSubCodeRule.SelectedValue = "0";
        }
        //设置结束
    }

    #region 判断该款号是否已经存在
    [AjaxPro.AjaxMethod()]
    public bool ExistItem(string item_no)
    {
        // True when the number exists as an application or as an item; empty input returns false
        // without a lookup.
        if (string.IsNullOrEmpty(item_no)) return false;
        if (_objAppItemBll.ExistsBar(item_no.Trim()))
        {
            return true;
        }
        else
        {
            if (_objItemInfoBll.ExistsBar(item_no.Trim()))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
    #endregion

    #region 判断废弃表中是否存在该款号
    /// <summary>
    /// 判断废弃表中是否存在该款号
    /// </summary>
    /// <param name="item_no"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod()]
    public bool ExistItemDis(string item_no)
    {
        // True when the number is in the discarded-item table; empty input returns false.
        if (string.IsNullOrEmpty(item_no)) return false;
        DataTable dt=_iso.CheckItemNOUique(item_no.Trim());
        if (dt != null && dt.Rows.Count > 0)
        {
            return true;
        }
        return false;
    }
    #endregion
    protected void cbxCheckItem_CheckedChanged(object sender, EventArgs e)
    {
        // Writes the Is_GetGoodsInfo system value through PubClass.SetSystemValue, so the change
        // is stored as a system value rather than kept on this page.
        if (cbxCheckItem.Checked)
            PubClass.SetSystemValue("Is_GetGoodsInfo", "1");
        else
            PubClass.SetSystemValue("Is_GetGoodsInfo", "0");
    }
    #region 判断供应商是否为扣率代销--选择混售商品后,符合条件的供应商不能为扣率代销,联营
    public void checkSupplyWithWeight()
    {
        // Applies only under TradeVersions "A", in three cases that each end the method. A
        // component of a combined item may not use a 联营 supplier, a mixed-sale item (type "A") may
        // not use 扣率代销, and an automatic-transfer item (type "4") may not use 联营. In each case the
        // supplier is replaced by the item table's main_supcust for this number, and its flag and
        // rate are applied again.
        string strTradeVersions = PubClass.GetSystemValue("TradeVersions");
        if (strTradeVersions == "A")//对我方需要控制
        {
            //判断是否为成分商品
            BDItemElementBll bll = new BDItemElementBll();
            string combineItemno = bll.itemCombExists(txtItemNo.Text.Trim()).Trim();
            #region 如果是成分商品, 并且供应商为扣率代销 自动检索并更改供应商为基础信息设置中的供应商
            if (combineItemno.Length > 0)
            {
                if (txtSupFlag.Text.Trim() == "C" || txtSupFlag.Text.Trim() == "联营")
                {
                    BasePage.Alert("当前商品为混售商品的成分商品，不能为联营供应商！", this.Page);
                    // When no item row exists, the supplier is left as it was, but the method
                    // still returns after the alert.
                    DataTable dtItemInfo = _objItemInfoBll.GetItemInfoByItem(txtItemNo.Text.Trim());
                    if (dtItemInfo.Rows.Count > 0)
                    {
                        this.txtSupNo.objNo.Text = dtItemInfo.Rows[0]["main_supcust"].ToString().Trim();
                        this.txtSupNo.objName.Text = dtItemInfo.Rows[0]["sup_name"].ToString().Trim();
                        string supFlag = _objSupBll.selSupFlag2(txtSupNo.objNo.Text.Trim());
                        if (supFlag != "")
                        {
                            if (supFlag.Split('#').Length > 1)
                            {
                                txtSupFlag.Text = supFlag.Split('#')[0];
                                //============销售方式==============//
                                switch (txtSupFlag.Text.Trim())
                                {
                                    case "购销":
                                        ckStock.Checked = true;
                                        ckStock.Enabled = true;
                                        this.txtCombRate.Enabled = false;
                                        this.txtCombRate.Text = PubClass.FormatRate("0");
                                        break;
                                    case "代销":
                                        ckStock.Checked = true;
                                        ckStock.Enabled = false;
                                        this.txtCombRate.Enabled = false;
                                        this.txtCombRate.Text = PubClass.FormatRate("0");
                                        break;
                                    case "联营":
                                        ckStock.Checked = false;
                                        ckStock.Enabled = false;
                                        this.lblCombRate.Text = "联营扣率：";
                                        this.txtCombRate.Enabled = true;
                                        txtCombRate.Text = PubClass.FormatRate(supFlag.Split('#')[1]);
                                        break;
                                    case "扣率代销":
                                        ckStock.Checked = true;
                                        ckStock.Enabled = false;
                                        this.lblCombRate.Text = "代销扣率：";
                                        this.txtCombRate.Enabled = true;
                                        txtCombRate.Text = PubClass.FormatRate(supFlag.Split('#')[1]);
                                        break;
                                    default:
                                        ckStock.Checked = true;
                                        ckStock.Enabled = true;
                                        this.txtCombRate.Enabled = false;
                                        this.txtCombRate.Text = PubClass.FormatRate("0");
                                        break;
                                }
                            }
                        }
                    }
                    return;
                }
            }
            #endregion
            #region  如果选定混售商品,供应商为扣率代销  自动检索并更改供应商为基础信息设置中的供应商
            if (this.ddlItemType.SelectedValue.Trim() == "A" && txtSupFlag.Text.Trim() == "扣率代销")
            {
                BasePage.Alert("当前商品为混售商品，不能为扣率代销供应商！", this.Page);
                // Here a missing item row clears the supplier and resets the rate to 0.
                DataTable dtItemInfo = _objItemInfoBll.GetItemInfoByItem(txtItemNo.Text.Trim());
                if (dtItemInfo.Rows.Count > 0)
                {
                    this.txtSupNo.objNo.Text = dtItemInfo.Rows[0]["main_supcust"].ToString().Trim();
                    this.txtSupNo.objName.Text = dtItemInfo.Rows[0]["sup_name"].ToString().Trim();
                    string supFlag = _objSupBll.selSupFlag2(txtSupNo.objNo.Text.Trim());
                    if (supFlag != "")
                    {
                        if (supFlag.Split('#').Length > 1)
                        {
                            txtSupFlag.Text = supFlag.Split('#')[0];
                            //============销售方式==============//
                            switch (txtSupFlag.Text.Trim())
                            {
                                case "购销":
                                    ckStock.Checked = true;
                                    ckStock.Enabled = true;
                                    this.txtCombRate.Enabled = false;
                                    this.txtCombRate.Text = PubClass.FormatRate("0");
                                    break;
                                case "代销":
                                    ckStock.Checked = true;
                                    ckStock.Enabled = false;
                                    this.txtCombRate.Enabled = false;
                                    this.txtCombRate.Text = PubClass.FormatRate("0");
                                    break;
                                case "联营":
                                    ckStock.Checked = false;
                                    ckStock.Enabled = false;
                                    this.lblCombRate.Text = "联营扣率：";
                                    this.txtCombRate.Enabled = true;
                                    txtCombRate.Text = PubClass.FormatRate(supFlag.Split('#')[1]);
                                    break;
                                case "扣率代销":
                                    ckStock.Checked = true;
                                    ckStock.Enabled = false;
                                    this.lblCombRate.Text = "代销扣率：";
                                    this.txtCombRate.Enabled = true;
                                    txtCombRate.Text = PubClass.FormatRate(supFlag.Split('#')[1]);
                                    break;
                                default:
                                    ckStock.Checked = true;
                                    ckStock.Enabled = true;
                                    this.txtCombRate.Enabled = false;
                                    this.txtCombRate.Text = PubClass.FormatRate("0");
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    this.txtSupNo.objNo.Text = "";
                    this.txtSupNo.objName.Text = "";
                    this.txtSupNo.objTextShow.Text = ""; 
                    this.txtCombRate.Text = PubClass.FormatRate("0");
                }
                return;
            }
            #endregion
            #region 比如从混售商品改取自动转货方式时 如果当前商品供应商为联营,扣率代销 自动修改为进销或者代销...
            // For type "4", a missing item row clears the supplier, and when no flag can be read,
            // the flag box is cleared. Every branch in this case locks the stock box.
            if (this.ddlItemType.SelectedValue.Trim() == "4")
            {
                if (txtSupFlag.Text.Trim() == "C" || txtSupFlag.Text.Trim() == "联营")
                {
                    BasePage.Alert("当前商品为自动转货商品，不能为联营供应商！", this.Page);
                    DataTable dtItemInfo = _objItemInfoBll.GetItemInfoByItem(txtItemNo.Text.Trim());
                    if (dtItemInfo.Rows.Count > 0)
                    {
                        this.txtSupNo.objNo.Text = dtItemInfo.Rows[0]["main_supcust"].ToString().Trim();
                        this.txtSupNo.objName.Text = dtItemInfo.Rows[0]["sup_name"].ToString().Trim();
                    }
                    else
                    {
                        this.txtSupNo.objNo.Text = "";
                        this.txtSupNo.objName.Text = "";
                        this.txtSupNo.objTextShow.Text = "";
                    }
                    string supFlag = _objSupBll.selSupFlag2(txtSupNo.objNo.Text.Trim());
                    if (supFlag != "")
                    {
                        if (supFlag.Split('#').Length > 1)
                        {
                            txtSupFlag.Text = supFlag.Split('#')[0];
                            //============销售方式==============//
                            switch (txtSupFlag.Text.Trim())
                            {
                                case "购销":
                                    ckStock.Checked = true;
                                    ckStock.Enabled = false;
                                    this.txtCombRate.Enabled = false;
                                    this.txtCombRate.Text = PubClass.FormatRate("0");
                                    break;
                                case "代销":
                                    ckStock.Checked = true;
                                    ckStock.Enabled = false;
                                    this.txtCombRate.Enabled = false;
                                    this.txtCombRate.Text = PubClass.FormatRate("0");
                                    break;
                                case "联营":
                                    ckStock.Checked = false;
                                    ckStock.Enabled = false;
                                    this.lblCombRate.Text = "联营扣率：";
                                    this.txtCombRate.Enabled = true;
                                    txtCombRate.Text = PubClass.FormatRate(supFlag.Split('#')[1]);
                                    break;
                                case "扣率代销":
                                    ckStock.Checked = true;
                                    ckStock.Enabled = false;
                                    this.lblCombRate.Text = "代销扣率：";
                                    this.txtCombRate.Enabled = true;
                                    txtCombRate.Text = PubClass.FormatRate(supFlag.Split('#')[1]);
                                    break;
                                default:
                                    ckStock.Checked = true;
                                    ckStock.Enabled = false;
                                    this.txtCombRate.Enabled = false;
                                    this.txtCombRate.Text = PubClass.FormatRate("0");
                                    break;
                            }
                            return;
                        }
                    }
                    txtSupFlag.Text = "";
                    ckStock.Checked = true;
                    ckStock.Enabled = false;
                    this.txtCombRate.Enabled = false;
                    this.txtCombRate.Text = PubClass.FormatRate("0");


                }
            }
            #endregion
        }
    }
    #endregion
}
