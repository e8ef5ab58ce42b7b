/*
 * Exports a branch stock distribution report as an Excel 2003 workbook using Aspose.Cells.
 * btnQuery_Click requires an item number, category or brand. GetConditions gathers the non-blank
 * filters plus operator, login branch, trade type and data-grant entries, and
 * RptQueryBll.GetBranchStock turns them into a table. CreateStaticData drops the price columns the
 * operator may not see, turns quantity and price columns into formatted text, and writes the
 * result to the first worksheet. The workbook is then streamed to the browser through Response.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using EVMETOR.ISHOP4.BLL;

using Aspose.Cells;
using System.Web.UI.DataVisualization.Charting;
using System.Drawing;
using System.Resources;
using EVMETOR.Common;

public partial class ProCode_Stm_RptBranchStockQuery : BasePage
{
    protected System.Web.UI.HtmlControls.HtmlHead Head1;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.HtmlControls.HtmlButton btnQuery;
    protected System.Web.UI.HtmlControls.HtmlButton btnReturn;
    protected System.Web.UI.WebControls.TextBox ctl00_hidSheet_No;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected System.Web.UI.WebControls.Image Image3;
    protected Controls_UCBranchNo ucWarehouse;
    protected Controls_UCBaseCode ucItemCls;
    protected Controls_UCBaseCode ucTrandMark;
    protected Controls_UCBaseCode txtBranchArea;
    protected System.Web.UI.WebControls.TextBox txtShowItem;
    protected System.Web.UI.WebControls.Button btnNO;
    protected System.Web.UI.WebControls.TextBox txtItemNo;
    protected System.Web.UI.WebControls.ImageButton imgBtnItem;
    protected System.Web.UI.WebControls.TextBox txtItemName;
    protected System.Web.UI.WebControls.TextBox txtShowItemSubNo;
    protected System.Web.UI.WebControls.Button btnSubNO;
    protected System.Web.UI.WebControls.TextBox txtItemSubno;
    protected System.Web.UI.WebControls.ImageButton ImageButton1;
    protected System.Web.UI.WebControls.TextBox txtItemSubName;
    protected Controls_UCBaseCode ucSupplier;
    protected System.Web.UI.WebControls.TextBox txtBarcode;
    protected System.Web.UI.WebControls.TextBox txtYear;
    protected System.Web.UI.WebControls.DropDownList ddlSeason;

    /// <summary>
    /// The season list is filled only on the first request, and only when the query returns rows.
    /// The appended "全部" row (value -1) comes last in the list and is preselected.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.Page.IsPostBack)
        {
            RptQueryBll bll = new RptQueryBll();
            DataTable dt = bll.GetAllSeason();
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow dr = dt.NewRow();
                dr["season_id"] = "-1";
                dr["season_name"] = "全部";
                dt.Rows.Add(dr);
                this.ddlSeason.DataSource = dt;
                this.ddlSeason.DataTextField = "season_name";
                this.ddlSeason.DataValueField = "season_id";
                this.ddlSeason.DataBind();
                this.ddlSeason.SelectedValue = "-1";
            }
        }
        BasePage.RegisterJs("SetDivHegith(5, '', 'SheetDetailDiv');", this.Page);
    }

    protected void btnQuery_Click(object sender, System.EventArgs e)
    {
        // At least one of item number, category or brand must be given; without one the query
        // stops with an alert and no file is produced.
        if (txtItemNo.Text.Trim()=="" && ucItemCls.objNo.Text.Trim()=="" && ucTrandMark.objNo.Text.Trim()=="")
        {
            Alert("类别、品牌、款号至少应选其中一个条件！", this.Page);
            return;
        }

        RptQueryBll bll = new RptQueryBll();
        DataTable dtExcel = new DataTable();
        Dictionary<string, string> conditions = GetConditions();
        dtExcel = bll.GetBranchStock(conditions);

        //导出报表
        Workbook book = new Workbook();
        // The default style is read, changed and assigned back so the Tahoma font applies to the
        // whole workbook.
        Aspose.Cells.Style style = book.DefaultStyle;
        style.Font.Name = "Tahoma";
        book.DefaultStyle = style;
        CreateStaticData(book, dtExcel);
        // The file name includes GVar.OperId, and SaveType.OpenInExcel writes the workbook
        // straight into the current Response.
        book.Save("Information" + GVar.OperId + ".xls", Aspose.Cells.FileFormatType.Excel2003, Aspose.Cells.SaveType.OpenInExcel, Response);
    }


    /// <summary>
    /// Each filter is trimmed and added only when non-blank. oper_id, login_branch_no and
    /// trade_type are always added, and the dictionary is then passed by ref to
    /// GetDataGrantConditions for further entries.
    /// </summary>
    private Dictionary<string, string> GetConditions()
    {
        Dictionary<string, string> conditions = new Dictionary<string, string>();
        if (ucWarehouse.objNo.Text.Trim() != "")
        {
            conditions.Add("branch_no", ucWarehouse.objNo.Text.Trim());
        }
        if (txtItemNo.Text.Trim() != "")
        {
            conditions.Add("item_no", txtItemNo.Text.Trim());
        }
        if (ucItemCls.objNo.Text.Trim() != "")
        {
            conditions.Add("item_clsno", ucItemCls.objNo.Text.Trim());
        }
        if (txtItemSubno.Text.Trim() != "")
        {
            conditions.Add("item_subno", txtItemSubno.Text.Trim());
        }
        if (ucTrandMark.objNo.Text.Trim() != "")
        {
            conditions.Add("item_brand", ucTrandMark.objNo.Text.Trim());
        }
        if (this.ucSupplier.objNo.Text.Trim() != "")
        {
            conditions.Add("sup_no", ucSupplier.objNo.Text.Trim());
        }
        if (this.txtBranchArea.objNo.Text.Trim() != "")
        {
            conditions.Add("branch_area", txtBranchArea.objNo.Text.Trim());
        }
        conditions.Add("oper_id", GVar.OperId);
        conditions.Add("login_branch_no", GVar.LoginBranchNo.Trim());
        BDBranchInfoBll bllBranch = new BDBranchInfoBll();
        string trade_type = bllBranch.GetTradeType(GVar.LoginBranchNo.Trim());
        conditions.Add("trade_type", trade_type.Trim());
        GetDataGrantConditions(ref conditions);
        return conditions;
    }


    private void CreateStaticData(Workbook workbook, DataTable dtExcel)
    {
        Worksheet worksheet = workbook.Worksheets[0];
        worksheet.Name = "门店库存分布报表";
        Cells cells = worksheet.Cells;
        try
        {
            DataTable dt = dtExcel;

            // GVar.PriceRight works by character position: index 0 controls the 进价 column and
            // index 2 the 零售价 column. For example, "100" keeps 进价 and removes 零售价.
            if (!GVar.PriceRight.Substring(0, 1).Equals("1"))
                dt.Columns.Remove("进价");
            if (!GVar.PriceRight.Substring(2, 1).Equals("1"))
                dt.Columns.Remove("零售价");
            // Number and price masks come from system settings, with comma-grouped defaults of no
            // and two decimals.
            string strFormatNumber = PubClass.GetSystemValue("NumberMask", "#,###,###,##0").Trim();
            string strFormatPrice = PubClass.GetSystemValue("PriceMask", "#,###,###,##0.00").Trim();

            // The copy's columns are created without a type, so they hold strings and can take the
            // formatted text.
            DataTable dtNew = new DataTable();
            for (int j = 0; j < dt.Columns.Count; j++)
            {
                DataColumn dc = new DataColumn(dt.Columns[j].ColumnName);
                dtNew.Columns.Add(dc);
            }
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow newrow = dtNew.NewRow();
                foreach (DataColumn col in dt.Columns)
                {
                    // Matching uses Contains, so every column whose name includes 库存数量 is
                    // formatted. With the default mask, 1500 becomes "1,500".
                    if (col.ColumnName.Contains("库存数量"))
                    {
                        var colvalue = dt.Rows[i][col.ColumnName];
                        var colvalue2 = Convert.ToDouble(colvalue).ToString(strFormatNumber);
                        newrow[col.ColumnName] = colvalue2;

                    }
                    else if (col.ColumnName.Contains("进价") || col.ColumnName.Contains("零售价"))
                    {
                        var colvalue = dt.Rows[i][col.ColumnName];
                        // With the default price mask, 12.5 becomes "12.50".
                        var colvalue2 = Convert.ToDouble(colvalue).ToString(strFormatPrice);
                        newrow[col.ColumnName] = colvalue2;
                    }
                    else
                    {
                        newrow[col.ColumnName] = dt.Rows[i][col.ColumnName];//原始值
                    }
                }
                if (newrow != null)
                    dtNew.Rows.Add(newrow);
            }
            // Writes the table with its column names as a header row, starting at the top-left
            // cell.
            cells.ImportDataTable(dtNew, true, 0, 0);
        }
        catch (Exception ex)
        {
            // The error is only alerted; the method returns normally, so btnQuery_Click still
            // saves and sends the workbook.
            BasePage.Alert(ex.Message, Page);
        }
    }
}
