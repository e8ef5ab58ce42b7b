/*
 * Edits per-item stock targets (lower and upper stock quantities) for one warehouse and optionally
 * one storage location, holding the rows in the grid's DataTable gvStandard.DtSource, which every
 * handler reads and changes. The first request loads rows through setOrderMessage from the
 * item_no, branch_no and place_no query values. Every later postback first merges client-side
 * min/max edits from hidDetailData into that table, then runs one of these: a grid cell edit,
 * adding or deleting a row, adding barcodes picked in bulk, or importing from an Excel file.
 * Saving validates the rows and hands the whole table to UpdateStockTarget. Printing strips blank
 * rows and puts a report object and a JSON copy into session for the client Print script and
 * GetPrintObj, while two AjaxPro methods return hand-built JSON-like strings to client script.
 */
using System;
using System.IO;
using System.Data;
using System.Configuration;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using AjaxPro;//ajax使用
using Microsoft.Reporting.WebForms;  //打印需要
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Newtonsoft.Json;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ESHOP5.PublicComponent;
using EVMETOR.WebControlNew;
using EVMETOR.Common;
using EVMETOR.ESHOP5.Common;
using System.Linq;
using System.Text;
using EVMETOR.ISHOP4.MODEL.Common;
using System.Web.Script.Serialization;

//库存目标
public partial class ProCode_Bas_StockageInput : BasePage
{
    /// <summary>
    /// Item number from the query string, set only on the first request and used to choose the
    /// three-argument setOrderMessage overload; the locals in gvStandard_CellEdit and the
    /// GetItemQty parameter of the same name shadow it.
    /// </summary>
    private string itemNo = string.Empty;
    /// <summary>
    /// Business-layer objects are created with each page instance, so each request gets new ones.
    /// </summary>
    IMStockTargetBll _objStockTarget = new IMStockTargetBll();
    BDPlaceItemInfoBll _objPlaceItenInfo = new BDPlaceItemInfoBll();
    BDItemInfoBll _objItemInfoBll = new BDItemInfoBll();
    /// <summary>
    /// Warehouse and location codes from the query string, filled only on the first GET and passed
    /// straight to setOrderMessage.
    /// </summary>
    private string branchNo = string.Empty;
    private string placeNo = string.Empty;
    private string meunID = string.Empty;

    /// <summary>
    /// Builds up the comma-joined first-column values of an imported sheet; as a page field it
    /// starts empty on every request, and UploadAndImportFile also copies it to ViewState.
    /// </summary>
    string importCardId = "";
    /// <summary>
    /// Set to true after an import and mirrored into ViewState["isImport"] so the value is kept
    /// across postbacks.
    /// </summary>
    private bool isImport;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registered on every request, postbacks included, so client script can call the
        // [AjaxMethod] members GetItemQty and GetItemInfo.
        AjaxPro.Utility.RegisterTypeForAjax(typeof(ProCode_Bas_StockageInput), Page);
        if (!IsPostBack)
        {
            itemNo = SIString.TryStr(Request.QueryString["item_no"]).Trim();
            branchNo = SIString.TryStr(Request.QueryString["branch_no"]).Trim();
            placeNo = SIString.TryStr(Request.QueryString["place_no"]).Trim();

            string jsonUrl = SIString.TryStr(Request.QueryString["JsonUrl"]).Trim();
            // When an item number is given, rows are filtered by item, warehouse and location, and
            // the return link keeps branch_no; otherwise rows are loaded with an empty item and
            // warehouse, and the link carries only menuId.
            if (!string.IsNullOrEmpty(itemNo))
            {
                setOrderMessage(itemNo, branchNo, placeNo);
                // hidReturnUrl holds the link back to the StockageObjective list page that client
                // script navigates to.
                hidReturnUrl.Text = "StockageObjective.aspx?menuId=" + Request.QueryString["menuId"].Trim() + "&branch_no=" + Request.QueryString["branch_no"].Trim();

            }
            else
            {
                setOrderMessage("", "");
                hidReturnUrl.Text = "StockageObjective.aspx?menuId=" + Request.QueryString["menuId"].Trim();
            }

            // JsonUrl is passed on unchanged so the list page gets the same value back.
            if (!string.IsNullOrEmpty(jsonUrl))
            {
                hidReturnUrl.Text += "&JsonUrl=" + jsonUrl;
            }
        }
        // Runs on every request, so the location text box can never be typed into and its value
        // only comes from its selector control.
        txtItemPlace.objTextShow.Attributes.Add("readonly", "readonly");

        if (IsPostBack)
        {
            // 计算出的值在每次回发时写入 DtSource，之后的单元格修改和保存都以表格所示为准
            PrepareDetailDataBeforeSave();
            // Cleared after the merge, so the later PrepareDetailDataBeforeSave calls in this
            // request (btnSave_Click, SaveSheet, Print, btnPrint_Click) return at once and the
            // same edits are not applied twice.
            hidDetailData.Value = string.Empty;
        }
        // Both layout scripts are registered again on every request to size the detail area and
        // fix the grid header.
        RegisterJs2("divHegith", "SetDivHegith(4,'SheetBasic','SheetDetailDiv');", Page);
        RegisterJs2("", "SetHeader('div_RootHeader','gvStandard', 'SheetDetailDiv')", Page);

        // postEventSourceID and postEventArgumentID are the Page constants for __EVENTTARGET and
        // __EVENTARGUMENT, read here so a client __doPostBack with target btnSave can start a save
        // or print without a server button event.
        String evetoccurred2 = Request.Params.Get(postEventSourceID);
        string args = Request.Params.Get(postEventArgumentID);

