/*
 * Lets the user pick members from three tabbed searches and hand the ticked ones back to the
 * window that opened this page. Each tab has its own card-type dropdown, filter builder and grid:
 * the first filters by card type, sex and card number, the second adds item class, brand, item and
 * a sale date range, and the third looks members up by one of five radio-selected measures. Every
 * filter builder ends with the same operator, branch and area entries plus GetDataGrantConditions,
 * and the resulting dictionary goes to RMVipVisitMasterBll together with the grid's paging model.
 * hidSelectID and a TabShowDiv script keep the active tab shown across postbacks, and
 * btnSelectOK_Click gathers checked rows into Session["seldt"] before signalling the parent
 * window.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI.WebControls;
using EVMETOR.Common;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.WebControl;

public partial class ProCode_Visit_AddVisit : BasePage
{
    private RMVipTypeBll _objVipTypeBll = new RMVipTypeBll();
    private RMVipInfoBll _objVipInfoBll = new RMVipInfoBll();
    private BDBaseCodeBll _objBaseCodelBll = new BDBaseCodeBll();
    /// <summary>
    /// Every query on this page goes through this object: the card types for all three dropdowns
    /// and the member searches behind all three grids.
    /// </summary>
    private RMVipVisitMasterBll _rmVisitMaster = new RMVipVisitMasterBll();
    /// <summary>
    /// Being static, this value is shared by every request in the application rather than kept per
    /// user or per page instance; it is overwritten whenever a first load carries a Refreshid
    /// parameter.
    /// </summary>
    public static string Refreshid = "noRefreshid";
    /// <summary> 
    /// 会员是否按片区巡店管理(1:启用,0:不启用)
    /// </summary>
    public string VipManageByArea
    {
        // Reads the flag from ViewState, where Page_Load stores it on first load, so it survives
        // postbacks; before that store, or if it is ever missing, it reports "0" (not enabled).
        get
        {
            if (ViewState["vip_manage_by_area"] == null)
                return "0";
            else
                return ViewState["vip_manage_by_area"].ToString();
        }
    }

    #region 页面事件

    protected void Page_Load(object sender, EventArgs e)
    {
        // Setup runs only on the first request; postbacks rely on control state and ViewState for
        // the dropdown items, dates and the area flag.
        if (!IsPostBack)
        {
            // Starts on the first tab, the all-members search.
            RegisterJs("TabShowDiv('divBlock1','btnAllVip');", this.Page);
            // Each tab button's postback goes ahead only when the client-side ShowIsDiv call
            // returns true; a false result cancels the click.
            btnAllVip.Attributes.Add("onclick", "if(!ShowIsDiv(1,'btnAllVip')) return false;");
            btnSaleVip.Attributes.Add("onclick", "if(!ShowIsDiv(2,'btnSaleVip')) return false;");
            btnPreVip.Attributes.Add("onclick", "if(!ShowIsDiv(3,'btnPreVip')) return false;");
            // Without the parameter the static Refreshid keeps whatever value it already held.
            if (Request.QueryString["Refreshid"] != null)
            {
                Refreshid = Request.QueryString["Refreshid"].ToString();
            }
            // Must be stored before GetVipType, GetVipType2 and GetVipType3 run, because they pass
            // VipManageByArea to the card-type query and would otherwise see the "0" default.
            this.ViewState["vip_manage_by_area"] = PubClass.GetSystemValue("vip_manage_by_area", "0");
            GetVipType();
            GetVipType2();
            GetVipType3();
            // Report_Query_day sets how many days back the sales tab's date range starts.
            string Sqlstr = PubClass.GetSystemValue("Report_Query_day");
            int i = 0;
            Int32.TryParse(Sqlstr, out i);
            // A missing or non-numeric setting leaves TryParse at 0, and a zero or negative one is
            // also replaced, so the window falls back to 30 days.
            if (i <= 0) i = 30;
            // For example, a setting of 7 puts the start date seven days before today and the end
            // date on today, both as yyyy-MM-dd.
            this.txtSaleDate.Text = DateTime.Now.AddDays(-i).ToString("yyyy-MM-dd");
            this.txtSaleDate.Text2 = DateTime.Now.ToString("yyyy-MM-dd");
            txtVipNo.Focus();
        }
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {

    }

    protected void txtItemNo_TextChanged(object sender, EventArgs e)
    {
        txtItemName.Text = PubClass.GetBaseName(txtItemNo.Text.Trim(), BaseType.ITEM);
        // The item-number change posts back, so the sales tab is shown again and hidSelectID is
        // set to "2" to match it.
        RegisterJs("TabShowDiv('divBlock2','btnSaleVip');", this.Page);
        hidSelectID.Text = "2";
    }

    #endregion

    #region 常用事件

    /// <summary>
    /// 关闭
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnClose_Click(object sender, EventArgs e)
    {
        RegisterJs("parent.close();", this.Page);
    }

    /// <summary>
    /// 得到会员类别
    /// </summary>
    public void GetVipType()
    {
        // The "全部" entry is put at index 0 first, so it stays the first choice and is the one
        // selected at the end; GetConditions treats it as no card-type filter.
        this.ddlVipType.Items.Insert(0, "全部");
        // The card types offered depend on the login branch, the area flag and the operator's area
        // settings.
        DataTable dt = _rmVisitMaster.GetVipCardType(GVar.LoginBranchNo, VipManageByArea, GVar.IsAreaOper, GVar.CBranchAearNo);
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            // Only the second column of each row is added, and as a plain string, so the item's
            // value and its text are the same; the filter builders rely on this when they compare
            // SelectedValue with "全部".
            this.ddlVipType.Items.Add(dt.Rows[i][1].ToString());
        }
        this.ddlVipType.SelectedIndex = 0;
    }

    #endregion

    #region 方法

    /// <summary>
    /// 选择会员页面搜索
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnSelectVip_Click(object sender, EventArgs e)
    {
        // Rebinds the all-members grid, then restores tab 1, since the postback would otherwise
        // show the default tab.
        gvVipInfo.DataTableBing();
        RegisterJs("TabShowDiv('divBlock1','btnAllVip');", this.Page);
        hidSelectID.Text = "1";
    }
    /// <summary>
    /// 查询会员信息
    /// </summary>
    protected void gvVipInfo_Bind()
    {
        // Expects a menuId in the request; without one, Trim is called on null and throws. The 1
        // selects this grid's column settings for the current operator, and the other grids use 2
        // and 3.
        ColumnsSetting.GetSettings(Request["menuId"].Trim(), 1, GVar.OperId, gvVipInfo);
        // The paging model carries the grid's page state into the query, which fills it, and
        // SetPagingModel writes the result back to the grid.
        PagingBase pModel = ColumnsSetting.GetPagingModel(gvVipInfo);
        var wherevalue = GetConditions();
        _rmVisitMaster.GetVipInfo(pModel, wherevalue);
        ColumnsSetting.SetPagingModel(pModel, gvVipInfo);
    }
    /// <summary>
    /// Builds the all-members filters. Card type and sex are each added whenever their dropdown has
    /// a value, with "全部" sent as an empty string, and card_no only when a number is typed. The
    /// permission entries that follow are always present.
    /// </summary>
    private Dictionary<string, string> GetConditions()
    {
        var conditions = new Dictionary<string, string>();
        if (!string.IsNullOrEmpty(ddlVipType.SelectedValue))
        {
            string VipType = "";
            // Choosing "全部" still adds the card_type key, with an empty value, so the query sees
            // the key and an empty value rather than a missing key.
            if (ddlVipType.SelectedValue.Equals("全部"))
            {
                VipType = "";
            }
            else
            {
                VipType = ddlVipType.SelectedItem.Text.Trim().ToString();
            }
            conditions.Add("card_type", VipType);
        }
        if (!string.IsNullOrEmpty(ddlSex.SelectedValue.Trim()))
        {
            string VipSex = "";
            if (ddlSex.SelectedValue.Equals("全部"))
            {
                VipSex = "";
            }
            else
            {
                VipSex = ddlSex.SelectedItem.Text.Trim().ToString();
            }
            conditions.Add("vip_sex", VipSex);
        }
        if (this.txtVipNo.Text.Trim() != "")
        {
            conditions.Add("card_no", this.txtVipNo.Text.Trim());
        }
        conditions.Add("IsVipOnly", GVar.IsVipOnly);  // 是否按营运范围设置权限：vipxdq＝1  
        // The area restriction is added only for an area operator logged in at branch "0000"; any
        // other login sends no BranchArea key.
        if (GVar.IsAreaOper && GVar.LoginBranchNo.Equals("0000"))
        {
            conditions.Add("BranchArea", GVar.CBranchAearNo); // 片区设置
        }
        conditions.Add("LoginBranchNo", GVar.LoginBranchNo);
        conditions.Add("VipManageByArea", VipManageByArea);
        conditions.Add("IsAreaOper", GVar.IsAreaOper ? "1" : "0");
        conditions.Add("CBranchAearNo", GVar.CBranchAearNo);
        conditions.Add("TradeType", GVar.TradeType);  //专柜权限使用(1为a类专柜，2为b类专柜，3为都是专柜) (权限使用)
        conditions.Add("sale_flag", GVar.Sale_flag.ToString()); // 促销员权限标示：0为否；1为是 (权限使用)
        conditions.Add("sale_id", GVar.Sale_id); // 如果是促销员，需传入促销员号 (权限使用)
        conditions.Add("oper_id", GVar.OperId);  // 操作员号 (权限使用)
        // GetDataGrantConditions receives the dictionary by reference to add data-grant entries;
        // since Dictionary.Add throws on a duplicate key, no key may be added twice here.
        GetDataGrantConditions(ref conditions);
        return conditions;
    }

    protected void btnSelectOK_Click(object sender, EventArgs e)
    {
        // Reads the query string again rather than the static Refreshid field; a missing
        // "Refreshid" parameter gives an empty string here.
        string Refreshid = Request.QueryString["Refreshid"] ?? string.Empty;
        // The six columns are filled from grid cells 1 to 6 in this order, so the grid's column
        // order must match them.
        DataTable dt = new DataTable();
        DataColumn dc0 = new DataColumn();
        DataColumn dc1 = new DataColumn();
        DataColumn dc2 = new DataColumn();
        DataColumn dc3 = new DataColumn();
        DataColumn dc4 = new DataColumn();
        DataColumn dc5 = new DataColumn();
        dc0.ColumnName = "card_id";
        dc1.ColumnName = "card_no";
        dc2.ColumnName = "vip_name";
        dc3.ColumnName = "vip_sex";
        dc4.ColumnName = "vip_tel";
        dc5.ColumnName = "mobile";
        dt.Columns.Add(dc0);
        dt.Columns.Add(dc1);
        dt.Columns.Add(dc2);
        dt.Columns.Add(dc3);
        dt.Columns.Add(dc4);
        dt.Columns.Add(dc5);

        //判断选择全部会员或者折扣会员或者预登记会员
        if (this.gvVipInfo.DtSource != null)
        {
            // Rows are read only from the page of the grid that is currently rendered, not from
            // other pages of its data source.
            for (int i = 0; i < this.gvVipInfo.Rows.Count; i++)
            {
                // Cell 0 holds the row's tick box; only ticked rows are gathered.
                CheckBox chk = this.gvVipInfo.Rows[i].Cells[0].FindControl("chkColor") as CheckBox;
                if (chk.Checked)
                {
                    // GridView renders an empty cell as "&nbsp;", so it is stripped before the
                    // emptiness test. A ticked row with no card_id aborts the whole selection with
                    // an alert, and rows already gathered are not sent back.
                    if (!string.IsNullOrEmpty(this.gvVipInfo.Rows[i].Cells[1].Text.ToString().Replace("&nbsp;", "").Trim()))
                    {
                        // Skips a card_id that is already in the table, so a member ticked on more
                        // than one tab is added once, with the values from the first tab that has
                        // it.
                        DataRow[] drTmps = dt.Select("card_id ='" + this.gvVipInfo.Rows[i].Cells[1].Text.ToString().Replace("&nbsp;", "").Trim() + "'");
                        if (drTmps.Length == 0)
                        {
                            DataRow dr = dt.NewRow();
                            dt.Rows.Add(dr);
                            dr["card_id"] = this.gvVipInfo.Rows[i].Cells[1].Text.ToString().Replace("&nbsp;", "").Trim();
                            dr["card_no"] = this.gvVipInfo.Rows[i].Cells[2].Text.ToString().Replace("&nbsp;", "").Trim();
                            dr["vip_name"] = this.gvVipInfo.Rows[i].Cells[3].Text.ToString().Replace("&nbsp;", "").Trim();
                            dr["vip_sex"] = this.gvVipInfo.Rows[i].Cells[4].Text.ToString().Replace("&nbsp;", "").Trim();
                            dr["vip_tel"] = this.gvVipInfo.Rows[i].Cells[5].Text.ToString().Replace("&nbsp;", "").Trim();
                            dr["mobile"] = this.gvVipInfo.Rows[i].Cells[6].Text.ToString().Replace("&nbsp;", "").Trim();
                            // Session holds the same table object, so rows added after this point
                            // also show up in Session["seldt"].
                            Session["seldt"] = dt;
                            // Tells the parent window to act on the selection by clicking its
                            // hidden button, then closes this page; the try block keeps a missing
                            // parent or button from stopping the close. It is registered again for
                            // each new row, always under the key "myjs1".
                            RegisterJs2("myjs1", "try{Doc.parentModalDialog().document.getElementById('hidBtn').click();}catch(e){}parent.close();", this.Page);
                        }
                    }
                    else
                    {
                        Alert("请选择会员!", this.Page);
                        RegisterJs("TabShowDiv('divBlock1','btnAllVip');", this.Page);
                        hidSelectID.Text = "1";
                        return;
                    }
                }
            }
        }
        //判断选择全部会员或者折扣会员或者预登记会员
        if (this.gvVipInfo2.DtSource != null)
        {
            // Same rules for the sales-tab grid; a ticked row without a card_id aborts the
            // selection and returns to tab 2.
            for (int i = 0; i < this.gvVipInfo2.Rows.Count; i++)
            {
                CheckBox chk = this.gvVipInfo2.Rows[i].Cells[0].FindControl("chkColor") as CheckBox;
                if (chk.Checked)
                {
                    if (!string.IsNullOrEmpty(this.gvVipInfo2.Rows[i].Cells[1].Text.ToString().Replace("&nbsp;", "").Trim()))
                    {
                        DataRow[] drTmps = dt.Select("card_id ='" + this.gvVipInfo2.Rows[i].Cells[1].Text.ToString().Replace("&nbsp;", "").Trim() + "'");
                        if (drTmps.Length == 0)
                        {
                            DataRow dr = dt.NewRow();
                            dt.Rows.Add(dr);
                            dr["card_id"] = this.gvVipInfo2.Rows[i].Cells[1].Text.ToString().Replace("&nbsp;", "").Trim();
                            dr["card_no"] = this.gvVipInfo2.Rows[i].Cells[2].Text.ToString().Replace("&nbsp;", "").Trim();
                            dr["vip_name"] = this.gvVipInfo2.Rows[i].Cells[3].Text.ToString().Replace("&nbsp;", "").Trim();
                            dr["vip_sex"] = this.gvVipInfo2.Rows[i].Cells[4].Text.ToString().Replace("&nbsp;", "").Trim();
                            dr["vip_tel"] = this.gvVipInfo2.Rows[i].Cells[5].Text.ToString().Replace("&nbsp;", "").Trim();
                            dr["mobile"] = this.gvVipInfo2.Rows[i].Cells[6].Text.ToString().Replace("&nbsp;", "").Trim();
                            Session["seldt"] = dt;
                            RegisterJs2("myjs1", "try{Doc.parentModalDialog().document.getElementById('hidBtn').click();}catch(e){}parent.close();", this.Page);
                        }
                    }
                    else
                    {
                        Alert("请选择会员!", this.Page);
                        RegisterJs("TabShowDiv('divBlock2','btnSaleVip');", this.Page);
                        hidSelectID.Text = "2";
                        return;
                    }
                }
            }

        }
        //判断选择全部会员或者折扣会员或者预登记会员
        if (this.gvVipInfo3.DtSource != null)
        {
            // Same gathering for the third grid, except that the close script is not sent per row
            // here.
            for (int i = 0; i < this.gvVipInfo3.Rows.Count; i++)
            {
                CheckBox chk = this.gvVipInfo3.Rows[i].Cells[0].FindControl("chkColor") as CheckBox;
                if (chk.Checked)
                {
                    if (!string.IsNullOrEmpty(this.gvVipInfo3.Rows[i].Cells[1].Text.ToString().Replace("&nbsp;", "").Trim()))
                    {
                        DataRow[] drTmps = dt.Select("card_id ='" + this.gvVipInfo3.Rows[i].Cells[1].Text.ToString().Replace("&nbsp;", "").Trim() + "'");
                        if (drTmps.Length == 0)
                        {
                            DataRow dr = dt.NewRow();
                            dt.Rows.Add(dr);
                            dr["card_id"] = this.gvVipInfo3.Rows[i].Cells[1].Text.ToString().Replace("&nbsp;", "").Trim();
                            dr["card_no"] = this.gvVipInfo3.Rows[i].Cells[2].Text.ToString().Replace("&nbsp;", "").Trim();
                            dr["vip_name"] = this.gvVipInfo3.Rows[i].Cells[3].Text.ToString().Replace("&nbsp;", "").Trim();
                            dr["vip_sex"] = this.gvVipInfo3.Rows[i].Cells[4].Text.ToString().Replace("&nbsp;", "").Trim();
                            dr["vip_tel"] = this.gvVipInfo3.Rows[i].Cells[5].Text.ToString().Replace("&nbsp;", "").Trim();
                            dr["mobile"] = this.gvVipInfo3.Rows[i].Cells[6].Text.ToString().Replace("&nbsp;", "").Trim();
                            // No script is registered per row in this grid; the call after the
                            // loop covers it.
                            Session["seldt"] = dt;
                        }
                    }
                    else
                    {
                        Alert("请选择会员!", this.Page);
                        RegisterJs("TabShowDiv('divBlock3','btnPreVip');", this.Page);
                        hidSelectID.Text = "3";
                        return;
                    }
                }
            }
            // Runs whenever the third grid has a data source, even if none of its rows was ticked.
            RegisterJs2("myjs1", "try{Doc.parentModalDialog().document.getElementById('hidBtn').click();}catch(e){}parent.close();", this.Page);
        }
    }

    //绑定会员类别
    /// <summary>
    /// 得到会员类别
    /// </summary>
    public void GetVipType2()
    {
        this.ddlVip2.Items.Insert(0, "全部");
        // Same card-type list as the other two tabs, with "全部" at index 0 and selected.
        DataTable dt = _rmVisitMaster.GetVipCardType(GVar.LoginBranchNo, VipManageByArea, GVar.IsAreaOper, GVar.CBranchAearNo);
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            this.ddlVip2.Items.Add(dt.Rows[i][1].ToString());
        }
        this.ddlVip2.SelectedIndex = 0;
    }
    /// <summary>
    /// Builds the sales-tab filters: card type and sex as in GetConditions, then item class, brand,
    /// item number and the begin and end dates, each only when filled in, followed by the shared
    /// permission entries.
    /// </summary>
    private Dictionary<string, string> GetConditions2()
    {
        var conditions = new Dictionary<string, string>();
        string VipType = "";
        string vipsex = "";
        if (!string.IsNullOrEmpty(ddlVip2.SelectedValue))
        {
            if (ddlVip2.SelectedValue.Equals("全部"))
            {
                VipType = "";
            }
            else
            {
                VipType = ddlVip2.SelectedItem.Text.Trim().ToString();
            }
            conditions.Add("card_type", VipType);
        }
        if (!string.IsNullOrEmpty(ddlSex2.SelectedValue.Trim()))
        {
            if (ddlSex2.SelectedValue.Equals("全部"))
            {
                vipsex = "";
            }
            else
            {
                vipsex = ddlSex2.SelectedItem.Text.Trim().ToString();
            }
            conditions.Add("vip_sex", vipsex);
        }
        // The class and brand pickers expose their code through objNo, and only that code is sent.
        if (!string.IsNullOrEmpty(txtItemCls.objNo.Text.Trim()))
        {
            conditions.Add("item_cls", txtItemCls.objNo.Text.Trim());
        }
        if (!string.IsNullOrEmpty(txtBrand.objNo.Text.Trim()))
        {
            conditions.Add("item_brand", txtBrand.objNo.Text.Trim());
        }
        if (!string.IsNullOrEmpty(txtItemNo.Text.Trim()))
        {
            conditions.Add("item_no", txtItemNo.Text.Trim());
        }
        // Begin and end come from the two boxes of the one date-range control, which Page_Load
        // fills with the default window.
        if (!string.IsNullOrEmpty(txtSaleDate.Text.Trim()))
        {
            conditions.Add("begindate", txtSaleDate.Text.Trim());
        }
        if (!string.IsNullOrEmpty(txtSaleDate.Text2.Trim()))
        {
            conditions.Add("enddate", txtSaleDate.Text2.Trim());
        }

        conditions.Add("IsVipOnly", GVar.IsVipOnly);  // 是否按营运范围设置权限：vipxdq＝1  
        if (GVar.IsAreaOper && GVar.LoginBranchNo.Equals("0000"))
        {
            conditions.Add("BranchArea", GVar.CBranchAearNo); // 片区设置
        }
        // Read from system settings on every build, defaulting to "0"; only the sales and third
        // tabs send it, the all-members filters do not.
        string vip_otherbranch_qty = PubClass.GetSystemValue("vip_otherbranch_qty", "0");
        conditions.Add("vip_otherbranch_qty", vip_otherbranch_qty);
        conditions.Add("LoginBranchNo", GVar.LoginBranchNo);
        conditions.Add("VipManageByArea", VipManageByArea);
        conditions.Add("IsAreaOper", GVar.IsAreaOper ? "1" : "0");
        conditions.Add("CBranchAearNo", GVar.CBranchAearNo);
        conditions.Add("TradeType", GVar.TradeType);  //专柜权限使用(1为a类专柜，2为b类专柜，3为都是专柜) (权限使用)
        conditions.Add("sale_flag", GVar.Sale_flag.ToString()); // 促销员权限标示：0为否；1为是 (权限使用)
        conditions.Add("sale_id", GVar.Sale_id); // 如果是促销员，需传入促销员号(权限使用) 
        conditions.Add("oper_id", GVar.OperId);  // 操作员号(权限使用) 
        GetDataGrantConditions(ref conditions);
        return conditions;
    }
    /// <summary>
    /// 查询会员信息
    /// </summary>
    protected void gvVipInfo2_Bind()
    {
        // The 2 selects this grid's column settings; the paging round-trip matches gvVipInfo_Bind.
        ColumnsSetting.GetSettings(Request["menuId"].Trim(), 2, GVar.OperId, gvVipInfo2);
        PagingBase pModel = ColumnsSetting.GetPagingModel(gvVipInfo2);
        var wherevalue = GetConditions2();
        _rmVisitMaster.GetVipInfo2(pModel, wherevalue);
        ColumnsSetting.SetPagingModel(pModel, gvVipInfo2);
    }

    /// <summary>
    /// 查询
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnSelectVip2_Click(object sender, EventArgs e)
    {
        // Registering the tab script before binding makes no difference to the response, since
        // both are sent back together.
        RegisterJs("TabShowDiv('divBlock2','btnSaleVip');", this.Page);
        hidSelectID.Text = "2";
        gvVipInfo2.DataTableBing();
    }


    protected void btnVipPre_Click(object sender, EventArgs e)
    {
        RegisterJs("TabShowDiv('divBlock3','btnPreVip');", this.Page);
        hidSelectID.Text = "3";
        gvVipInfo3.DataTableBing();
    }

    //绑定会员类别
    /// <summary>
    /// 得到会员类别
    /// </summary>
    public void GetVipType3()
    {
        this.ddlVipType3.Items.Insert(0, "全部");
        DataTable dt = _rmVisitMaster.GetVipCardType(GVar.LoginBranchNo, VipManageByArea, GVar.IsAreaOper, GVar.CBranchAearNo);
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            this.ddlVipType3.Items.Add(dt.Rows[i][1].ToString());
        }
        this.ddlVipType3.SelectedIndex = 0;
    }

    /// <summary>
    /// 查询会员信息
    /// </summary>
    protected void gvVipInfo3_Bind()
    {
        // The 3 selects this grid's column settings.
        ColumnsSetting.GetSettings(Request["menuId"].Trim(), 3, GVar.OperId, gvVipInfo3);
        PagingBase pModel = ColumnsSetting.GetPagingModel(gvVipInfo3);

        var wherevalue = GetConditions3();
        // The first checked radio picks which of five queries fills the grid, in the order
        // birthday, sale day, money, score, new; if none is checked, no query runs and the tab
        // script is not registered, though the paging model is still written back.
        if (rdoVipBirth.Checked)
        {
            _rmVisitMaster.GetVipInfo3ByBirth(pModel, wherevalue);
            RegisterJs("TabShowDiv('divBlock3','btnPreVip');", this.Page);
            this.hidSelectID.Text = "3";
        }
        else if (rdoVipSale.Checked)
        {
            _rmVisitMaster.GetVipInfo3BySaleDay(pModel, wherevalue);
            RegisterJs("TabShowDiv('divBlock3','btnPreVip');", this.Page);
            this.hidSelectID.Text = "3";
        }
        else if (rdoVipMoney.Checked)
        {
            _rmVisitMaster.GetVipInfo3BySaleMoney(pModel, wherevalue);
            RegisterJs("TabShowDiv('divBlock3','btnPreVip');", this.Page);
            this.hidSelectID.Text = "3";
        }
        else if (rdoVipScore.Checked)
        {
            _rmVisitMaster.GetVipInfo3BySaleScore(pModel, wherevalue);
            RegisterJs("TabShowDiv('divBlock3','btnPreVip');", this.Page);
            this.hidSelectID.Text = "3";
        }
        else if (rdoVipNew.Checked)
        {
            _rmVisitMaster.GetVipInfo3ByNew(pModel, wherevalue);
            RegisterJs("TabShowDiv('divBlock3','btnPreVip');", this.Page);
            this.hidSelectID.Text = "3";
        }
        ColumnsSetting.SetPagingModel(pModel, gvVipInfo3);
    }
    /// <summary>
    /// Builds the third tab's filters. Besides card type and sex, each measure key is "0" when its
    /// radio is not checked, and for the checked one it carries the typed value, or is left out if
    /// the box is empty.
    /// </summary>
    private Dictionary<string, string> GetConditions3()
    {
        var conditions = new Dictionary<string, string>();
        string VipType = "";
        string vipsex = "";
        if (!string.IsNullOrEmpty(ddlVipType3.SelectedValue))
        {
            if (ddlVipType3.SelectedValue.Equals("全部"))
            {
                VipType = "";
            }
            else
            {
                VipType = ddlVipType3.SelectedItem.Text.Trim().ToString();
            }
            conditions.Add("card_type", VipType);
        }
        if (!string.IsNullOrEmpty(ddlSex3.SelectedValue.Trim()))
        {
            if (ddlSex3.SelectedValue.Equals("全部"))
            {
                vipsex = "";
            }
            else
            {
                vipsex = ddlSex3.SelectedItem.Text.Trim().ToString();
            }
            conditions.Add("vip_sex", vipsex);
        }
        // For example, with the sale radio checked and "60" typed, sale_day is "60" and birth_day,
        // sale_money, sale_score, new_day and last_day are all "0".
        if (rdoVipBirth.Checked)
        {
            if (!string.IsNullOrEmpty(txtVipBirth.Text.Trim()))
            {
                conditions.Add("birth_day", txtVipBirth.Text.Trim());
            }
        }
        else
        {
            conditions.Add("birth_day", "0");
        }
        if (rdoVipSale.Checked)
        {
            if (!string.IsNullOrEmpty(txtVipSale.Text.Trim()))
            {
                conditions.Add("sale_day", txtVipSale.Text.Trim());
            }
        }
        else
        {
            conditions.Add("sale_day", "0");
        }
        if (rdoVipMoney.Checked)
        {
            if (!string.IsNullOrEmpty(txtVipMoney.Text.Trim()))
            {
                conditions.Add("sale_money", txtVipMoney.Text.Trim());
            }
        }
        else
        {
            conditions.Add("sale_money", "0");
        }
        if (rdoVipScore.Checked)
        {
            if (!string.IsNullOrEmpty(txtVipScore.Text.Trim()))
            {
                conditions.Add("sale_score", txtVipScore.Text.Trim());
            }
        }
        else
        {
            conditions.Add("sale_score", "0");
        }
        if (rdoVipNew.Checked)
        {
            if (!string.IsNullOrEmpty(txtVipNew.Text.Trim()))
            {
                // new_day decides whether both keys are sent; last_day then goes in as typed, even
                // when its own box is empty.
                conditions.Add("new_day", txtVipNew.Text.Trim());
                conditions.Add("last_day", txtVipLast.Text.Trim());
            }
        }
        else
        {
            conditions.Add("new_day", "0");
            conditions.Add("last_day", "0");
        }
        conditions.Add("IsVipOnly", GVar.IsVipOnly);  // 是否按营运范围设置权限：vipxdq＝1  
        if (GVar.IsAreaOper && GVar.LoginBranchNo.Equals("0000"))
        {
            conditions.Add("BranchArea", GVar.CBranchAearNo); // 片区设置
        }
        // Read fresh here as in GetConditions2, defaulting to "0".
        string vip_otherbranch_qty = PubClass.GetSystemValue("vip_otherbranch_qty", "0");
        conditions.Add("vip_otherbranch_qty", vip_otherbranch_qty);
        conditions.Add("LoginBranchNo", GVar.LoginBranchNo);
        conditions.Add("VipManageByArea", VipManageByArea);
        conditions.Add("IsAreaOper", GVar.IsAreaOper ? "1" : "0");
        conditions.Add("CBranchAearNo", GVar.CBranchAearNo);
        conditions.Add("TradeType", GVar.TradeType);  //专柜权限使用(1为a类专柜，2为b类专柜，3为都是专柜) (权限使用)
        conditions.Add("sale_flag", GVar.Sale_flag.ToString()); // 促销员权限标示：0为否；1为是  (权限使用)
        conditions.Add("sale_id", GVar.Sale_id); // 如果是促销员，需传入促销员号  (权限使用)
        conditions.Add("oper_id", GVar.OperId);  // 操作员号  (权限使用)
        GetDataGrantConditions(ref conditions);
        return conditions;
    }
    protected void rdoVipBirth_CheckedChanged(object sender, EventArgs e)
    {
    }

    protected void rdoVipSale_CheckedChanged(object sender, EventArgs e)
    {
    }

    protected void rdoVipMoney_CheckedChanged(object sender, EventArgs e)
    {
    }

    protected void rdoVipScore_CheckedChanged(object sender, EventArgs e)
    {
    }

    #endregion
}
