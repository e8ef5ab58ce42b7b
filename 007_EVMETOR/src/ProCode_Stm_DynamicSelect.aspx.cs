/*
 * Popup that lists either item categories or brands for a stock count and returns the chosen row
 * to the opener page. The mode comes from the "type" query string, is kept in ViewState across
 * postbacks, and is read back through OperRange. gvList_Bind fetches the rows for that mode and
 * renames their code and name columns to code_no and code_name, so both modes share one grid
 * layout. Double-clicking a row passes that row's code and name to ShowSelectValue and closes the
 * parent window.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EVMETOR.ISHOP4.BLL;

public partial class ProCode_Stm_DynamicSelect : BasePage
{
    protected System.Web.UI.HtmlControls.HtmlHead Head1;
    protected System.Web.UI.WebControls.Literal ltlTitle;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected System.Web.UI.WebControls.Literal ltlTitle1;
    protected System.Web.UI.WebControls.TextBox txtQuery;
    protected System.Web.UI.WebControls.Button btnQuery;
    protected EVMETOR.WebControl.GridViewEx gvList;

    /// <summary>
    /// Category data source, used when OperRange selects the category range.
    /// </summary>
    private BDItemClsBll bdItemClsBll = new BDItemClsBll();
    /// <summary>
    /// Brand data source, despite its field name.
    /// </summary>
    private BDItemBrandBll bdBaseCodeBll = new BDItemBrandBll();

    /// <summary>
    /// Returns "2" when no type was supplied. gvList_Bind converts the value with Convert.ToInt16,
    /// so a non-numeric type value throws there.
    /// </summary>
    public string OperRange
    {
        get
        {
            if (ViewState["OperRange"] == null)
            {
                return "2";
            }
            else
            {
                return ViewState["OperRange"].ToString();
            }
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // The placeholder text is compared on every request, so the box stays grey while it shows
        // the hint and turns black once the user types.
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
            if (Request.QueryString["type"] != null)
            {
                ViewState["OperRange"] = Request.QueryString["type"].ToString();
            }
            gvList.DataTableBing();
            // Makes the response expire immediately so the browser requests a fresh list each time
            // the popup opens.
            Response.Expires = -1;
        }
    }

    protected void btnQuery_Click(object sender, EventArgs e)
    {
        gvList.DataTableBing();
    }

    protected void gvList_Bind()
    {
        string strQuery = txtQuery.Text.Trim();
        // The hint text is treated as an empty keyword, so an untouched box lists every permitted
        // row.
        if (strQuery == "关键字可输入编码、名称进行查询")
        {
            strQuery = "";
        }

        int intOperRange = Convert.ToInt16(OperRange);
        DataTable dt;
        // A range other than the two cases below leaves DtSource and the titles unchanged.
        switch (intOperRange)
        {
            //根据类别检索
            case (int)EVMETOR.Common.CheckRange.ClassificationCheck:
                this.Title = "类别盘点";
                ltlTitle.Text = "类别盘点";
                ltlTitle1.Text = "请选择类别";
                dt = bdItemClsBll.SelectByParentNoPD(GVar.ItemClsDataGrant.Trim(), strQuery);
                // Renaming is needed because the double-click script and the grid expect the
                // code_no and code_name columns in both modes.
                dt.Columns["item_clsno"].ColumnName = "code_no";
                dt.Columns["item_clsname"].ColumnName = "code_name";
                gvList.DtSource = dt;
                break;

            //根据品牌检索
            case (int)EVMETOR.Common.CheckRange.BrandCheck:
                this.Title = "品牌盘点";
                ltlTitle.Text = "品牌盘点";
                ltlTitle1.Text = "请选择品牌";
                dt = bdBaseCodeBll.SelectBrand(GVar.ItemBrandDataGrant.Trim(), strQuery);
                dt.Columns["item_brand"].ColumnName = "code_no";
                dt.Columns["item_brandname"].ColumnName = "code_name";
                gvList.DtSource = dt;
                break;
        }
    }

    /// <summary>
    /// Builds each data row's client script: a click selects the row and calls the grid's optional
    /// RowClentClick function with the row id. A double click builds a one-element array string
    /// from cells 1 and 2, which is the code and name by position.
    /// </summary>
    protected void gvList_OnRowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            //鼠标移出时事件
            e.Row.Attributes.Add("OldClass", gvList.CssClassMouseOut);

            string res = string.Empty;
            //单击
            res += " yy_SetRowSelectedAttribute('" + gvList.ClientID + "', '" + gvList.SelectedRowStyle.CssClass + "',this.id,'" + gvList.AllowPaging + "');yy_ChangeRowClassName(this.id, '" + gvList.SelectedRowStyle.CssClass + "', true);";
            // The optional client handler is only appended when the grid has one configured.
            if (gvList.RowClentClick != string.Empty)
            {
                res += gvList.RowClentClick + "(this.id) ";
            }
            if (res != "") e.Row.Attributes.Add("onclick", res);
            //双击
            e.Row.Attributes.Add("ondblclick",
                @"var returnValue='[{code_no:""" + e.Row.Cells[+1].Text.Trim() + @""",code_name:""" + e.Row.Cells[+2].Text.Trim() + @"""}]';ShowSelectValue(returnValue,'2');parent.close();");
        }
    }
}
