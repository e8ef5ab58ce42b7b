/*
 * Maintains accounting codes, which are payment-info records grouped by a category chosen in a
 * tree whose node values are the codes "0", "1", "2", "4" and "5". The grid reads its rows for the
 * selected category through the payment-info business object, and a category-dependent set of flag
 * columns is shown or hidden. The hidden field hidClsNo carries the selected record's pay_way
 * between steps. Client script on each grid row fills the form and clicks the modify button, and
 * on save an empty hidClsNo means insert while a filled one means update. Only when the system
 * value TradeVersions is "A" are the open-drawer column, form row and stored flag used.
 */
using Microsoft.Reporting.WebForms;
using EVMETOR.Common;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.WebControl;
using EVMETOR.ESHOP5.Common;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class ProCode_Bas_AccountingCode : BasePage
{
    BDBaseCodeBll _bcb = new BDBaseCodeBll();
    /// <summary>
    /// Business object for payment-info records; every lookup, duplicate check, insert, update and
    /// delete on this page goes through it.
    /// </summary>
    BDPaymentInfoBll _bib = new BDPaymentInfoBll();
    SYSColumnsBll _objColumnBll = new SYSColumnsBll();
    CommReport objprint = new CommReport();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // These client handlers are attached only on the first request. Leaving the memo box
            // moves focus to the save button.
            this.txtMemo.Attributes.Add("onblur", "$('#" + this.btnSave.ClientID + "').focus();");
            // Leaving the save button cycles focus back to the code box, and to the name box
            // instead if focusing the code box throws.
            this.btnSave.Attributes.Add("onblur", "try{document.all." + this.txtPayWay.ClientID + ".focus();}catch(e){document.all." + this.txtPayName.ClientID + ".focus();}");

            // SaveCheck must return true in the browser, otherwise the save postback is cancelled.
            this.btnSave.Attributes.Add("onclick", "if(!SaveCheck()) return false;");
            // Pressing Enter while the save button has focus clicks it.
            this.btnSave.Attributes.Add("onkeydown", "if(event.keyCode==13) {$('#" + this.btnSave.ClientID + "').click();}");

            // RunCheck is given the client id of the hidden key field, and a false result cancels
            // the postback; delete also asks for confirmation.
            this.btnModify.Attributes.Add("onclick", "if(!RunCheck('" + this.hidClsNo.ClientID + "')) return false;");
            this.btnDelete.Attributes.Add("onclick", "if(!RunCheck('" + this.hidClsNo.ClientID + "')){return false; } else if(!confirm('确认删除本条记录吗?')){ return false;} ");
            BindTree();
            SetData();
        }


        // These layout scripts are registered on every request, postbacks included, so sizing and
        // the fixed header are reapplied after each round trip.
        RegisterJs2("divHegith", "SetDivHegith(1, '', 'divQuery');SetDivTreeHeightIn5();", this.Page);

        RegisterJs2("", "SetHeader('div_RootHeader','ctl00_MPContent_gvItemFabric', 'SheetDetailDiv')", this.Page);
    }

    /// <summary>
    /// Builds a single root node with an empty value and five category children. Node values are
    /// the category codes passed to the business layer, and the labels come from GetTextByNo.
    /// </summary>
    void BindTree()
    {
        TreeNode ParentType = new TreeNode("账务代码", "");

        TreeNode n1 = new TreeNode();
        n1.Text = GetTextByNo("0");
        n1.Value = "0";         //点击后显示的值
        // Because the first child starts out selected, the initial grid shows category "0".
        n1.Selected = true;     //默认选中的节点

        TreeNode n2 = new TreeNode();
        n2.Text = GetTextByNo("1");
        n2.Value = "1";

        TreeNode n3 = new TreeNode();
        n3.Text = GetTextByNo("2");
        n3.Value = "2";

        TreeNode n4 = new TreeNode();
        n4.Text = GetTextByNo("4");
        n4.Value = "4";

        TreeNode n5 = new TreeNode();
        n5.Text = GetTextByNo("5");
        n5.Value = "5";

        ParentType.ChildNodes.Add(n1);
        ParentType.ChildNodes.Add(n2);
        ParentType.ChildNodes.Add(n3);
        ParentType.ChildNodes.Add(n4);
        ParentType.ChildNodes.Add(n5);

        TVItemType.Nodes.Add(ParentType);
    }
    /// <summary>
    /// Maps a category code to its display label. Any code not listed, "3" for example, yields an
    /// empty string.
    /// </summary>
    private string GetTextByNo(string no)
    {
        string result = string.Empty;
        switch (no)
        {
            case "0":
                result = "前台付款方式";
                break;
            case "1":
                result = "非交易收入";
                break;
            case "2":
                result = "后台付款方式";
                break;
            case "4":
                result = "往来费用";
                break;
            case "5":
                result = "现金账户付款方式";
                break;
            default:
                break;
        }
        return result;
    }


    /// <summary>
    /// 设置页面所有数据
    /// </summary>
    public void SetData()
    {
        this.gvItemFabric.DataTableBing();  //bind data
    }

    /// <summary>
    /// 在gvItemFabric上绑定的数据
    /// </summary>
    public void gvItemFabric_Bind()
    {
        // Applies the saved column layout for this menu at list level 1 and the current operator.
        // A "menuId" request value must be present, because Trim is called on it directly.
        ColumnsSetting.GetSettings(Request["menuId"].Trim(), 1, GVar.OperId, this.gvItemFabric);
        PagingBase pageModel = ColumnsSetting.GetPagingModel(this.gvItemFabric);
        
        // Every category other than "0" hides the points, account and open-drawer columns. A
        // column is changed only when GetColIndex returns an index above zero, and both the column
        // in Columns and the one returned by GetColumn are updated.
        if (TVItemType.SelectedValue.Trim() != "0")
        {
            int index = gvItemFabric.GetColIndex("jf_flag_name");
            if (index > 0)
            {
                (this.gvItemFabric.Columns[index] as BoundFieldEx).ColVisible = false;
                (this.gvItemFabric.GetColumn("jf_flag_name") as BoundFieldEx).ColVisible = false;
            }

            index = gvItemFabric.GetColIndex("acc_flag");
            if (index > 0)
            {
                (this.gvItemFabric.Columns[index] as BoundFieldEx).ColVisible = false;
                (this.gvItemFabric.GetColumn("acc_flag") as BoundFieldEx).ColVisible = false;
            }

            index = gvItemFabric.GetColIndex("open_drawer_flag");
            if (index > 0)
            {
                (this.gvItemFabric.Columns[index] as BoundFieldEx).ColVisible = false;
                (this.gvItemFabric.GetColumn("open_drawer_flag") as BoundFieldEx).ColVisible = false;
            }
        }
        else
        {
            // Category "0" keeps the points and account columns but hides the open-drawer column
            // unless TradeVersions is "A".
            if (PubClass.GetSystemValue("TradeVersions") != "A")
            {
                int index = gvItemFabric.GetColIndex("open_drawer_flag");
                if (index > 0)
                {
                    (this.gvItemFabric.Columns[index] as BoundFieldEx).ColVisible = false;
                    (this.gvItemFabric.GetColumn("open_drawer_flag") as BoundFieldEx).ColVisible = false;
                }
            }
        }

        // Column visibility is set first. Then the rows for the selected category are loaded into
        // the paging model, and the model is applied back to the grid.
        pageModel = this.GetAllCode(pageModel);

        ColumnsSetting.SetPagingModel(pageModel, this.gvItemFabric);
    }

    /// <summary>
    /// The column-settings window is given this button's client id, so it can trigger this rebind
    /// after the layout changes.
    /// </summary>
    protected void btnRefresh_Click(object sender, EventArgs e)
    {
        gvItemFabric.DataTableBing();
    }

    /// <summary>
    /// 获取供生成html用的数据
    /// </summary>
    /// <returns></returns>
    public PagingBase GetAllCode(PagingBase pageModel)
    {
        //根据选择的树形节点显示相应的分类信息
        pageModel = _bib.GetAllCode(this.TVItemType.SelectedValue.ToString(),pageModel);
        // The selected tree value is the category filter, so the rows returned depend on which
        // node is selected when this runs.
        return pageModel;
    }

    protected void btnSet_Click(object sender, EventArgs e)
    {
        // Unlike gvItemFabric_Bind, this reads menuId from the query string only.
        string menuId = Request.QueryString["menuId"].ToString();
        int menuLevel = 1; //1为列表显示，2为窗体显示
        // Opens the column-settings dialog for this grid and passes the refresh button's client id
        // for reloading afterwards.
        OpenColumnsSettingWindow(menuId, menuLevel, GVar.OperId, gvItemFabric, this.Page, btnRefresh.ClientID, "AccountingCode");
        
    }

    /// <summary>
    /// Repeats the visibility rules of gvItemFabric_Bind for the new category, this time making the
    /// columns visible for category "0". It then clears the selection and rebinds from the first
    /// page.
    /// </summary>
    protected void TVItemType_SelectedNodeChanged(object sender, EventArgs e)
    {
        if (TVItemType.SelectedValue == "代码类别")
        {
            return;
        }
        if (TVItemType.SelectedValue.Trim() == "0")
        {
            int index = gvItemFabric.GetColIndex("jf_flag_name");
            if (index > 0)
            {
                (this.gvItemFabric.Columns[index] as BoundFieldEx).ColVisible = true;
                (this.gvItemFabric.GetColumn("jf_flag_name") as BoundFieldEx).ColVisible = true;
            }

            index = gvItemFabric.GetColIndex("acc_flag");
            if (index > 0)
            {
                (this.gvItemFabric.Columns[index] as BoundFieldEx).ColVisible = true;
                (this.gvItemFabric.GetColumn("acc_flag") as BoundFieldEx).ColVisible = true;
            }

            if (PubClass.GetSystemValue("TradeVersions") == "A")
            {
                index = gvItemFabric.GetColIndex("open_drawer_flag");
                if (index > 0)
                {
                    (this.gvItemFabric.Columns[index] as BoundFieldEx).ColVisible = true;
                    (this.gvItemFabric.GetColumn("open_drawer_flag") as BoundFieldEx).ColVisible = true;
                }
            }
            else
            {
                index = gvItemFabric.GetColIndex("open_drawer_flag");
                if (index > 0)
                {
                    (this.gvItemFabric.Columns[index] as BoundFieldEx).ColVisible = false;
                    (this.gvItemFabric.GetColumn("open_drawer_flag") as BoundFieldEx).ColVisible = false;
                }
            }
        }
        else
        {
            int index = gvItemFabric.GetColIndex("jf_flag_name");
            if (index > 0)
            {
                (this.gvItemFabric.Columns[index] as BoundFieldEx).ColVisible = false;
                (this.gvItemFabric.GetColumn("jf_flag_name") as BoundFieldEx).ColVisible = false;
            }

            index = gvItemFabric.GetColIndex("acc_flag");
            if (index > 0)
            {
                (this.gvItemFabric.Columns[index] as BoundFieldEx).ColVisible = false;
                (this.gvItemFabric.GetColumn("acc_flag") as BoundFieldEx).ColVisible = false;
            }

            index = gvItemFabric.GetColIndex("open_drawer_flag");
            if (index > 0)
            {
                (this.gvItemFabric.Columns[index] as BoundFieldEx).ColVisible = false;
                (this.gvItemFabric.GetColumn("open_drawer_flag") as BoundFieldEx).ColVisible = false;
            }
        }
        // Clearing the hidden key keeps a record from the old category from being modified or
        // deleted, and makes the next save insert.
        this.hidClsNo.Text = "";
        this.txtPayWay.Text = "";
        this.txtPayName.Text = "";
        // Resets to the first page, because the previous page index may not exist in the new
        // category.
        this.gvItemFabric.CurrentPageIndex = 0;
        SetData();
    }

    /// <summary>
    /// 添加账务代码
    /// </summary>
    protected void btnInsert_Click(object sender, EventArgs e)
    {
        string tradeVersion = PubClass.GetSystemValue("TradeVersions");
        // The root node has an empty value, so selecting it counts the same as selecting nothing.
        if (this.TVItemType.SelectedNode == null || string.IsNullOrEmpty(this.TVItemType.SelectedNode.Value))
        {
            Alert("请先选择账务代码类型！", this.Page);
            return;
        }
        // The "keep inserting" checkbox can be used only in add mode; btnModify unchecks and
        // disables it.
        this.chkInsert.Enabled = true;
        this.txtPayWay.Text = "";
        this.txtPayName.Text = "";
        this.txtMemo.Text = "";
        this.lbItemCls.Text = this.TVItemType.SelectedNode.Text;
        // An empty hidden key is what sends btnSave_Click down the insert path.
        this.hidClsNo.Text = "";
        this.txtMemo.Enabled = true;
        this.txtPayWay.Enabled = true;

        // A new record starts with a rate of 1.00.
        this.txt_rate.Text = "1.00";

        // OpenFrom displays the entry form once the page renders on the client.
        RegisterJs("OpenFrom();", this.Page);
        // Only category "0" shows the account-flag cell and the points row, and the open-drawer
        // row appears only when TradeVersions is "A".
        if (this.TVItemType.SelectedValue == "0")
        {
            this.tdAcc_flag.Style.Add("display", "block");
            this.trJf.Visible = true;
            this.trJf.Disabled = false;
            if (tradeVersion == "A")
            {
                this.trOpenDrawerFlag.Visible = true;
                this.trOpenDrawerFlag.Disabled = false;
            }
            else
            {
                this.trOpenDrawerFlag.Visible = false;
            }
        }
        else
        {
            this.tdAcc_flag.Style.Add("display", "none");
            this.trJf.Visible = false;
            this.trOpenDrawerFlag.Visible = false;
        }
        this.txtPayWay.Focus();
    }


    /// <summary>
    /// 保存数据
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        string tradeVersion = PubClass.GetSystemValue("TradeVersions");
        // An empty hidden key means a new record; any value means the record is being edited.
        if (this.hidClsNo.Text == "")//插入
        {
            string pay_way = this.txtPayWay.Text;
            string pay_name = this.txtPayName.Text;
            string mPayMemo = this.txtMemo.Text;
            decimal mRate = SIString.TryDec(this.txt_rate.Text);
            t_bd_payment_info payInfo = new t_bd_payment_info();
            payInfo.pay_way = pay_way;
            payInfo.pay_name = pay_name;
            payInfo.rate = mRate;
            payInfo.pay_flag = this.TVItemType.SelectedValue;
            payInfo.pay_memo = mPayMemo;
            // The points flag is stored as "1" when checked, and "0" when not checked.
            payInfo.jf_flag = this.cbxJf_flag.Checked ? "1" : "0";
            // The account flag is inverted: a checked box stores "0" and an unchecked box stores
            // "1". btnModify checks the box when the loaded acc_flag text is "启用".
            payInfo.acc_flag = this.cbxAcc_Flag.Checked ? "0" : "1";
            // In other trade versions open_drawer_flag is never assigned and keeps the model's
            // default.
            if (tradeVersion == "A")
            {
                payInfo.open_drawer_flag = this.cbxOpenDrawerFlag.Checked ? "1" : "0";
            }

            

            // Every validation failure calls OpenFrom again, so the form stays open after the
            // postback with the entered values.
            if (pay_name.Trim() == "")
            {
                Alert("请输入账务代码名称！", this.Page);
                RegisterJs("OpenFrom();", this.Page);
                return;
            }

            // Only inner spaces are rejected, because the check runs on the trimmed code. For
            // example "A B" fails, while " AB " passes and is stored as typed.
            if (pay_way.Trim().Contains(" "))
            {
                Alert("编码不允许有空格！", this.Page);
                RegisterJs("OpenFrom();", this.Page);
                return;
            }

            // Rejects a code that already exists in the same category, and names its current
            // holder in the message.
            if (_bib.Exists(pay_way,this.TVItemType.SelectedValue))
            {
                string codeName = this._bib.GetCodeName(pay_way, this.TVItemType.SelectedValue).ToString();
                Alert("编码[" + pay_way + "]" + codeName + "已使用,请重新输入！", this.Page);
                txtPayWay.Text = "";
                RegisterJs("OpenFrom();", this.Page);
                return;
            }
            //前台付款方式和非交易收入不能存储相同的编码
            if (this.TVItemType.SelectedValue == "0")
            {
                // Codes are unique across categories "0" and "1", and must also avoid category
                // "6", which the message calls hidden system codes. For example, if "X" exists in
                // category "1", inserting "X" under "0" is refused.
                if (_bib.Exists(pay_way, "1"))
                {
                    string codeName = this._bib.GetCodeName(pay_way, "1").ToString();
                    Alert("编码[" + pay_way + "]" + codeName + "已使用,请重新输入！", this.Page);
                    txtPayWay.Text = "";
                    RegisterJs("OpenFrom();", this.Page);
                    return;
                }
                if (_bib.Exists(pay_way, "6"))
                {
                    string codeName = this._bib.GetCodeName(pay_way, "6").ToString();
                    Alert("编码[" + pay_way + "]" + codeName + "是系统隐藏代码，已使用,请重新输入！", this.Page);
                    txtPayWay.Text = "";
                    RegisterJs("OpenFrom();", this.Page);
                    return;
                }
            }
            else if (this.TVItemType.SelectedValue == "1")
            {
                // This is the mirror check for category "1": it refuses codes that are already
                // used by category "0" or category "6".
                if (_bib.Exists(pay_way, "0"))
                {
                    string codeName = this._bib.GetCodeName(pay_way, "0").ToString();
                    Alert("编码[" + pay_way + "]" + codeName+ "已使用,请重新输入！", this.Page);
                    txtPayWay.Text = "";
                    RegisterJs("OpenFrom();", this.Page);
                    return;
                }
                if (_bib.Exists(pay_way, "6"))
                {
                    string codeName = this._bib.GetCodeName(pay_way, "6").ToString();
                    Alert("编码[" + pay_way + "]" + codeName + "是系统隐藏代码，已使用,请重新输入！", this.Page);
                    txtPayWay.Text = "";
                    RegisterJs("OpenFrom();", this.Page);
                    return;
                }
            }

            // A positive row count from Insert is treated as success.
            if (_bib.Insert(payInfo) > 0)
            {
                Alert("增加成功!", this.Page);
            }
            else
            {
                Alert("增加失败!", this.Page);
            }

        }
        else
        {   //修改
            // The update path finds the record by the code in txtPayWay, which btnModify locks,
            // and the selected category. No duplicate checks run here, only the name check.
            string PayWay = this.txtPayWay.Text;
            string PayName = this.txtPayName.Text;
            string mPayMemo = this.txtMemo.Text;
            decimal mRate = SIString.TryDec(this.txt_rate.Text);
            t_bd_payment_info payInfo = new t_bd_payment_info();
            payInfo.pay_way = PayWay;
            payInfo.pay_name = PayName;
            payInfo.rate = mRate;
            payInfo.pay_flag = this.TVItemType.SelectedValue;
            payInfo.pay_memo = mPayMemo;
            payInfo.jf_flag = this.cbxJf_flag.Checked ? "1" : "0";
            payInfo.acc_flag = this.cbxAcc_Flag.Checked ? "0" : "1";
            if (tradeVersion == "A")
            {
                payInfo.open_drawer_flag = this.cbxOpenDrawerFlag.Checked ? "1" : "0";
            }
            if (PayName.Trim() == "")
            {
                Alert("请输入账务代码名称！", this.Page);
                RegisterJs("OpenFrom();", this.Page);
                return;
            }
            // A positive row count from Update is treated as success.
            if (_bib.Update(payInfo)>0)
            {
                Alert(" 修改成功!", this.Page);
            }
            else
            {
                Alert("修改失败!", this.Page);
                
            }
        }

        // When "keep inserting" is checked, the form stays open and is reset for the next record.
        // Category "0" defaults to points on and the account box checked, which stores acc_flag
        // "0".
        if (this.chkInsert.Checked)
        {
            RegisterJs("OpenFrom();", this.Page);
            this.hidClsNo.Text = "";
            this.txtMemo.Text = "";
            this.txtPayWay.Enabled = true;
            this.txtPayName.Text = "";
            this.txtPayWay.Text = "";
            this.chkInsert.Checked = true;
            this.txtPayWay.Focus();
            this.txt_rate.Text = "1.00";
            if (TVItemType.SelectedValue == "0")
            {
                this.tdAcc_flag.Style.Add("display", "block");
                this.trJf.Visible = true;
                this.cbxJf_flag.Checked = true;
                this.cbxAcc_Flag.Checked = true;
                if (tradeVersion == "A")
                {
                    this.trOpenDrawerFlag.Visible = true;
                    this.cbxOpenDrawerFlag.Checked = false;
                }
                else
                {
                    this.trOpenDrawerFlag.Visible = false;
                    this.cbxOpenDrawerFlag.Checked = false;
                }
            }
            else
            {
                this.tdAcc_flag.Style.Add("display", "none");
                this.trJf.Visible = false;
                this.cbxJf_flag.Checked = false;
                this.cbxAcc_Flag.Checked = false;
                this.trOpenDrawerFlag.Visible = false;
                this.cbxOpenDrawerFlag.Checked = false;
            }
        }
        else
        {
            // Otherwise the form closes, and the rows it hid are restored for the next time it
            // opens.
            this.trJf.Visible = true;
            this.tdAcc_flag.Style.Add("display", "block");
            RegisterJs("CloseFrom();", this.Page);
        }
        // The grid is rebound after either path so the change shows up, and this also happens when
        // the insert or update failed.
        SetData();
    }


    /// <summary>
    /// Loads the record whose code the row script wrote into hidClsNo, fills the form from the
    /// database row, and locks the code box. The checkbox states are set from display texts such as
    /// "是" and "启用".
    /// </summary>
    protected void btnModify_Click(object sender, EventArgs e)
    {
        string tradeVersion = PubClass.GetSystemValue("TradeVersions");
        this.chkInsert.Checked = false;
        this.chkInsert.Enabled = false;
        this.lbItemCls.Text = this.TVItemType.SelectedNode.Text;
        RegisterJs("OpenFrom();", this.Page);
        string cls_no = this.hidClsNo.Text.Trim();
        // Looks the record up by code and the currently selected category.
        DataTable dt = this._bib.Select(cls_no, this.TVItemType.SelectedValue.ToString());
        if (dt.Rows.Count <= 0)
        {
            Alert("请选中一行，再点击修改！", this.Page);
            return;
        }
        // A non-empty rate is shown with two decimals, for example 1.5 becomes "1.50".
        if (dt.Rows[0]["rate"].ToString() != "")
        {
            this.txt_rate.Text = SIString.TryDec(dt.Rows[0]["rate"].ToString()).ToString("N2");
        }
        this.txtMemo.Text = dt.Rows[0]["pay_memo"].ToString();
        this.txtPayName.Text = dt.Rows[0]["pay_name"].ToString();
        this.txtPayWay.Text = dt.Rows[0]["pay_way"].ToString();
        if (dt.Rows[0]["jf_flag_name"].ToString() == "是")
        {
            this.cbxJf_flag.Checked = true;
        }
        if (dt.Rows[0]["acc_flag"].ToString() == "启用"){
            this.cbxAcc_Flag.Checked = true;
        }
        else
        {
            this.cbxAcc_Flag.Checked = false;
        }
        if (tradeVersion == "A")
        {
            if (dt.Rows[0]["open_drawer_flag"].ToString() == "是")
            {
                this.cbxOpenDrawerFlag.Checked = true;
            }
            else
            {
                this.cbxOpenDrawerFlag.Checked = false;
            }
        }
        // The code is the record key on update, so it cannot be edited.
        this.txtPayWay.Enabled = false;

        string memo = this.txtMemo.Text.ToString().Trim();
        // A memo of "系统默认" marks a built-in record: its memo is locked here, and btnDelete refuses
        // to delete it.
        if (memo.Equals("系统默认"))
        {
            this.txtMemo.Enabled = false;
        }
        else
        {
            this.txtMemo.Enabled = true;
        }

        if (TVItemType.SelectedValue == "0")
        {
            this.trJf.Visible = true;
            // For category "0", code "GIF" disables the points row. Codes "RMB", "DJF" and "SHC"
            // hide the account-flag cell, so their account flag cannot be changed.
            if (this.txtPayWay.Text.Trim() == "GIF")
            {
                this.trJf.Disabled = true;
            }
            else {
                this.trJf.Disabled = false;
            }
            if (this.txtPayWay.Text.Trim() == "RMB" || this.txtPayWay.Text.Trim() == "DJF" || this.txtPayWay.Text.Trim() == "SHC")
            {
                this.tdAcc_flag.Style.Add("display", "none");
            } else {
                this.tdAcc_flag.Style.Add("display", "block");
            }
            if (tradeVersion == "A")
            {
                this.trOpenDrawerFlag.Visible = true;
            }
            else
            {
                this.trOpenDrawerFlag.Visible = false;
            }
        }
        else
        {
            this.trJf.Visible = false;
            this.tdAcc_flag.Style.Add("display", "none");
            this.trOpenDrawerFlag.Visible = false;
        }
        this.txtPayName.Focus();
    }

    /// <summary>
    /// 删除账务代码
    /// </summary>
    protected void btnDelete_Click(object sender, EventArgs e)
    {
        // The record is read first so that a built-in record, marked by its memo, can be refused
        // before Delete is called.
        string cls_no = this.hidClsNo.Text;
        DataTable dt=this._bib.Select(cls_no, this.TVItemType.SelectedValue.ToString());
        string memo = dt.Rows[0]["pay_memo"].ToString();
        if (memo.Equals("系统默认")) {
            Alert("系统默认参数，不能删除！", this.Page);
            return;
        }
        // Delete needs both the code and the selected category, matching how codes are looked up.
        if (_bib.Delete(cls_no,TVItemType.SelectedValue)>0)
        {
            Alert("删除成功！", this.Page);

        }
        else
        {
            Alert("删除失败！", this.Page);
        }
        // The selection is cleared after a delete, whether it succeeded or failed.
        this.hidClsNo.Text = "";
        SetData();
    }

    /// <summary>
    /// 返回
    /// </summary>
    protected void btnBack_Click(object sender, EventArgs e)
    {
        // Clears the key and the fields, restores the flag rows, and closes the form without
        // saving.
        this.hidClsNo.Text = "";
        this.txtPayWay.Text = "";
        this.txtPayName.Text = "";

        this.trJf.Visible = true;
        this.tdAcc_flag.Style.Add("display", "block");
        RegisterJs("CloseFrom();", this.Page);
    }

    /// <summary>
    /// For each data row, this adds a tooltip on the points cell and turns the code cell into a
    /// link that loads the row into the form.
    /// </summary>
    protected void gvItemFabric_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            string col_fun = "";

            //固定积分修改input只读
            int index1 = gvItemFabric.GetColIndex("jf_flag_name");
            // The tooltip logic runs only when jf_flag_name is present and pay_name's index is
            // above zero.
            int index2 = gvItemFabric.GetColIndex("pay_name");
            if (index1>=0 && index2>0) {
                // A row with an empty name, after removing the "&nbsp;" that empty cells render,
                // has its points cell blanked instead of given a tooltip.
                if (string.IsNullOrEmpty(e.Row.Cells[index2].Text.Replace("&nbsp;", "").Trim()))
                {
                    e.Row.Cells[index1].Text = "";
                }
                else {
                    e.Row.Cells[index1].Attributes.Add("title", "此处是否积分的选项,只针对以下积分规则有效:\r\n 1.固定额积分;\r\n 2.消费次数积分,按每次消费满_元积_分;\r\n 3.按类别积分(不积分的付款方式的金额,\r\n   按照和总金额的比例,进行积分扣减.);\r\n 4.按品牌积分(不积分的付款方式的金额,\r\n   按照和总金额的比例,进行积分扣减.).");
                }
            }

            // Builds script that copies the row's code into the hidden key and the code box, and
            // its name, formatted rate, memo and flags into the form. Every value passes through
            // JsText before being placed inside a quoted string.
            col_fun = "  document.getElementById('" + this.hidClsNo.ClientID + "').value='" + JsText(((DataRowView)e.Row.DataItem)["pay_way"].ToString()) + "';"
                + " document.getElementById('" + this.txtPayWay.ClientID + "').value='" + JsText(((DataRowView)e.Row.DataItem)["pay_way"].ToString()) + "'; "
                + " document.getElementById('" + this.txtPayName.ClientID + "').value='" + JsText(((DataRowView)e.Row.DataItem)["pay_name"].ToString()) + "'; "
                + "  document.getElementById('" + this.txt_rate.ClientID + "').value='" + JsText(PubClass.FormatRate(((DataRowView)e.Row.DataItem)["rate"].ToString())) + "';"
                + " document.getElementById('" + this.txtMemo.ClientID + "').value='" + JsText(((DataRowView)e.Row.DataItem)["pay_memo"].ToString()) + "'; "
                + " document.getElementById('" + this.hidPayType.ClientID + "').value='" + JsText(((DataRowView)e.Row.DataItem)["pay_memo"].ToString()) + "'; "
                + " document.getElementById('" + this.cbxJf_flag.ClientID + "').checked = '" + JsText(((DataRowView)e.Row.DataItem)["jf_flag_name"].ToString()) + "' == '是' ? true : false; "
                + " document.getElementById('" + this.cbxAcc_Flag.ClientID + "').checked = '" + JsText(((DataRowView)e.Row.DataItem)["acc_flag"].ToString()) + "' == '启用' ? true : false; ";

            // The open-drawer checkbox is filled only in trade version "A", matching where the
            // form shows it.
            if (PubClass.GetSystemValue("TradeVersions") == "A")
            {
                col_fun += " document.getElementById('" + this.cbxOpenDrawerFlag.ClientID + "').checked = '" + JsText(((DataRowView)e.Row.DataItem)["open_drawer_flag"].ToString()) + "' == '是' ? true : false; ";
            }

            // After the fields are filled, the script clicks the modify button, whose postback
            // reloads the record from the server by the key just written.
            col_fun += " document.all." + this.btnModify.ClientID + ".click();";
           
            // The first control of the code cell is treated as a HyperLink, and its URL becomes a
            // javascript: link that runs the script built above.
            index1 = gvItemFabric.GetColIndex("pay_way");
            if (index1 >= 0)
            {
                (e.Row.Cells[index1].Controls[0] as HyperLink).NavigateUrl = "javascript:" + col_fun;
                (e.Row.Cells[index1].Controls[0] as HyperLink).Style.Add("text-decoration", "underline");
                (e.Row.Cells[index1].Controls[0] as HyperLink).Attributes.Add("onmouseover", "this.style.color='red';");
                (e.Row.Cells[index1].Controls[0] as HyperLink).Attributes.Add("onmouseout", "this.style.color='black';");
            }
            
        }
    }

    private static string JsText(string value)
    {
        return HttpUtility.JavaScriptStringEncode(value).Replace("%", "\\u0025");
    }

    /// <summary>
    /// Prints all rows of the current category. It refuses when the grid is empty, and in demo or
    /// no-dongle mode it refuses unless the system value print_demo_use is "1".
    /// </summary>
    protected void btnPrint_Click(object sender, EventArgs e)
    {
        if (this.gvItemFabric.RowCount == 0)
        {
            Alert("当前列表无数据，不能打印！", this.Page);
            return;
        }
        if (GVar.IsDemo || GVar.IsNoneDog)
        {
            if (PubClass.GetSystemValue("print_demo_use") != "1")
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "commprint", "<script>alert('演示版或无锁状态下,不支持打印功能！');</script>", false);
                return;
            }
        }
        CommReport _objCommReport = new CommReport();
        // Query-string keys are looked up without regard to case, so "MenuId" reads the same value
        // as "menuId".
        String menuId = Request.QueryString["MenuId"].ToString();

        ReportParameter PrintOper1 = new ReportParameter("inoper_id", GVar.OperName);
        ReportParameter PrintTitle1 = new ReportParameter("print_title", CommonBLL.GetMenuName(menuId).Trim());
        ReportParameter searchTime = new ReportParameter("searchTime", "");
        ReportParameter[] rptParams = { PrintOper1, PrintTitle1, searchTime };
        PagingBase pageModel1 = new PagingBase();
        // GeAllData asks for every row instead of one page, so the printout is not limited to the
        // visible page.
        pageModel1.GeAllData = true;
        _objCommReport.menuId = menuId;
        _objCommReport.listDf = this.gvItemFabric.Columns;
        _objCommReport.rptParam = rptParams;
        _objCommReport.dtdata = this.GetAllCode(pageModel1).ResultDt;
        // The report object goes into the session for the print handler, and the rows are also
        // stored as JSON for GetPrintObj.
        Session["pintQryData"] = _objCommReport;

        Session["ProCode_Bas_AccountingCode_PrintObj"] = _objCommReport.dtdata.ToJson();
        // The client Print function runs after the page renders.
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "onrptprint", "<script>Print()</script>", false);

    }

    /// <summary>
    /// Page method that returns the JSON stored by btnPrint_Click for this session, or null if
    /// printing has not been started.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true)]
    public static object GetPrintObj()
    {
        return System.Web.HttpContext.Current.Session["ProCode_Bas_AccountingCode_PrintObj"];
    }
}
