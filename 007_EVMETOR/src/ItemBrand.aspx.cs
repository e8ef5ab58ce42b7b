/*
 * Runs the server side of a brand maintenance page. It shows brands as a tree of parent and child
 * codes beside a paged grid filtered by keyword and by the selected tree node. A popup panel adds,
 * edits and deletes brands, and the grid can be printed or exported. A brand's full code is its
 * parent's code followed by its own segment, so tree nesting, prefix matching and the level limits
 * in CheckParentBrand all depend on code length. SetData rebuilds the tree and rebinds the grid
 * from page 0. The hidClsNo box carries the chosen brand code across the grid link and the Modify,
 * Save and Delete postbacks, and an empty value means a new brand.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Reporting.WebForms;

using EVMETOR.Common;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.WebControl;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.AccessControl;

using EVMETOR.ESHOP5.Common;

public partial class ProCode_Bas_ItemBrand : BasePage
{
    private BDBaseCodeBll _bcb = new BDBaseCodeBll();
    /// <summary>
    /// Two instances of the same business class: _brd serves only the delete checks, and _bdb
    /// serves every other query and save.
    /// </summary>
    private BDItemBrandBll _brd = new BDItemBrandBll();
    private BDItemBrandBll _bdb = new BDItemBrandBll();
    private CommReport objprint = new CommReport();
    private SYSColumnsBll _objColumnBll = new SYSColumnsBll();
    private BDItemLicenceTypeBll _lic = new BDItemLicenceTypeBll();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, so the search box stays grey while it still holds the hint text
        // and turns black once real text is typed.
        if (txtQuery.Text == "关键字可输入编码、名称进行查询")
        {
            txtQuery.ForeColor = System.Drawing.Color.Silver;
        }
        else
        {
            txtQuery.ForeColor = System.Drawing.Color.Black;
        }
        if (!(IsPostBack))
        {
            // Enter in the search box clicks the query button and returns false, so the browser
            // does not also submit the form on its own.
            txtQuery.Attributes.Add("onkeydown", @"if(event.keyCode==13) {$('#" + btnQuery.ClientID + @"').click();return false; }");
            btnSave.Attributes.Add("onclick", "if(!SaveCheckBrand()) return false;");
            btnModify.Attributes.Add("onclick", "if(!RunCheck('" + hidClsNo.ClientID + "')) return false;");
            // Posts back through __doPostBack with the button's full unique name written out, and
            // always returns false so the button does not submit a second time.
            btnDelete.Attributes.Add("onclick", "if(!RunCheck('" + hidClsNo.ClientID + "')){return false; } else  {if(!confirm('确认删除此品牌？')){return false;}else { __doPostBack('ctl00$MPContent$btnDelete',''); }} return false; ");
            btnSave.Attributes.Add("onkeydown", "if(event.keyCode==13){$('#" + btnSave.ClientID + "').click();try{document.all." + txtCodeID.ClientID + ".focus();}catch(e){document.all." + txtCodeName.ClientID + ".focus();}}");
            // With hide_brand_tree set to 1 there is no tree to pick a parent from, so the parent
            // box becomes editable and CheckParentBrand checks the typed code against the
            // database.
            if (PubClass.GetSystemValue("hide_brand_tree", "0") == "1")
            {
                TVItemType.Visible = false;
                txtParentBrand.Enabled = true;
                maintb_td0.Visible = false;
            }
            SetData();
            // ComPage=1 marks the page as opened from another page; btnSave_Click then also clicks
            // a refresh button on that opener.
            if (SIString.TryStr(Request.QueryString["ComPage"]).Trim() == "1")
            {
                this.btnDelete.Visible = false;
                this.btnPrint.Visible = false;
                this.btnSet.Visible = false;
                this.btnReturn.Visible = false;
            }

            // The client-side length limit of 6 or 2 characters matches the server-side code
            // length checks in btnSave_Click.
            if (PubClass.GetSystemValue("brand_one_level_6bit","0") == "1")
            {
                txtCodeID.Attributes.Add("onkeyup", "validateInputValue(this,'');toUpperCase(this,'');limitLength(this,6)");
            }
            else
            {
                txtCodeID.Attributes.Add("onkeyup", "validateInputValue(this,'');toUpperCase(this,'');limitLength(this,2)");
            }
        }

        // Registered outside the IsPostBack check so the layout and header scripts run again after
        // every postback.
        RegisterJs2("divHegith", "SetDivHegith(2, '', 'divQuery');SetDivTreeHeightIn5();selectText();", Page);
        RegisterJs2("", "SetHeader('div_RootHeader','ctl00_MPContent_gvItemFabric', 'SheetDetailDiv')", Page);
    }

    #region 绑定树型

    /// <summary>
    /// Builds a root node with an empty value, under which each row with an empty brand_parent
    /// becomes a top-level node, and AddChilNode then fills each branch depth first. The node whose
    /// code equals selNode is marked selected. hasSel only records a match among top-level codes,
    /// and when none matches the root is selected.
    /// </summary>
    private void BindTree(string selNode)
    {
        // A hidden tree is left empty, so BrandDataBind finds no selected node and does not filter
        // by brand.
        if (!TVItemType.Visible)
        {
            return;
        }       
        TVItemType.Nodes.Clear();
        DataTable cls = _bdb.SelectAllBrand("");
        System.Data.DataRow[] rows = cls.Select(string.Format("brand_parent='{0}'", ""));
        bool hasSel = false;
        if (rows != null)
        {
            TreeNode node = new TreeNode("所有品牌", "");
            node.Expanded = true;
            foreach (DataRow r in rows)
            {
                TreeNode fnode = new TreeNode();
                if (r["brand_parent"].ToString().Trim().Equals(""))
                {
                    fnode.Text = "[" + r["item_brand"].ToString().Trim() + "]" + r["item_brandname"].ToString().Trim();
                    fnode.Value = r["item_brand"].ToString().Trim();
                    if (r["item_brand"].ToString().Trim().Equals(selNode))
                    {
                        fnode.Selected = true;
                        hasSel = true;
                    }
                    AddChilNode(fnode, cls, hasSel, selNode);
                    node.ChildNodes.Add(fnode);
                }
                //父节点展开判断，选中项的所有父节点展开
                if (selNode.StartsWith(r["item_brand"].ToString().Trim()))
                {
                    fnode.Expanded = true;
                }
                else
                {
                    fnode.Expanded = false;
                }

            }
            node.Selected = hasSel ? false : true;
            TVItemType.Nodes.Add(node);
        }
    }

    /// <summary>
    /// Adds every row whose brand_parent equals this node's value as a child, then recurses into
    /// each child, so the whole branch under fnode is built from the one table loaded in BindTree.
    /// </summary>
    private void AddChilNode(TreeNode fnode, DataTable dt, bool hasSel, string selNode)
    {
        System.Data.DataRow[] ChilRows = dt.Select(string.Format("brand_parent='{0}'", fnode.Value));
        foreach (DataRow cr in ChilRows)
        {
            if (fnode.Value.Equals(cr["brand_parent"].ToString().Trim()))
            {
                TreeNode chilNode = new TreeNode();
                chilNode.Text = "[" + cr["item_brand"].ToString().Trim() + "]" + cr["item_brandname"].ToString().Trim();
                chilNode.Value = cr["item_brand"].ToString().Trim();
                if (cr["item_brand"].ToString().Trim().Equals(selNode))
                {
                    chilNode.Selected = true;
                }
                
                AddChilNode(chilNode, dt, false, selNode);               
                fnode.ChildNodes.Add(chilNode);              
                // Children start collapsed and are opened only on the way to a selected
                // six-character code. For selNode "010203", child "0102" passes the checks (a
                // prefix of at most 4 characters) and is expanded. For selNode "0102" no child is
                // expanded, because the length is not 6.
                chilNode.Expanded = false;
                if (selNode.Trim() != ""
                    && selNode.StartsWith(chilNode.Value.Trim())
                    && 4 >= chilNode.Value.Trim().Length
                    && 6 == selNode.Trim().Length)
                {
                    chilNode.Expanded = true;
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// hidParentCls holds the code to reselect after the rebuild. The page index is reset so a new
    /// filter never keeps a page number that is out of range.
    /// </summary>
    public void SetData()
    {
        BindTree(hidParentCls.Text.Trim());

        gvItemFabric.CurrentPageIndex = 0;
        gvItemFabric.DataTableBing();
    }
    /// <summary>
    /// Same placeholder handling as BrandDataBind, but the unpaged SelectBrand1 query ignores the
    /// tree selection.
    /// </summary>
    public DataTable GetDataBind()
    {
        DataTable dt = null;
        string query = txtQuery.Text.Trim().ToString();
        if (txtQuery.Text.Trim().ToString() == "关键字可输入编码、名称进行查询")
        {
            query = "";
        }
        dt = _bdb.SelectBrand1(query);
        return dt;
    }
    /// <summary>
    /// Turns the code cell of each data row into a link whose script writes that row's code into
    /// hidClsNo and clicks the Modify button, which opens the edit popup for that brand. When
    /// GetColIndex finds no such column, nothing changes.
    /// </summary>
    protected void gvItemCls_gvItemFabric(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            string strscript = "  document.getElementById('" + hidClsNo.ClientID + "').value='" + (e.Row.DataItem as DataRowView)["item_brand"].ToString().Trim() + "';";
            strscript += " document.all." + btnModify.ClientID + ".click();";
            int col = gvItemFabric.GetColIndex("item_brand");
            if (col >= 0)
            {
                ((HyperLink)e.Row.Cells[col].Controls[0]).NavigateUrl = "javascript:" + strscript;
                ((HyperLink)e.Row.Cells[col].Controls[0]).Style.Add("text-decoration", "underline");
                ((HyperLink)e.Row.Cells[col].Controls[0]).Attributes.Add("onmouseover", "this.style.color='red';");
                ((HyperLink)e.Row.Cells[col].Controls[0]).Attributes.Add("onmouseout", "this.style.color='black';");
            }
        }
    }
    public void gvItemFabric_Bind()
    {
        // Applies the current operator's saved column settings for this menu before reading the
        // paging model. Request["menuId"] must be present or the Trim call throws.
        ColumnsSetting.GetSettings(Request["menuId"].Trim(), 1, GVar.OperId, gvItemFabric);
        PagingBase pageModel = ColumnsSetting.GetPagingModel(gvItemFabric);
        pageModel = BrandDataBind(pageModel);

        ColumnsSetting.SetPagingModel(pageModel, gvItemFabric);
    }
    /// <summary>
    /// Combines the keyword, with the hint text treated as empty, and the selected tree node's
    /// code. Selecting the root passes an empty code.
    /// </summary>
    public PagingBase BrandDataBind(PagingBase pageModel)
    {
        string brandInfo = "";
        string query = txtQuery.Text.Trim().ToString();
        if (txtQuery.Text.Trim().ToString() == "关键字可输入编码、名称进行查询")
        {
            query = "";
        }
        if (TVItemType.SelectedNode != null)
        {
            brandInfo = TVItemType.SelectedNode.Value.Trim();
        }
        pageModel = _bdb.SelectBrand(query, pageModel, brandInfo);
        return pageModel;
    }
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        SetData();
    }
    protected void TVItemType_SelectedNodeChanged(object sender, EventArgs e)
    {
        SetData();
    }
    /// <summary>
    /// Opens the popup in insert mode with the selected tree node as the parent. With the tree
    /// shown, the level limits are checked here first, because Save does not re-check a parent it
    /// cannot edit.
    /// </summary>
    protected void btnInsert_Click(object sender, EventArgs e)
    {
        string strItemBrandNo = string.Empty;
        if (TVItemType.SelectedNode != null && !string.IsNullOrEmpty(TVItemType.SelectedNode.Value))
        {
            strItemBrandNo = TVItemType.SelectedNode.Value.Trim();
        }
        //3级品牌上限检查
        if (this.TVItemType.Visible)
        {
            if (!this.CheckParentBrand(strItemBrandNo, PubClass.GetSystemValue("brand_one_level_6bit", "0"))) return;
        }
        else
        {
            this.txtParentBrand.Enabled = true;
        }

        this.txtParentBrand.Text = strItemBrandNo;

        lblClsTitle.Text = "品牌新增";
        txtCodeID.Text = "";
        txtCodeName.Text = "";
        // Commission rate defaults to zero for a new brand.
        txtcomp_rate.Text = "0.00";
        hidClsNo.Text = "";
        txtCodeID.Enabled = true;
        chkInsert.Checked = true;
        chkInsert.Enabled = true;
        txtCodeID.Focus();
        RegisterJs("openDiv('" + pnlInsert.ClientID + "');", Page);
    }
    protected void btnSave_Click(object sender, EventArgs e)
    {

        // An empty hidClsNo means the popup was opened by Insert; Modify fills it, and that path
        // updates instead.
        if (hidClsNo.Text == "")
        {
            string itemBrandParent = txtParentBrand.Text.Trim();
            string itemBrandID = txtCodeID.Text.Trim();
            string itemBrandName = txtCodeName.Text.Trim();
            string comp_rate = txtcomp_rate.Text;
            t_bd_item_brand model = new t_bd_item_brand();
            // The full code is the parent code plus the upper-cased typed segment: parent "01" and
            // typed "ab" give "01AB". Both existence checks below use this combined value.
            model.item_brand = itemBrandParent + itemBrandID.ToUpper();
            model.item_brandname = itemBrandName;
            model.brand_parent = itemBrandParent;
            model.comp_rate = SIString.TryDec(comp_rate, 0);
            if (txtCodeName.Text.Trim() == "")
            {
                Alert("品牌名称不能为空！", Page);
                // The postback closes the popup, so each failed check removes the overlay and
                // reopens the panel to keep the user's input on screen.
                RegisterJs("$('#BigDiv').remove();openDiv('" + pnlInsert.ClientID + "');", Page);
                return;
            }

            //检查上级节点
            string isOneLevel6Bit = PubClass.GetSystemValue("brand_one_level_6bit", "0");
            // Runs only when the parent box is editable, meaning the tree is hidden; a parent
            // chosen from the tree was already checked in btnInsert_Click.
            if (this.txtParentBrand.Enabled && !this.CheckParentBrand(itemBrandParent, isOneLevel6Bit))
            {
                RegisterJs("$('#BigDiv').remove();openDiv('" + pnlInsert.ClientID + "');", Page);
                return;
            }

            //检查编码
            if ("1".Equals(isOneLevel6Bit))
            {
                if (itemBrandID.Length > 6)
                {
                    Alert("品牌编码不能超过6位！", Page);
                    RegisterJs("$('#BigDiv').remove();openDiv('" + pnlInsert.ClientID + "');", Page);
                    txtCodeID.Focus();
                    return;
                }
            }
            else
            {
                // Outside six-character mode every level adds exactly two characters, so the
                // segment must be exactly 2 characters long.
                if (itemBrandID.Length < 2)
                {
                    Alert("品牌编码需为2位编码！", Page);
                    RegisterJs("$('#BigDiv').remove();openDiv('" + pnlInsert.ClientID + "');", Page);
                    txtCodeID.Focus();
                    return;
                }

                if (itemBrandID.Length > 2)
                {
                    Alert("品牌编码不能超过2位！", Page);
                    RegisterJs("$('#BigDiv').remove();openDiv('" + pnlInsert.ClientID + "');", Page);
                    txtCodeID.Focus();
                    return;
                }
            }

            if (_bdb.Exists(model.item_brand))
            {
                Alert("已存在此品牌编码,请重新输入！", Page);
                txtCodeID.Text = "";
                RegisterJs("$('#BigDiv').remove();openDiv('" + pnlInsert.ClientID + "');", Page);
                return;
            }
            // The name check is given the brand's own code, so it can tell the record being saved
            // apart from other brands.
            if (_bdb.ExistsBrandName(itemBrandName, model.item_brand))
            {
                Alert("已存在此品牌名称，清重新输入！", Page);
                txtCodeName.Text = "";
                txtCodeName.Focus();
                RegisterJs("$('#BigDiv').remove();openDiv('" + pnlInsert.ClientID + "');", Page);
                return;
            }
            if (_bdb.Insert(model) > 0)
            {
                Alert(" 品牌信息增加成功!", Page);
            }
            else
            {
                Alert("品牌信息增加失败!", Page);
            }
        }
        else
        {
            string itemBrandParent = txtParentBrand.Text.Trim();
            string itemBrandID = txtCodeID.Text.Trim();
            string itemBrandName = txtCodeName.Text.Trim();
            string comp_rate = txtcomp_rate.Text;
            t_bd_item_brand model = new t_bd_item_brand();
            // In edit mode txtCodeID is disabled and already holds the full code from
            // btnModify_Click. It is used as it is: it is not prefixed or upper-cased, and it is
            // not checked for existence.
            model.item_brand = itemBrandID;
            model.item_brandname = itemBrandName;
            model.comp_rate = SIString.TryDec(comp_rate, 0);
            model.brand_parent = itemBrandParent;
            if (txtCodeName.Text.Trim() == "")
            {
                Alert("品牌名称不能为空！", Page);
                RegisterJs("$('#BigDiv').remove();openDiv('" + pnlInsert.ClientID + "');", Page);
                return;
            }

            if (_bdb.ExistsBrandName(itemBrandName, itemBrandID))
            {
                Alert("已存在此品牌名称，请重新输入！", Page);
                txtCodeName.Text = "";
                txtCodeName.Focus();
                RegisterJs("$('#BigDiv').remove();openDiv('" + pnlInsert.ClientID + "');", Page);
                return;
            }
            if (_bdb.Update(model) > 0)
            {
                Alert(" 品牌信息修改成功!", Page);
            }
            else
            {
                Alert("品牌信息修改失败!", Page);
            }
        }
        // With "continue adding" checked, the popup stays open with the same parent and empty
        // fields, ready for the next brand; otherwise it closes.
        if (chkInsert.Checked)
        {
            RegisterJs("$('#BigDiv').remove();openDiv('" + pnlInsert.ClientID + "');", Page);
            hidClsNo.Text = "";
            txtCodeID.Text = "";
            txtCodeName.Text = "";
            this._lic.GetLicenceTypeByBrand(this.txtParentBrand.Text.Trim());
            txtcomp_rate.Text = "0.00";
            chkInsert.Checked = true;
            txtCodeID.Focus();
            txtCodeID.Enabled = true;

        }
        else
        {
            RegisterJs("closeDiv('" + pnlInsert.ClientID + "');", Page);
        }
        SetData();
        if (SIString.TryStr(Request.QueryString["ComPage"]).Trim() == "1")
        {
            // Clicks the opener's control named by the Refreshid query value, encoded for a
            // JavaScript string, so that list picks up the change. Errors are swallowed on the
            // client.
            RegisterJs(" try{Doc.parentModalDialog().document.getElementById('" + HttpUtility.JavaScriptStringEncode(Request.QueryString["Refreshid"].ToString()) + "').click();}catch(e){}", Page);
        }

    }
    protected void btnModify_Click(object sender, EventArgs e)
    {
        string strItemBrandNo = hidClsNo.Text.Trim();
        // Expects at least one row for the code in hidClsNo, because Rows[0] is read without a
        // check.
        DataTable dt = _bdb.SelectMoreBrand(strItemBrandNo);
        txtCodeID.Text = dt.Rows[0]["item_brand"].ToString();
        txtCodeName.Text = dt.Rows[0]["item_brandname"].ToString().Trim();
        if (dt.Rows[0]["comp_rate"].ToString() != "")
        {
            // Shown with four decimals, so a stored 0.5 displays as 0.5000 in the current
            // culture's number format.
            txtcomp_rate.Text = SIString.TryDec(dt.Rows[0]["comp_rate"].ToString()).ToString("N4");
        }
        txtParentBrand.Text = SIString.TryStr(dt.Rows[0]["brand_parent"]).Trim();
        // Code and parent are locked because the update is keyed on the existing code and keeps
        // the same place in the tree.
        txtParentBrand.Enabled = false;
        txtCodeID.Enabled = false;
        chkInsert.Checked = false;
        chkInsert.Enabled = false;
        lblClsTitle.Text = "品牌修改";
        txtCodeName.Focus();
        RegisterJs2("clsModifyopenDiv", @"openDiv('" + pnlInsert.ClientID + "');", Page);
    }
    protected void btnDelete_Click(object sender, EventArgs e)
    {
        string strClsNo = hidClsNo.Text;
        // A brand still used by item records is refused before the sub-brand check. Here hidClsNo
        // stays filled, while the sub-brand refusal below clears it.
        if (_brd.ExistsBrand(strClsNo))
        {
            Alert("该品牌已经在商品基本信息中引用，不允许删除!", Page);
            return;
        }
       

        if (_brd.IsHaveSubBrand(strClsNo))
        {
            Alert("该品牌下存在子品牌信息，请先删除子品牌信后再删除！", Page);
            hidClsNo.Text = "";
            return;
        }

        if (_brd.Delete(strClsNo) > 0)
        {
            Alert("删除成功！", Page);
        }
        else
        {
            Alert("删除失败！", Page);
        }
        hidClsNo.Text = "";
        SetData();
    }
    protected void btnBack_Click(object sender, EventArgs e)
    {
        hidClsNo.Text = "";
        txtCodeID.Text = "";
        txtCodeName.Text = "";
        RegisterJs("closeDiv('" + pnlInsert.ClientID + "');", Page);
    }
    protected void btnSet_Click(object sender, EventArgs e)
    {
        // Opens the shared column-settings window for this menu and operator, passing the query
        // button's client id and the page key "ItemBrand".
        string menuid = Request.QueryString["menuId"].ToString();
        int type = 1;
        OpenColumnsSettingWindow(menuid, type, GVar.OperId, gvItemFabric, this.Page, btnQuery.ClientID, "ItemBrand");
    }
    protected void btnPrint_Click(object sender, EventArgs e)
    {
        // Checks the row count of the grid as displayed, but the report itself is loaded below
        // with paging turned off.
        if (gvItemFabric.RowCount == 0)
        {
            Alert("当前列表无数据，不能打印！", this.Page);
        }
        else
        {
            // In demo mode or without the hardware key, printing is allowed only when
            // print_demo_use is set to 1.
            if (GVar.IsDemo || GVar.IsNoneDog)
            {
                if (PubClass.GetSystemValue("print_demo_use") != "1") //配置参数值为1表示允许
                {
                    System.Web.UI.ScriptManager.RegisterStartupScript(this, this.GetType(), "commprint", "<script>alert('演示版或无锁状态下,不支持打印功能！');</script>", false);
                    return;
                }
            }

            CommReport objreport = new CommReport();

            string menuid = Request.QueryString["MenuId"].ToString();
            ReportParameter pParameter0 = new ReportParameter("inoper_id", GVar.OperName);
            ReportParameter pParameter1 = new ReportParameter("print_title", CommonBLL.GetMenuName(menuid).Trim());
            ReportParameter pParameter2 = new ReportParameter("searchTime", "");
            ReportParameter[] param = new ReportParameter[] { pParameter0, pParameter1, pParameter2 };

            // GeAllData asks BrandDataBind for every matching row with the current keyword and
            // tree filters, not just the visible page.
            PagingBase pageData = new PagingBase() { GeAllData = true };
            objreport.menuId = menuid;
            objreport.listDf = gvItemFabric.Columns;
            objreport.rptParam = param;
            objreport.dtdata = BrandDataBind(pageData).ResultDt;
            Session["pintQryData"] = objreport;

            // Stores the report twice in session: as the object under pintQryData and as JSON,
            // which the GetPrintObj web method returns to client script.
            Session["ProCode_Bas_ItemBrand_PrintObj"] = objreport.dtdata.ToJson();
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "onrptprint", "<script>Print()</script>", false);
        };
    }
    protected void btnExport_Click(object sender, EventArgs e)
    {
        if (gvItemFabric.RowCount == 0)
        {
            Alert("当前列表无数据，不能导出！", this.Page);
        }
        else
        {
            if (GVar.IsDemo || GVar.IsNoneDog)
            {
                if (PubClass.GetSystemValue("print_demo_use") != "1") //配置参数值为1表示允许
                {
                    System.Web.UI.ScriptManager.RegisterStartupScript(this, this.GetType(), "commprint", "<script>alert('演示版或无锁状态下,不支持导出功能！');</script>", false);
                    return;
                }
            }

            CommReport reportObj = new CommReport();

            PagingBase pageData = new PagingBase() { GeAllData = true };

            string menuid = Request.QueryString["MenuId"].ToString();            
            ReportParameter pParameter0 = new ReportParameter("inoper_id", GVar.OperName);
            ReportParameter pParameter1 = new ReportParameter("print_title", CommonBLL.GetMenuName(menuid).Trim());
            ReportParameter pParameter2 = new ReportParameter("searchTime", "");
            ReportParameter[] param = new ReportParameter[] { pParameter0, pParameter1, pParameter2 };

            reportObj.menuId = menuid;
            reportObj.listDf = gvItemFabric.Columns;
            reportObj.rptParam = param;
            reportObj.dtdata = BrandDataBind(pageData).ResultDt;

            // The export file name is the menu title from the print_title parameter followed by a
            // timestamp in the yyyy-MM-dd_HHmmss pattern and ".xls".
            string exportName = reportObj.rptParam[1].Values[0];
            
            string absFileName = exportName +
                System.DateTime.Now.ToString("yyyy-MM-dd_HHmmss") + ".xls";

            //格式化
            reportObj.dtdata = dtFormat(reportObj.dtdata, reportObj.listDf);

            string absFilePath = Path.Combine(GenerateExportDir(), absFileName);

            // The client Export function receives a path relative to the site, while the file
            // itself is written to the mapped physical folder.
            string outputPath = @"ExportFiles/" + absFileName;

            ExcelHelper.GenerateExcel(reportObj.dtdata, absFilePath);
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "onrptexport", "<script>Export('" + outputPath + "');</script>", false);
        };
    }

    /// <summary>
    /// Maps ~/ExportFiles to a physical path. If the folder does not exist, it creates it and adds
    /// a Modify rule for the IIS_IUSRS group so that later exports can write into it. It is virtual
    /// so a derived page can choose another folder.
    /// </summary>
    public virtual string GenerateExportDir()
    {
        string result = System.Web.HttpContext.Current.Server.MapPath("~/ExportFiles");
        if (!Directory.Exists(result))
        {
            //若文件夹不存在则新建文件夹
            DirectoryInfo di = Directory.CreateDirectory(result);

            //避免新增文件夹的权限不足的问题
            DirectorySecurity ds = new DirectorySecurity();
            FileSystemAccessRule aRule = new FileSystemAccessRule("IIS_IUSRS", FileSystemRights.Modify, InheritanceFlags.ContainerInherit, PropagationFlags.InheritOnly, AccessControlType.Allow);
            ds.AddAccessRule(aRule);
            di.SetAccessControl(ds);

        }
        return result;
    }

    /// <summary>
    /// Reshapes the data table to match the grid as shown. It walks the grid columns in order,
    /// moves each bound or hyperlink data column to the next position and renames it to its header,
    /// and drops hidden ones. A template column with ColFlag 1 adds a 行号 row-number column in its
    /// place. Then it copies the rows into an all-string table and formats the values.
    /// </summary>
    private DataTable dtFormat(DataTable targetDt, DataControlFieldCollection formatCols)
    {
        List<string> gvCols = new List<string>();

        int idx = 0;
        foreach (DataControlField e in formatCols)
        {
            BoundFieldEx f1 = e as BoundFieldEx;

            //修改列顺序
            if (f1 != null && targetDt.Columns.IndexOf(f1.DataField) != -1)
            {
                targetDt.Columns[f1.DataField].SetOrdinal(idx++);
                targetDt.Columns[f1.DataField].ColumnName = f1.HeaderText;
                gvCols.Add(f1.HeaderText);
                if (!f1.Visible)
                {
                    targetDt.Columns.Remove(f1.HeaderText);
                    gvCols.Remove(f1.HeaderText);
                }

            }
            else
            {
                HyperLinkFieldEx f2 = e as HyperLinkFieldEx;

                if (f2 != null && targetDt.Columns.IndexOf(f2.DataTextField) != -1)
                {
                    targetDt.Columns[f2.DataTextField].SetOrdinal(idx++);
                    targetDt.Columns[f2.DataTextField].ColumnName = f2.HeaderText;
                    gvCols.Add(f2.HeaderText);
                    if (!f2.Visible)
                    {
                        targetDt.Columns.Remove(f2.HeaderText);
                        gvCols.Remove(f2.HeaderText);
                    }
                }
                else
                {
                    TemplateFieldEx f3 = e as TemplateFieldEx;
                    if (f3 != null && f3.ColFlag == 1)
                    {
                        gvCols.Add(f3.HeaderText);
                        //行号
                        targetDt.Columns.Add("行号").SetOrdinal(idx++);
                        if (!f3.Visible)
                        {
                            targetDt.Columns.Remove(f3.ColName);
                            gvCols.Remove(f3.HeaderText);
                        }
                    }
                }
            }
        }

        foreach (DataColumn c in targetDt.Columns.OfType<DataColumn>().ToList())
        {
            // Removes every remaining data column the grid does not display, so the export holds
            // only the grid's visible columns plus 行号.
            if (gvCols.IndexOf(c.ColumnName) != -1 || c.ColumnName == "行号") continue;
            targetDt.Columns.Remove(c.ColumnName);
        }

        // Clone copies the schema without rows, so changing every column to string is allowed
        // here. After that the formatted text can replace typed values.
        DataTable resultDt = targetDt.Clone();
        resultDt.Clear();

        foreach (DataColumn c in resultDt.Columns)
        {
            c.DataType = typeof(string);
        }

        int c1 = 1;
        foreach (DataRow r in targetDt.Rows)
        {
            DataRow nr = resultDt.NewRow();
            nr.ItemArray = r.ItemArray;

            // Overwrites the first column with a 1-based counter, so when 行号 is the first grid
            // column the rows are numbered 1, 2, 3 in output order.
            nr[0] = c1++;

            foreach (DataControlField c in formatCols)
            {
                BoundFieldEx d1 = c as BoundFieldEx;

                //修复格式化时空列出错的问题
                if (d1 != null && d1.GlobalFormat != GlobalFormatType.None && targetDt.Columns.Contains(c.HeaderText) && !string.IsNullOrEmpty(r[c.HeaderText].ToString()))
                {
                    nr[d1.HeaderText] = formatter(r[d1.HeaderText].ToString(), d1.GlobalFormat, d1.GlobalFormatString);
                }
                else
                {
                    HyperLinkFieldEx d2 = c as HyperLinkFieldEx;
                    if (d2 != null && d2.GlobalFormat != GlobalFormatType.None && targetDt.Columns.Contains(c.HeaderText) && !string.IsNullOrEmpty(r[c.HeaderText].ToString()))
                    {
                        nr[d2.HeaderText] = formatter(r[d2.HeaderText].ToString(), d2.GlobalFormat, d2.GlobalFormatString);
                    }
                    else
                    {
                        TemplateFieldEx d3 = c as TemplateFieldEx;
                        if (d3 != null && d3.GlobalFormat != GlobalFormatType.None && targetDt.Columns.Contains(c.HeaderText) && !string.IsNullOrEmpty(r[c.HeaderText].ToString()))
                        {
                            nr[d3.HeaderText] = formatter(r[d3.HeaderText].ToString(), d3.GlobalFormat, d3.GlobalFormatString);
                        }
                    }
                }
            }

            resultDt.Rows.Add(nr);
        }

        targetDt.AcceptChanges();
        resultDt.AcceptChanges();

        return resultDt;
    }

    /// <summary>
    /// Parses the text and reformats it by format type. Date and DateTime values go through
    /// DateTime.Parse and decimal-style types through decimal.Parse. Any other type is returned
    /// unchanged, and text that cannot be parsed throws.
    /// </summary>
    private string formatter(string value, GlobalFormatType type, string formatStr)
    {
        string result = value;
        switch (type)
        {
            case GlobalFormatType.Date:
                DateTime d1 = DateTime.Parse(value);
                result = d1.ToString(formatStr);
                // In a .NET custom format, "/" stands for the culture's date separator, so on a
                // culture that uses "-" the result is rewritten to use literal slashes.
                if (formatStr.Trim() == "yyyy/MM/dd") result = result.Replace("-", "/");
                break;

            case GlobalFormatType.DateTime:

                result = DateTime.Parse(value).ToString(formatStr);
                break;

            case GlobalFormatType.Int:
            case GlobalFormatType.FormatRateQuantity:
            case GlobalFormatType.FormatQuantity:
            case GlobalFormatType.FormatPrice:
            case GlobalFormatType.FormatAmount:
                result = decimal.Parse(value).ToString(formatStr);
                break;
        }
        return result;
    }

    /// <summary>
    /// Page method with session access that returns the JSON rows stored by btnPrint_Click, or null
    /// if nothing has been printed in this session.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true)]
    public static object GetPrintObj()
    {
        return HttpContext.Current.Session["ProCode_Bas_ItemBrand_PrintObj"];
    }

    /// <summary>
    /// 检查父级品牌
    /// </summary>
    /// <param name="parentNo">父级编码</param>
    /// <param name="isOneLevel6Bit">是否启用一级root分类</param> 
    /// <returns></returns>
    private bool CheckParentBrand(string parentNo, string isOneLevel6Bit)
    {
        //父类型为空时，直接返回
        if (string.IsNullOrWhiteSpace(parentNo)) return true;

        //检查上级节点最大层级
        if (parentNo.Length > 10)
        {
            // Hard cap regardless of settings: a parent code longer than 10 characters, that is
            // deeper than five two-character levels, is refused.
            Alert("目前系统设定无法新增6级及以下品牌！", Page);
            return false;
        }

        //检查是否允许更新至二级
        if ("1".Equals(isOneLevel6Bit))
        {
            // In six-character mode every brand is top level, so any non-empty parent is refused.
            Alert("目前系统设定无法新增1级以下品牌！", Page);
            return false;
        }

        //系统参数获取品牌启用级别
        int allowLevel = SIString.TryInt(PubClass.GetSystemValue("item_brand_level", "3"));
        // Each level adds two characters, so the parent may be at most (level - 1) * 2 long. With
        // the default item_brand_level of 3 the limit is 4, so parent "0102" is accepted and the
        // new brand "0102xx" is level 3, while a six-character parent is refused.
        int allowMaxLength = (allowLevel - 1) * 2;

        if (parentNo.Length > allowMaxLength)
        {
            Alert(string.Format("目前系统设定无法新增{0}级以下品牌！", allowLevel), Page);
            return false;
        }

        //检查手动录入的父级编号
        if (!txtParentBrand.Enabled) return true;

        // Only a typed parent reaches this point; one chosen from the tree was returned as valid
        // above.
        if (!_bdb.Exists(parentNo))
        {
            Alert(string.Format("上级品牌编码{0}无效！", parentNo), Page);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Clears any chosen brand and stores the selected node's code in hidParentCls, then rebinds
    /// only the grid from page 0, without rebuilding the tree as SetData would.
    /// </summary>
    protected void TVItemType_SelectedNodeChanged1(object sender, EventArgs e)
    {
        hidClsNo.Text = "";
        if (TVItemType.SelectedNode.ChildNodes != null)
        {
            hidParentCls.Text = TVItemType.SelectedNode.Value;
        }
        else if (TVItemType.SelectedNode.Parent != null)
        {
            hidParentCls.Text = TVItemType.SelectedNode.Parent.Value;
        }
        gvItemFabric.CurrentPageIndex = 0;
        gvItemFabric.DataTableBing();
    }
}
