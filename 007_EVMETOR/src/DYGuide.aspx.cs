/*
 * Runs a three-step wizard that generates branch requisition sheets ("DY" sheets). Step 1 collects
 * a date range, the sending branch, a supplier, class and brand filters and a mode. btnNext_Click
 * asks SendGuideBll for suggested detail lines and shows them in gvDetail, where the user may
 * delete rows. btnNextEnd_Click calls DateGridQuery, which packs the chosen rows into
 * caret-delimited strings under one new sheet number, saves them through InsertDYOrderDetail and
 * lists the result in gvOrderList. setButtonsStatus switches panels and buttons for each step.
 * Hidden text fields carry the selected rows, item numbers and sheet number between postbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EVMETOR.ISHOP4.MODEL;
using System.Data;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.WebControlNew;
using EVMETOR.WebControl;

public partial class ProCode_Dcm_DYGuide : BasePage
{
    /// <summary>
    /// Supplies the suggested detail lines, inserts the generated lines and pages the resulting
    /// order list.
    /// </summary>
    private SendGuideBll _sendGuideBll = new SendGuideBll();
    /// <summary>
    /// Only used by getopen to look up the menu entry whose URL folder hosts DYSheet.aspx.
    /// </summary>
    private SYSMenuBll _sysMenuBll = new SYSMenuBll();
    /// <summary>
    /// Only used by isExitsBllNO to check whether a sheet still exists.
    /// </summary>
    private PMSheetMasterBll _pmSheetBll = new PMSheetMasterBll();

    /// <summary>
    /// Prefix passed to PubClass.GetSheetNo when a new sheet number is drawn for a generation run.
    /// </summary>
    private const string _transNo = "DY";

    protected void Page_Load(object sender, EventArgs e)
    {
        // Registers the page with AjaxPro so the script built by getopen can call isExitsBllNO
        // from the browser.
        AjaxPro.Utility.RegisterTypeForAjax(typeof(ProCode_Dcm_DYGuide), this.Page);

        if (!IsPostBack)
        {
            // The client-side checkDetete confirmation runs first; returning false cancels the
            // delete postback.
            btnDelect.Attributes.Add("onclick", "if(!checkDetete()) return false;");
            // Default range runs from one month back to tomorrow; setButtonsStatus("1") restores
            // the same defaults.
            txtSaleDate.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
            txtSaleDate.Text2 = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
        }
        // Registered on every request, including postbacks, so the div height is set again after
        // each round trip.
        RegisterJs("SetDivHegith(1, '', 'DivSetup1');", this.Page);
    }

    #region 按钮事件
    protected void btnPre_Click(object sender, EventArgs e)
    {
        // Going back resets the filters to their defaults and empties both grids.
        setButtonsStatus("1");
    }

    protected void btnNext_Click(object sender, EventArgs e)
    {
        // Switches to step 2 before validating; each failed check reverts to step 1, which also
        // resets the dates and the mode radio to their defaults.
        setButtonsStatus("2");

        if (txtSaleDate.Text.Trim() == "" || txtSaleDate.Text2.Trim() == "")
        {
            Alert("日期不能为空!", this.Page);
            setButtonsStatus("1");
            return;
        }
        if (txtBranchNO.objNo.Text.Trim() == "")
        {
            Alert("发货机构不能为空!", this.Page);
            txtBranchNO.Focus();
            setButtonsStatus("1");
            return;
        }

        // A null table from SelectOrderDetailMessage (no mode matched) is treated the same as an
        // empty one. On success the query runs a second time to fill the grid.
        DataTable dr = SelectOrderDetailMessage();
        if (dr == null || dr.Rows.Count <= 0)
        {
            btnNextEnd.Enabled = false;
            Alert("此向导无数据，请重新选择", this.Page);
            setButtonsStatus("1");
            return;
        }
        else
        {
            //绑定gridview
            gvDetail.DtSource = SelectOrderDetailMessage();
            gvDetail.DataTableBing();
           
        }
    }

    protected void btnDelect_Click(object sender, EventArgs e)
    {
        // hidSelectIndexStr holds comma-separated 1-based row numbers set on the client; each is
        // shifted to a 0-based index.
        if (!string.IsNullOrEmpty(hidSelectIndexStr.Text))
        {
            string[] selects = hidSelectIndexStr.Text.Split(',');
            List<string> selectLists = selects.ToList();
            List<int> intList = new List<int>();
            if (selectLists != null && selectLists.Count > 0)
            {
                foreach (var item in selectLists)
                {
                    int newValue = Convert.ToInt32(item) - 1;
                    intList.Add(newValue);
                }
            }
            // Rows are removed from the last index to the first. If the indexes arrive ascending,
            // e.g. "2,5" → [1,4] → [4,1], removing row 4 first leaves row 1 where it was.
            intList.Reverse();
            foreach (var value in intList)
            {
                gvDetail.DtSource.Rows.RemoveAt(value);
            }


            // Rebinds the shortened table. The hidden selection fields are cleared because the old
            // positions no longer match the rows.
            gvDetail.DataTableBing();
            hidItemBarcode.Text = "";
            hidSelectedRowId.Text = "";
            hidSelectItemNOStr.Text = "";
        }
    }

    protected void btnNextEnd_Click(object sender, EventArgs e)
    {
        // Cleared first so that, if generation does not succeed, the order list cannot show a
        // sheet from an earlier run.
        hidSHEET_NO.Text = "";
        if (gvDetail.DtSource == null || gvDetail.DtSource.Rows.Count <= 0)
        {
            Alert("详细列表中无商品信息，请点击[上一步]重新选择!", this.Page);
            return;
        }

        // DateGridQuery reads gvDetail.DtSource, and setButtonsStatus("3") sets it to null. This
        // order must therefore stay as it is.
        DateGridQuery();
        setButtonsStatus("3");
    }
    #region 关闭按钮
    protected void btnClose_Click(object sender, EventArgs e)
    {
        // Closing drops the generated sheet number and returns to the filter step.
        hidSHEET_NO.Text = "";
        setButtonsStatus("1");
    }
    #endregion
    #endregion

    #region  btn结束添加gridview添加表格列
    /// <summary>
    /// For each data row, the SHEET_NO cell's hyperlink becomes a javascript link built by getopen
    /// for menu "A201". When that column is not shown (index -1), the link is skipped.
    /// </summary>
    protected void gvOrderList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        ////只考虑数据行，因为如果是合计页脚或者页眉的话，则原类型经过此屏蔽应当为Null
        if (e.Row.RowType == DataControlRowType.DataRow)
        {

            int index = gvOrderList.GetColIndex("SHEET_NO");
            string transno = "A201";
            string url = "";
            string SHEET_NO = (e.Row.DataItem as DataRowView)["SHEET_NO"].ToString();
            if (index >= 0)
            {
                url = getopen(transno, SHEET_NO);
                ((HyperLink)e.Row.Cells[index].Controls[0]).NavigateUrl = "javascript:" + url;
                ((HyperLink)e.Row.Cells[index].Controls[0]).Style.Add("TEXT-DECORATION", "underline");
                ((HyperLink)e.Row.Cells[index].Controls[0]).Attributes.Add("onmouseover", "this.style.color='red';");
                ((HyperLink)e.Row.Cells[index].Controls[0]).Attributes.Add("onmouseout", "this.style.color='black';");
            }
        }
    }
    #endregion

    #region  回调函数
    /// <summary>
    /// Handler left empty: gvDetail cell edits trigger no server-side work.
    /// </summary>
    protected void gvDetail_CellEdit(object sender, EVMETOR.WebControl.GridViewCellEventArgs e)
    {
    }

    protected void gvDetail_Bind()
    {
        // Column layout is loaded per the menuId query-string value and the current operator.
        // menuId must be present, or Trim throws a NullReferenceException.
        ColumnsSetting.GetSettings(Request["menuId"].Trim(), 1, GVar.OperId, gvDetail);
        ColumnsSetting.SetGeneralColunms(gvDetail);
    }

    /// <summary>
    /// Reads the grid's paging model, fills it with the rows of the sheet in hidSHEET_NO through
    /// GetOrderList, and writes it back to the grid.
    /// </summary>
    public void gvOrderList_Bind()
    {
        string sheet_no = hidSHEET_NO.Text.Trim();
        ColumnsSetting.GetSettings(Request["menuId"].Trim(), 1, GVar.OperId, gvOrderList);
        PagingBase paging = ColumnsSetting.GetPagingModel(this.gvOrderList);
        paging = GetOrderList(sheet_no, paging);
        ColumnsSetting.SetPagingModel(paging, gvOrderList);

    }

    #endregion

    #region 设置div和按钮属性
    /// <summary>
    /// "1" is the filter step, "2" the detail grid and "3" the generated-sheet list; any other
    /// value changes nothing. txtlevel records the current step for the page.
    /// </summary>
    private void setButtonsStatus(string status)
    {
        switch (status)
        {
            case "1":
                // Step 1 also resets dates, mode and both grids, so every return here discards the
                // user's filters and detail rows.
                hidSelectItemNOStr.Text = "";
                hidSelectIndexStr.Text = "";
                btnNext.Enabled = true;
                btnPre.Visible = false;
                btnClose.Visible = false; //关闭按钮
                DivSetup.Visible = true;
                DivSetup1.Visible = false;
                btnDelect.Visible = false;
                txtlevel.Text = "1";
                btnNextEnd.Visible = false;
                btnNext.Visible = true;
                txtSaleDate.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
                txtSaleDate.Text2 = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd"); ;
                rdoCheck.SelectedIndex = 0;
                gvDetail.DtSource = null;
                gvDetail.ResetEmptyData();
                gvOrderList.DtSource = null;
                gvOrderList.ResetEmptyData();
                btnNextEnd.Enabled = true;
                lblHead.Text = "配送向导";
                break;
            case "2":
                hidSelectItemNOStr.Text = "";
                hidSelectIndexStr.Text = "";
                btnNextEnd.Visible = true;
                btnNext.Visible = false;
                gvDetail.Visible = true;
                DivSetup.Visible = false;
                DivSetup1.Visible = true;
                btnPre.Visible = true;
                btnClose.Visible = true;//关闭按钮
                gvOrderList.Visible = false;
                btnDelect.Visible = true;
                txtlevel.Text = "2";
                btnNextEnd.Enabled = true;
                lblHead.Text = "商品配送列表";
                gvOrderList.DtSource = null;
                gvOrderList.ResetEmptyData();
                break;
            // Step 3 leaves the hidden selection fields and the DivSetup panels as step 2 left
            // them.
            case "3":   
                gvOrderList.Visible = true;
                gvDetail.Visible = false;
                btnPre.Visible = false;
                btnNext.Enabled = false;
                btnNextEnd.Visible = false;
                btnDelect.Visible = false;
                btnClose.Visible = true;//关闭按钮
                txtlevel.Text = "3";
                btnNextEnd.Enabled = true;
                // Emptying gvDetail here is why the caller runs DateGridQuery before this step.
                gvDetail.DtSource = null;
                gvDetail.ResetEmptyData();
                break;
        }
    }
    #endregion

    #region  修改表单数据
    protected DataTable SelectOrderDetailMessage()
    {
        // Gathers the filters and calls one of two SendGuideBll queries chosen by the mode radio.
        string selectBeginDate = txtSaleDate.Text.Trim();//分店选择日期(开始日期)
        string selectEndDate = txtSaleDate.Text2.Trim(); //分店选择日期(结束日期)
        string loginBranchNo = GVar.LoginBranchNo;//登陆机构
        string branchNo = txtBranchNO.objNo.Text.Trim();//分店code
        string itemClsNo = string.Empty;
        string itemBrand = string.Empty;
        string mainSupCust = txtSupNo.objNo.Text.Trim();//供应商
        string branchHeader = GVar.BranchHeader;//总部code
        #region 商品类型
        //商品类型只选择顶级目录 like
        if (!string.IsNullOrWhiteSpace(this.txtClassList.Text.Trim()))
        {
            System.Text.StringBuilder classListBuilder = new System.Text.StringBuilder();
            string[] ClassStr = this.txtClassList.Text.Trim().Split('|');
            if (ClassStr.Length > 0)
            {
                for (int i = 0; i < ClassStr.Length; i++)
                {
                    if (ClassStr[i] != "")
                    {
                        //如果是一行，如果是多行用|来区分的
                        if (i == 0)
                        {
                            classListBuilder.AppendFormat(" like '{0}%'  ", ClassStr[i].Replace("'", "''"));
                        }
                        else
                        {
                            classListBuilder.AppendFormat(" or item_clsno like '{0}%'  ", ClassStr[i].Replace("'", "''"));
                        }
                    }
                }
            }
            if (classListBuilder.Length > 0)
            {
                itemClsNo = classListBuilder.ToString();
            }
        }
        else
        {
            itemClsNo = " like '%'";
        }
        #endregion

        #region 商品品牌
        
        // Built the same way as the class fragment, with "or item_brand like" joining the later
        // entries.
        if (!string.IsNullOrWhiteSpace(this.txtBrandList.Text.Trim()))
        {
            System.Text.StringBuilder brandListBuilder = new System.Text.StringBuilder();
            string[] brandStr = this.txtBrandList.Text.Trim().Split('|');
            if (brandStr.Length > 0)
            {
                for (int i = 0; i < brandStr.Length; i++)
                {
                    if (brandStr[i] != "")
                    {
                        //如果是一行，如果是多行用|来区分的
                        if (i == 0)
                        {   
                            brandListBuilder.AppendFormat(" like '{0}%'  ", brandStr[i].Replace("'", "''"));
                        }
                        else
                        {
                            brandListBuilder.AppendFormat(" or item_brand like '{0}%'  ", brandStr[i].Replace("'", "''"));
                        }
                    }
                }
            }
            if (brandListBuilder.Length > 0)
            {
                itemBrand = brandListBuilder.ToString();
            }
        }
        else
        {
            itemBrand = " like '%' ";
        }
        #endregion
       
        DataTable dr = null;
        branchHeader = GVar.BranchHeader;//总部code
        // With trade type "1" the login branch stands in for the head-office code passed to the
        // query.
        if (GVar.TradeType == "1")
        {
            branchHeader = GVar.LoginBranchNo;//总部code
        }
        // The mode is matched on the radio's text value; if neither text matches, dr stays null.
        if (this.rdoCheck.SelectedValue.Trim() != "" && this.rdoCheck.SelectedValue == "按库存存量指标要货")
        {
            dr = _sendGuideBll.SelectOrderDetailByDYStorTarget(selectBeginDate, selectEndDate, loginBranchNo, branchNo, itemClsNo, itemBrand,
                                                           mainSupCust, branchHeader);
   
        }
        else if (this.rdoCheck.SelectedValue.Trim() != "" && this.rdoCheck.SelectedValue == "按销量要货")
        {
            dr = _sendGuideBll.SelectOrderDetailByDYSales(selectBeginDate, selectEndDate, loginBranchNo, branchNo, itemClsNo, itemBrand,
                                                          mainSupCust, branchHeader);
        }
        return dr;
    }
    #endregion

    #region 调用后台添加model
    private void DateGridQuery() 
    {
        //有效期天数
        string datenowadd = "";
        // Valid-until date is today plus the Order_Valid_Day system setting, e.g. "7" gives today
        // + 7 days. An empty setting gives today, and a non-numeric one makes int.Parse throw.
        if (PubClass.GetSystemValue("Order_Valid_Day").Trim() != "")
        {
            datenowadd = PubClass.FormatDate(DateTime.Now.AddDays(int.Parse(PubClass.GetSystemValue("Order_Valid_Day").Trim())));
        }
        else
        {
            datenowadd = PubClass.FormatDate(DateTime.Now);
        }
        DataTable dt = null;
        dt = gvDetail.DtSource;
        // Clone copies only the schema; rows whose item_no appears in hidSelectItemNOStr are
        // copied in. With no selection, the whole detail table is used.
        DataTable copyData = dt.Clone();
        #region 从购物车里面查询并赋值
       string hidSelectItemNOStr = this.hidSelectItemNOStr.Text;
        //勾选后详细列表的数据
        if (dt != null)
        {
            if (!string.IsNullOrEmpty(hidSelectItemNOStr))
            {
                List<string> selectItemNOList = hidSelectItemNOStr.Split(',').ToList();
                if (selectItemNOList != null && selectItemNOList.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        string itemNO = dt.Rows[i]["item_no"].ToString().Trim();
                        if (selectItemNOList.Contains(itemNO))
                        {
                            copyData.Rows.Add(dt.Rows[i].ItemArray);
                        }
                    }
                }
                else
                {
                    copyData = dt;
                }
                
            }
            else
            {
                copyData = dt;
            }
            string GSNo = GVar.LoginBranchNo.Trim();
            string BranchNo = this.txtBranchNO.objNo.Text.Trim();
            string item_no = "";
            string main_supcust = "";
            /// 金额
            string subamt = "";
            /// 税
            string tax = "";
            string item_barcode = "";

            /// 要求时间
            string sheet_memo = "";
            string sheet_no = "";
            string _sheetNo = "";
            string qty = "0";
            string price = "0";
            string p_price = "0";
            decimal itemQty = 0;
            int k = 0;
            int colAdd = 0;
            int n = 0;
            string[] s;
            string itemBranch = "";
            string suppcust2 =  "";
            // One entry per row: s2 holds the 13-field line and addsheetns the same line with the
            // sheet number appended.
            n = copyData.Rows.Count ;

            string[] s2 = new string[n];
            string[] addsheetns = new string[s2.Length];
            string itemClsNo = "";
            if (n == 1)
            {
                colAdd++;
                k = 1;
                main_supcust = copyData.Rows[0]["main_supcust"].ToString().Trim();
                suppcust2 = copyData.Rows[0]["main_supcusts"].ToString().Trim();
                // Blank quantity, price and amounts become "0", and a blank tax becomes "1".
                qty = copyData.Rows[0]["real_qty"].ToString().Trim() == "" ? "0" : copyData.Rows[0]["real_qty"].ToString().Trim();
                price = copyData.Rows[0]["valid_price"].ToString().Trim() == "" ? "0" : copyData.Rows[0]["valid_price"].ToString().Trim();
                tax = copyData.Rows[0]["tax"].ToString().Trim() == "" ? "1" : copyData.Rows[0]["tax"].ToString().Trim();
                p_price =  copyData.Rows[0]["sale_price"].ToString().Trim() == "" ? "0" : copyData.Rows[0]["sale_price"].ToString().Trim();
                subamt = copyData.Rows[0]["sub_amt"].ToString().Trim() == "" ? "0" : copyData.Rows[0]["sub_amt"].ToString().Trim();
                item_no = copyData.Rows[0]["item_no"].ToString().Trim();
                string qtyitem = copyData.Rows[0]["real_qty"].ToString().Trim() == "" ? "0" : copyData.Rows[0]["real_qty"].ToString().Trim();
                // Package count is real_qty divided by item_spec, e.g. 24 / 12 gives 2. A blank
                // item_spec gives "0", and an item_spec of zero throws DivideByZeroException.
                string packageQty = copyData.Rows[0]["item_spec"].ToString() == "" ? "0" : (Convert.ToDecimal(qtyitem) / Convert.ToDecimal(copyData.Rows[0]["item_spec"].ToString())).ToString();
                itemQty = Convert.ToDecimal(qtyitem);
                item_barcode = copyData.Rows[0]["item_barcode"].ToString().Trim();
                itemBranch = copyData.Rows[0]["branch_no"].ToString().Trim();

                // Field order: item_no, barcode, quantity, package count, main supplier, quantity
                // again, memo (empty), price, sub amount, tax, sale price, second supplier,
                // branch.
                s2[0] = item_no + "^" + item_barcode + "^" + itemQty + "^" + packageQty
                       + "^" + main_supcust + "^" + qty + "^" + sheet_memo + "^"
                           + price + "^" + subamt + "^" + tax + "^" + p_price + "^" + suppcust2 + "^" + itemBranch;
                // One sheet number is drawn per generation run and becomes the fourteenth field.
                sheet_no = PubClass.GetSheetNo(_transNo);
                _sheetNo = sheet_no; 
                addsheetns[0] = s2[0] + "^" + sheet_no;
            }
            else
            {
                for (int i = 0; i < n; i++)
                {
                    colAdd++;
                    main_supcust = copyData.Rows[i]["main_supcust"].ToString().Trim();
                    suppcust2 = copyData.Rows[i]["main_supcusts"].ToString().Trim();
                    qty = copyData.Rows[i]["real_qty"].ToString().Trim() == "" ? "0" : copyData.Rows[i]["real_qty"].ToString().Trim();
                    price = copyData.Rows[i]["valid_price"].ToString().Trim() == "" ? "0" : copyData.Rows[i]["valid_price"].ToString().Trim();
                    tax = copyData.Rows[i]["tax"].ToString().Trim() == "" ? "1" : copyData.Rows[i]["tax"].ToString().Trim();
                    p_price = copyData.Rows[i]["sale_price"].ToString().Trim() == "" ? "0" : copyData.Rows[i]["sale_price"].ToString().Trim();
                    subamt = copyData.Rows[i]["sub_amt"].ToString().Trim() == "" ? "0" : copyData.Rows[i]["sub_amt"].ToString().Trim();
                    item_no = copyData.Rows[i]["item_no"].ToString().Trim();
                    string qtyitem = copyData.Rows[i]["real_qty"].ToString().Trim() == "" ? "0" : copyData.Rows[i]["real_qty"].ToString().Trim();
                    string packageQty = copyData.Rows[i]["item_spec"].ToString() == "" ? "0" : (Convert.ToDecimal(qtyitem) / Convert.ToDecimal(copyData.Rows[i]["item_spec"].ToString())).ToString();
                    itemQty = Convert.ToDecimal(qtyitem);
                    item_barcode = copyData.Rows[i]["item_barcode"].ToString().Trim();
                    itemBranch = copyData.Rows[i]["branch_no"].ToString().Trim();
                    s2[i] = item_no + "^" + item_barcode + "^" + itemQty + "^" + packageQty
                       + "^" + main_supcust + "^" + qty + "^" + sheet_memo + "^"
                           + price + "^" + subamt + "^" + tax + "^" + p_price + "^" + suppcust2 + "^" + itemBranch;
                }
                // Every non-null entry gets the same sheet_no appended. k only counts changes in
                // the third field (the quantity) and does not change the sheet number. With zero
                // rows, an empty array is passed on.
                sheet_no = PubClass.GetSheetNo(_transNo);
                for (int i = 0; i < s2.Length; i++)
                {
                    if (s2[i] != null)
                    {
                        if (i == 0)
                        {
                            k++;
                            _sheetNo = sheet_no;
                        }
                        s = s2[i].Trim().Split('^');

                        if (itemClsNo != s[2])
                        {
                            k++;
                            itemClsNo = s[2].Trim();

                            _sheetNo = sheet_no;
                            addsheetns[i] = s2[i] + "^" + sheet_no;
                        }
                        else
                        {
                            addsheetns[i] = s2[i] + "^" + sheet_no;
                        }
                    }
                }
            }
            #endregion
            int num = 0;
            // A positive result counts as success. colAdd, the number of lines built, is shown to
            // the user.
            num = _sendGuideBll.InsertDYOrderDetail(GSNo, GVar.OperId, addsheetns, BranchNo, datenowadd);
            if (num > 0)
            {
               Alert("自动生成分店要货申请单，配货" + colAdd.ToString() + "种", this.Page);
               lblHead.Text = "分店要货申请单列表";
               // Storing the sheet number makes gvOrderList_Bind page through this sheet when the
               // grid rebinds.
               this.hidSHEET_NO.Text = _sheetNo;
               gvOrderList.DataTableBing();

            }
        } 
    }

    #endregion

    #region btn后gridview填值
    public PagingBase GetOrderList(string sheetno, PagingBase pageModel)
    {
        // Passes the sheet number and paging model straight to the BLL and returns the filled
        // model.
        pageModel = _sendGuideBll.GetDYOrderList(sheetno, pageModel);
        return pageModel;
    }

    #endregion

    #region 添加跳转链接
    public string getopen(string menuid, string sheetNo)
    {
        // The menu's URL supplies only the folder. For example, "/app/ProCode/Dcm/X.aspx" becomes
        // "/app/ProCode/Dcm/DYSheet.aspx". If the menu lookup returns null, reading menu_code
        // throws.
        t_sys_menu menu = _sysMenuBll.GetMenuByids(menuid);//根据功能号查询功能信息
        string strScript = "";
        string strmenuname = "要货单";
        string bllSunmit = "";
        string menuurl = this.ResolveUrl(menu.menu_code);
        string url = menuurl.Substring(0, menuurl.LastIndexOf("/") + 1) + "DYSheet.aspx";
        url = url + "?menuId=" + menuid + "&sheetNo=" + sheetNo + "&general=" + bllSunmit;
        // The script calls isExitsBllNO through AjaxPro and reads .value. "0" raises a "sheet
        // deleted" alert; otherwise it opens the sheet in the parent frame via AddMenu, and a
        // false result means that page is already open. Any script error is swallowed by the
        // try/catch.
        strScript = @"try{ if(ProCode_Dcm_DYGuide.isExitsBllNO('" + sheetNo.Trim() + @"').value=='0'){   alert('分店要货单[" + sheetNo.Trim() + @"]已删除,请重新生成！');}else { var objre=parent.AddMenu('" + menuid + "', '" + strmenuname + "', '" + url + "', 'BROW');if(objre!='undefined'){ if(objre==false)alert('如已打开分店要货单页面，请先关闭后再打开！');}}}catch(e){} ";
        return strScript;
    }

    /// <summary>
    /// Returns "0" or "1" as strings because the script from getopen compares the result with '0'.
    /// </summary>
    [AjaxPro.AjaxMethod()]
    public string isExitsBllNO(string sheetNo)
    {
        if (!_pmSheetBll.Exists(sheetNo))
        {
            return "0";
        }
        else
        {
            return "1";
        }
    }
    #endregion
   
}
