/*
 * Shows a dialog for entering quantities of one item across its color and size codes, and saves
 * them against a sheet. Page_Load reads the item, sheet, transaction and LP flags from the query
 * string, builds a color-by-size grid of text boxes filled from saved quantities, and lists the
 * item's barcodes below it. The radio handlers rebuild the grid as color rows or size rows.
 * btnOk_Click walks the same color and size lists in the same order to rebuild each box ID, reads
 * the posted values and batch-saves them, or deletes the item's lines when nothing was entered.
 * Two AjaxPro methods let the client script read system settings that decide whether to warn on
 * zero or negative quantities.
 */
using System;
using System.Data;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using System.Drawing;
using AjaxPro;

public partial class CommonPage_ColorSizeQtyDialog : BasePage
{
    /// <summary>
    /// Shared by BindTable, the grid builders and btnOk_Click for the barcode and color/size
    /// lookups, so every request uses the same two instances.
    /// </summary>
    BDItemInfoBll bdItemInfoBll = new BDItemInfoBll();
    BDBaseCodeBll dbBaseCodeBll = new BDBaseCodeBll();
    /// <summary>
    /// Set from the query string on every request in Page_Load, which runs before the radio change
    /// events that rebuild the grid from these fields.
    /// </summary>
    string itemNo = string.Empty;
    string sheetNo = string.Empty;
    /// <summary>
    /// Empty or missing values are normalised to "0" in Page_Load; only "1" changes behaviour, by
    /// disabling the batch quantity box.
    /// </summary>
    string isLP = string.Empty; //是否是LP对应的货品

    protected void Page_Load(object sender, EventArgs e)
    {
        // Registers the page type with AjaxPro so the client can call IsAlertZero and
        // IsAlertCheck.
        AjaxPro.Utility.RegisterTypeForAjax(typeof(CommonPage_ColorSizeQtyDialog), this.Page); 
        //Get itemno and sheetno
        this.itemNo = Request.QueryString["itemNo"];
        this.sheetNo = Request.QueryString["sheetNo"];
        this.isLP = Request.QueryString["islp"];
        // transNo must be present in the query string; without it ToString throws before the
        // sheetNo and itemNo checks below are reached.
        hidTransNo2.Text = Request.QueryString["transNo"].ToString().Trim();  //此隐藏域专门用来记录transno用以解决调完size之后无QTANTY的问题
        hidTransNo.Text = Request.QueryString["transNo"].ToString().Trim();

        // The grid code compares against two-letter codes such as "SO" and "CR", so longer values
        // are cut to their first two characters, for example "SO01" becomes "SO", while
        // hidTransNo2 keeps the full text.
        if (hidTransNo.Text.Trim().Length > 2)
        {
            hidTransNo.Text = hidTransNo.Text.Substring(0, 2);
        }

        if (this.isLP == null || this.isLP == string.Empty)
        {
            this.isLP = "0";
        }
        if (this.isLP == "1") //如果是碎货对应的货品,那就unable txtbacthqty
        {
            this.txtBatchQty.Disabled = true;
        }
        // On postbacks the grid is not rebuilt here; btnOk_Click reads values straight from
        // Request.Form and the radio handlers rebuild the grid themselves.
        if (!Page.IsPostBack) //初次加载页面
        {
            //Valid parameters
            if (string.IsNullOrEmpty(sheetNo))
            {
                // An empty sheet or item number closes the dialog and returns early, so neither
                // table is built and the selectText script below is not registered.
                WindowClose(Page);
                return;
            }
            if (string.IsNullOrEmpty(itemNo))
            {
                WindowClose(Page);
                return;
            }
            this.BuildColorSizeCrossTable(sheetNo, itemNo);
            this.BindTable(itemNo);
        }
        // Registered on every request that passes the checks above, including postbacks.
        RegisterJs2("setselect", "selectText();", Page);
    }
    
    /// <summary>
    /// 创建颜色尺码表
    /// </summary>
    private void BuildColorSizeCrossTable(string sheetNo, string itemNo)
    {
        // sheetNo is not used here; the grid always starts in the color-rows layout on first load.
        this.ColorSizeCrossTable(itemNo);
    }

