/*
 * Runs a three-step purchase-order wizard. In step one the user sets filters: receiving and sales
 * date ranges, branch, class, brand, season, year and supplier. The user also picks a mode in
 * rdoCheck. SelectOrderDetailMessage builds the step-two item table, shown in gvDetail or, for the
 * analysis mode, in gvRptAnalysis, where quantities and suppliers can be edited, rows deleted and,
 * in manual mode, items added. In step three, DateGridQuery turns that table into purchase orders
 * through BuildPoSheet (via BuildPoSheetByHand in manual mode) and lists them in gvOrderList.
 * setButtonsStatus switches panels, buttons and grids between steps. Hidden text boxes carry
 * selected row numbers, supplier picks and created sheet numbers between browser script and
 * server.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EVMETOR.Common;
using System.Text;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ESHOP5.Application.Pur;
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Application;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using EVMETOR.ESHOP5.Domain;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.WebControl;
using t_bd_item_info = EVMETOR.ESHOP5.Entity.t_bd_item_info;
using t_bd_branch_info = EVMETOR.ESHOP5.Entity.t_bd_branch_info;
using t_sys_menu = EVMETOR.ISHOP4.MODEL.t_sys_menu;

/// <summary>
/// Registered with AjaxPro in Page_Load so that browser script can call isExitsBllNO. Alert and
/// GVar are reached through BasePage.
/// </summary>
public class ProCode_Pur_PurchaseGuide : BasePage
{
    /// <summary>
    /// Builds the guide's item tables for each mode, looks up supplier names, pages the created
    /// order list and checks whether a sheet number still exists.
    /// </summary>
    PMSheetMasterBll _sheetMasterBll = new PMSheetMasterBll();
    SheetManageBLL _commSheetBll = new SheetManageBLL();
    /// <summary>
    /// Resolves a menu record whose menu_code supplies the directory of the order page that getopen
    /// links to.
    /// </summary>
    SYSMenuBll _sysMenuBll = new SYSMenuBll();
    private const string _transNo = "PO";
    /// <summary>
    /// Used here only to check, for area operators, that the logged-in area contains a headquarters
    /// branch.
    /// </summary>
    BDBranchInfoBll _objBranchBll = new BDBranchInfoBll();

    protected UpdatePanel UpdatePanel1;
    protected TextBox txtlevel;
    /// <summary>
    /// Holds the created sheet numbers as a comma-separated list of single-quoted values, which
    /// gvOrderList_Bind passes to GetOrderList; it is cleared before each generation and on close.
    /// </summary>
    protected TextBox hidSHEET_NO;
    protected TextBox hidCurrSelectedRowId;
    protected TextBox hidSelectedRowId;
    protected TextBox hidItemBarcode;
    /// <summary>
    /// Carries the 1-based row numbers selected in the step-two grid, comma-separated. The delete
    /// and supplier-change handlers subtract one from each number to index DtSource rows.
    /// </summary>
    protected TextBox hidGiftNo;
    /// <summary>
    /// hidSelSupcustNo and hidSelSupcustName receive the supplier chosen in the browser; posting
    /// hidBtnSelSupcustChange applies that supplier to the rows listed in hidGiftNo.
    /// </summary>
    protected TextBox hidSelSupcustNo;
    protected TextBox hidSelSupcustName;
    protected Button hidBtnSelSupcustChange;
    /// <summary>
    /// Receives barcodes separated by '|' for the manual mode's item picker;
    /// hidBtnSelItembarcodes_Click consumes and clears it.
    /// </summary>
    protected TextBox hidSelItembarcodes;
    protected Button hidBtnSelItembarcodes;
    protected Image Image8;
    protected Label lblHead;
    protected HtmlGenericControl DivSetup;
    protected Controls_UCCalendar txtBranchDate;
    protected Controls_UCCalendar txtSaleDate;
    protected TextBox txtBranchList;
    protected TextBox txtClassList;
    protected ImageButton ImgGridMore;
    protected TextBox txtBrandList;
    protected ImageButton ImageButton1;
    protected DropDownList ddlSeason;
    protected TextBox txtYear;
    protected Controls_UCBaseCode txtSupNo;
    protected CheckBox ckGoodsBySup;
    /// <summary>
    /// The wizard mode. Every branch in this class compares its selected value against the literal
    /// Chinese option texts, so item values must stay equal to those strings.
    /// </summary>
    protected RadioButtonList rdoCheck;
    protected GridViewEx gvwwww;
    protected HtmlGenericControl DivSetup1;
    protected UpdatePanel UpdatePanel2;
    protected GridViewEx gvDetail;
    protected GridViewEx gvOrderList;
    protected GridViewEx gvRptAnalysis;
    /// <summary>
    /// isSelGoodsBySup and supId are set in btnNext_Click: "1" plus the supplier number when the
    /// supplier filter applies to manual mode, otherwise "0" and empty.
    /// </summary>
    protected HtmlInputHidden isSelGoodsBySup;
    protected HtmlInputHidden supId;
    /// <summary>
    /// Holds the ten step-one filters joined by tabs, saved only in the branch-requisition mode
    /// when rows were found; btnNextEnd_Click splits them back in the same order.
    /// </summary>
    protected HiddenField hidInfo;
    protected Button btnPre;
    protected Button btnNext;
    protected Button btnNextEnd;
    protected Button btnSupcust;
    protected Button btnItem;
    protected Button btnDelect;
    protected Button btnClose;

    #region 页面起始处理

    /// <summary>
    /// 页面起始处理
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">e</param>
    protected void Page_Load(object sender, EventArgs e)
    {

        // Runs on every request, postbacks included, so the isExitsBllNO call in the script built
        // by getopen stays available.
        AjaxPro.Utility.RegisterTypeForAjax(typeof(ProCode_Pur_PurchaseGuide), this.Page);

        if (!IsPostBack)
        {
            // Both date ranges default to one month before today through tomorrow in yyyy-MM-dd
            // form; setButtonsStatus("1") restores the same defaults.
            this.txtBranchDate.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
            this.txtBranchDate.Text2 = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");



            //销售日期
            this.txtSaleDate.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
            this.txtSaleDate.Text2 = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");

            //季节
            BDItemClsBll objItemClsBll = new BDItemClsBll();
            DataTable dtSeason = objItemClsBll.GetSeasonData(true, "全部");
            // The season id becomes the selected value passed as the season filter, with the name
            // as display text.
            this.ddlSeason.DataValueField = "id";
            this.ddlSeason.DataTextField = "name";
            this.ddlSeason.DataSource = dtSeason;
            this.ddlSeason.DataBind();

            // The extra option is appended to rdoCheck only on first load and only when the system
            // setting trans_pur_guide equals "1".
            if (PubClass.GetSystemValue("trans_pur_guide").Equals("1"))
            {
                this.rdoCheck.Items.Add("按分店要货量生成分店订单");
            }
        }

        // Registered on every request so the step-two container is resized after each postback.
        RegisterJs("SetDivHegith(1, '', 'DivSetup1');", Page);

        // 分拆表头和表身
        if (this.rdoCheck.SelectedValue == "按补货分析采购")
        {
            // The analysis mode splits the header of gvRptAnalysis; the client ids assume the
            // grids sit under the ctl00_MPContent naming container.
            RegisterJs2("", "SetHeader('div_RootHeader','ctl00_MPContent_gvRptAnalysis', 'SheetDetailDiv')", Page);
        }
        else
        {
            // For a RadioButtonList, Text returns the selected value; both inner branches register
            // the same script, so every mode other than analysis splits the gvDetail header.
            if (rdoCheck.Text == "手工补货")
            {
                RegisterJs2("", "SetHeader('div_RootHeader','ctl00_MPContent_gvDetail', 'SheetDetailDiv')", Page);
            }
            else {
            
                 RegisterJs2("", "SetHeader('div_RootHeader','ctl00_MPContent_gvDetail', 'SheetDetailDiv')", Page);
            }
        }
    }

    #endregion

    #region 上一步

    /// <summary>
    /// 上一步
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">e</param>
    protected void btnPre_Click(object sender, EventArgs e)
    {
        // Returning to step one resets more than the buttons: dates and mode go back to defaults,
        // both grids are emptied and the manual mode's per-branch columns are removed.
        setButtonsStatus("1");
    }

    #endregion

    #region 下一步/重新生成

    /// <summary>
    /// 下一步/重新生成
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">e</param>
    protected void btnNext_Click(object sender, EventArgs e)
    {
        // All four date bounds are required; on failure the wizard is reset to step one, which
        // also refills the default dates.
        if (this.txtBranchDate.Text.Trim() == "" || this.txtBranchDate.Text2.Trim() == "" || this.txtSaleDate.Text.Trim() == "" || this.txtSaleDate.Text2.Trim() == "")
        {
            BasePage.Alert("日期不能为空!", Page);
            setButtonsStatus("1");
            return;
        }

        // Area operators may only run the wizard when ExistBranchArear reports a headquarters
        // branch in CBranchAearNo's area.
        if (BasePage.GVar.IsAreaOper)
        {
            //检查该区域是否存在总部，如果不存在就不需要采购
            if (!(_objBranchBll.ExistBranchArear(BasePage.GVar.CBranchAearNo)))
            {
                BasePage.Alert("必须为总部做采购向导,该区域不包含总部机构，请重新登录总部！", Page);
                return;
            }
        }

        // Manual mode needs an explicit branch list, because it adds one quantity column per
        // listed branch.
        if (rdoCheck.SelectedValue.Trim() != "" && rdoCheck.SelectedValue == "手工补货" && string.IsNullOrEmpty(this.txtBranchList.Text.Trim()))
        {
            BasePage.Alert("请先选择分店！", Page);
            return;
        }

        // 按供应商采购
        if (this.ckGoodsBySup.Checked && this.rdoCheck.SelectedItem.Text == "手工补货" && this.txtSupNo.objNo.Text.Trim().Length > 0)
        {
            this.isSelGoodsBySup.Value = "1";
            this.supId.Value = this.txtSupNo.objNo.Text.Trim();
        }
        else
        {
            this.isSelGoodsBySup.Value = "0";
            this.supId.Value = "";
        }

        // 查询此向导的商品信息
        DataTable dt = SelectOrderDetailMessage();
        // On an empty result the page stays on step one. Manual mode always returns its
        // placeholder row, so it passes this check.
        if (dt == null || dt.Rows.Count <= 0)
        {
            //防止点击下一步按钮下一步，然后重新点击下一步无反应,而点完此按钮后需重新选择
            this.btnNextEnd.Enabled = false;
            BasePage.Alert("此向导无数据，请重新选择", Page);
            return;
        }
        else
        {
            // The step is switched before binding so that grid visibility matches the mode; the
            // analysis mode binds gvRptAnalysis and all others bind gvDetail.
            setButtonsStatus("2");

            if (this.rdoCheck.SelectedValue.Trim() != "" && this.rdoCheck.SelectedValue == "按补货分析采购")
            {

                this.gvRptAnalysis.DtSource = dt;
                gvRptAnalysis.DataTableBing();
            }
            else
            {
                this.gvDetail.DtSource = dt;
                gvDetail.DataTableBing();
            }
        }
    }

    #endregion

    #region 根据用户选择的参数查询采购向导的商品信息

    /// <summary>
    /// 根据用户选择的参数查询采购向导的商品信息
    /// </summary>
    /// <returns>查询此向导的商品信息</returns>
    protected DataTable SelectOrderDetailMessage()
    {
        //收货日期
        string strDate = this.txtBranchDate.Text.Trim();
        string strDate2 = this.txtBranchDate.Text2.Trim();

        //销售日期
        string strSalesDate = this.txtSaleDate.Text.Trim();
        string strSalesDate2 = this.txtSaleDate.Text2.Trim();

        //商品小类
        string strItemCls1 = string.Empty;
        // Empty class, brand and branch lists become "ALL". GetBranchList also treats that value
        // as every branch.
        if (!string.IsNullOrWhiteSpace(this.txtClassList.Text.Trim()))
        {
            strItemCls1 = this.txtClassList.Text.Trim();
        }
        else
        {
            strItemCls1 = "ALL";
        }

        //商品品牌
        string strBrand = string.Empty;
        if (!string.IsNullOrWhiteSpace(this.txtBrandList.Text.Trim()))
        {
            strBrand = this.txtBrandList.Text.Trim();
        }
        else
        {
            strBrand = "ALL";
        }

        //门店
        string strBranch = string.Empty;
        if (!string.IsNullOrWhiteSpace(this.txtBranchList.Text.Trim()))
        {
            strBranch = this.txtBranchList.Text.Trim();
        }
        else
        {
            strBranch = "ALL";
        }

        //供应商
        string strSup = this.txtSupNo.objNo.Text.Trim();

        // Cleared on every query so btnNextEnd never replays filters from an earlier run, or from
        // a mode that does not save them.
        hidInfo.Value = "";

        //年份
        string strYear = this.txtYear.Text.Trim();
        //季节
        string strSeason = this.ddlSeason.SelectedValue.Trim();

        //当前登录机构
        string loginBranchNo = GVar.LoginBranchNo;

        Dictionary<string, string> dicUserDataGrant = new Dictionary<string, string>();
        GetDataGrantConditions(ref dicUserDataGrant);

        string operId = GVar.OperId;

        DataTable dtOrder = null;

        // 按库存存量指标采购
        if (this.rdoCheck.SelectedValue.Trim() != "" && this.rdoCheck.SelectedValue == "按库存存量指标采购")
        {
            // The stock-target, branch-requisition, sales, wholesale and analysis modes all call
            // the same BLL method with identical filters, differing only in the operation key.
            dtOrder = this._sheetMasterBll.BuildSheetDetailForPurchaseGuide("OrderDetailByStoreTarget", operId,
                                    strDate, strDate2,
                                    strSalesDate, strSalesDate2,
                                    strBranch, strItemCls1, strBrand, strSup, strSeason, strYear, loginBranchNo);
        }
        // 按分店要货量采购
        else if (this.rdoCheck.SelectedValue.Trim() != "" && this.rdoCheck.SelectedValue == "按分店要货量采购")
        {
            dtOrder = this._sheetMasterBll.BuildSheetDetailForPurchaseGuide("OrderDetailByBranchNo", operId,
                                    strDate, strDate2,
                                    strSalesDate, strSalesDate2,
                                    strBranch, strItemCls1, strBrand, strSup, strSeason, strYear, loginBranchNo);

            // The filters are saved only here, because btnNextEnd_Click later calls the same
            // method with the key UpdateDYComflag, these filters and the new sheet numbers.
            if (dtOrder.Rows.Count > 0)
            {
                // 保存查询条件
                hidInfo.Value = strDate + "\t" + strDate2 + "\t" + strSalesDate + "\t" + strSalesDate2 + "\t" + strItemCls1 + "\t" + strBrand + "\t"
                + strBranch + "\t" + strSup + "\t" + strYear + "\t" + strSeason;
            }

        }
        // 按销量采购
        else if (this.rdoCheck.SelectedValue.Trim() != "" && this.rdoCheck.SelectedValue == "按销量采购")
        {
            dtOrder = this._sheetMasterBll.BuildSheetDetailForPurchaseGuide("OrderDetailBySales", operId,
                                    strDate, strDate2,
                                    strSalesDate, strSalesDate2,
                                    strBranch, strItemCls1, strBrand, strSup, strSeason, strYear, loginBranchNo);
        }
        // 按批发订单采购
        else if (this.rdoCheck.SelectedValue.Trim() != "" && this.rdoCheck.SelectedValue == "按批发订单采购")
        {
            dtOrder = this._sheetMasterBll.BuildSheetDetailForPurchaseGuide("OrderDetailByWsm", operId,
                                    strDate, strDate2,
                                    strSalesDate, strSalesDate2,
                                    strBranch, strItemCls1, strBrand, strSup, strSeason, strYear, loginBranchNo);
        }
        //按补货分析采购
        else if (this.rdoCheck.SelectedValue.Trim() != "" && this.rdoCheck.SelectedValue == "按补货分析采购")
        {
            dtOrder = this._sheetMasterBll.BuildSheetDetailForPurchaseGuide("OrderDetailByAnalyse", operId,
                                    strDate, strDate2,
                                    strSalesDate, strSalesDate2,
                                    strBranch, strItemCls1, strBrand, strSup, strSeason, strYear, loginBranchNo);
        }
        else if (this.rdoCheck.SelectedValue.Trim() != "" && this.rdoCheck.SelectedValue == "手工补货")
        {
            // Manual mode hides the fixed branch, quantity and stock columns; every column is cast
            // to IDataField, so each one must implement it.
            foreach (DataControlField dc in gvDetail.Columns)
            {
                IDataField fd = dc as IDataField;

                if (fd.ColName == "branch_no" || fd.ColName == "qty" || fd.ColName == "real_qty" || fd.ColName == "stock_qty" || fd.ColName == "sale_qnty" || fd.ColName == "allstock_qty")
                {
                    fd.ColVisible = false;
                }
            }

            EditCellField edt;
            // Adds one editable integer column per selected four-character branch, named "_" +
            // branch_no + "dynamicQty". For example, branch 0001 gets "_0001dynamicQty", headed by
            // the branch name plus "采购数量".
            var branchlist = GetBranchList(strBranch);
            foreach (var branch in branchlist)
            {
                edt = new EditCellField();
                edt.ColName = "_" + branch.branch_no + "dynamicQty";
                edt.DataField = "_" + branch.branch_no + "dynamicQty";
                edt.HeaderText = branch.branch_name + "采购数量";
                edt.ItemStyle.HorizontalAlign = HorizontalAlign.Right;
                edt.HeaderStyle.Width = 100;
                edt.GlobalFormat = GlobalFormatType.INT4;
                this.gvDetail.Columns.Add(edt);
            }

            // The base table from SelectOrderDetailByM gets a matching decimal column for each
            // added grid column, so the editable cells have fields to bind.
            dtOrder = _sheetMasterBll.SelectOrderDetailByM();

            foreach (var branch in branchlist)
            {
                dtOrder.Columns.Add("_" + branch.branch_no + "dynamicQty", Type.GetType("System.Decimal"));
            }
            // A single row with item_no set to a space gives the grid a row to show;
            // hidBtnSelItembarcodes_Click removes it, since its item_barcode is blank, once real
            // items are imported.
            DataRow drbarcode = dtOrder.NewRow();
            drbarcode["item_no"] = " ";
            dtOrder.Rows.Add(drbarcode);
        }

        return dtOrder;
    }

    #endregion

    #region 根据用户选择的参数查询采购向导的商品信息

    /// <summary>
    /// 确认按钮查询商品list
    /// </summary>
    private void DateGridQuery()
    {
        // Order_Valid_Day is a day count added to today to form the order's valid date; for
        // example "7" gives today plus seven days. An empty setting gives today.
        string strValidDate = "";
        if (PubClass.GetSystemValue("Order_Valid_Day").Trim() != "")
        {
            strValidDate = PubClass.FormatDate(DateTime.Now.AddDays(int.Parse(PubClass.GetSystemValue("Order_Valid_Day").Trim())));
        }
        else
        {
            strValidDate = PubClass.FormatDate(DateTime.Now);
        }

        // Reads whichever grid the mode displays, so edits made in step two are what the orders
        // are built from.
        DataTable dt = null;
        if (this.rdoCheck.SelectedValue.Trim() != "" && this.rdoCheck.SelectedValue == "按补货分析采购")
        {
            dt = gvRptAnalysis.DtSource;
        }
        else
        {
            dt = gvDetail.DtSource;
        }

        if (dt != null)
        {
            //只取出有效的商品条码数量，此可能因为去除采购量为0的商品，导致999终极码材料商品过滤
            int count = 0;
            // Counts rows with a non-empty item_no; with none, the wizard stays on step two.
            count = dt.Select(" item_no <> '' ").Count();

            if (count == 0)
            {
                Alert("此向导无数据，请重新选择", Page);
                setButtonsStatus("2");
                return;
            }

            // Starts from an empty result so the branches below never leave it null; manual mode
            // first spreads per-branch columns into rows.
            var orderResult = new Tuple<List<POMasterDTO>, string>(new List<POMasterDTO>(), "");
            if (this.rdoCheck.SelectedValue.Trim() != "" && this.rdoCheck.SelectedValue == "手工补货")
            {
                orderResult = BuildPoSheetByHand(dt, GVar.LoginBranchNo, GVar.OperId, DateTime.Parse(strValidDate));
            }
            else
            {
                orderResult = BuildPoSheet(dt, GVar.LoginBranchNo, GVar.OperId, DateTime.Parse(strValidDate));
            }

            // Partial success is reported. If at least one order was saved, the count is shown
            // along with any error text. With none, only the error is shown and the page stays on
            // step two.
            var orderCount = orderResult.Item1.Count;
            if (orderCount > 0)
            {
                string message = "自动生成订单" + orderCount + "张!";
                if (!string.IsNullOrWhiteSpace(orderResult.Item2))
                {
                    message += "其中有商品生成订单失败，原因：" + orderResult.Item2;
                }
                Alert(message, Page);
                lblHead.Text = "订单列表";
            }
            else
            {
                Alert("生成订单失败。错误原因：" + orderResult.Item2, Page);
                setButtonsStatus("2");
                return;
            }

            // Quotes and joins the sheet numbers. For example, two orders PO1 and PO2 give
            // "'PO1','PO2'" once the trailing comma is removed.
            var sb = new StringBuilder();
            orderResult.Item1.ForEach(u => { sb.Append("'" + u.sheet_no + "',"); });

            if (sb.Length > 1)
            {
                sb.Remove(sb.Length - 1, 1);
            }

            hidSHEET_NO.Text = sb.ToString();

            // hidSHEET_NO is filled before rebinding, because gvOrderList_Bind reads it as the
            // filter.
            gvOrderList.DataTableBing();
        }

        setButtonsStatus("3");
    }

    #endregion

    #region 订单列表数据绑定-获取订单列表

    /// <summary>
    /// 订单列表数据绑定-获取订单列表
    /// </summary>
    /// <param name="sheetno">单号</param>
    /// <param name="pageModel">页面模型</param>
    /// <returns>订单列表数据绑定-获取订单列表</returns>
    public PagingBase GetOrderList(string sheetno, PagingBase pageModel)
    {
        // Forwards the quoted sheet-number list and the grid's paging state to the BLL and returns
        // the filled paging model.
        pageModel = _sheetMasterBll.GetOrderList(sheetno, pageModel);

        return pageModel;
    }

    #endregion

    #region 订单打开方法

    /// <summary>
    /// 打开子页面
    /// </summary>
    /// <param name="menuid">menuid</param>
    /// <param name="sheetNo">单号</param>
    /// <returns>打开子页面</returns>
    public string getopen(string menuid, string sheetNo)
    {
        // The menu id passed in must exist, because its menu_code is dereferenced right after.
        t_sys_menu tsys = _sysMenuBll.GetMenuByids(menuid);

        string strScript = "";
        string strMenuName = "采购订单";
        string strGeneral = "";

        // Keeps the directory of the menu's resolved URL and appends POSheet.aspx; for example
        // "/Pur/POList.aspx" becomes "/Pur/POSheet.aspx".
        string strUrl = ResolveUrl(tsys.menu_code);
        string strUrl2 = strUrl.Substring(0, strUrl.LastIndexOf("/") + 1) + "POSheet.aspx";

        string value = strUrl2 + "?menuId=" + menuid + "&sheetNo=" + sheetNo + "&general=" +
                       strGeneral;
        // The script first asks isExitsBllNO whether the sheet still exists and alerts if it
        // returns "0". Otherwise it opens the sheet as a BROW tab through parent.AddMenu; a false
        // return means the order page is already open. Any script error is swallowed by the catch.
        strScript = "try{ " +
                    //根据该单号判断该订单是否存在-防止点击返回时打开以删除单据
                    "if(ProCode_Pur_PurchaseGuide.isExitsBllNO('" + sheetNo.Trim() +
                    "').value=='0'){ " +
                    "   alert('采购订单[" + sheetNo.Trim() + "]已删除,请重新生成！');" + "}" +
                    "else " + "{  var objre=parent.AddMenu('" + menuid + "', '" + strMenuName + "', '" + value + "', 'BROW'); " +
                    "if(objre!='undefined'){ " + "if(objre==false)" +
                    "alert('如已打开采购订单页面，请先关闭后再打开！');" + "}" + "}" + "}" + "catch(e){} ";

        return strScript;
    }

    /// <summary>
    /// 检查订单是否存在
    /// </summary>
    [AjaxPro.AjaxMethod]
    public string isExitsBllNO(string sheetNo)
    {
        // Returns "0" or "1" as text because the script from getopen compares the AjaxPro result's
        // value with '0'.
        if (!_sheetMasterBll.Exists(sheetNo))
        {
            return "0";
        }

        return "1";
    }

    #endregion

    #region 按钮单击事件

    protected void btnNextEnd_Click(object sender, EventArgs e)
    {
        // Cleared first so a failed generation never leaves older sheet numbers for the order list
        // or the flag update.
        this.hidSHEET_NO.Text = "";

        if (this.rdoCheck.SelectedValue.Trim() != "" && this.rdoCheck.SelectedValue == "按补货分析采购")
        {
            if (this.gvRptAnalysis.DtSource == null || this.gvRptAnalysis.DtSource.Rows.Count <= 0)
            {
                BasePage.Alert("详细列表中无商品信息，请点击[上一步]重新选择!", Page);
                return;
            }
            else
            {
                // Every real item row needs a supplier. In the analysis grid the supplier number
                // lives in main_supcust; in gvDetail it lives in main_supcusts, the column
                // BuildPoSheet reads.
                if (this.gvRptAnalysis.DtSource.Select("item_no<>'' and main_supcust=''").Length > 0)
                {
                    BasePage.Alert("供应商信息不能为空，请重新选择!", Page);
                    return;
                }
            }
        }
        else
        {
            if (this.gvDetail.DtSource == null || this.gvDetail.DtSource.Rows.Count <= 0)
            {
                BasePage.Alert("详细列表中无商品信息，请点击[上一步]重新选择!", Page);
                return;
            }
            else
            {
                if (this.gvDetail.DtSource.Select("item_no<>'' and main_supcusts=''").Length > 0)
                {
                    BasePage.Alert("供应商信息不能为空，请重新选择!", Page);
                    return;
                }
            }
        }

        // Generation runs before the flag update so that hidSHEET_NO already holds the new sheet
        // numbers passed to it.
        DateGridQuery();

        //清空临时表
        if (this.hidInfo.Value != "")
        {
            // The indexes follow the order written in SelectOrderDetailMessage. The values are
            // passed back in the original query's argument order, with the sheet list appended.
            string[] values = this.hidInfo.Value.Split('\t');

            string strDate = values[0];
            string strDate2 = values[1];
            string strSalesDate = values[2];
            string strSalesDate2 = values[3];
            string strItemCls = values[4];
            string strBrand = values[5];
            string strBranchNo = values[6];
            string strSup = values[7];
            string strYear = values[8];
            string sesason = values[9];
            string loginBranchNo = BasePage.GVar.LoginBranchNo;

            this._sheetMasterBll.BuildSheetDetailForPurchaseGuide("UpdateDYComflag", BasePage.GVar.OperId,
                                                   strDate, strDate2, strSalesDate, strSalesDate2, strBranchNo, strItemCls,
                                                   strBrand, strSup, sesason, strYear, loginBranchNo, this.hidSHEET_NO.Text);
        }
    }

    /// <summary>
    /// 上一步
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">e</param>
    protected void btnClose_Click(object sender, EventArgs e)
    {
        // Closing leaves the order list and returns to step one with defaults restored.
        this.hidSHEET_NO.Text = "";
        setButtonsStatus("1");
    }

    #region 采购详细信息文本框失去焦点事件
    /// <summary>
    /// 采购详细信息文本框失去焦点时的事件，处理采购单位和件采购量的关系
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">GridViewCellEventArgs 事件</param>
    protected void gvDetail_CellEdit(object sender, GridViewCellEventArgs e)
    {
        DataRow dr = e.CurrentRow;
        object value = dr[e.ColumnName];
        string valueString = string.Empty;
        string columnName = e.ColumnName.ToLower();

        // The per-branch quantity columns get no recalculation here; BuildPoSheetByHand derives
        // their amounts when orders are built.
        if (e.ColumnName.Contains("dynamicQty"))
        {
            return;
        }

        switch (columnName)
        {
            case "qty": //采购数量
                // purchase_spec is the pack size; an unreadable value becomes 1 through the
                // default, and zero is forced to 1 to avoid dividing by zero. For example, spec 12
                // and qty 30 give large_qty 2.5; price 4 gives sub_amt 120.
                var legth1 = SIString.TryDec(dr["purchase_spec"], 1);
                if (legth1 == 0)
                {
                    legth1 = 1;
                }
                else
                {
                    legth1 = SIString.TryDec(dr["purchase_spec"], 1);
                }

                dr["large_qty"] = SIString.TryDec(dr["qty"], 0) / legth1;
                // In this grid the amount follows the edited qty.
                dr["sub_amt"] = SIString.TryDec(dr["valid_price"], 0) * SIString.TryDec(dr["qty"], 0);
                break;
            case "large_qty": //件采购量

                var legth = SIString.TryDec(dr["purchase_spec"], 1);
                if (legth == 0)
                {
                    legth = 1;
                }
                else
                {
                    legth = SIString.TryDec(dr["purchase_spec"], 1);
                }

                // The inverse case: large_qty 3 with spec 12 gives qty 36, and sub_amt is
                // recomputed from that qty.
                dr["qty"] = SIString.TryDec(dr["large_qty"], 0) * legth;
                dr["sub_amt"] = SIString.TryDec(dr["valid_price"], 0) * SIString.TryDec(dr["qty"], 0);
                break;
            // In gvDetail the user types a supplier number into main_supcusts, and its name is
            // written to main_supcust. An unknown number cancels the edit, and an empty entry
            // leaves the row as it is.
            case "main_supcusts": //供应商
                valueString = dr["main_supcusts"].ToString().Trim();
                if (valueString != "")
                {
                    string result = this._sheetMasterBll.GetSupcustName(valueString);
                    if (result != "")
                    {
                        dr["main_supcust"] = result;
                    }
                    else
                    {

                        e.Cancel = true;
                    }
                }

                break;
        }
    }
    #endregion

    #region GridView控件的数据绑定
    /// <summary>
    /// gvOrderList的数据绑定
    /// </summary>
    public void gvOrderList_Bind()
    {
        string sheetno = this.hidSHEET_NO.Text.Trim();
        // Column settings come from the menuId query value and layout 1; the request must carry
        // menuId. gvDetail also uses layout 1 and gvRptAnalysis uses layout 2.
        ColumnsSetting.GetSettings(Request["menuId"].Trim(), 1, GVar.OperId, gvOrderList);
        PagingBase pageBase = ColumnsSetting.GetPagingModel(gvOrderList);
        pageBase = GetOrderList(sheetno, pageBase);
        ColumnsSetting.SetPagingModel(pageBase, gvOrderList);
    }
    /// <summary>
    /// gvDetail控件的数据绑定
    /// </summary>
    protected void gvDetail_Bind()
    {
        ColumnsSetting.GetSettings(Request["menuId"].Trim(), 1, GVar.OperId, gvDetail);
        ColumnsSetting.SetGeneralColunms(gvDetail);
    }
    /// <summary>
    /// gvRptAnalysis 绑定
    /// </summary>
    protected void gvRptAnalysis_Bind()
    {
        ColumnsSetting.GetSettings(Request["menuId"].Trim(), 2, GVar.OperId, gvRptAnalysis);
        ColumnsSetting.SetGeneralColunms(gvRptAnalysis);
    }
    #endregion

    #region GridView控件追加处理的绑定后数据处理
    /// <summary>
    /// gvRptAnalysis_RowDataBound
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">e</param>
    protected void gvRptAnalysis_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // For data rows where the bound large_qty is not empty, the large_qty text box is
            // overwritten with the qty text box's text parsed as a decimal; for example, a qty of
            // 24 shows 24 in both boxes.
            int colLarge_qty = this.gvRptAnalysis.GetColIndex("large_qty");
            int colqty = this.gvRptAnalysis.GetColIndex("qty");

            string drViewlarge_qty = (e.Row.DataItem as DataRowView)["large_qty"].ToString();
            if (colLarge_qty >= 0)
            {
                if (drViewlarge_qty != "")
                {
                    string priceMessage = ((TextBox)(e.Row.Cells[colqty].Controls[0])).Text;


                    ((TextBox)(e.Row.Cells[colLarge_qty].Controls[0])).Text = SIString.TryDec(priceMessage).ToString();
                }
            }
        }
    }
    /// <summary>
    /// 采购合计文本框失去焦点事件-失去焦点后下拉框加载值
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">e</param>
    protected void gvRptAnalysis_CellEdit(object sender, GridViewCellEventArgs e)
    {
        DataRow dr = e.CurrentRow;
        object value = dr[e.ColumnName];
        string valueString = string.Empty;
        string columnName = e.ColumnName.ToLower();

        switch (columnName)
        {
            // Same quantity and amount arithmetic as gvDetail_CellEdit, with purchase_spec zero or
            // unreadable treated as 1.
            case "qty": //采购数量
                var legth1 = SIString.TryDec(dr["purchase_spec"], 1);
                if (legth1 == 0)
                {
                    legth1 = 1;
                }
                else
                {
                    legth1 = SIString.TryDec(dr["purchase_spec"], 1);
                }

                dr["large_qty"] = SIString.TryDec(dr["qty"], 0) / legth1;
                dr["sub_amt"] = SIString.TryDec(dr["valid_price"], 0) * SIString.TryDec(dr["qty"], 0);
                break;
            case "large_qty": //件采购量

                var legth = SIString.TryDec(dr["purchase_spec"], 1);
                if (legth == 0)
                {
                    legth = 1;
                }
                else
                {
                    legth = SIString.TryDec(dr["purchase_spec"], 1);
                }

                dr["qty"] = SIString.TryDec(dr["large_qty"], 0) * legth;
                dr["sub_amt"] = SIString.TryDec(dr["valid_price"], 0) * SIString.TryDec(dr["qty"], 0);
                break;
            // In this grid main_supcust holds the supplier number. A known number writes the name
            // to sup_name and copies the number to main_supcusts, which BuildPoSheet groups by.
            case "main_supcust": //供应商
                valueString = dr["main_supcust"].ToString().Trim();
                if (valueString != "")
                {
                    string result = this._sheetMasterBll.GetSupcustName(valueString);
                    if (result != "")
                    {
                        dr["sup_name"] = result;
                        dr["main_supcusts"] = valueString;
                    }
                    else
                    {

                        e.Cancel = true;
                    }
                }

                break;
        }
    }
    /// <summary>
    /// 订单列表中单据号超连接
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">e</param>
    protected void gvOrderList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Links each non-empty sheet number to the script from getopen using menu id 2201, and
            // adds an underline and red-on-hover styling.
            int cols = this.gvOrderList.GetColIndex("SHEET_NO");
            string menuIds = "2201";
            string strUrl = "";
            string sheetno = (e.Row.DataItem as DataRowView)["SHEET_NO"].ToString();
            if (cols >= 0)
            {
                if (sheetno != "")
                {
                    strUrl = getopen(menuIds, sheetno);
                    ((HyperLink)(e.Row.Cells[cols].Controls[0])).NavigateUrl = "javascript:" + strUrl;
                    ((HyperLink)(e.Row.Cells[cols].Controls[0])).Style.Add("TEXT-DECORATION", "underline");
                    ((HyperLink)(e.Row.Cells[cols].Controls[0])).Attributes.Add("onmouseover", "this.style.color='red';");
                    ((HyperLink)(e.Row.Cells[cols].Controls[0])).Attributes.Add("onmouseout", "this.style.color='black';");
                }
            }
        }
    }
    #endregion

    #region 向导页面状态的设置
    /// <summary>
    /// 设置页面按钮状态
    /// </summary>
    /// <param name="status">
    /// 1-采购向导第一页面的状态
    /// 2-采购向导第二页面的状态
    /// 3-采购向导第三页面的状态
    /// </param>
    private void setButtonsStatus(string status)
    {
        IDataField idata;
        switch (status)
        {
            // Step one shows the fixed columns again and deletes the dynamic quantity columns. The
            // loop runs backwards so RemoveAt does not shift columns that have not been checked
            // yet.
            case "1":
                foreach (DataControlField dc in this.gvDetail.Columns)
                {
                    idata = dc as IDataField;
                    if (idata.ColName == "branch_no" || idata.ColName == "qty" || idata.ColName == "real_qty" || idata.ColName == "stock_qty" || idata.ColName == "sale_qnty" || idata.ColName == "allstock_qty")
                    {
                        idata.ColVisible = true;
                    }

                }

                for (int i = this.gvDetail.Columns.Count - 1; i > -1; i--)
                {
                    if (this.gvDetail.Columns[i] is EditCellField)
                    {
                        if (((EditCellField)this.gvDetail.Columns[i]).ColName.Contains("dynamicQty"))
                        {
                            this.gvDetail.Columns.RemoveAt(i);
                        }
                    }
                }

                this.btnNext.Enabled = true;

                this.btnPre.Visible = false;

                this.btnClose.Visible = false;

                this.DivSetup.Visible = true;

                this.DivSetup1.Visible = false;

                this.btnDelect.Visible = false;

                this.txtlevel.Text = "1";

                this.btnNextEnd.Visible = false;

                this.btnSupcust.Visible = false;
                this.btnItem.Visible = false;

                this.btnNext.Visible = true;

                this.txtBranchDate.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
                this.txtBranchDate.Text2 = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");

                this.txtSaleDate.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
                this.txtSaleDate.Text2 = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");

                // The mode returns to the first option and the supplier checkbox is hidden;
                // rdoCheck_SelectedIndexChanged shows it again only for manual mode.
                this.rdoCheck.SelectedIndex = 0;

                this.ckGoodsBySup.Visible = false;

                this.gvDetail.DtSource = null;
                this.gvDetail.ResetEmptyData();

                this.gvOrderList.DtSource = null;
                this.gvOrderList.ResetEmptyData();

                this.btnNextEnd.Enabled = true;

                this.btnSupcust.Enabled = true;

                this.lblHead.Text = "采购向导";

                // The date pickers are disabled only when the reset mode is the analysis mode.
                this.txtBranchDate.ctlEnabled = !this.rdoCheck.SelectedValue.Equals("按补货分析采购");
                this.txtSaleDate.ctlEnabled = !this.rdoCheck.SelectedValue.Equals("按补货分析采购");
                hidGiftNo.Text = "";
                break;
            // Step two shows the grid that matches the mode; only manual mode offers the
            // item-picker button.
            case "2":

                this.btnNextEnd.Visible = true;

                this.btnSupcust.Visible = true;

                this.btnNext.Visible = false;
                this.btnItem.Visible = false;
                //**分析采购、要货量采购 展示DetailTable1  且供商供应商可以批量修改**//
                if (this.rdoCheck.SelectedValue.Trim() != "" && this.rdoCheck.SelectedValue == "按补货分析采购")
                {
                    this.gvRptAnalysis.Visible = true;
                    this.gvDetail.Visible = false;

                }
                else if (this.rdoCheck.SelectedValue.Trim() != "" && this.rdoCheck.SelectedValue == "手工补货")
                {
                    this.gvRptAnalysis.Visible = false;
                    this.gvDetail.Visible = true;
                    this.btnItem.Visible = true;
                }
                else
                {
                    this.gvDetail.Visible = true;
                    this.gvRptAnalysis.Visible = false;
                }

                this.DivSetup.Visible = false;

                this.DivSetup1.Visible = true;

                this.btnPre.Visible = true;

                this.btnClose.Visible = true;

                this.gvOrderList.Visible = false;

                this.btnDelect.Visible = true;

                this.txtlevel.Text = "2";

                this.btnNextEnd.Enabled = true;

                this.btnSupcust.Enabled = true;

                this.lblHead.Text = "商品采购列表";

                this.gvOrderList.DtSource = null;
                this.gvOrderList.ResetEmptyData();
                hidGiftNo.Text = "";

                break;
            // Step three empties both editing grids and shows only the order list; btnNext stays
            // disabled until step one enables it again.
            case "3":

                this.gvOrderList.Visible = true;

                this.gvDetail.Visible = false;

                this.gvRptAnalysis.Visible = false;


               
                this.btnPre.Visible = false;

                this.btnNext.Enabled = false;

                this.btnNextEnd.Visible = false;

                this.btnSupcust.Visible = false;

                this.btnDelect.Visible = false;

                this.btnClose.Visible = true;

                this.txtlevel.Text = "3";

                this.btnNextEnd.Enabled = true;

                this.btnSupcust.Enabled = true;

                this.gvDetail.DtSource = null;
                this.gvDetail.ResetEmptyData();

                this.gvRptAnalysis.DtSource = null;
                this.gvRptAnalysis.ResetEmptyData();

                hidGiftNo.Text = "";
                this.btnItem.Visible = false;


                break;
        }
    }
    #endregion

    #region 按钮-删除
    /// <summary>
    /// 删除按钮
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">e</param>
    protected void btnDelect_Click(object sender, EventArgs e)
    {
        // Deletion needs at least one selected row number from hidGiftNo.
        if (this.hidGiftNo.Text.ToString().Trim() == "")
        {
            Alert("请先选择需要删除的数据行！", Page);
            return;
        }

        // Each 1-based row number is resolved against an unmodified copy, so later numbers still
        // point at their original rows. Each row's key is branch_no plus item_barcode, and every
        // row sharing that key is filtered out; for example "3,5" removes the keys taken from the
        // third and fifth rows.
        string[] insertstr = this.hidGiftNo.Text.ToString().Split(',');

        if (this.rdoCheck.SelectedValue == "按补货分析采购")
        {
            DataTable dtsel = this.gvRptAnalysis.DtSource.Copy();
            DataTable dt = this.gvRptAnalysis.DtSource.Copy();
            foreach (string str in insertstr)
            {

                string str2 = dt.Rows[Convert.ToInt32(str) - 1]["branch_no"].ToString() + dt.Rows[Convert.ToInt32(str) - 1]["item_barcode"].ToString();

                dtsel = new DataView(dtsel.Copy(), "branch_no+item_barcode<>'" + str2 + "'", "", DataViewRowState.CurrentRows).ToTable();



            }
            this.gvRptAnalysis.DtSource = dtsel;
            this.gvRptAnalysis.DataTableBing();
        }
        else
        {
            DataTable dtsel = this.gvDetail.DtSource.Copy();
            DataTable dt = this.gvDetail.DtSource.Copy();
            foreach (string str in insertstr)
            {

                string str2 = dt.Rows[Convert.ToInt32(str) - 1]["branch_no"].ToString() + dt.Rows[Convert.ToInt32(str) - 1]["item_barcode"].ToString();

                dtsel = new DataView(dtsel.Copy(), "branch_no+item_barcode<>'" + str2 + "'", "", DataViewRowState.CurrentRows).ToTable();



            }
            this.gvDetail.DtSource = dtsel;
            this.gvDetail.DataTableBing();
        }

        this.hidGiftNo.Text = "";
    }
    #endregion

    #region 单号连接
    protected void lbitem_barcode_Click(object sender, EventArgs e)
    {
        // Reads the clicked row's index from the LinkButton's naming container row.
        int row = ((GridViewRow)((LinkButton)sender).NamingContainer).RowIndex;
    }

    #endregion
    #endregion
    /// <summary>
    /// 采购方式选择改变时的事件
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">e</param>
    protected void rdoCheck_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The date pickers are disabled in the analysis mode.
        this.txtBranchDate.ctlEnabled = !this.rdoCheck.SelectedValue.Equals("按补货分析采购");
        this.txtSaleDate.ctlEnabled = !this.rdoCheck.SelectedValue.Equals("按补货分析采购");

        // The "goods by supplier" checkbox is shown only in manual mode.
        if (rdoCheck.SelectedValue.Equals("手工补货"))
        {
            ckGoodsBySup.Visible = true;
            return;
        }

        ckGoodsBySup.Visible = false;
    }

    protected void hidBtnSelSupcustChange_Click(object sender, EventArgs e)
    {
        // 获取条码
        string insertstr = this.hidGiftNo.Text.ToString().Trim();
        string selNo = this.hidSelSupcustNo.Text.ToString().Trim();
        string selName = this.hidSelSupcustName.Text.ToString().Trim();
        string poCycle = "";
        // Applies only when rows are selected and a supplier was chosen; hidGiftNo is cleared
        // after the update.
        if (insertstr != "" && selNo != "")
        {
            // In the analysis mode the supplier's po_cycle is fetched once and copied onto each
            // selected row, but only when the supplier has one.
            if (rdoCheck.SelectedValue.Equals("按补货分析采购"))
            {
                if (!string.IsNullOrEmpty(selNo))
                {
                    BDSupcustInfoBll bll = new BDSupcustInfoBll();
                    DataTable dt = bll.SelectSup(selNo.Trim());
                    if (dt.Rows.Count > 0)
                    {
                        poCycle = SIString.TryStr(dt.Rows[0]["po_cycle"], "");
                    }
                }

                DataTable dtSupcust = this.gvRptAnalysis.DtSource;
                var barCodes = insertstr.Split(',');
                foreach (var barCode in barCodes)
                {
                    // Both supplier columns get the number and sup_name gets the name, keeping the
                    // analysis grid's columns consistent with what btnNextEnd and BuildPoSheet
                    // check.
                    dtSupcust.Rows[Convert.ToInt32(barCode) - 1]["main_supcusts"] = selNo;
                    dtSupcust.Rows[Convert.ToInt32(barCode) - 1]["main_supcust"] = selNo;
                    dtSupcust.Rows[Convert.ToInt32(barCode) - 1]["sup_name"] = selName;
                    if (!string.IsNullOrEmpty(poCycle) && dtSupcust.Rows[Convert.ToInt32(barCode) - 1]["po_cycle"] != null)
                    {
                        dtSupcust.Rows[Convert.ToInt32(barCode) - 1]["po_cycle"] = poCycle;
                    }

                }
                this.gvRptAnalysis.DtSource = dtSupcust;
                this.gvRptAnalysis.DataTableBing();
            }
            else
            {
                // gvDetail keeps the number in main_supcusts and the name in main_supcust,
                // matching gvDetail_CellEdit.
                DataTable dtSupcust = this.gvDetail.DtSource;
                var barCodes = insertstr.Split(',');
                foreach (var barCode in barCodes)
                {
                    dtSupcust.Rows[Convert.ToInt32(barCode) - 1]["main_supcusts"] = selNo;
                    dtSupcust.Rows[Convert.ToInt32(barCode) - 1]["main_supcust"] = selName;
                }
                this.gvDetail.DtSource = dtSupcust;
                this.gvDetail.DataTableBing();
            }

            this.hidGiftNo.Text = "";
        }
    }

    protected void hidBtnSelItembarcodes_Click(object sender, EventArgs e)
    {
        //选择商品
        string insertitembarcode = this.hidSelItembarcodes.Text.ToString().Trim();
        if (string.IsNullOrEmpty(insertitembarcode))
        {
            return;
        }
        DataTable dt = this.gvDetail.DtSource;
        // New barcodes are split on '|' and compared with those already in the grid, so empty
        // entries and items already listed are skipped.
        var newItemBarcodes = insertitembarcode.Split('|').ToList();
        var oldItembarcodes = dt.Select()
            .Select(p => p["item_barcode"].ToString())
            .ToList();

        var chooseBarcodes = new List<string>();
        foreach (var newItemBarcode in newItemBarcodes)
        {
            if (!string.IsNullOrEmpty(newItemBarcode) && !oldItembarcodes.Contains(newItemBarcode))
            {
                chooseBarcodes.Add(newItemBarcode);
            }
        }
        if (chooseBarcodes.Count <= 0)
        {
            return;
        }

        var itemInfoBll = new BDItemInfoBll();
        // Item details are looked up only for barcodes that are not already in the grid; if
        // nothing comes back, the grid stays unchanged.
        var dtS = itemInfoBll.SelectItemBarcodes(chooseBarcodes);
        if (dtS == null || dtS.Rows == null || dtS.Rows.Count == 0)
        {
            return;
        }

        // Each found row is imported by column name. Then every blank dynamic quantity cell in the
        // whole table is set to 0, so the per-branch columns of new items start at zero.
        dtS.Select().ToList().ForEach(p =>
        {
            dt.ImportRow(p);
            var dynamicColumnNames = new List<string>();
            foreach (DataColumn dataColumn in dt.Columns)
            {
                if (dataColumn.ColumnName.Contains("dynamicQty"))
                {
                    dynamicColumnNames.Add(dataColumn.ColumnName);
                }
            }
            if (dynamicColumnNames != null && dynamicColumnNames.Count > 0)
            {
                foreach (DataRow dynamicDr in dt.Rows)
                {
                    foreach (var columnName in dynamicColumnNames)
                    {
                        if (string.IsNullOrEmpty(dynamicDr[columnName].ToString()))
                        {
                            dynamicDr[columnName] = 0;
                        }
                    }
                }
            }
        });

        // Rows with a blank item_barcode are removed, which drops the placeholder row. Iterating
        // the array from Select() lets rows be removed from the table during the loop.
        if (dt.Rows.Count > 0)
        {
            dt.Select().ToList().ForEach(p =>
            {
                if (p["item_barcode"].ToString().Trim() == "")
                {
                    dt.Rows.Remove(p);
                }
            });
        }

        this.gvDetail.DtSource = dt;
        this.gvDetail.DataTableBing();
        this.hidSelItembarcodes.Text = "";
    }

    /// <summary>
   /// 批量生成订单
   /// </summary>
   /// <param name="dt">dt</param>
   /// <param name="branchNo">branchNo</param>
   /// <param name="operatorId">operatorId</param>
   /// <returns>批量生成订单</returns>
    protected Tuple<List<POMasterDTO>, string> BuildPoSheet(DataTable dt, string branchNo, string operatorId, DateTime deliveryDate)
    {
        // Builds one order per distinct pair of supplier (main_supcusts) and branch_no, saving
        // each through POAppService, and returns the saved masters with the first error text.
        var poApp = new POAppService();
        var poMasters = new List<POMasterDTO>();
        var errorResult = string.Empty;
        var result = new List<POMasterDTO>();
        // Empty input yields no orders and this message as the error.
        if (dt == null || dt.Rows.Count < 1)
        {
            errorResult = "详情中有效商品数量为0，请检查商品数量。";
        }

        foreach (DataRow dr in dt.Rows)
        {

            var master = new POMasterDTO()
            {
                sup_no = dr["main_supcusts"].ToString().Trim(),
                branch_flag = branchNo,
                oper_id = operatorId,
                order_man = operatorId,
                branch_no = dr["branch_no"].ToString().Trim(),
                valid_date = deliveryDate,
                oper_date = DateTime.Now,
                memo = "采购向导生成订单"
            };

            // Only the first row of each supplier-branch pair creates a master. For example, rows
            // (S1,0001), (S1,0002), (S1,0001) give two orders. branch_flag is always the logged-in
            // branch.
            if (poMasters.All(u => u.sup_no != master.sup_no || u.branch_no != master.branch_no))
            {
                poMasters.Add(master);
                var details = new List<PODetailDTO>();
                var barcodes = new List<BaseBarcodeQtyDTO>();
                // All rows of the pair are gathered: each row adds a barcode quantity, while an
                // item gets one detail line carrying the first row's prices and sub_amt.
                var rows = dt.Select(" main_supcusts='" + master.sup_no + "' and branch_no='" + master.branch_no + "'");
                foreach (var row in rows)
                {
                    var itemNo = row["item_no"].ToString().Trim();
                    var itemBarcode = row["item_barcode"].ToString().Trim();
                    var b = new BaseBarcodeQtyDTO
                    {
                        item_no = itemNo,
                        item_barcode = itemBarcode,
                        qty = decimal.Parse(row["qty"].ToString().Trim())
                    };
                    barcodes.Add(b);
                    var detail = new PODetailDTO
                    {
                        sale_price = decimal.Parse(row["sale_price"].ToString().Trim()),
                        item_no = itemNo,
                        price = decimal.Parse(row["valid_price"].ToString().Trim()),
                        sub_amt = decimal.Parse(row["sub_amt"].ToString().Trim()),
                    };
                    if (details.All(u => u.item_no != detail.item_no))
                    {
                        details.Add(detail);
                    }

                }
                // real_qty is the item's total across its barcodes; for example, barcodes with qty
                // 10 and 5 give 15.
                foreach (var entity in details)
                {
                    entity.real_qty = barcodes.Where(n => n.item_no == entity.item_no).Sum(n => n.qty);
                }
                var itemNos = details.Select(u => u.item_no).ToList();
                // Package ratio and purchase tax come from the item master for each detail's
                // item_no.
                var itemPItemPackageRatioAndPurchaseTaxs = GetItemPackageRatioAndPurchaseTax(itemNos);
                details.ForEach(u =>
                                    {
                                        var itemPItemPackageRatioAndPurchaseTax = itemPItemPackageRatioAndPurchaseTaxs.FirstOrDefault(n => n.item_no == u.item_no);
                                        u.package_ratio = itemPItemPackageRatioAndPurchaseTax.package_ratio;
                                        u.tax = itemPItemPackageRatioAndPurchaseTax.purchase_tax;
                                    });
                // The first save that reports an error stops the loop. Orders saved before it are
                // still returned, which is why DateGridQuery can report a count alongside an
                // error.
                var savePoResult = poApp.SaveSheet(master, details, details, new List<PODetailDTO>(),
                                                   new List<PODetailDTO>(), barcodes, operatorId, string.Empty, branchNo, string.Empty,
                                                   ref errorResult, null);
                if (!string.IsNullOrEmpty(errorResult))
                {
                    break;
                }
                result.Add(savePoResult);
                details.Clear();
                barcodes.Clear();

            }
        }
        return new Tuple<List<POMasterDTO>, string>(result, errorResult);
    }

    /// <summary>
    /// 创建分店订单明细表
    /// </summary>
    /// <param name="branchName">branchName</param>
    /// <returns>分店订单明细表</returns>
    private DataTable CreateDT(string branchName)
    {
        // Defines the columns that BuildPoSheet and the manual mode's spreading step read and
        // write; the name argument only labels the table.
        DataTable dt = new DataTable
        {
            TableName = branchName,
            Columns =
                    {
                        {"branch_no", Type.GetType("System.String")},
                        {"qty", Type.GetType("System.Decimal")},
                        {"real_qty", Type.GetType("System.Decimal")},
                        {"stock_qty", Type.GetType("System.Decimal")},
                        {"sale_qnty", Type.GetType("System.Decimal")},
                        {"allstock_qty", Type.GetType("System.Decimal")},
                        {"valid_price", Type.GetType("System.Decimal")},
                        {"sale_price", Type.GetType("System.Decimal")},
                        {"sub_amt", Type.GetType("System.Decimal")},
                        {"purchase_spec", Type.GetType("System.String")},
                        {"item_no", Type.GetType("System.String")},
                        {"item_name", Type.GetType("System.String")},
                        {"item_barcode", Type.GetType("System.String")},
                        {"color_id", Type.GetType("System.String")},
                        {"color_name", Type.GetType("System.String")},
                        {"size_id", Type.GetType("System.String")},
                        {"size_name", Type.GetType("System.String")},
                        {"unit_no", Type.GetType("System.String")},
                        {"item_size", Type.GetType("System.String")},
                        {"main_supcusts", Type.GetType("System.String")},
                        {"main_supcust", Type.GetType("System.String")}
                        }
        };
        return dt;
    }

    /// <summary>
   ///  批量生成订单
   /// </summary>
   /// <param name="dt">dt</param>
   /// <param name="currBranchNo">currBranchNo</param>
   /// <param name="operatorId">operatorId</param>
   /// <param name="deliveryDate">deliveryDate</param>
   /// <returns>批量生成订单</returns>
    protected Tuple<List<POMasterDTO>, string> BuildPoSheetByHand(DataTable dt, string currBranchNo, string operatorId, DateTime deliveryDate)
    {
        BDBranchInfoBll branchInfoBll = new BDBranchInfoBll();
        var sourceBranch = new List<string>();
        // Turns each dynamic column name into a branch number by removing underscores and
        // "dynamicQty", so "_0001dynamicQty" gives "0001". GetStoreByBranch then maps it to a
        // store code, falling back to the branch number itself.
        foreach (DataColumn dataColumn in dt.Columns)
        {
            if (dataColumn.ColumnName.Contains("dynamicQty"))
            {
                var source = dataColumn.ColumnName.Replace("_", "").Replace("dynamicQty", "");
                var store = branchInfoBll.GetStoreByBranch(source);
                if (string.IsNullOrEmpty(store))
                {
                    store = source;
                }
                sourceBranch.Add(store);
            }
        }

        DataTable dtNew = CreateDT("abc");
        foreach (DataRow dr in dt.Select())
        {
            foreach (var branch in sourceBranch)
            {
                // The column is found again from the first four characters of the store code, so
                // each store code must start with its branch number and be at least four
                // characters long.
                var dynamicColumnName = branch.Substring(0, 4);
                if (EVMETOR.ESHOP5.Common.Converter.Get<decimal>(dr["_" + dynamicColumnName + "dynamicQty"], 0) != 0)
                {
                    // For each nonzero branch quantity, one row is added with branch_no set to the
                    // store code, qty taken from that column and sub_amt recomputed; for example,
                    // price 5 and qty 8 give 40. A purchase_spec of zero is stored as 1.
                    var temp1 = SIString.TryDec(dr["purchase_spec"], 1);
                    if (temp1 == 0)
                    {
                        temp1 = 1;
                    }
                    else
                    {
                        temp1 = SIString.TryDec(dr["purchase_spec"], 1);
                    }
                    DataRow drnew = dtNew.NewRow();
                    drnew["item_no"] = dr["item_no"];
                    drnew["item_name"] = dr["item_name"];
                    drnew["item_barcode"] = dr["item_barcode"];
                    drnew["color_id"] = dr["color_id"];
                    drnew["color_name"] = dr["color_name"];
                    drnew["size_id"] = dr["size_id"];
                    drnew["size_name"] = dr["size_name"];
                    drnew["unit_no"] = dr["unit_no"];
                    drnew["item_size"] = dr["item_size"];
                    drnew["main_supcusts"] = dr["main_supcusts"];
                    drnew["main_supcust"] = dr["main_supcust"];

                    drnew["real_qty"] = dr["real_qty"];
                    drnew["stock_qty"] = dr["stock_qty"];
                    drnew["sale_qnty"] = dr["sale_qnty"];
                    drnew["allstock_qty"] = dr["allstock_qty"];
                    drnew["valid_price"] = dr["valid_price"];
                    drnew["sale_price"] = dr["sale_price"];
                    drnew["purchase_spec"] = temp1;
                    drnew["branch_no"] = branch;
                    drnew["qty"] = dr["_" + dynamicColumnName + "dynamicQty"];
                    drnew["sub_amt"] = SIString.TryDec(dr["valid_price"], 0) * SIString.TryDec(drnew["qty"], 0);
                    dtNew.Rows.Add(drnew);
                }

            }

        }



        // The spread rows then go through the normal grouping by supplier and store in
        // BuildPoSheet.
        return BuildPoSheet(dtNew, currBranchNo, operatorId, deliveryDate);
    }

    private List<t_bd_item_info> GetItemPackageRatioAndPurchaseTax(List<string> itemNos)
    {
        var result = new List<t_bd_item_info>();
        // An empty item list returns an empty result without querying.
        if (itemNos.Count == 0)
        {
            return result;
        }
        var repo = new EvmetorRepository();
        var itemPackageRatioAndPurchaseTaxs =
            repo.t_bd_item_info.Where(u => itemNos.Contains(u.item_no)).ToList();
        if (itemPackageRatioAndPurchaseTaxs.Count == 0)
        {
            return result;
        }
        // Only item_no, package_ratio and purchase_tax are copied into new objects, one per
        // matching item.
        itemPackageRatioAndPurchaseTaxs.ForEach(u =>
                                                    {
                                                        var temp = new t_bd_item_info();
                                                        temp.item_no = u.item_no;
                                                        temp.package_ratio = u.package_ratio;
                                                        temp.purchase_tax = u.purchase_tax;
                                                        result.Add(temp);
                                                    });
        return result;
    }

    /// <summary>
    /// 获取门店列表
    /// </summary>
    private List<t_bd_branch_info> GetBranchList(string branchs)
    {
        EvmetorRepository evmetorRepository = new EvmetorRepository();
        //所有门店
        if (string.IsNullOrEmpty(branchs) || branchs == "ALL")
        {
            return evmetorRepository.t_bd_branch_info.Where(p => p.branch_no.Length == 4).ToList();
        }
        else
        {
            //指定门店
            string[] branchlist = branchs.Split('|');
            return evmetorRepository.t_bd_branch_info.Where(p => p.branch_no.Length == 4 && branchlist.Contains(p.branch_no)).ToList();
        }
    }

}
