/*
 * A pop-up picker page that lists one kind of base code (customers, suppliers, branches, bill
 * numbers and others) in a grid and writes the chosen row back into fields of the page that opened
 * the dialog, using client script. On first load, the query string gives the picker kind, the
 * calling page and the ids of the target fields, and Page_Load copies the first two into text
 * boxes. Every request then re-parses those boxes into UCType and PageType to set the title,
 * search hint and optional buttons. Querying, clearing, sorting and paging all rebind through
 * SetDate; gvBaseCode_Bing wraps SetDataList, which gathers filters for UCCommonBLL.GetBaseCode.
 * RowDataBound attaches an onclick script to each row, choosing single-select, comma-list
 * multi-select or price-copying behaviour by PageName.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EVMETOR.Common;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.WebControl;

public partial class CommonPage_UCBaseCode:BasePage
{
    #region 页面初始化

    /// <summary>
    /// 页面初始化
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on first load only: query-string values are copied into server controls here, and
        // later postbacks read the picker kind and page name back from those controls.
        if (!IsPostBack)
        {
            // Keeps each grid row on one line, so long names are clipped rather than wrapped.
            gvBaseCode.Attributes.Add("style","word-break:keep-all;word-wrap:normal;white-space:nowrap;text-overflow:clip;");
            // Pressing Enter in the search box clicks the hidden query button, which runs
            // hidQuery_Click on the server.
            txtQuery.Attributes.Add("onkeydown", "if (event.keyCode == 13){ document.getElementById('" + hidQuery.ClientID + "').click(); }");
            // When the caller names a hidden button, OK clicks that button in the parent dialog
            // and then closes; the try/catch swallows the error if the element is not found, so
            // the close still happens.
            if (Request.QueryString["HidButtonID"] != null && Request.QueryString["HidButtonID"].ToString() != "")
                btnOK.Attributes.Add("onclick", " try{ Doc.parentModalDialog().document.getElementById('" + JsQuery("HidButtonID") + "').click();}catch(e){} parent.close();");
            if (Request.QueryString["PageName"] != null)
                txtPageName.Text = Request.QueryString["PageName"].ToString();
            if (Request.QueryString["UCBaseType"] != null)
                txtUCType.Text = Request.QueryString["UCBaseType"].ToString();
            if (Request.QueryString["ItemNo"] != null)
                txtItemNO.Text = Request.QueryString["ItemNo"].ToString();
            if (Request.QueryString["filterCondition"] != null)
                hidCondition.Text = Request.QueryString["filterCondition"].ToString();
            // Enum.Parse throws if PageName was absent (empty box) or is not a PageType name. Only
            // the two other-stock-in pages prefill the apply branch.
            if (((PageType)Enum.Parse(typeof(PageType), txtPageName.Text.Trim())) == PageType.OtherStockIntiemUpdata ||
                ((PageType)Enum.Parse(typeof(PageType), txtPageName.Text.Trim())) == PageType.OtherStockInsheetUpdata)
            {
                if (Request.QueryString["ApplyBranchNo"] != null)
                {
                    txtBranchNo.objNo.Text = Request.QueryString["ApplyBranchNo"].ToString();
                    // branch_name stays empty when the branch number is blank or the lookup
                    // returns no row, so the name box is set to empty in those cases.
                    string branch_name = "";
                    if (Request.QueryString["ApplyBranchNo"].ToString() != "")
                    {
                        BDBranchInfoBll ObjBranchinfo = new BDBranchInfoBll();
                        // Only the first returned row is used, and its branch_name column becomes
                        // the displayed name.
                        DataTable dt1 = ObjBranchinfo.GetBranchByNo(Request.QueryString["ApplyBranchNo"]);
                        if (dt1 != null && dt1.Rows.Count > 0)
                        {
                            branch_name = dt1.Rows[0]["branch_name"].ToString();
                            
                        }
                    }
                    this.txtBranchNo.objName.Text = branch_name;
                }
            }
            // Initial bind happens only here; on postbacks the grid is rebound by the query,
            // clear, sort and paging handlers instead.
            SetDate();
        }
        // Parsed on every request from the boxes filled on first load; an unrecognised value in
        // either box makes Enum.Parse throw before the switch.
        PageType pagetype = (PageType)Enum.Parse(typeof(PageType), txtPageName.Text.Trim());
        UCType type = ((UCType)Enum.Parse(typeof(UCType), txtUCType.Text.Trim()));
        // Default tooltip; several cases below overwrite it with a more specific hint.
        txtQuery.Attributes.Add("title", "请输入编码/名称进行查询");
        // Picks the title, hint text and extra controls for the picker kind; kinds not listed keep
        // the page's existing title and the default tooltip.
        switch (type)
        {
            case UCType.Operatory:
                Page.Title = "请选择操作员";
                break;
            case UCType.Customer_ZJ:
                Page.Title = "请选择客户";
                lblTitel.Text = "提示：请输入客户编码/助记码/名称进行查询";
                txtQuery.Attributes.Add("title", "请输入客户编码/助记码/名称进行查询");
                break;
            case UCType.Vip:
                Page.Title = "请选择客户";
                lblTitel.Text = "提示：请输入客户编码/助记码/名称进行查询";
                txtQuery.Attributes.Add("title", "请输入客户编码/助记码/名称进行查询");
                break;
            case UCType.Supplier:
                Page.Title = "请选择供应商";
                // The add-supplier button appears only when the calling page is Supplier and the
                // trade type trims to "0"; it opens the entry page and passes the hidden query
                // button's client id as Refreshid.
                if (pagetype == PageType.Supplier && GVar.TradeType.Trim() == "0")
                {
                    btnInsert.Visible = true;
                    btnInsert.Attributes.Add("onclick", "OpenInsertWindow('" + Settings.Path + "/ProCode/Pur/SupplierInput.aspx?ComPage=1&item_no=&supFlag=S&type=1&Refreshid=" + hidQuery.ClientID + "&gvCount=');return false;");
                }
                lblTitel.Text = "提示：请输入供应商编码/助记码/名称进行查询";
                txtQuery.Attributes.Add("title", "请输入供应商编码/助记码/名称进行查询");
                break;
            case UCType.Sales:
                Page.Title = "请选择营业员";
                break;
            case UCType.ItemClass:
                Page.Title = "请选择商品类别";
                if (pagetype == PageType.Supplier && GVar.TradeType.Trim() == "0")
                {
                    btnInsert.Visible = true;
                    btnInsert.Attributes.Add("onclick", "OpenInsertWindow('" + Settings.Path + "/ProCode/Bas/ItemClass.aspx?ComPage=1&menuId=1303&Refreshid=" + hidQuery.ClientID + "');return false;");
                }
                break;
            case UCType.BranchArea:
                Page.Title = "请选择分店区域";
                break;
            case UCType.BranchNo:
                Page.Title = "请选择分店";
                break;
            case UCType.ShopCounter:
                Page.Title = "请选择柜组";
                break;
            case UCType.JSBranch:
                Page.Title = "请选择经手人";
                break;
            case UCType.JobTitle:
                Page.Title = "请选择职务";
                break;
            case UCType.CodeType:
                Page.Title = "请选择代码";
                break;
            case UCType.StationNo:
                Page.Title = "请选择岗位";
                break;
            case UCType.Cause:
                Page.Title = "请选择原因";
                break;
            case UCType.ComItem:
                Page.Title = "请选择复合商品";
                break;
            case UCType.VipSup:
                Page.Title = "请选择供应商或客户";
                // Unlike the other insert cases, VipSup shows the button for the Supplier page
                // without the trade-type check, and opens the insert window with an empty URL.
                if (pagetype == PageType.Supplier)
                {
                    btnInsert.Visible = true;
                    btnInsert.Attributes.Add("onclick", "OpenInsertWindow('');return false;");
                }
                break;
            case UCType.Brand:
                Page.Title = "请选择品牌";
                if (pagetype == PageType.Supplier && GVar.TradeType.Trim() == "0")
                {
                    btnInsert.Visible = true;
                    btnInsert.Attributes.Add("onclick", "OpenInsertWindow2('" + Settings.Path + "/ProCode/Bas/ItemBrand.aspx?ComPage=1&menuId=1105&Refreshid=" + hidQuery.ClientID + "',906,520);return false;");
                }
                break;
            case UCType.CertTypeNo:
                lblTitel.Text = "提示：请输入类型编码/类型名称/备注进行查询";
                Page.Title = "请选择证照类型";
                break;
            // Stock batch numbers show the date-range controls, whose values SetDataList sends as
            // the begin and end dates.
            case UCType.StockNo:
                Page.Title = "请选择盘点批号";
                this.lblDate.Visible = true;
                this.txtBeginDate.Visible = true;
                this.lblZhi.Visible = true;
                this.txtEndDate.Visible = true;
                break;
            case UCType.RoleInfo:
                Page.Title = "请选择角色";
                // Only the role-copy page gets Clear and OK here. Both branches attach the same
                // script, which empties hidbranchtype and the parent fields named by txtNO,
                // txtName and txtShow.
                if (pagetype == PageType.RolePowerCopy)
                {
                    btnClear.Visible = true;
                    btnOK.Visible = true;
                    if (Request.QueryString["PageName"].ToString().Trim() == "Role")
                        btnClear.Attributes.Add("onclick", " Doc.parentModalDialog().document.getElementById('hidbranchtype').value='';Doc.parentModalDialog().document.getElementById('" + JsQuery("txtNO") + "').value='';Doc.parentModalDialog().document.getElementById('" + JsQuery("txtName") + "').value='';Doc.parentModalDialog().document.getElementById('" + JsQuery("txtShow") + "').value='';");
                    else
                        btnClear.Attributes.Add("onclick", " Doc.parentModalDialog().document.getElementById('hidbranchtype').value='';Doc.parentModalDialog().document.getElementById('" + JsQuery("txtNO") + "').value='';Doc.parentModalDialog().document.getElementById('" + JsQuery("txtName") + "').value='';Doc.parentModalDialog().document.getElementById('" + JsQuery("txtShow") + "').value='';");
                }
                break;
            case UCType.BillNO:
                Page.Title = "请选择单号";
                txtQuery.Attributes.Add("title", "请输入单号进行查询");
                lblTitel.Text = "提示：请输入单号进行查询";
                lblDate.Visible = true;
                txtBeginDate.Visible = true;
                lblZhi.Visible = true;
                txtEndDate.Visible = true;
                // The branch selector is shown only for the two other-stock-in pages; SetDataList
                // adds its number as branch_no for the same two pages.
                if (pagetype == PageType.OtherStockIntiemUpdata || pagetype == PageType.OtherStockInsheetUpdata)
                {
                    lblbranch.Visible = true;
                    txtBranchNo.Visible = true;
                }
                break;
            case UCType.CheckNO:
                Page.Title = "请选择盘点单号";
                txtQuery.Attributes.Add("title", "请输入盘点单号进行查询");
                lblTitel.Text = "提示：请输入盘点单号进行查询";
                lblDate.Visible = true;
                txtBeginDate.Visible = true;
                lblZhi.Visible = true;
                txtEndDate.Visible = true;
                break;
            case UCType.PayWay:
                Page.Title = "请选择付款方式";
                break;
            case UCType.MemberTypeNo:
                Page.Title = "请选择会员类型";
                break;
            case UCType.PayKind:
                Page.Title = "请选择收支类型";
                break;
            case UCType.SerialInfo:
                Page.Title = "请选择序列号";
                break;
            case UCType.VipCardtply:
                Page.Title = "项目储值卡会员";
                break;
            case UCType.VipBackVisitSubject:
                Page.Title = "会员回访主题";
                break;
            case UCType.BuTradeType:
                Page.Title = "业务类型";
                break;
            case UCType.CustomerArea:
                Page.Title = "客户区域";
                break;
            case UCType.VipInfo:
            case UCType.VipRemindersPfm:
                Page.Title = "会员信息";
                break;
            case UCType.VipGradeNo:
            case UCType.ItemVipGradeNo:
                Page.Title = "请选择会员等级";
                break;
            case UCType.ColorNO:
                Page.Title = "请选择花色";
                txtQuery.Attributes.Add("title", "请输入花色编码/名称进行查询");
                lblTitel.Text = "提示：请输入花色编码/名称进行查询";
                break;
             case UCType.SizeNO:
                Page.Title = "请选择尺码";
                txtQuery.Attributes.Add("title", "请输入尺码编码/名称进行查询");
                lblTitel.Text = "提示：请输入尺码编码/名称进行查询";
                break;
            case UCType.MemberLabelInfo:
                Page.Title = "请选择会员标签";
                txtQuery.Attributes.Add("title", "请输入编码/名称进行查询");
                lblTitel.Text = "提示：请输入编码/名称进行查询";
                break;
            case UCType.VipCardScheme:
                // The same picker kind reads as a coupon-pack list on the send-list page and as a
                // coupon-type list everywhere else.
                if (pagetype == PageType.VipCardSchemeSendList)
                {
                    Page.Title = "请选择券包";
                    txtQuery.Attributes.Add("title", "请输入券包编码/券包名称/备注进行查询");
                    lblTitel.Text = "提示：请输入券包编码/券包名称/备注进行查询";
                }
                else
                {
                    Page.Title = "请选择券类型";
                    txtQuery.Attributes.Add("title", "请输入编码/类型/备注进行查询");
                    lblTitel.Text = "提示：请输入编码/类型/备注进行查询";
                }
                break;
        }
    }

    /// <summary>
    /// 排序
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvBaseCode_Sorting(object sender, GridViewSortEventArgs e)
    {
        // Sorting and paging both just rebind through SetDate; neither reads the event arguments.
        SetDate();
    }

    /// <summary>
    /// 分页
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvBaseCode_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        SetDate();
    }


    /// <summary>
    /// 将获取的数据绑定到GRIDVIEW列表中
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvBaseCode_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        
        // Header, footer and pager rows are skipped; only data rows get formatting and a click
        // script.
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // The picker kind is re-parsed for each row from the text box, so it matches the value
            // used when building the title.
            UCType type = ((UCType)Enum.Parse(typeof(UCType), txtUCType.Text.Trim()));
            switch (type)
            {
                case UCType.PayWay:
                    // For payment methods, cell 3 is reformatted as an amount. Cells that are
                    // blank or hold "&nbsp;" (GridView's rendering of an empty cell) are left
                    // unchanged.
                    if (e.Row.Cells[3].Text != "" && e.Row.Cells[3].Text != "&nbsp;")
                    {
                        e.Row.Cells[3].Text = PubClass.FormatAmount(e.Row.Cells[3].Text);
                    }
                    break;
                default:
                    break;
            }
            // Builds the row's onclick script. In every branch, cell 1 is written to the parent's
            // txtNO field and cell 2 to its txtName field.
            string Script = " ";
            // Role page: single select. It writes the code, optionally the display text and name,
            // optionally clicks the hidden button, then closes the dialog.
            if (Request.QueryString["PageName"].ToString().Trim() == "Role")
            {
                // The guard makes clicks on rows with an empty code cell do nothing, after
                // "&nbsp;" is stripped from the cell.
                Script += " if('" + e.Row.Cells[1].Text.Replace("&nbsp;", "") + "'!='') ";
                Script += " {";
                Script += "   Doc.parentModalDialog().document.getElementById('" + JsQuery("txtNO") + "').value='" + e.Row.Cells[1].Text.Trim() + "';";
                if (Request.QueryString["txtShow"] != null && Request.QueryString["txtShow"].ToString().Trim() != "")
                {
                    if (Request.QueryString["txtName"].ToString().Trim() != "")
                    {
                        // With both txtShow and txtName given, the display text becomes
                        // "[code]name": code 01 and name Main give "[01]Main". With only txtShow
                        // given, it is just the code.
                        Script += "var retStr='[" + e.Row.Cells[1].Text.Trim() + "]'; ";
                        Script += "try{ retStr+='" + e.Row.Cells[2].Text.Trim() + "';} catch(e){}";
                    }
                    else
                    {
                        Script += "var retStr='" + e.Row.Cells[1].Text.Trim() + "'; ";
                    }
                    Script += "Doc.parentModalDialog().document.getElementById('" + JsQuery("txtShow") + "').value=retStr; ";
                }
                // In this branch the hidden button is clicked only when txtName is also non-empty,
                // because that check is nested inside the txtName test.
                if (Request.QueryString["txtName"].ToString().Trim() != "")
                {
                    Script += "   try{Doc.parentModalDialog().document.getElementById('" + JsQuery("txtName") + "').value='" + e.Row.Cells[2].Text.Trim() + "';}catch(e){}";
                    if (Request.QueryString["HidButtonID"].ToString().Trim() != "")
                        Script += " try{ Doc.parentModalDialog().document.getElementById('" + JsQuery("HidButtonID") + "').click();}catch(e){}";
                }
                Script += "parent.close();";
                Script += " } ";
                e.Row.Attributes.Add("onclick", Script);
            }
            else if (Request.QueryString["PageName"].ToString().Trim() == "MailJalvonor" || Request.QueryString["PageName"].ToString().Trim() == "JCBranch" || Request.QueryString["PageName"].ToString().Trim() == "ValueCardRecharge_Multi")
            {
                // Startup script that splits the parent's txtNO list on commas and highlights each
                // grid row whose second cell matches a code, so items chosen earlier appear
                // selected. It is registered from inside row binding, once per data row.
                string approve_unit = "var listID = Doc.parentModalDialog().document.getElementById('" + JsQuery("txtNO") + "').value.split(\",\"); ";
                approve_unit += " for(i=0;i<listID.length;i++) ";
                approve_unit += " { var gv= document.getElementById('" + gvBaseCode.ClientID + "').getElementsByTagName('tr');for(j=0;j<gv.length;j++){var gvtd=gv[j].getElementsByTagName('td'); if(gvtd.length>2){if(gvtd[1].innerText.trim()==listID[i]&&listID[i] != ''){var id=gv[j].id;";
                approve_unit += " yy_SetRowSelectedAttribute('" + gvBaseCode.ClientID + "', '" + gvBaseCode.SelectedRowStyle.CssClass + "',id,'" + gvBaseCode.AllowPaging.ToString() + "');yy_ChangeRowClassName(id, '" + gvBaseCode.SelectedRowStyle.CssClass + "', true);";
                approve_unit += "}}}}";
                RegisterJs(approve_unit, this.Page);
                // In multi-select mode OK only closes the dialog, because the parent fields are
                // already updated on each row click; Clear empties all three parent fields.
                btnOK.Visible = true;
                btnOK.Attributes.Add("onclick", "parent.close();return false;");
                btnClear.Visible = true;
                btnClear.Attributes.Add("onclick", "Doc.parentModalDialog().document.getElementById('" + JsQuery("txtNO") + "').value='';Doc.parentModalDialog().document.getElementById('" + JsQuery("txtName") + "').value='';Doc.parentModalDialog().document.getElementById('" + JsQuery("txtShow") + "').value='';");
                Script = " ";
                Script += " if('" + e.Row.Cells[1].Text.Replace("&nbsp;", "") + "'!='') ";
                Script += " {";
                // Toggle logic: if the code is already in the list, its slot is blanked and the
                // lists are rebuilt; otherwise "code," is appended. Example: txtNO "01,02," splits
                // to ["01","02",""]. Clicking 02 blanks slot 1 and rebuilds "01,". Clicking 03
                // instead gives "01,02,03,".
                Script += " var iscon = false; ";
                Script += " var listID = Doc.parentModalDialog().document.getElementById('" + JsQuery("txtNO") + "').value.split(\",\"); ";
                Script += " for(var i=0;i<listID.length;i++){ ";
                Script += "      if(listID[i].trim() == '" + e.Row.Cells[1].Text.Trim() + "'){iscon= true;listID[i]='';} ";
                Script += " } ";
                Script += "if(iscon==false){";
                Script += " Doc.parentModalDialog().document.getElementById('" + JsQuery("txtNO") + "').value +='" + e.Row.Cells[1].Text.Trim() + ",';";
                Script += " Doc.parentModalDialog().document.getElementById('" + JsQuery("txtName") + "').value +='" + e.Row.Cells[2].Text.Trim() + ",';";
                Script += " Doc.parentModalDialog().document.getElementById('" + JsQuery("txtShow") + "').value +='" + e.Row.Cells[1].Text.Trim() + ",';";
                Script += " }else{ ";
                // Names are rebuilt by the same index as codes, so txtName must list names in the
                // same order as txtNO lists codes. The trailing empty element from the final comma
                // is skipped by the != '' test.
                Script += "  var listName =  Doc.parentModalDialog().document.getElementById('" + JsQuery("txtName") + "').value.split(\",\"); ";
                Script += "  Doc.parentModalDialog().document.getElementById('" + JsQuery("txtNO") + "').value ='';";
                Script += "  Doc.parentModalDialog().document.getElementById('" + JsQuery("txtName") + "').value ='';";
                Script += " Doc.parentModalDialog().document.getElementById('" + JsQuery("txtShow") + "').value ='';";
                Script += "    for(var i=0;i<listID.length;i++){ ";
                Script += "     if(listID[i] != ''){ ";
                Script += "        Doc.parentModalDialog().document.getElementById('" + JsQuery("txtNO") + "').value +=listID[i] +',';";
                Script += "        Doc.parentModalDialog().document.getElementById('" + JsQuery("txtName") + "').value +=listName[i]+',';";
                Script += "        Doc.parentModalDialog().document.getElementById('" + JsQuery("txtShow") + "').value +=listID[i] +',';";
                Script += "      } ";
                Script += "    } ";
                Script += " } ";
                if (Request.QueryString["HidButtonID"].ToString().Trim() != "")
                {
                    Script += " try{ Doc.parentModalDialog().document.getElementById('" + JsQuery("HidButtonID") + "').click();}catch(e){}";
                }
                // Marks the clicked row as selected, and the dialog stays open so more rows can be
                // toggled.
                Script += " yy_SetRowSelectedAttribute('" + gvBaseCode.ClientID + "', '" + gvBaseCode.SelectedRowStyle.CssClass + "',this.id,'" + gvBaseCode.AllowPaging.ToString() + "');yy_ChangeRowClassName(this.id, '" + gvBaseCode.SelectedRowStyle.CssClass + "', true);";
                Script += " }";
                e.Row.Attributes.Add("onclick", Script);
            }
            else if (Request.QueryString["PageName"].ToString().Trim() == "VipMarkPlanInfo")
            {
                Script += " if('" + e.Row.Cells[1].Text.Replace("&nbsp;", "") + "'!='') ";
                Script += " {";
                Script += "   Doc.parentModalDialog().document.getElementById('" + JsQuery("txtNO") + "').value='" + e.Row.Cells[1].Text.Trim() + "';";
                if (Request.QueryString["txtShow"] != null && Request.QueryString["txtShow"].ToString().Trim() != "")
                {
                    if (Request.QueryString["txtName"].ToString().Trim() != "")
                    {
                        Script += "var retStr='[" + e.Row.Cells[1].Text.Trim() + "]'; ";
                        // The name cell has "&nbsp;" stripped here, so an empty name adds nothing
                        // after "[code]".
                        Script += "try{ retStr+='" + e.Row.Cells[2].Text.Replace("&nbsp;", "") + "';} catch(e){}";
                    }
                    else
                    {
                        Script += "var retStr='" + e.Row.Cells[1].Text.Trim() + "'; ";
                    }
                    Script += "Doc.parentModalDialog().document.getElementById('" + JsQuery("txtShow") + "').value=retStr; ";
                }
                if (Request.QueryString["txtName"].ToString().Trim() != "")
                {
                    Script += "   try{Doc.parentModalDialog().document.getElementById('" + JsQuery("txtName") + "').value='" + e.Row.Cells[2].Text.Replace("&nbsp;", "").Trim() + "';}catch(e){}";
                }
                if (Request.QueryString["HidButtonID"].ToString().Trim() != "")
                    Script += "try{Doc.parentModalDialog().document.getElementById('" + JsQuery("HidButtonID") + "').click();}catch(e){}";
                Script += "parent.close();";
                Script += " }";
                e.Row.Attributes.Add("onclick", Script);
            }
            else
            {
                // Default single-select path, with optional price-copying steps for the two
                // recharge pages.
                Script += " if('" + e.Row.Cells[1].Text.Replace("&nbsp;", "") + "'!='') ";
                Script += " {";
                Script += "   Doc.parentModalDialog().document.getElementById('" + JsQuery("txtNO") + "').value='" + e.Row.Cells[1].Text.Trim() + "';";
                if (Request.QueryString["txtShow"] != null && Request.QueryString["txtShow"].ToString().Trim() != "")
                {
                    if (Request.QueryString["txtName"].ToString().Trim() != "")
                    {
                        Script += "var retStr='[" + e.Row.Cells[1].Text.Trim() + "]'; ";
                        Script += "try{ retStr+='" + e.Row.Cells[2].Text.Replace("&nbsp;", "") + "';} catch(e){}";
                    }
                    else
                    {
                        Script += "var retStr='" + e.Row.Cells[1].Text.Trim() + "'; ";
                    }
                    Script += "Doc.parentModalDialog().document.getElementById('" + JsQuery("txtShow") + "').value=retStr; ";
                }
                // For VipRecharge, cell 4 is copied into the parent field named by txtOtherID, but
                // only when that parameter is non-empty.
                if (Request.QueryString["PageName"].ToString().Trim() == "VipRecharge")
                {
                    string txtPrice = SIString.TryStr(Request.QueryString["txtOtherID"]);
                    if (txtPrice.ToString().Trim() != "")
                    {
                        Script += "   Doc.parentModalDialog().document.getElementById('" + JsQuery("txtOtherID") + "').value='" + e.Row.Cells[4].Text.Trim() + "';";
                    }
                }
                if (Request.QueryString["PageName"].ToString().Trim() == "VipRechargeCertbags")
                {                   
                    string txtPrice = SIString.TryStr(Request.QueryString["txtOtherID"]);
                    if (txtPrice.ToString().Trim() != "")
                    {
                        // The price from cell 3 is emitted as a bare script number, not a quoted
                        // string. The parent's amount becomes price times the sale count in
                        // txtSendCertbagsSaleNum: price 12.5 with count "4" gives 50, because
                        // multiplication turns the string into a number.
                        Script += " var price=" + e.Row.Cells[3].Text.Trim()+";";
                        Script += " var sale_num=Doc.parentModalDialog().document.getElementById('txtSendCertbagsSaleNum').value;";                       
                        Script += "   Doc.parentModalDialog().document.getElementById('" + JsQuery("txtOtherID") + "').value=price;";
                        Script += "   Doc.parentModalDialog().document.getElementById('txtSendCertbagsAmt').value=price*sale_num;";

                    }
                }
                if (Request.QueryString["txtName"].ToString().Trim() != "")
                {
                    Script += "   try{Doc.parentModalDialog().document.getElementById('" + JsQuery("txtName") + "').value='" + e.Row.Cells[2].Text.Replace("&nbsp;", "").Trim() + "';}catch(e){}";
                }
                // Here the hidden-button click is passed to parent.close as a callback, instead of
                // being clicked before closing as in the other branches.
                if (Request.QueryString["HidButtonID"].ToString().Trim() != "")
                    Script += "parent.close(function(){Doc.parentModalDialog().document.getElementById('" + JsQuery("HidButtonID") + "').click()});";
                else
                    Script += "parent.close();";
                Script += " }";
                e.Row.Attributes.Add("onclick", Script);                
            }            
            // Centers the first column of each data row.
            e.Row.Cells[0].HorizontalAlign = HorizontalAlign.Center;
        }
    }   
    #endregion
    /// <summary>
    /// 抽取SQL
    /// </summary>
    /// <param name="pageModel"></param>
    protected void SetDataList(PagingBase pageModel)
    {
        // Gathers the filter values and passes them, together with the grid's paging model, to
        // UCCommonBLL.GetBaseCode.
        UCType ucType = ((UCType)Enum.Parse(typeof(UCType), txtUCType.Text.Trim()));
        PageType pageType = ((PageType)Enum.Parse(typeof(PageType), txtPageName.Text.Trim()));
        string branchno = GVar.LoginBranchNo;
        string oper_id = GVar.OperId;
        string tradetype = GVar.TradeType;
        // For an area operator logged in at branch "0000", the area number replaces the branch
        // number and the trade type is replaced with "99".
        if (branchno == "0000" && GVar.IsAreaOper)
        {
            branchno = GVar.CBranchAearNo;
            tradetype = "99";
        }
        // Starts empty. The cases below may replace it with a fresh dictionary, and the shared
        // keys are added afterwards for every kind.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        switch (ucType)
        {
            case UCType.RoleInfo:
                break;
            case UCType.BillNO:
                dic = new Dictionary<string, string>();
                // The keys are plain strings, so their spelling, including "begionDate", is
                // exactly what GetBaseCode receives.
                dic.Add("begionDate", txtBeginDate.Value.Trim().ToString());
                dic.Add("endDate", txtEndDate.Value.Trim().ToString());
                if ((PageType.OtherStockIntiemUpdata == pageType)
                    || (PageType.OtherStockInsheetUpdata == pageType))
                {
                    dic.Add("branch_no", txtBranchNo.objNo.Text.Trim().ToString());
                }
                break;
            case UCType.CheckNO:
                dic = new Dictionary<string, string>();
                dic.Add("begionDate", txtBeginDate.Value.Trim().ToString());
                dic.Add("endDate", txtEndDate.Value.Trim().ToString());
                if ((PageType.OtherStockIntiemUpdata == pageType)
                    || (PageType.OtherStockInsheetUpdata == pageType))
                {
                    dic.Add("branch_no", txtBranchNo.objNo.Text.Trim().ToString());
                }
                break;
            case UCType.StockNo:
                dic = new Dictionary<string, string>();
                dic.Add("begionDate", txtBeginDate.Value.Trim().ToString());
                dic.Add("endDate", txtEndDate.Value.Trim().ToString());
                if ((PageType.OtherStockIntiemUpdata == pageType)
                    || (PageType.OtherStockInsheetUpdata == pageType))
                {
                    dic.Add("branch_no", txtBranchNo.objNo.Text.Trim().ToString());
                }
                break;
            case UCType.BranchNo:
                // The branch picker filters by trade_type only when a filterCondition was passed
                // on first load.
                if (hidCondition.Text != "")
                {
                    dic = new Dictionary<string, string>();
                    dic.Add("trade_type", hidCondition.Text.Trim());
                }
                break;
            case UCType.Sales:
                // For the update-salesperson-branch page, the same hidden condition value is sent
                // as branch_no instead.
                if(pageType==PageType.UpdateSalesBranchNo)
                {
                    dic = new Dictionary<string, string>();
                    dic.Add("branch_no", hidCondition.Text.Trim());
                }
                break;
            default:
                break;
        }
        // Added for every picker kind. Dictionary.Add throws on a duplicate key, so the cases
        // above must not add sale_flag, sale_id or isSupermarketMode themselves.
        dic.Add("sale_flag", GVar.Sale_flag.ToString());
        dic.Add("sale_id", GVar.Sale_id);
        dic.Add("isSupermarketMode", GVar.IsSupermarketMode ? "1" : "0");
        // Brand lists also receive the operator's data-grant settings.
        if (ucType == UCType.Brand)
        {
            dic.Add("DataGrantType", GVar.DataGrantType);
            dic.Add("ItemBrandDataGrant", GVar.ItemBrandDataGrant);
        }

        // hidflg is passed through as-is; the query and clear handlers set it to "Y", while first
        // load leaves whatever value the markup gives it.
        UCCommonBLL.GetBaseCode(ucType, pageType, branchno, txtItemNO.Text, hidflg.Text, txtQuery.Text.Trim(), oper_id, tradetype, GVar.IsVipOnly, pageModel, dic);
    }
    #region 控件事件

    /// <summary>
    /// 查询
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void hidQuery_Click(object sender, EventArgs e)
    {
        
        // Marks that an explicit query has been run; the flag is passed to GetBaseCode as hidflg.
        hidflg.Text = "Y";
        // Returns to the first page so a narrower result set is not shown at an out-of-range page
        // index.
        gvBaseCode.CurrentPageIndex = 0;
        SetDate();
    }
    
    /// <summary>
    /// 给GRIDVIEW绑定数据
    /// </summary>
    protected void gvBaseCode_Bing()
    {
        // Reads the grid's paging and sort model, lets SetDataList fill it with data, then writes
        // it back to the grid.
        PagingBase _pagemodel = ColumnsSetting.GetPagingModel(gvBaseCode);
        SetDataList(_pagemodel);
        ColumnsSetting.SetPagingModel(_pagemodel, gvBaseCode);
    }

    /// <summary>
    /// 绑定GRIDVIEW
    /// </summary>
    public void SetDate()
    {
        // Every rebind in this page goes through this one call.
        gvBaseCode.DataTableBing();
    }

    /// <summary>
    /// 清空
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnClear_Click(object sender, EventArgs e)
    {
        // Empties the search text, sets the same flag as a query, and rebinds the unfiltered list.
        txtQuery.Text = string.Empty;
        hidflg.Text = "Y";
        SetDate();
    }

    /// <summary>
    /// 确定
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnOK_Click(object sender, EventArgs e)
    {
        // Server-side OK: registers a startup script that clicks the caller's hidden button, when
        // one was named, and then closes the dialog.
        string Script = " ";
        if (Request.QueryString["HidButtonID"].ToString().Trim() != "")
            Script += " try{ Doc.parentModalDialog().document.document.getElementById('" + JsQuery("HidButtonID") + "').click();}catch(e){}";
        Script += "parent.close();";//刷新打开页面
        RegisterJs2("HidButtonIDClick", Script, this.Page);
    }

    /// <summary>
    /// 取查询参数并编码为JS字符串内容
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    private string JsQuery(string key)
    {
        // JavaScriptStringEncode escapes quotes, backslashes and control characters, so the query
        // value can sit inside the single-quoted script literals built above; a missing key gives
        // an empty string.
        return HttpUtility.JavaScriptStringEncode(Request.QueryString[key]);
    }
    #endregion
}