    /// <summary>
    /// Bind Table
    /// </summary>
    /// <param name="itemNo"></param>
    private void BindTable(string itemNo)
    {
        // The branch comes from the BranchNo query value when present, otherwise from the global
        // stock number.
        string branchNo = "";
        //根据款号获取条码数据表
        if (Request.QueryString["BranchNo"] == null)
        {
            branchNo = GVar.StockNo.Trim();
        }
        else
        {
            branchNo = Request.QueryString["BranchNo"].ToString().Trim();
        }
        // Each barcode row becomes one table row; the loop expects at least six columns, and also
        // color_code and size_code columns for the row ID.
        DataTable dtBarcodeData = bdItemInfoBll.GetItemBarcodeData(itemNo, branchNo.Trim());
        TableRow row;
        TableCell cell;
        for (int r = 0; r < dtBarcodeData.Rows.Count; r++)
        {
            row = new TableRow();
            // Only even-indexed rows get the Row class and left alignment, which gives alternate
            // row striping starting at the first row.
            if (r % 2 == 0)
            {
                row.CssClass = "Row";
                row.Style.Add("Text-align", "left");
            }

            // The row ID joins color and size codes, for example color "01" and size "M" give
            // "tr_01_M", so selectBarcodeRow on the client can find the matching barcode row.
            row.ID = "tr_" + dtBarcodeData.Rows[r]["color_code"].ToString().Trim()
                             + "_"
                             + dtBarcodeData.Rows[r]["size_code"].ToString().Trim();

            //Create cells
            for (int c = 0; c < 6; c++)
            {
                cell = new TableCell();
                cell.Text = dtBarcodeData.Rows[r][c].ToString();
                //第六列右对齐
                if (5 == c)
                {
                    cell.Style.Add("Text-align", "right");
                    cell.Text = PubClass.FormatNum(cell.Text);
                }
                row.Controls.Add(cell);
            }
            tblItemBarcode.Rows.Add(row);
        }
    }

    /// <summary>
    /// Get Barcode Data
    /// </summary>
    /// <param name="itemNo">款号</param>
    /// <returns>条码数据</returns>
    private DataTable GetItemBarcodeData(string itemNo)
    {
        //根据款号获取条码数据表
        return bdItemInfoBll.GetItemBarcodeData(itemNo);        
    }
    