        // This dispatch runs in Page_Load, before control event handlers, and after the
        // hidDetailData merge above, so SaveSheet and Print see the latest edits.
        if (evetoccurred2 == "btnSave" && !string.IsNullOrEmpty(args))
        {
            if (args == "SaveSheet")
            {
                string retMessage = string.Empty;
                // Both outcomes show retMessage; the returned bool only chooses the branch, and
                // the message text tells the user which case it was.
                if (SaveSheet(ref retMessage))
                {
                    Alert(retMessage, Page);
                }
                else
                {
                    Alert(retMessage, Page);
                }
            }
            else if (args == "PrintSheet")
            {
                Print();
            }
        }
    }
    /// <summary>
    /// Loads stock-target rows by item and warehouse. An empty result clears the warehouse selector
    /// and adds one blank row so the grid always has a line to edit; otherwise the warehouse code
    /// is shown.
    /// </summary>
    private void setOrderMessage(string strItemNO, string strBranchNo)
    {
        DataTable dt = _objStockTarget.SelectMessage(strItemNO, strBranchNo);
        if (dt.Rows.Count < 1)
        {
            txtBranchNo.objNo.Text = string.Empty;
            txtBranchNo.objName.Text = string.Empty;
            dt.Rows.Add(dt.NewRow());
        }
        else
        {
            txtBranchNo.objNo.Text = strBranchNo;
        }

        // The loaded table becomes the grid's working DataTable that all later handlers change in
        // place.
        gvStandard.DtSource = dt;
        gvStandard.DataTableBing();
    }

    /// <summary>
    /// Same as the two-argument overload but also filters by location, and clears or shows the
    /// location selector together with the warehouse.
    /// </summary>
    private void setOrderMessage(string strItemNO, string strBranchNo, string strPlaceNo)
    {
        DataTable dt = _objStockTarget.SelectMessage(strItemNO, strBranchNo, strPlaceNo);
        if (dt.Rows.Count < 1)
        {
            txtBranchNo.objNo.Text = string.Empty;
            txtBranchNo.objName.Text = string.Empty;
            txtItemPlace.objNo.Text = string.Empty;
            txtItemPlace.objName.Text = string.Empty;
            dt.Rows.Add(dt.NewRow());
        }
        else
        {
            txtBranchNo.objNo.Text = strBranchNo;
            txtItemPlace.objNo.Text = strPlaceNo;
        }

        gvStandard.DtSource = dt;
        gvStandard.DataTableBing();
    }

    /// <summary>
    /// Appends an empty row to the working table and rebinds so the user can type a new item into
    /// it.
    /// </summary>
    protected void btnLeft_Click(object sender, EventArgs e)
    {
        gvStandard.DtSource.Rows.Add(gvStandard.DtSource.NewRow());
        gvStandard.DataTableBing();
    }

    /// <summary>
    /// Computes a quantity per item for client script. itemNo is a slash-separated list. Type "3"
    /// uses Num for every item, type "2" asks GetItemDOSale and any other type asks GetItemNoSale,
    /// each with the warehouse and the two day counts. Example: itemNo "A01/B02", type "3", Num 5
    /// gives data:[{item_no:'A01',qty:5},{item_no:'B02',qty:5}].
    /// </summary>
    [AjaxMethod]
    public string GetItemQty(string itemNo, string branchNo, decimal saleDay, decimal overDay, decimal Num, string qtyStyle, string type)
    {

        try
        {
            decimal qty = 0;
            // An empty itemNo still splits to one empty element, and the length check below then
            // returns the message that the details cannot be empty.
            string[] item_no_set = itemNo.Split('/');
            // Validation failures come back with success:true and error:false; client code has to
            // check jalvonor for a non-empty message.
            if (itemNo.Length <= 0)
            {
                return "{success:true, error:false, jalvonor:'明细不能为空！', data:[]}";
            }

            if (type != "3")
            {
                // Both day counts must be above zero, except for type "3", which ignores them and
                // uses the fixed Num.
                if (0 >= saleDay || 0 >= overDay)
                {
                    return "{success:true, error:false, jalvonor:'计算天数不可为0！', data:[]}";
                }
            }

            // Only the length of the warehouse code is checked; any code of six or more characters
            // passes here.
            if (branchNo.Length < 6)
            {
                return "{success:true, error:false, jalvonor:'仓库输入不正确！', data:[]}";
            }

            StringBuilder sbItemQty = new StringBuilder();
            foreach (string item_no in item_no_set)
            {
                // Blank segments, such as the middle of "A01//B02" or the end of "A01/", are
                // skipped and produce no entry.
                if (item_no.Trim() != "")
                {
                    if (type == "3")
                    {
                        qty = Num;
                    }
                    else if (type == "2")
                    {
                        qty = _objStockTarget.GetItemDOSale(item_no, branchNo, saleDay, overDay);
                    }
                    else
                    {
                        qty = _objStockTarget.GetItemNoSale(item_no, branchNo, saleDay, overDay);
                    }
                    // Item numbers are put between single quotes as they are; qty uses decimal
                    // ToString, so 5 becomes 5 and 2.50 becomes 2.50.
                    sbItemQty.Append("{item_no:'" + item_no + "',qty:" + qty.ToString() + "},");
                }
            }

            // Drops the trailing comma. If every segment was blank (itemNo "/"), the builder is
            // empty, Substring gets length -1 and throws, and the catch below returns that
            // message.
            String jsonData = sbItemQty.ToString().Substring(0, sbItemQty.Length - 1);
            return "{success:true, error:false, jalvonor:'', data:[" + jsonData.ToString() + "]}";
        }
        catch (Exception ex)
        {
            // Exceptions come back with error:true and the exception message in jalvonor, still
            // with success:true and without a data member.
            return "{success:true, error:true, jalvonor:'" + ex.Message + "'}";
        }
    }


    //根据商品子码取得商品的一些信息；
    [AjaxMethod]
    public string GetItemInfo(string itemNumber, string branchNo)
    {
        // Resolves the typed barcode to an item number. It rejects discontinued items (sale_flag
        // "2") and items not managed in stock, then looks up the item's stock-target data for the
        // warehouse and checks the operator's class and brand data grants. On success it returns
        // the item fields in a one-element data array.
        try
        {
            string strItemNO = _objItemInfoBll.GetItemNoByBarcode(SIString.TryStr(itemNumber).Trim());//找款号
            DataTable dtData = _objItemInfoBll.GetItemStatus(strItemNO.Trim(), branchNo);
            string strSaleFlag = string.Empty;
            // With no status row the discontinued check is skipped and the item goes on to the
            // stock check.
            if (dtData.Rows.Count > 0 && dtData.Rows != null)
            {
                DataRow dr = dtData.Rows[0];
                strSaleFlag = dr["sale_flag"].ToString().Trim();
                if (strSaleFlag == "2")
                {
                    return "{success:false, error:false, jalvonor:'商品已淘汰，请重新输入！'}";
                }
            }

            // The stock-managed check is given the resolved item number, not the raw input.
            if (!_objItemInfoBll.GetItemStockByBarcode(strItemNO.Trim()))
            {
                return "{success:false, error:false, jalvonor:'商品不管理库存，请重新输入！'}";
            }

            // No stock-target row for this item and warehouse is not an error: the reply is
            // success with an empty data array.
            DataTable dt = _objStockTarget.SelectItemNo(strItemNO.Trim(), branchNo);
            if (dt.Rows.Count > 0 && dt.Rows != null)
            {
                DataRow dr = dt.Rows[0];
                if (dr == null)
                {
                    return "{success:false, error:false, jalvonor:'该商品不存在!'}";
                }
                //仓库控制数据权限
                SheetManageBLL sheetBLL = new SheetManageBLL();
                // GetItemDataGrantBranch checks the item against the operator's granted item
                // classes and brands for this warehouse; on refusal its AlterMessage is returned
                // with error:true.
                if (!sheetBLL.GetItemDataGrantBranch(strItemNO.Trim(),
                    GVar.ItemClsDataGrant, GVar.ItemBrandDataGrant, branchNo, ""))
                {
                    return "{success:false, error:true, jalvonor:'" + sheetBLL.AlterMessage + "'}";
                }
                else
                {
                    // Json.NET turns the Hashtable into one object with these seven keys, values
                    // as strings and min/max trimmed, e.g.
                    // {"item_no":"A01",...,"min_qty":"5","max_qty":"20"}.
                    Hashtable ht = new Hashtable();
                    ht.Add("item_no", dr["item_no"].ToString());
                    ht.Add("item_name", dr["item_name"].ToString());
                    ht.Add("unit_no", dr["unit_no"].ToString());
                    ht.Add("item_size", dr["item_size"].ToString());
                    ht.Add("item_subno", dr["item_subno"].ToString());
                    ht.Add("min_qty", dr["min_qty"].ToString().Trim());
                    ht.Add("max_qty", dr["max_qty"].ToString().Trim());
                    string jsonData = Newtonsoft.Json.JsonConvert.SerializeObject(ht);
                    return "{success:true, error:false, jalvonor:'', data:[" + jsonData.ToString() + "]}";
                }
            }
            else
            {
                return "{success:true, error:false, jalvonor:'', data:[]}";
            }
        }
        catch (Exception e)
        {
            return "{success:false, error:true, jalvonor:'" + e.Message + "'}";
        }
    }

    /// <summary>
    /// HSelectID carries the 1-based number of the selected row, so "3" removes the row at index 2.
    /// A value at or below zero, or beyond the row count, removes nothing.
    /// </summary>
    protected void btnDeleteRow_Click(object sender, EventArgs e)
    {
        int i = SIString.TryInt(HSelectID.Value);
        DataTable dt;
        dt = gvStandard.DtSource;
        if (i > 0 && dt.Rows.Count > i - 1)
        {
            dt.Rows.RemoveAt(i - 1);
            gvStandard.DtSource = dt;
            gvStandard.DataTableBing();
        }

        // After deleting the last row, an empty row is added back so the grid still shows a line
        // to type into.
        if (gvStandard.DtSource.Rows.Count <= 0)
        {
            gvStandard.DtSource.Rows.Add(gvStandard.DtSource.NewRow());
            gvStandard.DataTableBing();
        }
    }

    protected void btnSetData_Click(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// When a location is chosen, the warehouse selector is filled with the branch_no of the first
    /// row found for that location; with no location or no row the warehouse is left as it was.
    /// </summary>
    protected void btnSetBranchData_Click(object sender, EventArgs e)
    {
        string palceNo = txtItemPlace.objNo.Text;
        if (!string.IsNullOrEmpty(palceNo))
        {
            BDItemPlaceBLL bDItemPlaceBLL = new BDItemPlaceBLL();
            DataTable dt = bDItemPlaceBLL.SelectByPlaceNo(palceNo);
            if (dt.Rows.Count > 0)
            {
                txtBranchNo.objNo.Text = dt.Rows[0]["branch_no"].ToString();
            }
        }
    }

    /// <summary>
    /// Guard used before each cell edit: a given location must exist, and a warehouse must be
    /// chosen. On failure it alerts and returns false; an empty location is allowed.
    /// </summary>
    protected bool CheckCellEdit()
    {
        if (!string.IsNullOrEmpty(txtItemPlace.objNo.Text.Trim()))
        {
            bool exsitsFlag = _objPlaceItenInfo.Exists(txtItemPlace.objNo.Text.Trim());
            if (!exsitsFlag)
            {
                Alert("你输入的库位不存在，请重新选择!", this.Page);
                return false;
            }
        }

        if (txtBranchNo.objNo.Text.Trim() == string.Empty)
        {
            Alert("仓库不能为空,请输入！", this.Page);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Runs after a grid cell changes. The new value is already in e.CurrentRow, so oValue is the
    /// edited value. Each column case fills dependent fields or rejects the edit by setting
    /// e.Cancel and alerting.
    /// </summary>
    protected void gvStandard_CellEdit(object sender, EVMETOR.WebControlNew.GridViewCellEventArgs e)
    {
        DataRow dr = e.CurrentRow;
        object oValue = dr[e.ColumnName];
        // Set before any check, so even a rejected edit marks the page as changed; only a
        // successful save sets it back to "0".
        hidIsChange.Text = "1";
        string itemNo = string.Empty;
        string colorId = string.Empty;
        string sizeId = string.Empty;
        string itemBarcode = string.Empty;
        string saleFlag = string.Empty;
        string branchNo = string.Empty;

        // Every column's edit is refused while the location is invalid or no warehouse is set.
        if (!CheckCellEdit())
        {
            e.Cancel = true;
            return;
        }
        switch (e.ColumnName.ToLower())
        {
            case "item_no":
                // Clearing the item number also blanks the item's descriptive columns and sets
                // both quantities to zero, leaving the row empty and skipped by the save.
                if (oValue.ToString().Trim().Equals(string.Empty))
                {
                    dr["item_no"] = string.Empty;
                    dr["item_name"] = string.Empty;
                    dr["item_subno"] = string.Empty;
                    dr["min_qty"] = 0.0000;
                    dr["max_qty"] = 0.0000;
                    dr["unit_no"] = string.Empty;
                    dr["item_size"] = string.Empty;
                    return;
                }

                // The typed value may be a barcode; it is mapped to the item number that the rest
                // of this case uses.
                itemNo = _objItemInfoBll.GetItemNoByBarcode(SIString.TryStr(oValue).Trim());//找款号
                //循环款号
                DataRow[] drr = gvStandard.DtSource.Select(" item_no = '" + itemNo.Trim() + "'");
                if (drr.Length > 1)
                {
                    Alert("页面已经存在[" + itemNo.Trim() + "]商品，请重新输入！", this.Page);
                    e.Cancel = true;
                    return;
                }
                // The warehouse comes from the selector here because the local branchNo shadows
                // the query-string field.
                branchNo = txtBranchNo.objNo.Text.Trim();
                DataTable dtData = _objItemInfoBll.GetItemStatus(itemNo.Trim(), branchNo);
                if (dtData.Rows.Count > 0 && dtData.Rows != null)
                {
                    DataRow dr1 = dtData.Rows[0];
                    saleFlag = dr1["sale_flag"].ToString().Trim();
                    if (saleFlag == "2")
                    {
                        Alert("[" + itemNo.Trim() + "]商品已淘汰，请重新输入！", this.Page);
                        e.Cancel = true;
                        return;
                    }
                }

                if (!_objItemInfoBll.GetItemStockByBarcode(itemNo.Trim()))
                {
                    Alert("[" + itemNo.Trim() + "]商品不管理库存，请重新输入！", this.Page);
                    e.Cancel = true;
                    return;
                }
                // If a stock-target row exists for the item and warehouse, the grid row is filled
                // from it with both quantities reset to zero; if not, FindItemOnCellEdit decides
                // whether to alert or open the item picker.
                DataTable dt = _objStockTarget.SelectItemNo(itemNo.Trim(), branchNo);
                if (dt.Rows.Count > 0 && dt.Rows != null)
                {
                    DataRow dr1 = dt.Rows[0];
                    if (dr1 == null)
                    {
                        // A null first row leaves the grid row as typed and ends the case without
                        // cancelling.
                        break;
                    }

                    dr["item_no"] = dr1["item_no"].ToString().Trim();
                    dr["item_name"] = dr1["item_name"].ToString().Trim();
                    dr["item_subno"] = dr1["item_subno"].ToString().Trim();
                    dr["min_qty"] = 0.0000;
                    dr["max_qty"] = 0.0000;
                    dr["unit_no"] = dr1["unit_no"].ToString().Trim();
                    dr["item_size"] = dr1["item_size"].ToString().Trim();
                }
                else
                {
                    FindItemOnCellEdit(sender, e, oValue.ToString());
                }

                break;

            // A barcode can only be resolved once colour, size and the row's item_id are all set;
            // until then, changing either column does nothing more.
            case "color_id":
            case "size_id":
                colorId = SIString.TryStr(dr["color_id"]).Trim();
                sizeId = SIString.TryStr(dr["size_id"]).Trim();
                itemNo = SIString.TryStr(dr["item_id"]).Trim();
                itemBarcode = string.Empty;
                if (colorId != string.Empty && sizeId != string.Empty && itemNo != string.Empty)
                {
                    itemBarcode = SheetManageBLL.GetItemBarcode(itemNo, colorId, sizeId);
                    if (itemBarcode == string.Empty)
                    {
                        Alert("根据商品编码、颜色和尺码获取的商品子码为空，数据残缺，请检查商品档案！", this.Page);
                        e.Cancel = true;
                        return;
                    }

                    dr["item_barcode"] = itemBarcode;
                    // If stock targets already exist for the resolved barcode, its stored min and
                    // max are copied into the row.
                    DataTable dtBarcode = _objStockTarget.SelectBarcode(itemBarcode);
                    if (dtBarcode.Rows.Count > 0)
                    {

                        hidIsChange.Text = "1";
                        dr["min_qty"] = dtBarcode.Rows[0]["min_qty"].ToString().Trim();
                        dr["max_qty"] = dtBarcode.Rows[0]["max_qty"].ToString().Trim();
                    }
                    //循环子码
                    DataRow[] row = gvStandard.DtSource.Select(" item_barcode = '" + itemBarcode.Trim() + "'");
                    if (row.Length > 1)
                    {
                        dr["item_barcode"] = string.Empty;
                        Alert("商品子码不能重复，请重新输入！！", this.Page);
                        e.Cancel = true;
                        return;
                    }
                }

                break;
            case "max_qty":
                // Quantities are compared as decimals after trimming, with 0 as the fallback.
                // Example: min 10 and a new max of 5 is rejected; a max of 10 is accepted.
                if (SIString.TryDec(dr["max_qty"].ToString().Trim(), 0) < SIString.TryDec(dr["min_qty"].ToString().Trim(), 0))
                {
                    Alert("库存上限数不能小于库存下限数！", this.Page);
                    e.Cancel = true;
                }
                break;
            case "min_qty":
                // The same comparison runs when the lower quantity changes, so min and max can
                // never be left crossed by a single edit.
                if (SIString.TryDec(dr["max_qty"].ToString().Trim(), 0) < SIString.TryDec(dr["min_qty"].ToString().Trim(), 0))
                {
                    Alert("库存下限数不能大于库存上限数！", this.Page);
                    e.Cancel = true;
                }
                break;

        }
    }

    /// <summary>
    /// Handles a typed value that has no stock-target row. ItemExist returning 0 gives a not-found
    /// alert. One or more matches open the column's picker URL with the item number and freQty=1,
    /// targeting this cell's text box, and the box is cleared. setTimeout with 0 defers the popup
    /// until the page script has run.
    /// </summary>
    public void FindItemOnCellEdit(object sender, GridViewCellEventArgs e, string itemNo)
    {
        SheetManageBLL bll = new SheetManageBLL();
        int exists = bll.ItemExist(itemNo.Trim(), "");

        if (exists == 0)
            Alert("商品[" + itemNo.Trim() + "]不存在！", this.Page);
        else if (exists >= 1)
        {
            // The picker URL and its window options come from the edited column's
            // EditClickCellField settings, and the text box is the first control in the edited
            // cell.
            EditClickCellField EditCell = ((GridViewEx)sender).Columns[e.ColumnIndex] as EditClickCellField;
            TextBox txt = ((GridViewEx)sender).Rows[e.RowIndex].Cells[e.ColumnIndex].Controls[0] as TextBox;

            RegisterJs2("OpenPreQty", "setTimeout(function(){PopWindow('" + EditCell.BtnURL + "&item_no=" + itemNo.Trim() + "&freQty=1','" + EditCell.OpenParam + "','" + txt.ClientID + "')},0);", Page);
            txt.Text = string.Empty;
        }
        // The edit is always left not cancelled, so the row keeps whatever the cell now holds.
        e.Cancel = false;
    }

    protected void ctl00_btnGoServer_click(object sender, EventArgs e)
    {
    }

    protected void btnDeleteDetail_click(object sender, EventArgs e)
    {
        // Reuses the row-delete logic, including re-adding an empty row when the table becomes
        // empty.
        btnDeleteRow_Click(sender, e);
    }

    protected void btnExecFunc_click(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Loads the operator's column layout for this menu, with 2 as the settings mode argument, and
    /// then applies the shared column settings.
    /// </summary>
    protected void gvStandard_Bind()
    {
        ColumnsSettingNew.GetSettings(Request["menuId"].Trim(), 2, GVar.OperId, gvStandard);
        ColumnsSettingNew.SetGeneralColunms(gvStandard);
    }

    /// <summary>
    /// Save path that only checks the location and negative upper quantities before writing;
    /// crossed min/max values and blank rows are not filtered here.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {

        try
        {
            if (!string.IsNullOrEmpty(txtItemPlace.objNo.Text.Trim()))
            {
                bool exsitsFlag = _objPlaceItenInfo.Exists(txtItemPlace.objNo.Text.Trim());
                if (!exsitsFlag)
                {
                    Alert("你输入的库位不存在，请重新选择!", this.Page);
                    return;
                }
            }

            PrepareDetailDataBeforeSave();
            for (int i = 0; i < gvStandard.DtSource.Rows.Count; i++)
            {
                // Only rows with an item number are checked; a negative max blocks the whole save,
                // while zero is allowed.
                if (gvStandard.DtSource.Rows[i]["item_no"].ToString().Trim() != "" && SIString.TryDec(gvStandard.DtSource.Rows[i]["max_qty"].ToString().Trim()) < 0)
                {
                    Alert("列表中存在库存上限不能小于0的商品不能保存，请重新输入!", this.Page);
                    return;
                }
                
            }

            // The whole working table is passed, blank rows included, with the current warehouse
            // and location.
            _objStockTarget.UpdateStockTarget(txtBranchNo.objNo.Text.Trim(), txtItemPlace.objNo.Text.Trim(), gvStandard.DtSource);
        }
        catch (Exception ex)
        {
            // Any exception gives a generic failure alert and skips resetting hidIsChange and the
            // success message.
            Alert("保存失败！", this.Page);
            return;
        }

        hidIsChange.Text = "0";
        Alert("保存成功！", this.Page);
    }

    /// <summary>
    /// 保存单据数据
    /// </summary>
    /// <param name="retMessage">提示信息</param>
    /// <returns>是否成功</returns>
    public bool SaveSheet(ref string retMessage)
    {
        // isValue becomes true only when at least one row with an item number passes every check;
        // it decides between "saved" and "nothing to save".
        bool isValue = false;
        try
        {
            retMessage = string.Empty;

            //保存表体数据
            PrepareDetailDataBeforeSave();

            //判断款号是否存在
            List<string> itemNoList = new List<string>();
            // Collects every non-blank item number so they can all be checked against the item
            // master in one call.
            for (int i = 0; i < gvStandard.DtSource.Rows.Count; i++)
            {
                if (gvStandard.DtSource.Rows[i]["item_no"].ToString().Trim() != "")
                {
                    itemNoList.Add(gvStandard.DtSource.Rows[i]["item_no"].ToString().Trim());
                }
            }

            //判断中否人某个款号不存在，找出并返回一个list
            if (itemNoList.Count() > 0)
            {
                // ItemNoNotExists returns the subset of item numbers it cannot find; an empty
                // result lets the save go on.
                itemNoList = _objStockTarget.ItemNoNotExists(itemNoList);
                if (itemNoList.Count > 0)
                {
                    StringBuilder bu = new StringBuilder();
                    foreach (string itemno in itemNoList)
                    {
                        bu.AppendFormat("{0},", itemno);
                    }
                    string itemlist = bu.ToString().TrimEnd(',');
                    // The unknown numbers are comma-joined into the message, e.g. A01 and B02 give
                    // "A01,B02".
                    retMessage = string.Format("款号[{0}]不存在，请检查输入!", itemlist);
                    //删除已加载的无效款号记录
                    DataTable dt = gvStandard.DtSource;
                    // Only rows whose item_no is empty are removed; rows with unknown item numbers
                    // stay for the user to correct. index-- re-examines the row that moved into
                    // the removed slot.
                    for (int index = 0; index < dt.Rows.Count; index++)
                    {
                        DataRow dr = dt.Rows[index];
                        if (string.IsNullOrEmpty(SIString.TryStr(dr["item_no"])))
                        {
                            dt.Rows.Remove(dr);
                            index--;
                        }
                    }

                    // The table is bound through DataSource and DataBind here, not DataTableBing
                    // as elsewhere.
                    gvStandard.DataSource = dt;
                    gvStandard.DataBind();
                    return false;
                }
            }

            #region  检查数据是否完整
            // Validates rows with an item number and removes blank rows in one pass; a blank row
            // skips validation and is then removed.
            for (int i = 0; i < gvStandard.DtSource.Rows.Count; i++)
            {
                if (gvStandard.DtSource.Rows[i]["item_no"].ToString().Trim() != "")
                {
                    // A negative upper quantity stops the save and rebinds the table unchanged.
                    if (SIString.TryDec(gvStandard.DtSource.Rows[i]["max_qty"].ToString().Trim()) < 0)
                    {
                        retMessage = "列表中存在库存上限为0的商品不能保存，请重新输入!";
                        DataTable dt = gvStandard.DtSource;
                        gvStandard.DataSource = dt;
                        gvStandard.DataBind();
                        return false;
                    }

                    // Crossed quantities are only rejected when both are non-zero: min 10 with max
                    // 0 passes, min 10 with max 5 fails.
                    if (SIString.TryDec(gvStandard.DtSource.Rows[i]["max_qty"].ToString().Trim()) < SIString.TryDec(gvStandard.DtSource.Rows[i]["min_qty"].ToString().Trim())
                        &&SIString.TryDec(gvStandard.DtSource.Rows[i]["max_qty"].ToString().Trim())!=0
                        &&SIString.TryDec(gvStandard.DtSource.Rows[i]["min_qty"].ToString().Trim())!=0)

                    {
                        retMessage = "列表中存在库存上限应该大于库存下限，请重新输入!";
                        DataTable dt = gvStandard.DtSource;
                        gvStandard.DataSource = dt;
                        gvStandard.DataBind();
                        return false;
                    }
                    isValue = true;
                }

                //保存时删除空行
                if (gvStandard.DtSource.Rows[i]["item_no"].ToString().Trim() == "")
                {
                    gvStandard.DtSource.Rows.RemoveAt(i);
                    i--;
                }
            }

            // Writes only if rows remain after blank-row removal and at least one valid row was
            // seen.
            if (gvStandard.DtSource.Rows.Count > 0)
            {
                if (isValue)
                {
                    _objStockTarget.UpdateStockTarget(txtBranchNo.objNo.Text.Trim(), txtItemPlace.objNo.Text.Trim(), gvStandard.DtSource);
                    gvStandard.DataTableBing();
                }
            }


            #endregion

        }
        catch (Exception ex)
        {
            // Any exception, from validation or from UpdateStockTarget, ends with a generic
            // failure message and false.
            retMessage = "保存失败！";
            return false;
        }

        //直接保存
        if (!isValue)
        {
            retMessage = "无可保存数据！";
            return false;
        }

        hidIsChange.Text = "0";
        retMessage = "保存成功！";
        return true;

    }

    /// <summary>
    /// Applies quantity edits made in the browser. hidDetailData holds a JSON array of entries with
    /// rowIndex, colName and value; backslashes become forward slashes before deserializing. For
    /// each row, the first entry whose rowIndex equals the row's position and whose column is
    /// min_qty or max_qty (ignoring case) overwrites that cell. Example:
    /// [{rowIndex:0,colName:"max_qty",value:"20"}] sets the first row's max_qty to "20".
    /// </summary>
    private void PrepareDetailDataBeforeSave()
    {
        String strDetail = hidDetailData.Value.Replace("\\", "/");
        // An empty field means no pending edits, and the table stays as it is.
        if (string.IsNullOrEmpty(strDetail)) return;
        JavaScriptSerializer js = new JavaScriptSerializer();
        IList<ItemJsonData> list = js.Deserialize<IList<ItemJsonData>>(strDetail);

        if (list.Count > 0)
        {

            foreach (DataRow row in gvStandard.DtSource.Rows)
            {

                // Entries are matched to rows by position, so they are only right while the rows
                // are in the same order as when the client built the list.
                ItemJsonData item = (from c in list
                                     where c.rowIndex == gvStandard.DtSource.Rows.IndexOf(row) && c.colName.Equals("min_Qty", StringComparison.CurrentCultureIgnoreCase)
                                     select c).FirstOrDefault();
                // DataRow lookup by column name ignores case when only one column matches, so
                // "min_Qty" writes the min_qty column.
                if (item != null) row["min_Qty"] = item.value;


                item = (from c in list
                        where c.rowIndex == gvStandard.DtSource.Rows.IndexOf(row) && c.colName.Equals("max_qty", StringComparison.CurrentCultureIgnoreCase)
                        select c).FirstOrDefault();
                if (item != null) row["max_qty"] = item.value;

            }
        }
    }

    /// <summary>
    /// Adds rows for barcodes picked in bulk. hidItems holds them comma-separated. Each non-empty
    /// barcode not already in the grid must be stock-managed, must not carry supplier flag "C" and
    /// must have a stock-target row, and then becomes a new row with the current location attached.
    /// </summary>
    protected void btnSelectAll_click(object sender, EventArgs e)
    {
        BDItemPlaceBLL bll = new BDItemPlaceBLL();
        string barcodes = hidItems.Text.Trim();
        string palceNo = txtItemPlace.objNo.Text.Trim();
        string[] barcodeArry = barcodes.Split(',');

        if (barcodeArry.Length <= 0)
        {
            return;
        }
        int flag = 0;
        foreach (string barcode in barcodeArry)
        {
            if (!string.IsNullOrEmpty(barcode))
            {
                flag = 0;
                // Linear scan for the same barcode among existing rows; a match skips the barcode
                // without an alert.
                for (int i = 0; i < gvStandard.DtSource.Rows.Count; i++)
                {
                    if (barcode == gvStandard.DtSource.Rows[i]["item_barcode"].ToString().Trim())
                    {
                        flag = 1;
                        break;
                    }
                }
                if (flag != 1)
                {
                    //循环子码
                    DataRow[] dr = gvStandard.DtSource.Select(" item_barcode = '" + barcode.ToString().Trim() + "'");
                    if (dr.Length > 0)
                    {
                        Alert("页面已经存在[" + barcode.ToString().Trim() + "]商品，请重新输入！", this.Page);
                        continue;
                    }

                    if (!_objItemInfoBll.GetItemStockByBarcode(barcode.ToString().Trim()))
                    {
                        Alert("[" + barcode.ToString().Trim() + "]商品不管理库存，请重新输入！", this.Page);
                        continue;
                    }
                    // A supplier flag of "C" rejects the barcode as, per its message, a
                    // joint-operation item that is not stock-managed.
                    if (_objItemInfoBll.GetItemSupFlagByBarCode(barcode.ToString().Trim(), "C"))
                    {
                        Alert("[" + barcode.ToString().Trim() + "]为联营商品，不管理库存，请重新输入！", this.Page);
                        continue;
                    }

                    // A barcode with no stock-target row is skipped without an alert.
                    DataTable dt = _objStockTarget.SelectBarcode(barcode);
                    if (dt.Rows.Count > 0)
                    {

                        hidIsChange.Text = "1";

                        //删除新增的空行假数据
                        if (gvStandard.DtSource.Rows.Count > 0)
                        {
                            // When the first row is blank, Clear empties the whole table;
                            // otherwise only the blank rows are removed, with i-- covering the
                            // shift after each removal.
                            if (gvStandard.DtSource.Rows[0]["item_no"].ToString().Trim() == "")
                            {
                                //清除第一行
                                gvStandard.DtSource.Clear();
                            }
                            else
                            {
                                for (int i = 0; i < gvStandard.DtSource.Rows.Count; i++)
                                {
                                    if (gvStandard.DtSource.Rows[i]["item_no"].ToString().Trim() == "")
                                    {
                                        gvStandard.DtSource.Rows.RemoveAt(i);
                                        i--;
                                    }
                                }
                            }

                        }
                        DataRow row = gvStandard.DtSource.NewRow();
                        row["item_no"] = dt.Rows[0]["item_no"].ToString().Trim();
                        row["item_name"] = dt.Rows[0]["item_name"].ToString().Trim();
                        row["item_subno"] = dt.Rows[0]["item_subno"].ToString().Trim();
                        row["color_id"] = dt.Rows[0]["color_id"].ToString().Trim();
                        row["color_name"] = dt.Rows[0]["color_name"].ToString().Trim();
                        row["size_id"] = dt.Rows[0]["size_id"].ToString().Trim();
                        row["size_name"] = dt.Rows[0]["size_name"].ToString().Trim();
                        row["item_barcode"] = dt.Rows[0]["item_barcode"].ToString().Trim();
                        row["min_qty"] = dt.Rows[0]["min_qty"].ToString().Trim();
                        row["max_qty"] = dt.Rows[0]["max_qty"].ToString().Trim();
                        row["unit_no"] = dt.Rows[0]["unit_no"].ToString().Trim();
                        row["item_size"] = dt.Rows[0]["item_size"].ToString().Trim();
                        // The location name is looked up for each added barcode; place fields are
                        // set only when the location exists, so an empty location leaves them
                        // blank.
                        DataTable dtPlace = bll.SelectByPlaceNo(palceNo);
                        if (dtPlace.Rows.Count>0)
                        {
                            row["place_no"] = palceNo;
                            row["place_name"] = dtPlace.Rows[0]["place_name"].ToString();
                        }
                        gvStandard.DtSource.Rows.Add(row);
                        gvStandard.DtSource.Select("item_no<>''", "item_no DESC");
                    }
                }
            }
        }

        // Rebinds once after all barcodes, so the grid shows every added row together.
        gvStandard.DataTableBing();
    }
    /// <summary>
    /// For each data row, remembers the client ID of the item_no cell's editor, then wires the
    /// colour and size cells' picker buttons to SelectColorWindow and SelectSizeWindow with that
    /// ID, the cell's text box and its label. The item_no column has to come before colour and
    /// size, or colIndex is still empty and no button is wired.
    /// </summary>
    protected void gvStandard_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            string colIndex = string.Empty;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                // A row can have more cells than Columns, and any extra cells have no column
                // definition to read.
                if (i >= gvStandard.Columns.Count)
                {
                    break;
                }
                IDataField column = gvStandard.Columns[i] as IDataField;
                if (column != null)//列
                {
                    if (column.ColName.ToLower() == "item_no" && gvStandard.Columns[i] is EditClickCellField)
                    {
                        colIndex = e.Row.Cells[i].Controls[0].ClientID;
                    }
                    if (colIndex != string.Empty)
                    {
                        if (column.ColName.ToLower() == "size_id" && gvStandard.Columns[i] is EditClickReadonlyCellField)
                        {
                            // Picker cells hold a one-row Table: cell 0 has the text box and then
                            // the label, and cell 1 has the button; the casts depend on this
                            // layout.
                            Button button2 = (((e.Row.Cells[i].Controls[0] as Table).Rows[0].Cells[1].Controls[0]) as Button);
                            button2.Attributes.Add("onclick", "SelectSizeWindow('" + colIndex.Trim() + "','" + ((e.Row.Cells[i].Controls[0] as Table).Rows[0].Cells[0].Controls[0] as TextBox).ClientID + "','" + ((e.Row.Cells[i].Controls[0] as Table).Rows[0].Cells[0].Controls[1] as Label).ClientID + "')");
                        }
                        if (column.ColName.ToLower() == "color_id" && gvStandard.Columns[i] is EditClickReadonlyCellField)
                        {
                            Button button2 = (((e.Row.Cells[i].Controls[0] as Table).Rows[0].Cells[1].Controls[0]) as Button);
                            button2.Attributes.Add("onclick", "SelectColorWindow('" + colIndex.Trim() + "','" + ((e.Row.Cells[i].Controls[0] as Table).Rows[0].Cells[0].Controls[0] as TextBox).ClientID + "','" + ((e.Row.Cells[i].Controls[0] as Table).Rows[0].Cells[0].Controls[1] as Label).ClientID + "')");
                        }
                    }
                }
            }
        }
    }

    // 打印按钮事件
    protected void btnPrint_Click(object sender, EventArgs e)
    {
        //触发最后编辑的grid事件
        PrepareDetailDataBeforeSave();

        // The empty-table check runs before blank rows are removed below.
        if (gvStandard.DtSource == null || gvStandard.DtSource.Rows.Count == 0)
        {
            Alert("当前列表无数据，不能打印！", Page);
            return;
        }
        // When GVar.IsDemo or GVar.IsNoneDog is set, printing goes on only if the system value
        // print_demo_use is "1"; otherwise an alert is shown and printing stops.
        if (GVar.IsDemo || GVar.IsNoneDog)
        {
            if (PubClass.GetSystemValue("print_demo_use") == "1")
            {

            }
            else
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "commprint", "<script>alert('演示版或无锁状态下,不支持打印功能！');</script>", false);
                return;
            }
        }
        // Blank rows are removed from the working table itself, so they are also gone from the
        // grid after printing.
        for (int i = 0; i < gvStandard.DtSource.Rows.Count; i++)
        {
            //保存时删除空行
            if (gvStandard.DtSource.Rows[i]["item_no"].ToString().Trim() == "")
            {
                gvStandard.DtSource.Rows.RemoveAt(i);
                i--;
            }
        }
        // The report object, with menu ID, grid columns, report parameters and data, goes into
        // Session["pintQryData"], and a JSON copy of the table goes into
        // Session["StockageInput_PrintObj"] for GetPrintObj; the startup script then calls the
        // client Print function.
        CommReport objQry = new CommReport();
        // MenuId is read without a null check, so printing needs it in the query string.
        string menuId = Request.QueryString["MenuId"].ToString();//菜单ID
        ReportParameter p2 = new ReportParameter("inoper_id", GVar.OperName);//操作员名称
        ReportParameter p3 = new ReportParameter("print_title", CommonBLL.GetMenuName(menuId).Trim());//菜单名称参数
        ReportParameter p4 = new ReportParameter("searchTime", "");//查询条件
        ReportParameter[] parameters = { p2, p3, p4 };//设置打印列表参数

        objQry.menuId = menuId;//菜单ID
        objQry.listDf = gvStandard.Columns;//列
        objQry.rptParam = parameters;//设置打印列表参数
        objQry.dtdata = gvStandard.DtSource;
        Session["pintQryData"] = objQry;//放置Session
        Session["StockageInput_PrintObj"] = gvStandard.DtSource.ToJson();
        ScriptManager.RegisterStartupScript(Page, Page.GetType(), "onrptprint", "<script>Print()</script>", false);
    }
    /// <summary>
    /// Static page method reached from client script with session enabled; it returns the JSON
    /// stored by the last print in this session, or null if nothing has been printed yet.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true)]
    public static object GetPrintObj()
    {
        return HttpContext.Current.Session["StockageInput_PrintObj"];
    }
    /// <summary>
    /// Same steps as btnPrint_Click, reached through the __EVENTARGUMENT "PrintSheet" dispatch in
    /// Page_Load instead of a button event.
    /// </summary>
    protected void Print()
    {
        //触发最后编辑的grid事件
        PrepareDetailDataBeforeSave();

        if (gvStandard.DtSource == null || gvStandard.DtSource.Rows.Count == 0)
        {
            Alert("当前列表无数据，不能打印！", Page);
            return;
        }
        if (GVar.IsDemo || GVar.IsNoneDog)
        {
            if (PubClass.GetSystemValue("print_demo_use") == "1")
            {

            }
            else
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "commprint", "<script>alert('演示版或无锁状态下,不支持打印功能！');</script>", false);
                return;
            }
        }
        for (int i = 0; i < gvStandard.DtSource.Rows.Count; i++)
        {
            //保存时删除空行
            if (gvStandard.DtSource.Rows[i]["item_no"].ToString().Trim() == "")
            {
                gvStandard.DtSource.Rows.RemoveAt(i);
                i--;
            }
        }
        CommReport objQry = new CommReport();
        string menuId = Request.QueryString["MenuId"].ToString();//菜单ID
        ReportParameter p2 = new ReportParameter("inoper_id", GVar.OperName);//操作员名称
        ReportParameter p3 = new ReportParameter("print_title", CommonBLL.GetMenuName(menuId).Trim());//菜单名称参数
        ReportParameter p4 = new ReportParameter("searchTime", "");//查询条件
        ReportParameter[] parameters = { p2, p3, p4 };//设置打印列表参数

        objQry.menuId = menuId;//菜单ID
        objQry.listDf = gvStandard.Columns;//列
        objQry.rptParam = parameters;//设置打印列表参数
        objQry.dtdata = gvStandard.DtSource;
        Session["pintQryData"] = objQry;//放置Session
        Session["StockageInput_PrintObj"] = gvStandard.DtSource.ToJson();
        ScriptManager.RegisterStartupScript(Page, Page.GetType(), "onrptprint", "<script>Print()</script>", false);
    }


    /// <summary>
    /// Rebinds the current working table as it is, without reloading anything from the database.
    /// </summary>
    protected void setData()
    {
        gvStandard.DataTableBing();
    }

    public void btnRefresh_Click(object sender, EventArgs e)
    {
        setData();
    }

    /// <summary>
    /// Option "3" of rdoCheck shows divbm2 and hides divbm1; any other option does the opposite.
    /// </summary>
    protected void dpTotalDate_TextChanged(object sender, EventArgs e)
    {
        if (rdoCheck.SelectedValue != "3")
        {
            divbm2.Visible = false;
            divbm1.Visible = true;
        }
        else
        {
            divbm2.Visible = true;
            divbm1.Visible = false;
        }
    }

    /// <summary>
    /// 导入商品按钮
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Button1_Click(object sender, EventArgs e)
    {

        // hideFileName holds the name of the file chosen in the browser; only its name and
        // extension are used, and the content is read from fileUploadItemNo.
        string name = hideFileName.Value.Trim();  //文件名

        if (string.IsNullOrEmpty(name))

        {
            Alert("请先选择要导入的文件，然后再导入!", this.Page);
            return;
        }



        //获取上载控件信息进行判断
        string strUploadType = "fileUploadItemNo";

        UploadAndImportFile(name, strUploadType);
    }

    /// <summary>
    /// Saves the uploaded sheet under a timestamped name, reads its first sheet row by row, and
    /// adds a grid row for each barcode in column A. The upper quantity comes from column B and the
    /// lower from column C. The saved file is deleted after a successful run.
    /// </summary>
    private void UploadAndImportFile(string fileName, string strUploadType)
    {
        try
        {
            /***读取配置的上传路径***/
            string strPath = string.Empty;
            try
            {
                // The upload folder is the third ';'-separated part of the ChartImageHandler app
                // setting with its first four characters dropped; e.g. "dir=~/Uploads" becomes
                // "~/Uploads", mapped to a physical path. Any missing part or short value lands in
                // the catch.
                strPath = Server.MapPath(ConfigurationManager.AppSettings["ChartImageHandler"].Split(';')[2].Substring(4));
            }
            catch
            {
                Alert("Web.config配置文件中上传路径ChartImageHandler未配置正确!", Page);
                return;
            }
            //若上载目录不存在，则创建
            if (!Directory.Exists(strPath))
            {
                Directory.CreateDirectory(strPath);
            }

            /***处理文件上载***/
            string fileNameNoEx = Path.GetFileNameWithoutExtension(fileName);
            string fileExName = Path.GetExtension(fileName);

            //设置服务器端要保存的文件名为：文件名加日期。后缀名
            string strDateTime = DateTime.Now.ToString("yyyyMMddhhmmss");
            string serverfileName = string.Format("{0}{1}{2}", fileNameNoEx, strDateTime, fileExName);

            string serverFilePath = Path.Combine(strPath, serverfileName);
            //若文件已存在则先删除
            if (File.Exists(serverFilePath))
            {
                File.Delete(serverFilePath);
            }

            // ToUpper makes the check case-insensitive, so ".Xlsx" is accepted; any other
            // extension alerts and stops before the upload is saved.
            if (!fileExName.ToUpper().Equals(".XLS") && !fileExName.ToUpper().Equals(".XLSX"))
            {
                Alert("导入的格式不正确，只能导入xls文件", Page);
                return;
            }

            // 商品导入处理
            if (strUploadType.Equals("fileUploadItemNo"))
            {
                fileUploadItemNo.PostedFile.SaveAs(serverFilePath);
            }

            // dtlDrTxt collects "barcode|value" pairs from column B and dtlCrTxt from column C.
            // For a row with B001, 20 and 5 they become "B001", "B001|20" and "B001|5"; B later
            // fills max_qty and C fills min_qty.
            string dtlDrTxt = "";
            string dtlCrTxt = "";

            //获取上载文件的数据
            if (fileExName.ToUpper().Equals(".XLS"))
            {
                #region  处理execl文件
                using (FileStream file = new FileStream(serverFilePath, FileMode.Open, FileAccess.Read))
                {
                    // HSSFWorkbook reads the .xls format; only the first sheet is used.
                    HSSFWorkbook workbook = new HSSFWorkbook(file);
                    ISheet isheet = workbook.GetSheetAt(0);
                    // Every row from FirstRowNum is read, so a header row is treated like data.
                    for (int rowsum = isheet.FirstRowNum; rowsum <= isheet.LastRowNum; rowsum++)//资源表内容逐行循环
                    {
                        // Rows that are missing, or that have no first cell, are skipped, so a
                        // blank column A drops the whole row.
                        if (isheet.GetRow(rowsum) == null || isheet.GetRow(rowsum).GetCell(0) == null) continue;
                        String temp = isheet.GetRow(rowsum).GetCell(0).ToString();
                        importCardId = importCardId + temp + ",";
                        if (isheet.GetRow(rowsum).GetCell(1) != null)
                        {
                            dtlDrTxt = dtlDrTxt + temp + "|" + isheet.GetRow(rowsum).GetCell(1).ToString() + ",";
                        }

                                if (isheet.GetRow(rowsum).GetCell(2) != null)
                                {
                                    dtlCrTxt = dtlCrTxt + temp + "|" + isheet.GetRow(rowsum).GetCell(2).ToString() + ",";
                                }
                            

                    }
                    // Trailing commas are trimmed so a later Split yields no empty last element.
                    importCardId = importCardId.TrimEnd(',');
                    dtlDrTxt = dtlDrTxt.TrimEnd(',');
                    dtlCrTxt = dtlCrTxt.TrimEnd(',');
                }

                #endregion
            }
            if (fileExName.ToUpper().Equals(".XLSX"))
            {
                #region  处理excelx文件
                using (FileStream file = new FileStream(serverFilePath, FileMode.Open, FileAccess.Read))
                {
                    // XSSFWorkbook reads the .xlsx format, and the same row loop follows.
                    XSSFWorkbook workbook = new XSSFWorkbook(file);
                    ISheet isheet = workbook.GetSheetAt(0);

                    for (int rowsum = isheet.FirstRowNum; rowsum <= isheet.LastRowNum; rowsum++)//资源表内容逐行循环
                    {
                        if (isheet.GetRow(rowsum) == null || isheet.GetRow(rowsum).GetCell(0) == null) continue;
                        String temp = isheet.GetRow(rowsum).GetCell(0).ToString();
                        importCardId = importCardId + temp + ",";
                        if (isheet.GetRow(rowsum).GetCell(1) != null)
                        {
                            dtlDrTxt = dtlDrTxt + temp + "|" + isheet.GetRow(rowsum).GetCell(1).ToString() + ",";
                        }

                        if (isheet.GetRow(rowsum).GetCell(2) != null)
                        {
                            dtlCrTxt = dtlCrTxt + temp + "|" + isheet.GetRow(rowsum).GetCell(2).ToString() + ",";
                        }


                    }
                    importCardId = importCardId.TrimEnd(',');
                    dtlDrTxt = dtlDrTxt.TrimEnd(',');
                    dtlCrTxt = dtlCrTxt.TrimEnd(',');
                }
                #endregion
            }

            isImport = true;
            // The import flag and the comma-joined barcodes are kept in ViewState for later
            // postbacks.
            ViewState["isImport"] = isImport;
            ViewState["importCardId"] = importCardId;

            string rel = importCardId;
            string[] relist = rel.Split(',');
            //循环简写导入
            string plcaeNo = txtItemPlace.objNo.Text.Trim();
            string[] dtlDrs = dtlDrTxt.Split(',');
            string[] dtlCra = dtlCrTxt.Split(',');
            if (relist.Length <= 0)
            {
                return;
            }
            foreach (string r in relist)
            {
                if (!string.IsNullOrEmpty(r))
                {

                    //循环子码
                    DataRow[] dr = gvStandard.DtSource.Select("  item_barcode = '" + r.ToString().Trim() + "'");
                    if (dr.Length > 0)
                    {
                        Alert("页面已经存在[" + r.ToString().Trim() + "]商品，请重新输入！", this.Page);
                        continue;
                    }

                    if (!_objItemInfoBll.GetItemStockByBarcode(r.ToString().Trim()))
                    {
                        Alert("[" + r.ToString().Trim() + "]商品不管理库存，请重新输入！", this.Page);
                        continue;
                    }

                    // The stock-target row is looked up by barcode and the selected location; a
                    // null table or no row skips the barcode silently, as the final message says.
                    DataTable dt = _objStockTarget.SelectByBarcodeAndPlaceNo(r, plcaeNo);
                    if (dt != null)
                    {
                        if (dt.Rows.Count > 0)
                        {
                            hidIsChange.Text = "1";

                            //删除新增的空行假数据
                            if (gvStandard.DtSource.Rows.Count > 0)
                            {
                                // When the first row has no barcode, the whole table is cleared;
                                // otherwise only rows without a barcode are removed.
                                if (gvStandard.DtSource.Rows[0]["item_barcode"].ToString().Trim() == "")
                                {
                                    //清除第一行
                                    gvStandard.DtSource.Clear();
                                }
                                else
                                {
                                    for (int i = 0; i < gvStandard.DtSource.Rows.Count; i++)
                                    {
                                        if (gvStandard.DtSource.Rows[i]["item_barcode"].ToString().Trim() == "")
                                        {
                                            gvStandard.DtSource.Rows.RemoveAt(i);
                                            i--;
                                        }
                                    }
                                }

                            }
                            DataRow row = gvStandard.DtSource.NewRow();
                            row["item_barcode"] = dt.Rows[0]["item_barcode"].ToString().Trim();
                            row["item_no"] = dt.Rows[0]["item_no"].ToString().Trim();
                            row["item_name"] = dt.Rows[0]["item_name"].ToString().Trim();
                            row["color_id"] = dt.Rows[0]["color_id"].ToString().Trim();
                            row["color_name"] = dt.Rows[0]["color_name"].ToString().Trim();
                            row["size_id"] = dt.Rows[0]["size_id"].ToString().Trim();
                            row["size_name"] = dt.Rows[0]["size_name"].ToString().Trim();
                            row["item_subno"] = dt.Rows[0]["item_subno"].ToString().Trim();
                            // Both quantities default to "0" when the sheet had no value for this
                            // barcode in columns B or C.
                            row["min_qty"] = "0";
                            row["max_qty"] = "0";
                            // Pairs are compared in lower case, and the first pair containing the
                            // barcode wins; removing "barcode|" leaves the value, so "b001|20"
                            // gives "20".
                            foreach (string temp in dtlDrs)
                            {
                                if (temp.ToLower().Contains(dt.Rows[0]["item_barcode"].ToString().Trim().ToLower()))
                                {
                                    string drTxt = temp.ToLower().Replace(dt.Rows[0]["item_barcode"].ToString().Trim().ToLower() + "|", "");
                                    row["max_qty"] = drTxt;
                                    break;
                                }
                            }

                            foreach (string temp in dtlCra)
                            {
                                if (temp.ToLower().Contains(dt.Rows[0]["item_barcode"].ToString().Trim().ToLower()))
                                {
                                    string drTxt = temp.ToLower().Replace(dt.Rows[0]["item_barcode"].ToString().Trim().ToLower() + "|", "");
                                    row["min_qty"] = drTxt;
                                    break;
                                }
                            }

                            row["unit_no"] = dt.Rows[0]["unit_no"].ToString().Trim();
                            row["item_size"] = dt.Rows[0]["item_size"].ToString().Trim();

                            gvStandard.DtSource.Rows.Add(row);
                            gvStandard.DtSource.Select("item_barcode<>''", "item_barcode DESC");
                        }
                    }
                }
            }
            // Rebinds once after the whole import so the grid shows every added row.
            gvStandard.DataTableBing();

            // The uploaded copy is only deleted when the import gets here without an exception.
            if (File.Exists(serverFilePath))
            {
                File.Delete(serverFilePath);
            }

            Alert("导入完成,无效,淘汰或停购的商品号会自动舍弃", Page);

        }
        catch (Exception ex)
        {
            // Any failure in reading or processing shows the full exception text in the alert.
            Alert("请检查你导入的文件格式是否正确，错误信息：" + ex.ToString(), Page);
        }
    }
}
