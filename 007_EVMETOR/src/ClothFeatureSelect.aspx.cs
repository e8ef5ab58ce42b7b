/*
 * Runs a paged popup picker for cloth features; dataType 1 or 2 in the query string picks the
 * heading and is passed to CommonBLL.SelectClothFeature. On first load, Page_Load copies the
 * callback name, callback arguments, multi-select flag, txtShow and MasterSel from the query
 * string into hidden fields or ViewState, then asks the grid to bind. DataBindGridView fills the
 * grid page and the total row count. As each data row binds, gvItemList_OnRowDataBound writes
 * client click script that reports the chosen row to the opener, through the stored callback or a
 * parent SetValue call. The search box doubles as a placeholder, so its hint text is stripped
 * before each query and put back afterwards.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using EVMETOR.Common;

using System.Drawing;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.WebControl;
using System.Text;

public partial class CommonPage_ClothFeatureSelect : BasePage
{
    protected string pagetitle;
    private static string modeItem = string.Empty;
    protected HtmlHead Head1;
    protected HtmlInputHidden txtDatatype;
    protected HtmlForm form1;
    protected ScriptManager ScriptManager1;
    protected UpdatePanel UpdatePanel1;
    protected TextBox txtQuery;
    protected Button hidQuery;
    protected GridViewEx gvItemList;
    protected HiddenField hidMutilSelectFlag;
    protected HiddenField hidSelectAllFlag;
    protected HiddenField hidShowColorCol;
    protected HiddenField hidReturnRowData;//1、表示是1对多的录入方式：i_scancode,i_itemno,i_clothcolor,i_cname; 2、表示是1对多的录入方式：i_scancode,i_c_name   其它：就是1对1的录入方式：i_clothno
    protected HiddenField hidCallback;//回调函数名
    protected HiddenField hidCallbackArgs;//回调函数参数(第一个参数作为编码参数,第二个为名称对象txt参数)
    protected HiddenField hidRowCount;  //页面总记录数
    protected TextBox hidPreItem;  //预选中商品
    protected Button btnSelectAll;
    private BDBaseCodeBll bdBaseCodeBll = new BDBaseCodeBll();


    /// <summary>
    /// Returns the txtShow query value saved on first load, or an empty string when none was given;
    /// MasterSel below works the same way for its own key.
    /// </summary>
    public string TxtShowClient
    {
        get
        {
            if (ViewState["txtShow"] == null)
            {
                return "";
            }
            else
            {
                return ViewState["txtShow"].ToString();
            }
        }
    }
    public string MasterSel
    {
        get
        {
            if (ViewState["MasterSel"] == null)
            {
                return "";
            }
            else
            {
                return ViewState["MasterSel"].ToString();
            }
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // The hint text is shown silver and any real input black. This runs on every request, so
        // the color follows the box's content after a postback.
        if (txtQuery.Text == "关键字可输入编码、名称进行查询")
        {
            txtQuery.ForeColor = System.Drawing.Color.Silver;
        }
        else
        {
            txtQuery.ForeColor = System.Drawing.Color.Black;
        }

        if (!IsPostBack)
        {
            //读取多选框弹出界面的每页显示条数
            this.gvItemList.PageSize = SIString.TryInt(PubClass.GetSystemValue("pop_pagesize_set", "12"));
            //回调函数名
            if (IsScriptCallback(Request.QueryString["callback"]))
            {
                hidCallback.Value = Request.QueryString["callback"];
            }

            //回调函数参数
            if (IsScriptCallbackArgs(Request.QueryString["callbackArgs"]))
            {
                hidCallbackArgs.Value = Request.QueryString["callbackArgs"];
            }

            //是否多选
            if (!string.IsNullOrEmpty(Request.QueryString["mutilFlag"]))
            {
                hidMutilSelectFlag.Value = Request.QueryString["mutilFlag"];
            }

            if (!string.IsNullOrEmpty(Request.QueryString["txtShow"]))
            {
                ViewState["txtShow"] = Request.QueryString["txtShow"];
            }

            if (!string.IsNullOrEmpty(Request.QueryString["MasterSel"]))
            {
                ViewState["MasterSel"] = Request.QueryString["MasterSel"];
            }
            if (Request.QueryString["dataType"] != null)
            {
                string dataType = Request.QueryString["dataType"].ToString().Trim();
                if (dataType == "1")
                {
                    this.pagetitle = "面料选择";
                }
                else if (dataType == "2")
                {
                    this.pagetitle = "里料选择";
                }
            }
            // Single select is the default: a mutilFlag of 0, or no flag at all, hides the first
            // grid column.
            if (hidMutilSelectFlag.Value.Equals("0") || hidMutilSelectFlag.Value.Equals(""))
            {
                (this.gvItemList.Columns[0] as IDataField).ColVisible = false;
            }

            // The select-all button stays visible only when hidSelectAllFlag holds 1.
            if (!hidSelectAllFlag.Value.Equals("1"))
            {
                this.btnSelectAll.Visible = false;
            }

            this.gvItemList.DataTableBing();
        }
        // Registered on every request, postbacks included, unlike the first-load setup above.
        BasePage.RegisterJs2("", "SetHeader('div_RootHeader','gvItemList', 'SheetDetailDiv')", Page);
    }

    protected void On_TreeNodePopulate(Object sender, TreeNodeEventArgs e)
    {
    }

    protected void gvItemList_Bind()
    {
        DataBindGridView();
    }

    /// <summary>
    /// 数据绑定列表
    /// </summary>
    public void DataBindGridView()
    {
        //分页
        PagingBase pModel = ColumnsSetting.GetPagingModel(gvItemList);
        string strDefaultkeyword = "关键字可输入编码、名称进行查询";
        // Clearing the hint first keeps it from being sent as a search term; it is restored at the
        // end if the box is left empty.
        if (txtQuery.Text == strDefaultkeyword)
        {
            txtQuery.Text = "";
        }
        string dataType = "";
        if (Request.QueryString["dataType"] != null)
        {
            dataType = Request.QueryString["dataType"].ToString().Trim();
            // The trimmed dataType is also copied into txtDatatype for client script; without a
            // dataType the query runs with an empty string.
            txtDatatype.Value = dataType.Trim();
        }
        // pModel carries the grid's paging settings into the query and is read back afterwards for
        // the grid and for RowCount, so this call must come between GetPagingModel and
        // SetPagingModel.
        CommonBLL.SelectClothFeature(dataType.Trim(), pModel, txtQuery.Text.Trim());
        ColumnsSetting.SetPagingModel(pModel, gvItemList);
        hidRowCount.Value = pModel.RowCount.ToString();
        if (strDefaultkeyword == "关键字可输入编码、名称进行查询" && string.IsNullOrEmpty(txtQuery.Text.Trim()))
        {
            txtQuery.Text = "关键字可输入编码、名称进行查询";
        }
    }

    /// <summary>
    /// gird里的各个单元值改变
    /// </summary>
    protected void gvItemList_CellEdit(object sender, GridViewCellEventArgs e)
    {

    }

    protected void hidQuery_OnClick(object sender, EventArgs e)
    {
        // Example: pressing query while the box still shows the hint searches with an empty
        // keyword.
        if (txtQuery.Text == "关键字可输入编码、名称进行查询")
        {
            txtQuery.Text = "";
        }
        this.gvItemList.DataTableBing();
    }

    protected void gvItemList_OnRowDataBound(Object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            string functionScript = string.Empty;
            //选中行颜色
            functionScript += " yy_SetRowSelectedAttribute('" + this.gvItemList.ClientID + "', '" + this.gvItemList.SelectedRowStyle.CssClass + "',this.id,'" + this.gvItemList.AllowPaging.ToString() + "');";
            functionScript += "yy_ChangeRowClassName(this.id, '" + this.gvItemList.SelectedRowStyle.CssClass + "', true);";
            //注册行点击事件：行颜色改变、给hid*值赋值

            if (hidShowColorCol.Value.Equals("0") || hidShowColorCol.Value.Equals(""))
            {
                functionScript += "onRowClicked('" + e.Row.Cells[2].Text + "'," + e.Row.RowIndex + ")"; //解决“聚合”数量下拉框弹窗gridview数据错行问题
            }
            if (gvItemList.RowClentClick != string.Empty)
            {   //行点击事件
                functionScript += gvItemList.RowClentClick + "(this.id) ";
            }

            if (functionScript != "")
            {
                e.Row.Attributes.Add("onclick", functionScript);
            }

            if (hidMutilSelectFlag.Value.Equals("0")) //单选
            {
                // Return modes 1 and 2 build the same object literal from each column of the data
                // row at this row's index, except item_color_json. Each value is trimmed and
                // JavaScript-encoded so a quote inside it cannot end the literal early.
                if (hidReturnRowData.Value.Equals("1"))
                {   //hidReturnRowData="1"表示是1对多的录入方式：i_scancode,i_itemno,i_clothcolor,i_cname
                    StringBuilder json = new StringBuilder();
                    for (int i = 0; i < gvItemList.DtSource.Columns.Count; i++)
                    {
                        if (!gvItemList.DtSource.Columns[i].ColumnName.Equals("item_color_json"))
                        {
                            json.Append(string.Format("{0}:'{1}',", gvItemList.DtSource.Columns[i].ColumnName, HttpUtility.JavaScriptStringEncode(gvItemList.DtSource.Rows[e.Row.RowIndex][i].ToString().Trim())));

                        }
                    }

                    if (json.Length > 0)
                    {
                        // Drops the trailing comma. Example: columns feature_no and feature_name
                        // holding F01 and Silk give feature_no:'F01',feature_name:'Silk', and the
                        // click then closes the parent with SetValue([{...}]).
                        json.Remove(json.Length - 1, 1);
                        functionScript += ";parent.close(function(){parent.SetValue([{" + json.ToString() + "}])});";
                        e.Row.Attributes.Add("onclick", functionScript);
                    }
                }
                else if (hidReturnRowData.Value.Equals("2"))
                {  //hidReturnRowData="2"表示是1对多的录入方式：i_scancode,i_c_name
                    StringBuilder json = new StringBuilder();
                    for (int i = 0; i < gvItemList.DtSource.Columns.Count; i++)
                    {
                        if (!gvItemList.DtSource.Columns[i].ColumnName.Equals("item_color_json"))
                        {
                            json.Append(string.Format("{0}:'{1}',", gvItemList.DtSource.Columns[i].ColumnName, HttpUtility.JavaScriptStringEncode(gvItemList.DtSource.Rows[e.Row.RowIndex][i].ToString().Trim())));
                        }
                    }
                    if (json.Length > 0)
                    {
                        json.Remove(json.Length - 1, 1);
                        functionScript += ";parent.close(function(){parent.SetValue([{" + json.ToString() + "}])});";
                        e.Row.Attributes.Add("onclick", functionScript);
                    }
                }
                else
                {
                    // Any other return mode builds a new onclick string without functionScript. It
                    // stores the third cell's escaped text in hidPreItem and, when the named
                    // callback is a function, calls it on the parent modal dialog with the stored
                    // arguments and that value. It closes the parent only for a non-blank value,
                    // and errors are shown with alert.
                    e.Row.Attributes.Add("onclick", "try{" +
                         "var returnVal='" + Utils.Escape(e.Row.Cells[2].Text.Trim()) + "';" +
                         "document.getElementById('hidPreItem').value=returnVal;" +
                         "if (typeof " + hidCallback.Value + " === 'function') " +
                         "Doc.parentModalDialog()." + hidCallback.Value + "(" + hidCallbackArgs.Value + ",returnVal);" +
                         "if(trim(returnVal)!='')parent.close();" +
                         "}catch(e){alert(e);}");
                }

            }
            else  //多选
            {
                // Multi-select leaves single clicks to functionScript and, on double click,
                // returns this row's third cell through the same callback.
                e.Row.Attributes.Add("ondblclick", "try{" +
                            "var returnVal='" + Utils.Escape(e.Row.Cells[2].Text.Trim()) + "';" +
                            "if (typeof " + hidCallback.Value + " === 'function') " +
                            "Doc.parentModalDialog()." + hidCallback.Value + "(" + hidCallbackArgs.Value + ",returnVal);if(trim(returnVal)!='')parent.close();" +
                            "}catch(e){alert(e);}");
            }
        }
    }

    /// <summary>
    /// 全选
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void btnSelectAllEvent(Object sender, EventArgs e)
    {
        try
        {
            DataTable dt = this.GetNowItem();
            string strItemNo = "";
            // Joins feature_no values with commas; for example, rows F01 and F02 give F01,F02,
            // which SelAllReturnToParent receives as one quoted string.
            foreach (DataRow row in dt.Rows)
            {
                if (strItemNo == "")
                {
                    strItemNo += row["feature_no"].ToString().Trim();
                }
                else
                {
                    strItemNo += "," + row["feature_no"].ToString().Trim();
                }
            }
            RegisterJs("SelAllReturnToParent('" + strItemNo + "');", Page);
        }
        catch (Exception ex)
        {
            throw ex;
        }

    }

    private DataTable GetNowItem()
    {
        DataTable dtNow = new DataTable();
        return dtNow;
    }

}
