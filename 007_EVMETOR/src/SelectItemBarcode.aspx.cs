/*
 * Shows an item's barcode rows as server table rows in a popup and exposes two AjaxPro methods
 * that tell client script whether to prompt. Page_Load takes itemNo from the query string and
 * closes the window when it is missing. Otherwise it builds the table on first load from
 * GetItemBarcodeData, using the BranchNo query value or GVar.StockNo. btnOk_Click saves the
 * collected barcode quantities in one batch; when there are none, it deletes the sheet's rows for
 * the item and clears hidTotalQty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using EVMETOR.Common;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.WebControl;
using AjaxPro;

/// <summary>
/// 选择不同的条码编号.
/// </summary>
public partial class CommonPage_SelectItemBarcode : BasePage
{
    private BDItemInfoBll bdItemInfoBll = new BDItemInfoBll();
    private BDBaseCodeBll dbBaseCodeBll = new BDBaseCodeBll();
    private string itemNo = string.Empty; //商品编号
    private string sheetNo = string.Empty; //单据编号
    private string isLP=string.Empty; //是否面辅料商品

    protected HtmlHead Head1;
    protected HtmlForm form1;
    protected ScriptManager ScriptManager1;
    protected Table tblItemBarcode;
    protected UpdatePanel UpdatePanel1;
    protected HiddenField hidTotalQty;
    protected TextBox hidTransNo;
    protected TextBox hidTransNo2;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Registration runs on every request, before the itemNo check.
        AjaxPro.Utility.RegisterTypeForAjax(typeof(CommonPage_ColorSizeQtyDialog), Page); //ajax类注册

        this.itemNo = Request.QueryString["itemNo"];
        if (!Page.IsPostBack)
        {
            if (string.IsNullOrEmpty(this.itemNo))
            {
                WindowClose(Page);
                return;
            }
            this.BindTable(this.itemNo);
        }

        RegisterJs2("setselect", "selectText();", Page);
    }

    private void BindTable(string itemNo)
    {
        string strQueryBrandNo = "";
        if (Request.QueryString["BranchNo"] == null)
        {
            strQueryBrandNo = GVar.StockNo.Trim();
        }
        else
        {
            strQueryBrandNo = Request.QueryString["BranchNo"].ToString().Trim();
        }
        DataTable dt = this.bdItemInfoBll.GetItemBarcodeData(itemNo, strQueryBrandNo.Trim());

        TableRow tableRow;
        TableCell tableCell;
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            tableRow = new TableRow();
            // Even-indexed rows (0, 2, 4, ...) get the Row class and left-aligned text; odd rows
            // keep the table's default style.
            if (i % 2 == 0)
            {
                tableRow.CssClass = "Row";
                tableRow.Style.Add("Text-align", "left");
            }

            // The row id combines the trimmed color and size codes, e.g. color 01 and size M give
            // tr_01_M, so client script has one handle for each color and size pair.
            tableRow.ID = "tr_" + dt.Rows[i]["color_code"].ToString().Trim() + "_" + dt.Rows[i]["size_code"].ToString().Trim();
            // Only the first six columns are copied, by position, so the data must have at least
            // six. The sixth is treated as a number: it is right-aligned and passed through
            // PubClass.FormatNum.
            for (int j = 0; j < 6; j++)
            {
                tableCell = new TableCell();
                tableCell.Text = dt.Rows[i][j].ToString();
                if (j == 5)
                {
                    tableCell.Style.Add("Text-align", "right");
                    tableCell.Text = PubClass.FormatNum(tableCell.Text);
                }
                tableRow.Controls.Add(tableCell);
            }
            this.tblItemBarcode.Rows.Add(tableRow);
        }
    }

    /// <summary>
    /// 获取商品条码编号信息.
    /// </summary>
    private DataTable GetItemBarcodeData(string itemNo)
    {
        return this.bdItemInfoBll.GetItemBarcodeData(itemNo);
    }



    protected void btnOk_Click(object sender, EventArgs e)
    {
        string itemNo = Request.QueryString["itemNo"];
        IList<t_im_sheet_barcode_qty> models = new List<t_im_sheet_barcode_qty>();
        BDItemBarcodeBll bll = new BDItemBarcodeBll();
        IMSheetBarcodeQtyBll imSheetBarcodeQtyBll = new IMSheetBarcodeQtyBll();
        if (models.Count > 0)
        {
            imSheetBarcodeQtyBll.BatchSave(models);
        }
        else
        {
            imSheetBarcodeQtyBll.BatchDel(this.sheetNo, itemNo);

            this.hidTotalQty.Value = "";
        }
    }

    [AjaxPro.AjaxMethod]
    public static string IsAlertZero(string transNo)
    {
        string promptzero = PubClass.GetSystemValue("prompt_zero");
        string strTransNo = transNo.Trim();
        // The trimmed number is compared exactly with RO, SO and DO, but IO matches anywhere in
        // it, so any number containing IO also gets the prompt_zero setting; everything else gets
        // 0.
        if (strTransNo == "RO" || strTransNo == "SO" || strTransNo == "DO" || strTransNo.Contains("IO"))
        {
            return promptzero;
        }
        else
        {
            return "0";
        }
    }

    [AjaxPro.AjaxMethod]
    public static string IsAlertCheck(string transNo)
    {
        string IsStrictCheck = PubClass.GetSystemValue("so_negative");
        // Unlike IsAlertZero, transNo is not trimmed here, so only an exact SO can return the
        // so_negative setting, and only when that setting trims to 1.
        if (transNo == "SO")
        {
            if (IsStrictCheck.Trim() == "1")
            {
                return IsStrictCheck;
            }

            return "0";
        }

        return "0";
    }
}
