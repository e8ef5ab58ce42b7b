/*
 * Drives a picker listing accounting codes, optionally limited to one charge number. On the first
 * load it copies charge_no, callback, callbackArgs and a multi-select flag from the query string
 * into hidden controls. It hides the first grid column unless multi-select is "1", then binds the
 * grid. gvItemList_Bind fetches codes for the stored charge number, or all codes when that value
 * is blank. Each data row gets a client click script. In single-select mode, the row also gets one
 * that passes the row's third cell to the opener's callback and closes the dialog.
 */
using EVMETOR.ISHOP4.BLL;
using EVMETOR.WebControl;
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class CommonPage_UCAccountingCode : BasePage
{
    protected BDPaymentInfoBll _objPaymentBll = new BDPaymentInfoBll();

    #region 页面加载

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (!string.IsNullOrEmpty(Request.QueryString["charge_no"]))
            {
                hidPreItem.Text = Request.QueryString["charge_no"].Trim();
            }

            if (!string.IsNullOrEmpty(Request.QueryString["callback"]))
            {
                hidCallback.Value = Request.QueryString["callback"];
            }
            if (!string.IsNullOrEmpty(Request.QueryString["callbackArgs"]))
            {
                hidCallbackArgs.Value = Request.QueryString["callbackArgs"];
            }
            if (!string.IsNullOrEmpty(Request.QueryString["hidMutilSelectFlag"]))
            {
                hidMutilSelectFlag.Value = Request.QueryString["hidMutilSelectFlag"];
            }
            // Any value other than "1", including empty, means single-select and hides column 0.
            if (hidMutilSelectFlag.Value.Equals("1") == false)
            {
                ((gvItemList.Columns[0]) as IDataField).ColVisible = false;
            }
            this.gvItemList.DataTableBing();
        }
    }

    #endregion 页面加载

    #region 列表

    /// <summary>
    /// 列表绑定
    /// </summary>
    protected void gvItemList_Bind()
    {
        string charge_no = hidPreItem.Text;
        // A blank or whitespace-only charge number uses the overload with no filter.
        if (charge_no.Trim() != "")
        {
            var dt_ITEM = _objPaymentBll.GetAccCode(charge_no);
            this.gvItemList.DtSource = dt_ITEM;
        }
        else
        {
            var dt_ITEM = _objPaymentBll.GetAccCode();
            this.gvItemList.DtSource = dt_ITEM;
        }
    }

    #endregion 列表

    /// <summary>
    /// 查询
    /// </summary>
    protected void hidQuery_OnClick(object sender, EventArgs e)
    {
        // Resets the page and clearing the sort attributes so a new query starts on page one,
        // unsorted.
        this.gvItemList.CurrentPageIndex = 0;
        this.gvItemList.Attributes["SortExpression"] = null;//重置排序表达式
        this.gvItemList.Attributes["SortDirection"] = null;//重置排序方向
        this.gvItemList.DataTableBing();
    }


    /// <summary>
    /// 列表的行数据绑定
    /// </summary>
    protected void gvItemList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            string click = string.Empty;
            //定义 click 功能:设置显示行颜色        
            click += " yy_SetRowSelectedAttribute('" + gvItemList.ClientID + "', '" + gvItemList.SelectedRowStyle.CssClass + "',this.id,'" + gvItemList.AllowPaging.ToString() + "');";
            //改变行显示颜色
            click += "yy_ChangeRowClassName(this.id, '" + gvItemList.SelectedRowStyle.CssClass + "', true);";

            //单行点击
            if (hidShowColorCol.Value.Equals("0") || hidShowColorCol.Value.Equals(""))
            {
                click += "onRowClicked('" + e.Row.Cells[2].Text + "'," + e.Row.RowIndex + ");";
            }

            if (this.gvItemList.RowClentClick != string.Empty)
            {
                click += this.gvItemList.RowClentClick + "(this.id) ";
            }

            if (click != "")
            {
                e.Row.Attributes.Add("onclick", click);
            }

            // Single-select mode sets an onclick that returns the value to the opener.
            if (hidMutilSelectFlag.Value.Equals("1") == false)
            {
                // The callback is kept only if it looks like a dotted name that does not start
                // with a digit. For example, "win.setCode" is kept, while "a();b" becomes empty.
                // callbackArgs may hold only word characters, $, dots, commas, quotes, spaces and
                // hyphens, or it is emptied.
                string callback = Regex.IsMatch(hidCallback.Value, @"^[A-Za-z_$][\w$.]*$") ? hidCallback.Value : string.Empty;
                string callbackArgs = Regex.IsMatch(hidCallbackArgs.Value, @"^[\w$.,'"" \-]*$") ? hidCallbackArgs.Value : string.Empty;
                // The cell text is trimmed and "&nbsp;" is removed, so an empty cell gives an
                // empty returnVal. Example: cell "A100" calls the callback with (args,'A100') and
                // then closes the dialog. The dialog closes only for a non-blank value, and script
                // errors are caught.
                e.Row.Attributes.Add("onclick", "try{var returnVal='" + e.Row.Cells[2].Text.Trim().Replace("&nbsp;", "") + "';if (typeof " + callback + " == 'function') Doc.parentModalDialog()." + callback + "(" + callbackArgs + ",returnVal);if(trim(returnVal)!='')parent.close();}catch(e){}");
            }
        }
    }
}