    /// <summary>
    /// create cross table
    /// </summary>
    /// <param name="itemNo"></param>
    private void ColorSizeCrossTable(string itemNo)
    {
        // The color-size data fetched here is not read by the grid; rows come from dtColor and
        // columns from dtSize.
        DataTable dtBarcodeData = new DataTable();
        DataTable dtColor = new DataTable();
        DataTable dtSize = new DataTable();

        dtBarcodeData = this.GetColorSizeData(itemNo);
        dtColor = this.GetColorData(itemNo);
        dtSize = this.GetSizeData(itemNo);

        TableRow row = new TableRow();
        TableCell cell = new TableCell();
        
        #region Set Header Row & Column
        row = new TableRow();
        row.HorizontalAlign = HorizontalAlign.Center;
        cell = new TableCell();
        cell.Text = "颜色 / 尺码";
        cell.Style.Add("background-color", "#E8E8E8");
        cell.BorderColor = Color.DarkGray;
        row.Cells.Add(cell);
        // Loops one step past the size count so the last header cell is the totals column; with 3
        // sizes this adds 3 size headers then a 4th "合计" cell.
        for (int i = 0; i <= dtSize.Rows.Count; ++i)
        {
            cell = new TableCell();
            if (i < dtSize.Rows.Count)
            {
                cell.Text = dtSize.Rows[i]["code_name"].ToString().Trim();//尺码
            }
            else
            {
                cell.Text = "合计";
                cell.Font.Bold = true;
            }
            cell.Style.Add("background-color", "#E8E8E8");
            cell.BorderColor = Color.DarkGray;
            row.Cells.Add(cell);
        }

        tblColorSize.Rows.Add(row);
        #endregion

        #region Set Data Row & Column
        IMSheetBarcodeQtyBll imSheetBarcodeQtyBll = new IMSheetBarcodeQtyBll();
        BDItemBarcodeBll bDItemBarcodeBll = new BDItemBarcodeBll();

        #region Declare Variables

        string barcode = string.Empty;
        Decimal cellTemp = 0;
        string cellText = string.Empty;
        // One running total per size column; sizes without a saved quantity add nothing, so their
        // entry stays 0.
        decimal[] dSum = new decimal[dtSize.Rows.Count];
        #endregion

        Label lblTemp;
        TextBox cellBox;

        // n counts every box across the whole grid in color-major order and is appended to each
        // box ID; btnOk_Click must walk colors and sizes in the same order for its own counter to
        // rebuild the same IDs.
        int n = 0;
        for (int r = 0; r < dtColor.Rows.Count; ++r)
        {
            row = new TableRow();

            cell = new TableCell();
            lblTemp = new Label();
            lblTemp.Text = dtColor.Rows[r]["code_name"].ToString().Trim();//第一列显示颜色
            cell.Style.Add("background-Color", "#E8E8E8");
            cell.Style.Add("text-align", "center");
            cell.Controls.Add(lblTemp);
            row.Cells.Add(cell);
            row.Style.Add("height", "25px");
            // Running total for the current color row, shown in its last cell.
            decimal dTemp = 0;

            for (int c = 0; c < dtSize.Rows.Count; ++c)
            {
                cell = new TableCell();
                cellBox = new TextBox();

                cellBox.ID = "txt_" + dtColor.Rows[r]["code_id"].ToString().Trim()
                               + "_" + dtSize.Rows[c]["code_id"].ToString().Trim() + "_" + n;
                n++;
                cellBox.Width = Unit.Pixel(42);
                cellBox.Height = Unit.Pixel(15);
                cellBox.CssClass = "TextBox";
                cellBox.Style.Add("text-align", "center");
                cell.Style.Add("text-align", "center");

                //Get Barcode
                barcode = bDItemBarcodeBll.GetBarcodeByItemNoColorSize(itemNo,
                                                                       dtColor.Rows[r]["code_id"].ToString().Trim(),
                                                                       dtSize.Rows[c]["code_id"].ToString().Trim());

                cellText = string.Empty;
                // When no barcode exists for this color and size, the quantity lookup is skipped
                // and the box shows a formatted zero.
                if (!string.IsNullOrEmpty(barcode))
                {
                    //根据 SheetNo , ItemNo , Barcode 获取数量gf
                    cellText = imSheetBarcodeQtyBll.GetQtyBySheetItemBarcode(sheetNo, itemNo, barcode);
                }
                if (cellText == "")
                {
                    cellBox.Text = PubClass.FormatNum("0");
                }
                else
                {
                    // Row and column totals add the formatted box text parsed back to decimal, so
                    // the totals match what the boxes show.
                    cellTemp = Convert.ToDecimal(cellText);
                    cellBox.Text = PubClass.FormatNum(cellTemp);
                    dTemp += Convert.ToDecimal(cellBox.Text);
                    dSum[c] += Convert.ToDecimal(cellBox.Text);
                }
                
                // rownum and colnum let the client-side setSumValue find which row and column
                // totals to update after an edit.
                cellBox.Attributes.Add("rownum", r.ToString());
                cellBox.Attributes.Add("colnum", c.ToString());
                //判断是出库单否负库存订货
                if (hidTransNo.Text == "SO")
                {
                    if (PubClass.GetSystemValue("so_negative").Trim() == "1")
                    {
                        //允许负
                        cellBox.Attributes.Add("onblur", "checkObject(this,15);setSumValue(this);");
                    }
                    else
                    {
                        //不允许负
                        cellBox.Attributes.Add("onblur", "checkObject(this,5);setSumValue(this);");
                    }
                }
                else if (hidTransNo.Text == "CR")
                {
                    if (PubClass.GetSystemValue("cr_sheet_realqty").Trim() == "1")
                    {
                        cellBox.Attributes.Add("onblur", "checkObject(this,15);setSumValue(this);");
                    }
                    else
                    {
                        cellBox.Attributes.Add("onblur", "checkObject(this,5);setSumValue(this);");
                    }
                }
                else
                {
                    cellBox.Attributes.Add("onblur", "checkObject(this,5);setSumValue(this);");
                }

                cellBox.Attributes.Add("onclick", "selectBarcodeRow(this)");


                // Only the first box of the first row gets the default focus script.
                if (r == 0 && c == 0)
                {
                    //设置第一个textbox的默认焦点
                    RegisterJs2("setfirstfocus", "try{document.all." + cellBox.ID.Replace('.', '_') + ".focus();document.all." + cellBox.ID.Replace('.', '_') + ".select();}catch(e){}", Page);
                }

                cell.Controls.Add(cellBox);
                cell.Attributes.Add("text-align", "center");
                row.Cells.Add(cell);

            }
            lblTemp = new Label();
            cell = new TableCell();
            // lbl_row_sum_ IDs use the row index r, matching the rownum attribute the client
            // script reads.
            lblTemp.ID = "lbl_row_sum_" + r.ToString();
            lblTemp.Text = dTemp.ToString();
            cell.Style.Add("text-align", "center");
            cell.Controls.Add(lblTemp);
            row.Cells.Add(cell);
            tblColorSize.Rows.Add(row);
        }

        row = new TableRow();

        Decimal dSumValue = 0;
        // Runs dtSize.Rows.Count + 2 times: index 0 is the "合计" label, indexes 1 to the size count
        // show each column total, and the last index shows the grand total. With column totals 3
        // and 4 the cells read 合计, 3, 4 and the formatted 7.
        for (int i = 0; i <= dtSize.Rows.Count + 1; ++i)
        {
            cell = new TableCell();
            lblTemp = new Label();
            if (i == 0)
            {
                lblTemp.Text = "合计";
                lblTemp.Font.Bold = true;
                cell.Style.Add("background-Color", "#E8E8E8");
            }
            else
            {
                // Labels are offset by one, so lbl_col_sum_0 is the first size column and
                // lbl_col_sum_{size count} holds the grand total.
                lblTemp.ID = "lbl_col_sum_" + (i - 1).ToString();

                if (i <= dtSize.Rows.Count)
                {
                    lblTemp.Text = dSum[i - 1].ToString();
                    dSumValue += dSum[i - 1];
                }

                if (i == dtSize.Rows.Count + 1)
                {
                    // The grand total cell is formatted, while the per-column totals above use
                    // plain decimal ToString.
                    lblTemp.Text = PubClass.FormatNum(dSumValue);
                }
            }
            cell.Style.Add("text-align", "center");
            cell.Controls.Add(lblTemp);
            row.Cells.Add(cell);
        }

        tblColorSize.Rows.Add(row);

        // The formatted grand total is copied to the hidden field so the client can read the total
        // quantity.
        this.hidTotalQty.Value = PubClass.FormatNum(dSumValue);

        #endregion
    }
    /// <summary>
    /// create size*color cross table
    /// </summary>
    private void SizeColorCrossTable(string itemNo)
    {
        // Builds the same grid as ColorSizeCrossTable with the axes swapped: sizes become rows and
        // colors become columns.
        DataTable dtBarcodeData = new DataTable();
        DataTable dtColor = new DataTable();
        DataTable dtSize = new DataTable();

        dtBarcodeData = this.GetColorSizeData(itemNo);
        dtColor = this.GetColorData(itemNo);
        dtSize = this.GetSizeData(itemNo);

        TableRow row = new TableRow();
        TableCell cell = new TableCell();

        #region Set Header Row & Column
        row = new TableRow();
        row.HorizontalAlign = HorizontalAlign.Center;
        cell = new TableCell();
        cell.Text = "尺码 / 颜色";
        cell.Style.Add("width", "90px");
        cell.Style.Add("background-color", "#E8E8E8");
        cell.BorderColor = Color.DarkGray;
        row.Cells.Add(cell);
        for (int i = 0; i <= dtColor.Rows.Count; ++i)
        {
            cell = new TableCell();
            if (i < dtColor.Rows.Count)
            {
                cell.Text = dtColor.Rows[i]["code_name"].ToString().Trim();//颜色
            }
            else
            {
                cell.Text = "合计";
                cell.Font.Bold = true;
            }
            cell.Style.Add("background-color", "#E8E8E8");
            cell.BorderColor = Color.DarkGray;
            row.Cells.Add(cell);
        }

        tblColorSize.Rows.Add(row);
        #endregion

        #region Set Data Row & Column
        IMSheetBarcodeQtyBll imSheetBarcodeQtyBll = new IMSheetBarcodeQtyBll();
        BDItemBarcodeBll bDItemBarcodeBll = new BDItemBarcodeBll();

        #region Declare Variables

        string barcode = string.Empty;
        string cellText = string.Empty;
        Decimal cellTemp = 0;
        // Column totals are now per color, sized to the color count.
        decimal[] dSum = new Decimal[dtColor.Rows.Count];
        #endregion

        Label lblTemp;
        TextBox cellBox;

        //行
        int n = 0;
        for (int r = 0; r < dtSize.Rows.Count; ++r)
        {
            row = new TableRow();
            cell = new TableCell();

            //第一列显示尺码
            lblTemp = new Label();
            lblTemp.Text = dtSize.Rows[r]["code_name"].ToString().Trim();
            cell.Style.Add("background-Color", "#E8E8E8");
            cell.Controls.Add(lblTemp);
            cell.Style.Add("text-align", "center");
            row.Cells.Add(cell);
            row.Style.Add("height", "25px");
            decimal dTemp = 0;

            for (int c = 0; c < dtColor.Rows.Count; ++c)
            {
                cell = new TableCell();
                cellBox = new TextBox();
                // The ID keeps the color code before the size code even though rows are sizes,
                // matching what btnOk_Click builds for this layout.
                cellBox.ID = "txt_" + dtColor.Rows[c]["code_id"].ToString().Trim()
                                + "_" + dtSize.Rows[r]["code_id"].ToString().Trim() + "_" + n;
                n++;
                cellBox.Width = Unit.Pixel(42);
                cellBox.Height = Unit.Pixel(15);
                cellBox.CssClass = "TextBox";
                cellBox.Style.Add("text-align", "center");
                cell.Style.Add("text-align", "center");

                //Get Barcode
                barcode = bDItemBarcodeBll.GetBarcodeByItemNoColorSize(itemNo,
                                                                       dtColor.Rows[c]["code_id"].ToString().Trim(),
                                                                       dtSize.Rows[r]["code_id"].ToString().Trim());

                //根据 SheetNo , ItemNo , Barcode 获取数量
                cellText = imSheetBarcodeQtyBll.GetQtyBySheetItemBarcode(sheetNo, itemNo, barcode);
                if (cellText == "")
                {
                    cellBox.Text = PubClass.FormatNum("0");
                }
                else
                {
                    cellTemp = Convert.ToDecimal(cellText);
                    cellBox.Text = PubClass.FormatNum(cellTemp);
                    dTemp += Convert.ToDecimal(cellBox.Text);
                    dSum[c] += Convert.ToDecimal(cellBox.Text);
                }
                // rownum here is the size index and colnum the color index, so the client totals
                // follow the swapped layout.
                cellBox.Attributes.Add("rownum", r.ToString());
                cellBox.Attributes.Add("colnum", c.ToString());
                //判断是出库单否负库存订货
                if (hidTransNo.Text == "SO")
                {
                    if (PubClass.GetSystemValue("so_negative").Trim() == "1")
                    {
                        //允许负
                        cellBox.Attributes.Add("onblur", "checkObject(this,15);setSumValue(this);");
                    }
                    else
                    {
                        //不允许负
                        cellBox.Attributes.Add("onblur", "checkObject(this,5);setSumValue(this);");
                    }
                }
                else if (hidTransNo.Text == "CR")
                {
                    if (PubClass.GetSystemValue("cr_sheet_realqty").Trim() == "1")
                    {
                        cellBox.Attributes.Add("onblur", "checkObject(this,15);setSumValue(this);");
                    }
                    else
                    {
                        cellBox.Attributes.Add("onblur", "checkObject(this,5);setSumValue(this);");
                    }
                }
                else
                {
                    cellBox.Attributes.Add("onblur", "checkObject(this,5);setSumValue(this);");
                }
                // No default focus script is registered in this layout; the first-focus script is
                // only added by ColorSizeCrossTable.
                cellBox.Attributes.Add("onclick", "selectBarcodeRow(this)");
                cell.Controls.Add(cellBox);
                cell.Attributes.Add("text-align", "center");
                row.Cells.Add(cell);
            }
            cell = new TableCell();
            lblTemp = new Label();
            lblTemp.ID = "lbl_row_sum_" + r.ToString();
            lblTemp.Text = dTemp.ToString();
            cell.Style.Add("text-align", "center");
            cell.Controls.Add(lblTemp);
            row.Cells.Add(cell);
            tblColorSize.Rows.Add(row);
        }

        row = new TableRow();

        Decimal dSumValue = 0;
        // Same footer pattern as ColorSizeCrossTable with colors as columns: label cell, one total
        // per color, then the formatted grand total.
        for (int i = 0; i <= dtColor.Rows.Count + 1; ++i)
        {
            cell = new TableCell();
            lblTemp = new Label();
            if (i == 0)
            {
                lblTemp.Text = "合计";
                lblTemp.Font.Bold = true;
                cell.Style.Add("background-Color", "#E8E8E8");
            }
            else
            {
                lblTemp.ID = "lbl_col_sum_" + (i - 1).ToString();

                if (i <= dtColor.Rows.Count)
                {
                    lblTemp.Text = dSum[i - 1].ToString();
                    dSumValue += dSum[i - 1];

                }

                if (i == dtColor.Rows.Count + 1)
                {
                    lblTemp.Text = PubClass.FormatNum(dSumValue);
                }
            }
            cell.Style.Add("text-align", "center");

            cell.Controls.Add(lblTemp);
            row.Cells.Add(cell);
        }

        tblColorSize.Rows.Add(row);

        // The hidden total is refreshed on every rebuild, so switching layouts gives the same
        // formatted grand total.
        this.hidTotalQty.Value = PubClass.FormatNum(dSumValue);

        #endregion
    }

