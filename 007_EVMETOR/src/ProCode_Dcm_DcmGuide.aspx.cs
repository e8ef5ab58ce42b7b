/*
 * Runs a three-step wizard that turns branch order and sales data into generated sheets.
 * setButtonsStatus switches panels, grids and buttons for each step, and txtlevel records the step
 * number. btnNext_Click checks the criteria and calls SelectOrderDetailMessage, which builds SQL
 * fragments from the pipe-separated class, brand and branch lists and runs one of three queries
 * chosen by rdoCheck. btnNextEnd_Click hands the gvDetail rows to DateGridQuery. DateGridQuery
 * groups them by four-character branch prefix into one sheet per group and inserts them through
 * _sendGuideBll. It stores the sheet numbers in hidSHEET_NO, which gvOrderList_Bind reads to page
 * the result list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ESHOP5.Common;
using System.Data.OleDb;
using EVMETOR.WebControl;

public partial class ProCode_Dcm_DcmGuide : BasePage
{
    #region 属性声明
    //单据类型
    private const string _transNo = "DO";
    /// <summary>
    /// Supplies the three detail queries, sheet insertion, result-list paging and the sheet
    /// existence check.
    /// </summary>
    SendGuideBll _sendGuideBll = new SendGuideBll();
    /// <summary>
    /// Looked up once per distinct item in DateGridQuery to read purchase_spec.
    /// </summary>
    BDItemInfoBll _itemBll = new BDItemInfoBll();
    /// <summary>
    /// Resolves menu A203's page path in getopen.
    /// </summary>
    SYSMenuBll _sysMenuBll = new SYSMenuBll();
    //配送单据bll类
    IMSheetMasterBll _imSheetMasterBll = new IMSheetMasterBll();

    /// <summary>
    /// Used only for the area check in btnNext_Click.
    /// </summary>
    BDBranchInfoBll _objBranchBll = new BDBranchInfoBll();
    #endregion

    #region 生命周期事件
    /// <summary>
    /// Registers the page type with AjaxPro on every request so the script built by getopen can
    /// call isExitsBllNO.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registration must run on postbacks too, because the links in gvOrderList are produced
        // after a postback.
        AjaxPro.Utility.RegisterTypeForAjax(typeof(ProCode_Dcm_DcmGuide), this.Page);
        if (!IsPostBack)
        {
            // The client check returning false cancels the delete postback.
            btnDelect.Attributes.Add("onclick", "if(!checkDetete()) return false;");
            //初始化日期
            txtBranchDate.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
            // The end bounds default to tomorrow, and the start bounds default to one month back.
            txtBranchDate.Text2 = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
            txtSaleDate.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
            txtSaleDate.Text2 = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
        }
        // Runs on every request, including postbacks, so the detail area is resized after each
        // partial update.
        BasePage.RegisterJs("SetDivHegith(1, '', 'DivSetup1');", this.Page);
    }
    #endregion
    #region 按钮事件

    #region 上一步
    /// <summary>
    /// 单据列表向导第二步
    /// </summary>
    protected void btnPre_Click(object sender, EventArgs e)
    {
        // Going back to step 1 resets the dates and clears both grids, so any rows deleted or
        // edited in the detail grid are lost.
        setButtonsStatus("1");
    }
    #endregion

    #region 下一步 - 按钮事件
    /// <summary>
    /// 单据列表向导第一步，点击下一步，查询详细列表
    /// </summary>
    protected void btnNext_Click(object sender, EventArgs e)
    {
        // Only emptiness is checked here; SelectOrderDetailMessage checks the date format.
        if (txtBranchDate.Text.Trim() == "" || txtBranchDate.Text2.Trim() == "" || txtSaleDate.Text.Trim() == "" || txtSaleDate.Text2.Trim() == "")
        {
            BasePage.Alert("日期不能为空!", this.Page);
            return;
        }

        // The branch list is required even though SelectOrderDetailMessage has a match-all branch
        // for an empty list.
        if (txtBranchList.Text.Trim() == "")
        {
            BasePage.Alert("要货机构不能为空!", this.Page);
            txtBrandList.Focus();
            return;
        }

        // An area operator may only run the wizard when the area contains the head office branch.
        if (GVar.IsAreaOper)
        {
            if (!_objBranchBll.ExistBranchArear(GVar.CBranchAearNo))
            {
                BasePage.Alert("必须为总部做配送向导,该区域不包含总部机构，请重新登录总部！", this.Page);
                return;
            }
        }

        // A null result means SelectOrderDetailMessage already alerted, or the query returned
        // null; the page then stays on step 1.
        DataTable dt = SelectOrderDetailMessage();//得到详细列表信息，向导第二步
        if (dt == null)
        {
            return;
        }
        // An empty result disables btnNextEnd and keeps the wizard on step 1.
        if (dt.Rows.Count <= 0)
        {
            btnNextEnd.Enabled = false;
            BasePage.Alert("此向导无数据，请重新选择", this.Page);
            return;
        }
        // The step switch runs before binding, so the detail grid is visible when its data is set.
        setButtonsStatus("2");
        gvDetail.DtSource = dt;
        gvDetail.DataTableBing();
    }



    #endregion
    #region 删除
    /// <summary>
    /// 删除一行
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnDelect_Click(object sender, EventArgs e)
    {
        // A delete needs both a selected row id and a barcode; the id is 1-based, so 3 removes
        // DtSource.Rows[2].
        if (hidSelectedRowId.Text.Trim() != "" && hidItemBarcode.Text.Trim() != "")
        {
            int rowID = Convert.ToInt32(hidSelectedRowId.Text.Trim()) - 1;
            gvDetail.DtSource.Rows.RemoveAt(rowID);
            gvDetail.DataTableBing();
            // Clearing both fields stops a second click from removing the row that has shifted
            // into the deleted position.
            hidItemBarcode.Text = "";
            hidSelectedRowId.Text = "";
        }
    }
    #endregion
    #region 下一步
    /// <summary>
    /// 下一步 - 按钮事件
    /// 查询单据列表
    /// </summary>
    protected void btnNextEnd_Click(object sender, EventArgs e)
    {
        // Cleared first so that, if insertion fails, the result list does not show sheet numbers
        // left over from an earlier run.
        hidSHEET_NO.Text = "";
        // Rows removed with btnDelect are gone from DtSource, so deleting every row ends here.
        if (gvDetail.DtSource == null || gvDetail.DtSource.Rows.Count <= 0)
        {
            BasePage.Alert("详细列表中无商品信息，请点击[上一步]重新选择!", this.Page);
            return;
        }
        DateGridQuery();//向导的最后一步
    }
    #endregion
    #region 关闭

    /// <summary>
    /// 关闭，返回列表
    /// </summary>
    protected void btnClose_Click(object sender, EventArgs e)
    {
        // Returns to step 1, which also clears both grids and resets the dates.
        hidSHEET_NO.Text = "";
        setButtonsStatus("1");
    }
    #endregion
    #region 详细列表

    /// <summary>
    /// 单条明细表中特定格式处理
    /// </summary>
    protected void gvDetail_CellEdit(object sender, GridViewCellEventArgs e)
    {

    }

    /// <summary>
    /// gvDetail列表绑定事件，得到汇总颜色列
    /// </summary>
    protected void gvDetail_Bind()
    {
        // Requires a menuId query value; the column layout is loaded per menu and operator before
        // the colour setup is applied.
        ColumnsSetting.GetSettings(Request["menuId"].Trim(), 1, GVar.OperId, gvDetail);
        ColumnsSetting.SetGeneralColunms(gvDetail);//设置颜色
    }
    #endregion
    #region 单据列表

    /// <summary>
    /// Rebinds the result list from the comma-separated sheet numbers in hidSHEET_NO, using the
    /// grid's current paging model.
    /// </summary>
    public void gvOrderList_Bind()
    {
        string ordno = hidSHEET_NO.Text.Trim();
        string[] ordnostr = ordno.Split(',');
        // Each number is quoted and its apostrophes are doubled, e.g. "x,y" becomes "'x','y'" for
        // use in an IN list.
        ordno = "'" + string.Join("','", ordnostr.Select(s => s.Replace("'", "''"))) + "'";
        ColumnsSetting.GetSettings(Request["menuId"].Trim(), 1, GVar.OperId, gvOrderList);
        PagingBase pm = ColumnsSetting.GetPagingModel(gvOrderList);
        pm = GetOrderList(ordno, pm);
        ColumnsSetting.SetPagingModel(pm, gvOrderList);
    }
    #endregion

    protected void gvOrderList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // GetColIndex gives a negative value when the SHEET_NO column is hidden, and then no
            // link is set.
            int i = gvOrderList.GetColIndex("SHEET_NO");//显示单据号
            string menuid = "A203";//菜单
            string s = "";
            string dispsheetno = (e.Row.DataItem as System.Data.DataRowView)["SHEET_NO"].ToString();
            if (i >= 0)
            {
                // The cell's first control is used as a HyperLink whose target is the script
                // returned by getopen.
                s = getopen(menuid, dispsheetno);
                ((HyperLink)e.Row.Cells[i].Controls[0]).NavigateUrl = "javascript:" + s.ToString();
                ((HyperLink)e.Row.Cells[i].Controls[0]).Style.Add("TEXT-DECORATION", "underline");
                ((HyperLink)e.Row.Cells[i].Controls[0]).Attributes.Add("onmouseover", "this.style.color='red';");
                ((HyperLink)e.Row.Cells[i].Controls[0]).Attributes.Add("onmouseout", "this.style.color='black';");
            }
        }
    }

    /// <summary>
    /// 设置按钮状态
    /// </summary>
    /// <param name="Status">1:查询界面；2：详细列表 ;3：单据列表</param>
    private void setButtonsStatus(string status)
    {
        // Step "1" is the search form, "2" the editable detail grid, and "3" the list of generated
        // sheets.
        switch (status)
        {
            // Besides showing the form, this resets all four dates and clears both grids' data.
            case "1":
                {
                    btnNext.Enabled = true;
                    btnPre.Visible = false;
                    btnClose.Visible = false;
                    DivSetup.Visible = true;
                    DivSetup1.Visible = false;
                    btnDelect.Visible = false;
                    txtlevel.Text = "1";
                    btnNextEnd.Visible = false;
                    btnNext.Visible = true;
                    txtBranchDate.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
                    txtBranchDate.Text2 = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                    txtSaleDate.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
                    txtSaleDate.Text2 = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                    gvDetail.DtSource = null;//清空gvDetail的数据源
                    gvDetail.ResetEmptyData();
                    gvOrderList.DtSource = null;//清空gvOrderList的数据源
                    gvOrderList.ResetEmptyData();
                    btnNextEnd.Enabled = true;
                    lblHead.Text = "配送向导";
                }
                break;
            // Entering step 2 clears any previous result list but keeps gvDetail's data, which the
            // caller binds afterwards.
            case "2":
                {
                    btnNextEnd.Visible = true;
                    btnNext.Visible = false;
                    this.gvDetail.Visible = true;
                    DivSetup.Visible = false;
                    DivSetup1.Visible = true;
                    btnPre.Visible = true;
                    btnClose.Visible = true;
                    this.gvOrderList.Visible = false;
                    btnDelect.Visible = true;
                    txtlevel.Text = "2";
                    btnNextEnd.Enabled = true;
                    lblHead.Text = "商品配送列表";
                    gvOrderList.DtSource = null;//清空gvOrderList的数据源
                    gvOrderList.ResetEmptyData();

                }
                break;
            // Step 3 drops gvDetail's data, so returning to the details requires a new search.
            case "3":
                {
                    this.gvOrderList.Visible = true;
                    gvDetail.Visible = false;
                    btnPre.Visible = false;
                    btnNext.Enabled = false;
                    this.btnNextEnd.Visible = false;
                    btnDelect.Visible = false;
                    btnClose.Visible = true;
                    txtlevel.Text = "3";
                    btnNextEnd.Enabled = true;
                    gvDetail.DtSource = null;//清空gvDetail的数据源
                    gvDetail.ResetEmptyData();
                }
                break;
        }
    }




    /// <summary>
    /// 查询详细信息
    /// </summary>
    protected DataTable SelectOrderDetailMessage()
    {
        string bBranchDate = txtBranchDate.Text.Trim();
        string eBranchDate = txtBranchDate.Text2.Trim();
        string bSaleDate = txtSaleDate.Text.Trim();
        string eSaleDate = txtSaleDate.Text2.Trim();
        DateTime parsedDate;
        // parsedDate only serves as the TryParse target; the trimmed strings themselves go to the
        // queries.
        if (!DateTime.TryParse(bBranchDate, out parsedDate) || !DateTime.TryParse(eBranchDate, out parsedDate)
            || !DateTime.TryParse(bSaleDate, out parsedDate) || !DateTime.TryParse(eSaleDate, out parsedDate))
        {
            BasePage.Alert("日期格式不正确!", this.Page);
            return null;
        }

        string BranchNo = GVar.LoginBranchNo;
        string _sItemClass = string.Empty;
        // The class fragment starts with " like" and later pieces add "or item_clsno like", e.g.
        // "01|02" gives " like '01%' or item_clsno like '02%'". If every piece is empty,
        // _sItemClass stays empty.
        if (!string.IsNullOrWhiteSpace(txtClassList.Text.Trim()))
        {
            StringBuilder sbClass = new StringBuilder();
            string[] class_list = txtClassList.Text.Trim().Split('|');
            if (class_list.Length > 0)
            {
                for (int i = 0; i < class_list.Length; i++)
                {
                    if (class_list[i] != "")
                    {
                        if (i == 0)
                        {
                            sbClass.AppendFormat(" like '{0}%'  ", class_list[i].Replace("'", "''"));
                        }
                        else
                        {
                            sbClass.AppendFormat(" or item_clsno like '{0}%'  ", class_list[i].Replace("'", "''"));
                        }
                    }
                }
            }
            if (sbClass.Length > 0)
            {
                _sItemClass = sbClass.ToString();
            }
        }
        else
        {
            // With no class chosen, the fragment matches every class.
            _sItemClass = " like '%' ";
        }
        string _sItemBrand = string.Empty;
        // Brands follow the same scheme as classes, with later pieces prefixed by "or item_brand".
        if (!string.IsNullOrWhiteSpace(txtBrandList.Text.Trim()))
        {
            StringBuilder sbBrand = new StringBuilder();
            string[] brand_list = txtBrandList.Text.Trim().Split('|');
            if (brand_list.Length > 0)
            {
                for (int i = 0; i < brand_list.Length; i++)
                {
                    if (brand_list[i] != "")
                    {
                        if (i == 0)
                        {
                            sbBrand.AppendFormat(" like '{0}%'  ", brand_list[i].Replace("'", "''"));
                        }
                        else
                        {
                            sbBrand.AppendFormat(" or item_brand like '{0}%'  ", brand_list[i].Replace("'", "''"));
                        }
                    }
                }
            }
            if (sbBrand.Length > 0)
            {
                _sItemBrand = sbBrand.ToString();
            }
        }
        else
        {
            _sItemBrand = " like '%' ";
        }



        string _sBranchNo = string.Empty;
        if (!string.IsNullOrWhiteSpace(txtBranchList.Text.Trim()))
        {
            // Pipes become quoted separators, e.g. "a|b" gives " in ('a','b') ".
            _sBranchNo = " in ('" + txtBranchList.Text.Trim().Replace("'", "''").Replace("|", "','") + "') ";
        }
        else
        {
            _sBranchNo = " like '%' ";
        }



        DataTable dt = null;
        // The radio value picks the basis for the default quantities; any other value, including
        // no selection, alerts and returns null.
        string checkvalue = rdoCheck.SelectedValue;
        if (string.Equals(checkvalue, "0"))
        {
            dt = _sendGuideBll.SelectOrderDetailByStorTarget(bBranchDate, eBranchDate, bSaleDate, eSaleDate, BranchNo, _sBranchNo, _sItemClass, _sItemBrand);
        }
        else if (string.Equals(checkvalue, "1"))
        {
            dt = _sendGuideBll.SelectOrderDetailByBranchNo(bBranchDate, eBranchDate, bSaleDate, eSaleDate, BranchNo, _sBranchNo, _sItemClass, _sItemBrand);
        }
        else if (string.Equals(checkvalue, "2"))
        {
            dt = _sendGuideBll.SelectOrderDetailBySales(bBranchDate, eBranchDate, bSaleDate, eSaleDate, BranchNo, _sBranchNo, _sItemClass, _sItemBrand);
        }
        else
        {
            BasePage.Alert("请选择：配送数量默认参考值", this.Page);
            return null;
        }

        DataTable dtReturn = null;
        if (dt != null)
        {
            // When the checkbox is ticked, only rows with positive zbstock_qty are kept;
            // DateGridQuery applies the same filter again.
            if (chkCheckSourceInventoryQty.Checked)
            {
                DataView dv = new DataView(dt) { RowFilter = "zbstock_qty>0" };
                dtReturn = dv.ToTable();
            }
            else
            {
                dtReturn = dt;
            }
        }
        return dtReturn;
    }

    /// <summary>
    /// Returns the ViewState value, or an empty string when none is stored.
    /// </summary>
    public string GlobalFormatString
    {
        get
        {
            object obj = ViewState["GlobalFormatString"];
            if (obj != null)
            {
                return (string)obj;
            }
            return string.Empty;
        }
    }



    /// <summary>
    /// 根据配送检索条件查询配送单列表
    /// </summary>
    private void DateGridQuery()
    {
        // Turns the detail rows into sheets and saves them, then moves the wizard to step 3.
        DataTable detailtable = null;

        detailtable = gvDetail.DtSource;
        if (detailtable == null)
        {
            // Without detail data, the wizard moves to step 3 without inserting anything.
            setButtonsStatus("3");
            return;
        }
        var branch_no = GVar.StockNo.Trim();
        // With no StockNo, the stock number falls back to the login branch with "01" appended,
        // e.g. "0001" gives "000101".
        branch_no = string.Empty.Equals(branch_no) ? GVar.LoginBranchNo.Trim() + "01" : branch_no;
        var branchno = "";
        // Rows with an empty item_no are always excluded; the stock filter uses isnull so that
        // rows with a null zbstock_qty are treated as zero.
        string where = string.Format(" item_no <> '' {0}", chkCheckSourceInventoryQty.Checked ? " and isnull(zbstock_qty,0)> 0 " : string.Empty);
        // When Select returns no rows, an empty copy of the table's structure is used, so the
        // count check below shows the alert.
        DataRow[] matchedRows = detailtable.Select(where);
        DataTable dt = matchedRows.Length > 0 ? matchedRows.CopyToDataTable<DataRow>() : detailtable.Clone();
        if (dt.Rows.Count == 0)
        {
            BasePage.Alert("详细列表中无商品信息或者列表中的所有商品总部库存均为0，请点击[上一步]重新选择!", this.Page);
            setButtonsStatus("2");
            return;
        }
        // required_stock_no keeps the full branch_no before it is cut down, and it is stored later
        // in other3.
        dt.Columns.Add(new DataColumn("required_stock_no"));
        dt.Rows.OfType<DataRow>().ToList().ForEach(r =>
        {
            string bno = r["branch_no"].ToString();
            r["required_stock_no"] = bno;
            // Branch numbers are cut to their first four characters, e.g. "010203" becomes "0102";
            // shorter values stay as they are.
            bno = bno.Length >= 4 ? bno.Substring(0, 4).Trim() : bno;
            r["branch_no"] = bno;
        });
        // The dictionary key is the four-character branch prefix, and each group draws its own
        // sheet number from GetSheetNo.
        var dict = dt.Rows.OfType<DataRow>().GroupBy<DataRow, object>(r => r["branch_no"]).
            Select(g =>
            {
                string key = g.Key.ToString();
                var sheetNo = PubClass.GetSheetNo(_transNo);
                // Within a branch group, rows sharing an item_no merge into one detail line, and
                // the values taken from the first row are used for it.
                List<t_im_sheet_detail> sheetDetail = g.GroupBy(i => i["item_no"])
                       .Select(j =>
                       {
                           // A blank valid_price counts as 0, and a blank tax counts as 1.
                           string valid_price = j.FirstOrDefault()["valid_price"].ToString().Trim() == "" ? "0" : j.FirstOrDefault()["valid_price"].ToString().Trim();
                           string tax = j.FirstOrDefault()["tax"].ToString().Trim() == "" ? "1" : j.FirstOrDefault()["tax"].ToString().Trim();
                           string itemno = j.Key.ToString().Trim();
                           // The quantity is the sum over all rows of the item in the group, e.g.
                           // barcode rows with 10 and 14 give 24.
                           decimal qty = j.Sum(x => Convert.ToDecimal(x["qty"]));
                           decimal _qty = Convert.ToDecimal(qty);
                           DataTable _dtItem = _itemBll.GetItemInfoByItem(itemno);
                           decimal purchase_spec = 1;
                           // purchase_spec stays 1 when the item lookup finds no row.
                           if (_dtItem.Rows.Count > 0)
                           {
                               purchase_spec = Convert.ToDecimal(_dtItem.Rows[0]["purchase_spec"].ToString());
                           }
                           // The large quantity is qty divided by purchase_spec, e.g. 24 / 12 = 2.
                           // It is formatted with the NumberMask system value before conversion;
                           // the default mask has no decimals.
                           decimal largeqty = System.Convert.ToDecimal(qty) / purchase_spec;
                           string large_qty = decimal.Parse(largeqty.ToString()).ToString(PubClass.GetSystemValue("NumberMask", "#,###,###,##0").Trim());
                           // The amount is quantity times valid_price, e.g. 24 × 3.5 = 84.0.
                           decimal amt = _qty * Convert.ToDecimal(valid_price);
                           string sub_amt = amt.ToString();
                           branchno = j.FirstOrDefault()["branch_no"].ToString().Trim();
                           branchno = branchno.Length >= 4 ? branchno.Substring(0, 4).Trim() : branch_no;
                           // The sale price is taken from the first row of the item's group.
                           string price = j.FirstOrDefault()["sale_price"].ToString();//取销售价
                           t_im_sheet_detail sd = new t_im_sheet_detail
                           {
                               sheet_no = sheetNo,
                               item_no = itemno,//商品代码
                               other3 = j.FirstOrDefault()["required_stock_no"].ToString(),//原始门店
                               real_qty = _qty,//数量
                               valid_price = valid_price.ToDecimal(),
                               sub_amt = sub_amt.ToDecimal(),//金额
                               tax = tax.ToDecimal(),//税值
                               sale_price = price.ToDecimal(),
                               large_qty = large_qty.ToDecimal()
                           };//商品详细
                           sd.sheet_barcode_qty_details = new List<t_im_sheet_barcode_qty>();
                           // Each source row becomes one barcode record, so the records'
                           // quantities add up to real_qty.
                           foreach (DataRow d in j)
                           {

                               sd.sheet_barcode_qty_details.Add(new t_im_sheet_barcode_qty()
                               {
                                   item_no = itemno,
                                   item_barcode = d["item_barcode"].ToString().Trim(),
                                   qty = Convert.ToDecimal(d["qty"]),
                                   sheet_no = sheetNo
                               });
                           }
                           return sd;
                       }).ToList();

                return new { Key = key, Value = sheetDetail };
            })
            .ToDictionary(p => p.Key, p => p.Value);
        // Counts distinct item_no across all branches, so an item sent to two branches is counted
        // once in the alert.
        var count = dt.Rows.OfType<DataRow>().GroupBy(r => r["item_no"]).Count();

        // All groups are saved in one call, using the stock number resolved above and a fixed
        // remark.
        bool a = _sendGuideBll.InsertOrderDetail(GVar.OperId, branch_no, dict, "配送向导自动生成");
        if (a)
        {
            BasePage.Alert("自动生成直调出库单，配货" + count + "种", this.Page);
            lblHead.Text = "直调出库单列表";
            // Each group's details share one sheet number, so one number is taken per group and
            // the numbers are joined with commas. With a single group, its first detail's number
            // is used.
            hidSHEET_NO.Text = dict.Count > 1 ? dict.Values.Select(d =>
                  d.Select(x => x.sheet_no).Distinct().First()
                ).Aggregate((s1, s2) => s1 + "," + s2) : dict.Values.First().FirstOrDefault().sheet_no;
            gvOrderList.DataTableBing();
        }
        // Moves to step 3 whether or not the insert succeeded.
        setButtonsStatus("3");
    }

    /// <summary>
    /// Returns the paging model after _sendGuideBll fills it for the quoted sheet list.
    /// </summary>
    public PagingBase GetOrderList(string sheetno, PagingBase pageModel)
    {
        pageModel = _sendGuideBll.GetOrderList(sheetno, pageModel);
        return pageModel;
    }




    /// <summary>
    /// Builds the link script for a sheet. The page is DOSheet.aspx, in the same folder as the
    /// resolved menu_code, e.g. ".../Dcm/List.aspx" gives ".../Dcm/DOSheet.aspx".
    /// </summary>
    public string getopen(string menuid, string sheetNo)
    {

        EVMETOR.ISHOP4.MODEL.t_sys_menu objMenu = _sysMenuBll.GetMenuByids(menuid);
        string urlPath = "";
        string menuText = "直调出库单";
        string key = "";
        string _localUrl = (this.ResolveUrl(objMenu.menu_code));
        string _sUrl = _localUrl.Substring(0, _localUrl.LastIndexOf("/") + 1) + "DOSheet.aspx";
        urlPath = _sUrl + "?menuId=" + menuid + "&sheetNo=" + sheetNo.Trim() + "&general=" + key;
        // The script first checks the sheet through the AjaxPro proxy's synchronous .value; a
        // result of '0' alerts instead of opening. Otherwise it opens the sheet with
        // parent.AddMenu, and any script error is swallowed by the catch.
        string aaa = "try{if(ProCode_Dcm_DcmGuide.isExitsBllNO('" + sheetNo.Trim() + "').value=='0'){alert('直调出库单[" + sheetNo.Trim() + "]已删除,请重新生成！');}else { var objre=parent.AddMenu('" + menuid + "', '" + menuText + "', '" + urlPath + "', 'BROW');if(objre!='undefined'){ if(objre==false)alert('如已打开直调出库单页面，请先关闭后再打开！');}}}catch(e){} ";
        return aaa;
    }

    /// <summary>
    /// Returns the strings "0" or "1" because the script from getopen compares against '0'.
    /// </summary>
    [AjaxPro.AjaxMethod]
    public string isExitsBllNO(string sheetNo)
    {
        if (!_sendGuideBll.ExistsSheet(sheetNo))
        {
            return "0";
        }
        return "1";
    }
    #endregion
}