    /// <summary>
    /// Get Size Data
    /// </summary>
    private DataTable GetSizeData(string itemNo)
    {
        // Size rows must provide code_id and code_name columns, which the grid builders and
        // btnOk_Click read.
        DataTable dtSize = dbBaseCodeBll.SizeList(itemNo);
        return dtSize;
    }
    /// <summary>
    /// Get Color Data
    /// </summary>
    private DataTable GetColorData(string itemNo)
    {
        // Color rows must provide code_id and code_name columns; their order fixes the box ID
        // counters, so both the render and the save paths must get them in the same order.
        DataTable dtColor = dbBaseCodeBll.ColorList(itemNo);        
        return dtColor;
    }
    /// <summary>
    /// Get ColorSize ItemNo
    /// </summary>
    private DataTable GetColorSizeData(string itemNo)
    {
        DataTable dtBarcodeData = bdItemInfoBll.GetColorSizeData(itemNo);                
        return dtBarcodeData;
    }

    protected void btnOk_Click(object sender, EventArgs e)
    {
        // Values are read again from the query string rather than the fields, which Page_Load also
        // sets from the same keys.
        string itemNo = Request.QueryString["itemNo"];
        string sheetNo = Request.QueryString["sheetNo"];
        // The two-letter transaction code, not the full value in hidTransNo2, is stored on each
        // saved line.
        string sTransType = hidTransNo.Text.Trim();
        
        DataTable dtColor = this.GetColorData(itemNo);
        DataTable dtSize = this.GetSizeData(itemNo);

        t_im_sheet_barcode_qty imSheetBarcodeModel;
        IList<t_im_sheet_barcode_qty> tempImSheetBarcodeList = new List<t_im_sheet_barcode_qty>();

        BDItemBarcodeBll bDItemBarcodeBll = new BDItemBarcodeBll();
        IMSheetBarcodeQtyBll imSheetBarcodeQtyBll = new IMSheetBarcodeQtyBll();
        string barcode = string.Empty;
        string countTemp = "";
        decimal istextnum = 0;
        int n = 0;

        // The checked radio must match the layout that was rendered, since the counter n only
        // rebuilds the posted box IDs when the loops follow the same row order.
        if (radRowColor.Checked)
        {
            //Create row
            for (int r = 0; r < dtColor.Rows.Count; ++r)
            {
                //Create column
                for (int c = 0; c < dtSize.Rows.Count; ++c)
                {
                    countTemp = Request.Form["txt_" + dtColor.Rows[r]["code_id"].ToString().Trim()
                                   + "_" + dtSize.Rows[c]["code_id"].ToString().Trim() + "_" + n];
                    n++;

                    // Text that does not parse, such as "abc", becomes quantity 0.
                    istextnum = decimal.TryParse(countTemp, out istextnum) ? istextnum : 0;

                    //数据不为空才保存
                    if (countTemp != "")
                    {
                        //获取条码
                        barcode = bDItemBarcodeBll.GetBarcodeByItemNoColorSize(itemNo,
                                                                               dtColor.Rows[r]["code_id"].ToString().Trim(),
                                                                               dtSize.Rows[c]["code_id"].ToString().Trim());

                        imSheetBarcodeModel = new t_im_sheet_barcode_qty();
                        imSheetBarcodeModel.trans_no = sTransType;
                        imSheetBarcodeModel.sheet_no = sheetNo;
                        // line_no is set to 0 for every line built here.
                        imSheetBarcodeModel.line_no = 0;
                        imSheetBarcodeModel.item_no = itemNo;
                        imSheetBarcodeModel.item_barcode = barcode;
                        imSheetBarcodeModel.qty = istextnum;

                        tempImSheetBarcodeList.Add(imSheetBarcodeModel);
                    }
                }
            }
        }
        else if (radRowSize.Checked)
        {
            //Create row
            for (int r = 0; r < dtSize.Rows.Count; ++r)
            {
                //Create column
                for (int c = 0; c < dtColor.Rows.Count; ++c)
                {
                    countTemp = Request.Form["txt_" + dtColor.Rows[c]["code_id"].ToString().Trim()
                                    + "_" + dtSize.Rows[r]["code_id"].ToString().Trim() + "_" + n];
                    n++;

                    istextnum = decimal.TryParse(countTemp, out istextnum) ? istextnum : 0;
                    //数据不为空才保存
                    if (countTemp != "")
                    {
                        //获取条码
                        barcode = bDItemBarcodeBll.GetBarcodeByItemNoColorSize(itemNo,
                                                                               dtColor.Rows[c]["code_id"].ToString().Trim(),
                                                                               dtSize.Rows[r]["code_id"].ToString().Trim());

                        imSheetBarcodeModel = new t_im_sheet_barcode_qty();
                        imSheetBarcodeModel.trans_no = sTransType;
                        imSheetBarcodeModel.sheet_no = sheetNo;
                        imSheetBarcodeModel.line_no = 0;
                        imSheetBarcodeModel.item_no = itemNo;
                        imSheetBarcodeModel.item_barcode = barcode;
                        imSheetBarcodeModel.qty = istextnum;

                        tempImSheetBarcodeList.Add(imSheetBarcodeModel);
                    }
                }
            }
        }

        // When at least one line was collected the list is batch-saved; otherwise all lines for
        // this sheet and item are deleted and the hidden total is cleared.
        if (tempImSheetBarcodeList.Count > 0)
        {
            imSheetBarcodeQtyBll.BatchSave(tempImSheetBarcodeList); 
        }
        else
        {
            imSheetBarcodeQtyBll.BatchDel(sheetNo, itemNo);
            this.hidTotalQty.Value = "";
        }

        // Registered whichever branch ran, so the parent page is notified after both save and
        // delete.
        RegisterJs("ReturnToParent();", Page);
    }
    protected void radRowColor_CheckedChanged(object sender, EventArgs e)
    {
        // Old rows are cleared first so the rebuilt grid is not appended under the previous one;
        // itemNo was already set by Page_Load on this postback.
        this.RemoveTableRows();
        this.ColorSizeCrossTable(this.itemNo);
    }
    protected void radRowSize_CheckedChanged(object sender, EventArgs e)
    {
        this.RemoveTableRows();
        this.SizeColorCrossTable(this.itemNo);
    }
    /// <summary>
    /// 清除透视表所有行
    /// </summary>
    private void RemoveTableRows()
    {
        // Rows are copied to an array first so removals do not change the collection being looped
        // over.
        TableRow[] rows = new TableRow[this.tblColorSize.Rows.Count];
        this.tblColorSize.Rows.CopyTo(rows, 0);
        foreach (TableRow row in rows)
        {
            this.tblColorSize.Rows.Remove(row);
        }
    }

    [AjaxPro.AjaxMethod]
    public static string IsAlertZero(string transNo)
    {
        // The prompt_zero setting is returned only for RO, SO and DO, or any code containing "IO"
        // such as "IO" itself or "XIO"; every other code returns "0". A null transNo throws on
        // Trim.
        string strtemp = PubClass.GetSystemValue("prompt_zero");

        string sTranNo = transNo.Trim();
        if ((sTranNo == "RO") || (sTranNo == "SO") || (sTranNo == "DO") || (sTranNo.Contains("IO")))
        {
            return strtemp;
        }
        else
        {
            return "0";
        }
    }

    [AjaxPro.AjaxMethod]
    public static string IsAlertCheck(string transNo)
    {
        // Returns the so_negative setting only when transNo is exactly "SO" and the trimmed
        // setting equals "1"; the untrimmed setting is returned. transNo is not trimmed here, so
        // "SO " returns "0".
        string strTemp = PubClass.GetSystemValue("so_negative");
        if (transNo == "SO")
        {
            if (strTemp.Trim() == "1")
            {
                return strTemp;
            }
            else
            {
                return "0";
            }
        }
        else
        {
            return "0";
        }
    }
   }
