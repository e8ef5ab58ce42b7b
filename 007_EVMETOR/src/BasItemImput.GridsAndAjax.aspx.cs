/*
 * Backs the item entry page: it edits the fabric, lining and supplier grids, answers AjaxPro calls
 * from client script, adds and deletes extra barcodes, and keeps the stock checkbox and rate box
 * in line with the supplier flag and item type. The grids hold their rows in DtSource tables; the
 * delete buttons find the target row through 1-based indexes left in hidden text fields, and every
 * grid change ends with DataTableBing to redraw. Checks read switches through
 * PubClass.GetSystemValue and reject bad input with a browser alert. Most postback handlers also
 * register script that reopens their tab panel (TabShowDiv) and calls rebindSubcodeEventsHandle,
 * so the page keeps its place and its client handlers after a partial postback.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using EVMETOR.Common;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.WebControl;
using System.Linq;
using System.Collections.Generic;



public partial class ProCode_Bas_BasItemImput : BasePage
{
    
    #region 方法
    /// <summary>
    /// 面料GRID修改按提交时触发
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvFabricList_CellEdit(object sender, GridViewCellEventArgs e)
    {
        // Registered before any check, so the components tab reopens even when an early return
        // cancels the edit.
        BasePage.RegisterJs2("FabricEdit", "TabShowDiv('divBlock13','btn1Component');", Page); 
        DataRow Dr = e.CurrentRow;
        object s=Dr[e.ColumnName];
        // Only the fabric_id column is validated; edits to other columns are kept without checks.
        switch (e.ColumnName.ToLower())
        {
            case "fabric_id":
                // A blank id is let through with no lookup, so the row keeps its old name and
                // percent.
                if (s.ToString().Trim() != "")
                {

                    // Single quotes are doubled to fit DataTable.Select filter syntax; for
                    // example, AB'C becomes 'AB''C' in the filter.
                    DataRow[] Drr = gvFabricList.DtSource.Select(" fabric_id = '" + s.ToString().Trim().Replace("'", "''") + "'");
                    // Two or more rows with this id are rejected; a single match passes. Setting
                    // e.Cancel tells the grid to drop the edit.
                    if (Drr.Length > 1)
                    {
                        BasePage.Alert("同一个商品的面料不能重复，请重新输入！", Page);
                        e.Cancel = true;
                        return;
                    }

                    // The id must also exist in the fabric master data, not just be unique in the
                    // grid.
                    if (!_objFabricComponentBll.Exists(s.ToString().Trim()))
                    {
                        BasePage.Alert("输入的面料不存在，请重新输入！", Page);
                        e.Cancel = true;
                        return;
                    }

                    // Fills the name from master data and resets content_percent to 0 whenever an
                    // accepted id is entered, so an old percentage never stays on a new fabric.
                    string t = _objFabricComponentBll.GetFabric_name(s.ToString().Trim());
                    Dr["fabric_name"] = t.ToString();
                    Dr["content_percent"] = 0;
                }
                break;
            default:
                BasePage.RegisterJs2("FabricEdit", "TabShowDiv('divBlock13','btn1Component');", Page); 
                break;
        }

        BasePage.RegisterJs2("FabricEdit", "TabShowDiv('divBlock13','btn1Component');", Page); 
    }
    /// <summary>
    /// 里料GRID修改按提交时触发
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvLiningList_CellEdit(object sender, GridViewCellEventArgs e)
    {
        // Same flow as the fabric handler, but for lining_id, the lining master data and
        // lining_name; the tab script is registered first so a cancelled edit still returns to the
        // components tab.
        BasePage.RegisterJs2("LiningEdit", "TabShowDiv('divBlock13','btn1Component');", Page);
        DataRow Dr = e.CurrentRow;
        object s = Dr[e.ColumnName];
        switch (e.ColumnName.ToLower())
        {
            case "lining_id":
                if (s.ToString().Trim() != "")
                {

                    // Doubled quotes keep the id valid inside the Select filter; only two or more
                    // matches count as a duplicate.
                    DataRow[] Drr = gvLiningList.DtSource.Select(" lining_id = '" + s.ToString().Trim().Replace("'", "''") + "'");
                    if (Drr.Length > 1)
                    {
                        BasePage.Alert("同一个商品的里料不能重复，请重新输入！", Page);
                        e.Cancel = true;
                        return;
                    }

                    if (!_objLiningComponentBll.Exists(s.ToString().Trim()))
                    {
                        BasePage.Alert("输入的里料不存在，请重新输入！", Page);
                        e.Cancel = true;
                        return;
                    }

                    // Accepting a new lining id always resets its content_percent to 0.
                    string t = _objLiningComponentBll.GetLining_name(s.ToString().Trim());
                    Dr["lining_name"] = t.ToString();
                    Dr["content_percent"] = 0;
                }
                break;
            default:
                BasePage.RegisterJs2("LiningEdit", "TabShowDiv('divBlock13','btn1Component');", Page);
                break;
        }

        BasePage.RegisterJs2("LiningEdit", "TabShowDiv('divBlock13','btn1Component');", Page); 
    }

    /// <summary>
    /// Returns true when the item_required_option system value is null or empty. Otherwise the
    /// value is split on '/', and each known token turns on one required-field check. Checks run in
    /// a fixed order (year, season, fabric, lining, price property, age group), whatever the order
    /// in the setting, and the first empty field shows an alert and returns false. Example:
    /// "season_no/year_no" checks txtYear first, then ddlSeason; unknown tokens are ignored.
    /// </summary>
    private bool ValidateInput() 
    {
        string key="item_required_option";
        string value=PubClass.GetSystemValue(key);

        if(string.IsNullOrEmpty(value))
        {
            return true;
        }

        // Tokens are matched exactly, case-sensitive, with no trimming, so a space after '/' stops
        // that token from matching.
        string[] arrs = value.Split('/');

        if(arrs.Contains("year_no"))
        {
            value=txtYear.Text.Trim();
            if(value.Length==0)
            {
               // Each alert also calls rebindSubcodeEventsHandle so client handlers survive the
               // partial postback; all checks use the key popscript1, and only one check can fail
               // per call because of the return.
               ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('年份为必选项不能为空！');rebindSubcodeEventsHandle();</script>", false);
               return false;
            }
        }
          
       if(arrs.Contains("season_no"))
        {
            value=ddlSeason.SelectedValue;
            if(value.Length==0)
            {
               ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('季节为必选项不能为空！');rebindSubcodeEventsHandle();</script>", false);
               return false;
            }
        }

       if(arrs.Contains("fabric_no"))
        {
            // Fabric and lining values come from the text of the pickers' objNo box, not from a
            // dropdown.
            value=ucFabric.objNo.Text.Trim();
            if(value.Length==0)
            {
               ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('面料为必选项不能为空！');rebindSubcodeEventsHandle();</script>", false);
               return false;
            }
        }

       if(arrs.Contains("lining_no"))
       {
           value=ucLining.objNo.Text.Trim();
           if(value.Length==0)
           {
               ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('里料为必选项不能为空！');rebindSubcodeEventsHandle();</script>", false);
               return false;
           }
       }
        
       if(arrs.Contains("price_property"))
        {
            value=ddlPriceProperty.SelectedValue;
            if(value.Length==0)
            {
               ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('价格特性为必选项不能为空！');rebindSubcodeEventsHandle();</script>", false);
               return false;
            }
        }

       if(arrs.Contains("age_id"))
       {
           value=ddlAgeGroup.SelectedValue;
           if(value.Length==0)
           {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('年龄段为必选项不能为空！');rebindSubcodeEventsHandle();</script>", false);
               return false;
           }
       }
        return true;
    }
    #endregion

    #region Ajax

    /// <summary>
    /// 获取商品英文助记码
    /// </summary>
    /// <param name="chrstr"></param>
    /// <returns></returns> 
    [AjaxPro.AjaxMethod]
    public string ChineseCap(string chrstr)
    {
        // Caps the code from PubClass.getZJMCode at 10 characters; for example, a 13-character
        // code comes back as its first 10.
        string code = PubClass.getZJMCode(chrstr);
        if (code.Length > 10)
        {
            code = code.Substring(0, 10);
        }
        return code;

    }
   
    /// <summary>
    /// 检查商品编码是否合规
    /// </summary>
    /// <param name="item_no"></param>
    /// <returns></returns> 
    [AjaxPro.AjaxMethod]
    public string CheckItemNo(string item_no)
    {
        // The item number comes back unchanged unless the verify_plu system value is exactly "1";
        // only then is it replaced by the result of GetPLU.
        string plu = item_no;

        if (PubClass.GetSystemValue("verify_plu") == "1")
            plu = GetPLU(item_no);

        return plu;
    }
    
    /// <summary>
    /// 判断库存是否已经有商品数据
    /// </summary>
    /// <param name="item_no"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public bool ExistStockQty(string item_no)
    {
        // Passes on the stock lookup's result as a bool for the client script.
        if (_objPcPriceFlowMasterBll.ExistStockQty(item_no))
            return true;
        return false;
    }
    /// <summary>
    /// 判断商品是否存在交易流水
    /// </summary>
    /// <param name="itemNo"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public string CheckBusiness(string itemNo)
    {
        // Gives the client "1" when the item has business records and "0" otherwise, as a string
        // rather than a bool.
        if (_objItemInfoBll.CheckBusiness(itemNo))
            return "1";
        return "0";
    }
    /// <summary>
    /// Runs when the item type dropdown changes. When hidItem holds a value, three checks come
    /// first: the item must not be a component of another item, must have no components of its own,
    /// and a 联营 supplier cannot have type "4". A failed check restores the type and returns.
    /// Otherwise the supplier flag sets the stock checkbox and rate box, then the type overrides
    /// the stock box.
    /// </summary>
    protected void ddlItemType_SelectedIndexChanged(object sender, EventArgs e)
    {
        string tv = PubClass.GetSystemValue("TradeVersions");
        string strErrType;
        if (hidItem.Value.Trim() != "")
        {
            // A non-empty result names the item(s) this one is a component of and is shown inside
            // the alert; the type goes back to "0" in that case.
            strErrType = new BDItemCombsplitBll().itemCombExists(txtItemNo.Text.Trim()).Trim();
            if (strErrType.Length > 0)
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('当前商品为商品[" + strErrType + "]的成分商品，不允许更改商品类型！');rebindSubcodeEventsHandle();</script>", false);
                ddlItemType.SelectedValue = "0";
                return;
            }
            if (new BDItemCombsplitBll().itemNumExists(txtItemNo.Text.Trim()))
            {
               ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('当前商品存在成分商品，不允许更改商品类型！请先删除成分商品！');rebindSubcodeEventsHandle();</script>", false);
               // Here the type is restored to the stored value from GetItemType, not to "0".
               ddlItemType.SelectedValue=_objItemInfoBll.GetItemType(txtItemNo.Text.Trim());
               return;
            }
            if (txtSupFlag.Text.Trim() == "联营" && ddlItemType.SelectedValue.Trim() == "4")
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('当前商品供应商为联营供应商，不允许设置为自动转货商品！');rebindSubcodeEventsHandle();</script>", false);
                ddlItemType.SelectedValue = _objItemInfoBll.GetItemType(txtItemNo.Text.Trim());
                return;
            }
        }
        // Checked again outside the hidItem block, so a 联营 supplier cannot take type "4" even when
        // hidItem is empty; this path resets to "0" as there is no stored type to restore.
        if (txtSupFlag.Text.Trim() == "联营" && ddlItemType.SelectedValue.Trim() == "4")
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('当前商品供应商为联营供应商，不允许设置为自动转货商品！');rebindSubcodeEventsHandle();</script>", false);
            ddlItemType.SelectedValue = "0";
            return;
        }
        // Maps the supplier flag text to control states: 购销 and unknown flags allow stock
        // management and lock the rate at a formatted zero; 代销 keeps stock on but locked; 联营 turns
        // stock off and opens the rate; 扣率代销 keeps stock on, locked, and opens the rate.
        switch (txtSupFlag.Text.Trim())
        {
            case "购销":
                ckStock.Checked = true;
                ckStock.Enabled = true;
                txtCombRate.Enabled = false;
                //有些商品在这里会把更多属性里面的扣率清掉  所以使用格式化扣率
                txtCombRate.Text = PubClass.FormatRate("0");
                break;
            case "代销":
                ckStock.Checked = true;
                ckStock.Enabled = false;
                txtCombRate.Enabled = false;
                //有些商品在这里会把更多属性里面的扣率清掉  所以使用格式化扣率
                txtCombRate.Text = PubClass.FormatRate("0");
                break;
            case "联营":
                ckStock.Checked = false;
                ckStock.Enabled = false;
                txtCombRate.Enabled = true;
                break;
            case "扣率代销":
                ckStock.Checked = true;
                ckStock.Enabled = false;
                txtCombRate.Enabled = true;
                break;
            default:
                ckStock.Checked = true;
                ckStock.Enabled = true;
                txtCombRate.Enabled = false;
                //有些商品在这里会把更多属性里面的扣率清掉  所以使用格式化扣率
                txtCombRate.Text = PubClass.FormatRate("0");
                break;
        }

        // Runs after the switch so the item type wins: type "1" always ends with stock unchecked
        // and locked.
        if (ddlItemType.SelectedValue.Trim() == "1")
        {
            ckStock.Checked = false;
            ckStock.Enabled = false;
        }

        // Type "4" only locks the checkbox; it keeps whatever checked state the switch gave it.
        if (ddlItemType.SelectedValue.Trim() == "4")
            ckStock.Enabled = false;

        // Re-registers the client handler rebind even when no alert was shown.
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>rebindSubcodeEventsHandle();</script>", false);
    }
    /// <summary>
    /// 判断商品是否存在条码表中
    /// </summary>
    /// <param name="item_no"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public bool ExistItem(string item_no) 
    {
        // Null or empty input returns false without a lookup; otherwise the trimmed number is
        // searched in the two barcode sources in turn, and a hit in either returns true.
        if (string.IsNullOrEmpty(item_no))
            return false;
        if(_objAppItemBll.ExistsBar(item_no.Trim()))
            return true;

        if (_objItemInfoBll.ExistsBar(item_no.Trim()))
            return true;

        return false;
    
    }
    /// <summary>
    /// 判断商品是否已离线生成
    /// </summary>
    /// <param name="item_no"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public bool ExistItemDis(string item_no)
    {
        if (string.IsNullOrEmpty(item_no))
            return false;
        // A null table and an empty table both count as "not found".
        DataTable dt = _iso.CheckItemNOUique(item_no.Trim());
        if (dt != null && dt.Rows.Count > 0)
            return true;
        return false;
    }
    /// <summary>
    /// 移除多余商品条码
    /// </summary>
    /// <param name="type">按照商品款号移除或者按照条码移除</param>
    /// <param name="item_no">商品款号</param>
    /// <param name="codeList">商品条码清单</param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public string CheckRemove(string type,string item_no,string codeList)
    {
        // The result starts as "OK" and every barcode that has business records is appended with a
        // trailing comma. Example: codes 111 and 222 both have records, giving "OK111,222,"; with
        // none found the result is just "OK". type, item_no and codeList go unchanged to
        // GetItemBarCode, which picks the candidate barcodes.
        string sRet = "OK";

        DataTable dt = _objItemInfoBll.GetItemBarCode(item_no, type, codeList);
        if (dt != null && dt.Rows.Count > 0)
        {
            foreach (DataRow dr in dt.Rows)
            {
                // Only the first column of each returned row is read as the barcode.
                string code = dr[0].ToString().Trim();
                if (_objItemInfoBll.CheckBusinessForBarCode(code))
                { 
                    sRet = sRet + code + ",";
                }
            }
        
        }

        return sRet;
    }
    #endregion

    #region 子页事件
    /// <summary>
    /// Builds one text from all deleted batch stock records and writes it as a single operation log
    /// entry with action "D" against t_im_barcode_stock. Records are written back to back with no
    /// separator between them.
    /// </summary>
    private void writeDeleteBarcodeLog(List<t_im_barcode_stock> items)
    {
        StringBuilder sb = new StringBuilder();

        foreach (var item in items)
        {
            sb.AppendFormat("item_no:{0},branch_no:{1},item_barcode:{2},stock_qty:{3},valid_date:{4},produce_date:{5}",
                item.item_no, item.branch_no, item.item_barcode, item.stock_qty, item.valid_date, item.produce_date);
        }

        PubClass.GetOperLog("库管标示修改", sb.ToString(), "D", "批次商品转标准商品时删除批次记录", "t_im_barcode_stock");
    }

    /// <summary>
    /// 转库存类型
    /// </summary>
    /// <param name="request"></param>
    private void convertStockTypeFromBatchToBase(t_bd_item_info request)
    {
        // Loads the batch barcode stock records for the item and deletes them all in one call. The
        // log is written only when the delete reports more than zero rows; ret starts at -1, so an
        // empty or null list writes nothing.
        BDItemInfoBll bdinfo = new BDItemInfoBll();

        List<t_im_barcode_stock> items = new List<t_im_barcode_stock>();
        try
        {
            int ret = -1;
            items = bdinfo.GetItemBarcodes(request);
            if (items != null && items.Count > 0)
            {
                ret = bdinfo.DeleteItemBarcode(items);
            }

            if (ret > 0)
            {   
                writeDeleteBarcodeLog(items);
            }


        }
        catch (Exception ex)
        {
            // Any exception is logged with its message under the same title and then swallowed, so
            // the caller goes on as if the conversion had finished.
            PubClass.GetOperLog("库管标示修改", ex.Message, "D", string.Empty, "t_im_barcode_stock");
        }

    }
    #endregion

    #region 按钮事件
    /// <summary>
    /// 删除商品附加条码
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btDelCode_Click(object sender, EventArgs e)
    {
        // The barcode to delete comes from hidNOCode; the result alert depends on whether Delete
        // reports more than zero rows.
        string bar = hidNOCode.Text;
        if (_objItemBarcodeBll.Delete(bar) > 0)
            BasePage.Alert("删除成功！", Page);
        else
            BasePage.Alert("删除失败！", Page);

        // The hidden field is cleared and the list reloaded on success and on failure alike, so a
        // repeat click cannot delete the same barcode again.
        hidNOCode.Text = "";
        BindBarcodeList(txtItemNo.Text.ToString().Trim());
        BasePage.RegisterJs("TabShowDiv('divBlock5','btn1AuxiliaryAttributes');", Page);
    }
    /// <summary>
    /// 增加商品附加条码
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btAddCode_Click(object sender, EventArgs e)
    {
        // Both the new barcode and the item number must be non-blank. A barcode is rejected if it
        // already exists as an extra barcode or as an item code, so the two code spaces never
        // overlap.
        string bar = txtAddBarcode.Text.ToString().Trim();
        if (txtAddBarcode.Text.ToString().Trim() != "" && txtItemNo.Text.Trim()!="")
        {
            bool bval = _objItemBarcodeBll.Exists(bar);
            if (bval)
            {
                BasePage.Alert("附加条码名称已经存在,请修改或者重新输入商品条码！", Page);
                txtAddBarcode.Focus();
                BasePage.RegisterJs("TabShowDiv('divBlock5','btn1AuxiliaryAttributes');", Page);
                return;
            }
            bval = _objItemInfoBll.Exists(bar);
            if (bval)
            {
                BasePage.Alert("附加条码名称已经存在相同的商品编码,请修改或者重新输入商品条码！", Page);
                txtAddBarcode.Focus();
                BasePage.RegisterJs("TabShowDiv('divBlock5','btn1AuxiliaryAttributes');", Page);
                return;
            }
            // modelBar is a field on the page; its item_no, item_barcode and modify_date are
            // overwritten on each add before Insert.
            modelBar.item_no = txtItemNo.Text.Trim();
            string met_item = txtItemNo.Text.Trim();
            if(met_item==null)
            {
                BasePage.Alert("商品款号不存在！", Page);
                txtAddBarcode.Focus();
                BasePage.RegisterJs("TabShowDiv('divBlock5','btn1AuxiliaryAttributes');", Page);
                return;
            }
            modelBar.item_barcode = bar;
            modelBar.modify_date = System.DateTime.Now;
            if (_objItemBarcodeBll.Insert(modelBar) > 0)
                BasePage.Alert("增加成功!", Page);
            else
                BasePage.Alert("增加失败!", Page);


            // The list is reloaded and the input box cleared through jQuery whether the insert
            // worked or not.
            BindBarcodeList(modelBar.item_no);
            BasePage.RegisterJs("TabShowDiv('divBlock5','btn1AuxiliaryAttributes');", Page);
            BasePage.RegisterJs2("clearCodeInput", "$('#txtAddBarcode').val('');", Page);
            hidNOCode.Text = "";
        }
        else
        {
            // Reached when either the barcode or the item number is blank, though the alert only
            // asks for the barcode.
            BasePage.Alert("请输入商品附加条码！", Page);
            BasePage.RegisterJs("TabShowDiv('divBlock5','btn1AuxiliaryAttributes');", Page);
            hidNOCode.Text = "";
        }
    }
    /// <summary>
    /// 添加商品指定门店后给予某些状态标注
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvBranchList_OnRowDataBound(object sender,GridViewRowEventArgs e)
    {
        // Only data rows are styled; header and footer rows skip the DataItem access.
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // A blank sale_flag counts as 正常 (normal); any other status turns the whole row red.
            string status = (e.Row.DataItem as DataRowView)["sale_flag"].ToString().Trim();
            if (string.IsNullOrWhiteSpace(status))
                status = "正常";
            if (status != "正常")
            {
                e.Row.ForeColor = System.Drawing.Color.Red;
            }
        }
    }

    /// <summary>
    /// 删除供应商
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btDelSup_Click(object sender, EventArgs e)
    {
        BasePage.RegisterJs2("DelSup", "TabShowDiv('divBlock7','btn1Supcust');", Page);
        // hidSupCode holds a 1-based row number, so m is the 0-based index; for example "3" gives
        // m = 2, the third row. Row index 0 is the main supplier and is never removed.
        int m = SIString.TryInt(hidSupCode.Text) - 1;
        if (m == 0)
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('主供应商不允许删除！');</script>", false);
            return;
        }

        // The last remaining row can never be removed, so the grid always keeps at least one
        // supplier row.
        if (gvSupList.DtSource.Rows.Count == 1)
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('最后一行，不允许删除！');</script>", false);
            return;
        }
        
        // Index values outside 0 to Rows.Count-1 remove nothing and leave the hidden fields as
        // they were.
        if (m >= 0 && gvSupList.DtSource.Rows.Count > m)
        {
            gvSupList.DtSource.Rows.RemoveAt(m);
            gvSupList.DataTableBing();
            hidIsDeleteRow.Text = string.Empty;
            hidSupCode.Text = string.Empty;
        }
    }
    /// <summary>
    /// 删除面料行
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btDelFabric_Click(object sender, EventArgs e)
    {
        BasePage.RegisterJs2("DelFabric", "TabShowDiv('divBlock13','btn1Component');", Page); 
        // Same 1-based to 0-based index as the supplier grid, but with no protected first row;
        // only the last remaining row is kept.
        int m = SIString.TryInt(hidFabricCode.Text) - 1;
        if (gvFabricList.DtSource.Rows.Count == 1)
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('最后一行，不允许删除！');</script>", false);
            return;
        }

        // On a valid index the row is removed, the grid redrawn and hidFabricDeleteRow cleared; an
        // invalid index does nothing.
        if (m >= 0 && gvFabricList.DtSource.Rows.Count > m)
        {
            gvFabricList.DtSource.Rows.RemoveAt(m);
            gvFabricList.DataTableBing();
            hidFabricDeleteRow.Text = string.Empty;
        }
    }
    /// <summary>
    /// 删除里料行
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btDelLining_Click(object sender, EventArgs e)
    {
        BasePage.RegisterJs2("DelLining", "TabShowDiv('divBlock13','btn1Component');", Page);
        // Mirrors the fabric delete: 1-based hidden index, last row protected, out-of-range index
        // ignored.
        int m = SIString.TryInt(hidLiningCode.Text) - 1;
        if (gvLiningList.DtSource.Rows.Count == 1)
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('最后一行，不允许删除！');</script>", false);
            return;
        }

        if (m >= 0 && gvLiningList.DtSource.Rows.Count > m)
        {
            gvLiningList.DtSource.Rows.RemoveAt(m);
            gvLiningList.DataTableBing();
            hidLiningDeleteRow.Text = string.Empty;
        }
    }
    /// <summary>
    /// 添加新的供应商
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btAddSup_Click(object sender, EventArgs e)
    {
        BasePage.RegisterJs2("Sup", "TabShowDiv('divBlock7','btn1Supcust');", Page);
        // Appends one blank row; values are filled later through cell edits.
        gvSupList.DtSource.Rows.Add(gvSupList.DtSource.NewRow());
        gvSupList.DataTableBing();
    }
    /// <summary>
    /// 添加新的面料
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btAddFabric_Click(object sender, EventArgs e)
    {
        // The text may hold several comma-separated fabric codes; GetAddNewFeatures adds the
        // matching rows, or a blank row when the box is empty.
        string AddFab= txtFabricAddNo.Text;
        GetAddNewFeatures(AddFab, gvFabricList,"1", "fabric_id");
        BasePage.RegisterJs2("Fabric", "TabShowDiv('divBlock13','btn1Component');", Page); 
    }

    /// <summary>
    /// Adds feature rows to a fabric or lining grid. dataType picks the feature kind for
    /// GetClothFeature ("1" fabric, "2" lining, as passed by the two buttons), and colName is the
    /// id column used to skip codes already in the grid. A blank input just appends an empty row.
    /// Either way the grid is redrawn at the end.
    /// </summary>
    private void GetAddNewFeatures(string addFab, GridViewEx gv,string dataType,string colName)
    {
        if (!string.IsNullOrWhiteSpace(addFab))
        {
            DataTable dt = gv.DtSource;

            // The split is not trimmed, so "F1, F2" looks up " F2" with its leading space.
            List<string> addFabList = addFab.Split(',').ToList();

            if (dt != null && dt.Rows.Count > 0)
            {
                // A lone row with DBNull in column 1 is a blank placeholder and is dropped, so
                // added features do not follow an empty line.
                if (dt.Rows.Count == 1)
                {
                    if (dt.Rows[0][1] == DBNull.Value)
                        dt.Rows.RemoveAt(0);
                }

                foreach (DataRow item in dt.Rows)
                {
                    // List.Remove drops only the first copy, so a code given twice in the input
                    // and already in the grid still leaves one copy to look up.
                    if (addFabList.Contains(item[colName].ToString().Trim()))
                        addFabList.Remove(item[colName].ToString().Trim());
                }
            }

            if (addFabList.Count > 0)
            {
                // Each code is quoted with its single quotes doubled and the codes joined by
                // commas; for example, F1 and O'B become 'F1','O''B'.
                string fabs = string.Join(",", addFabList.Select(s => "'" + s.Replace("'", "''") + "'").ToList());

                DataTable dtFabric = new CommonBLL().GetClothFeature(dataType, fabs);

                if (dtFabric != null && dtFabric.Rows.Count > 0)
                {
                    foreach (DataRow dr in dtFabric.Rows)
                    {
                        DataRow row = gv.DtSource.NewRow();
                        // Columns are set by position, so the grid table must keep the id in
                        // column 1 and the name in column 2.
                        row[1] = dr["feature_no"].ToString().Trim();
                        row[2] = dr["feature_name"].ToString().Trim();
                        gv.DtSource.Rows.Add(row);
                    }
                }
            }

        }
        else
        {
            gv.DtSource.Rows.Add(gv.DtSource.NewRow());
        }
        gv.DataTableBing();
    }

    /// <summary>
    /// 添加新的里料
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btAddLining_Click(object sender, EventArgs e)
    {
        // Reads the same txtFabricAddNo box as the fabric button, but adds lining features ("2")
        // checked against lining_id.
        string AddFab = txtFabricAddNo.Text;
        GetAddNewFeatures(AddFab, gvLiningList,"2", "lining_id");
        BasePage.RegisterJs2("Lining", "TabShowDiv('divBlock13','btn1Component');", Page);
    }

    /// <summary>
    /// 改变商品状态
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ddlSaleFlag_SelectedIndexChanged(object sender, EventArgs e)
    {
        //先打开基本属性
        BasePage.RegisterJs("TabShowDiv('divBlock2','btn1Attribute');", Page);
        // Value "2" is the retire (淘汰) status. It is only allowed when the stock GetStockQty
        // returns for branch "0000" is zero; otherwise the dropdown goes back to "0".
        if (ddlSaleFlag.SelectedValue.Trim() == "2")
        {
            //淘汰时判断门店是否有库存
            if (_objPcPriceFlowMasterBll.GetStockQty(txtItemNo.Text.Trim(), "0000") != 0)
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('此处只修改总部仓库的属性为淘汰,当前库存不为零，无法淘汰商品！');rebindSubcodeEventsHandle();</script>", false);
                ddlSaleFlag.Focus();
                ddlSaleFlag.SelectedValue = "0";
                return;
            }
            // Shown even when retiring is allowed, to say that only the headquarters warehouse
            // status is changed here.
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('此处只修改总部仓库的属性为淘汰！');rebindSubcodeEventsHandle();</script>", false);
        }
    }
    /// <summary>
    /// Runs when the trial flag changes. Unchecking it is undone when itemTryStockNum returns
    /// false, which the alert reports as trial stock still on hand; checking it is never blocked.
    /// </summary>
    protected void ckTryflag_OnCheckedChanged(object sender, EventArgs e)
	{
		if (!ckTryflag.Checked && !new BDItemInfoBll().itemTryStockNum(txtItemNo.Text.Trim()))
		{
			BasePage.Alert("当前试用品库存不为零，请先调整试用品库存后再更改为正品！", Page);
			ckTryflag.Checked = true;
		}
	}
	/// <summary>
	/// Writes the checkbox state to the Is_GetGoodsInfo system value on every toggle, "1" when
	/// checked and "0" when not, with no separate save step.
	/// </summary>
	protected void cbxCheckItem_CheckedChanged(object sender, EventArgs e)
    {
        if (cbxCheckItem.Checked)
        {
            PubClass.SetSystemValue("Is_GetGoodsInfo", "1");
        }
        else
        {
            PubClass.SetSystemValue("Is_GetGoodsInfo", "0");
        }
    }
    /// <summary>
    /// Items that are components of an auto-transfer item cannot manage stock: checking the box is
    /// undone with an alert, and unchecking is always allowed.
    /// </summary>
    protected void ckStock_CheckedChanged(object sender, EventArgs e)
    {

        if (new BDItemElementBll().IsCombSta4Item(txtItemNo.Text.Trim()))
        {
            if (ckStock.Checked)
            {
                BasePage.Alert("当前商品为自动转货商品的成分商品，不可管理库存！", Page);
                ckStock.Checked = false;
            }
        }
    }

    #endregion
    /// <summary>
    /// Does anything only when TradeVersions is "A". Three rules run in order, and the first that
    /// applies restores the supplier and returns: a component of a mixed-sale item cannot have a 联营
    /// or "C" supplier; a type "A" item cannot have a 扣率代销 supplier; a type "4" item cannot have a
    /// 联营 or "C" supplier. Restoring reloads main_supcust and sup_name from the stored item, then
    /// reads its flag through selSupFlag2.
    /// </summary>
    public void checkSupplyWithWeight()
    {
        string tv=PubClass.GetSystemValue("TradeVersions");
        if (tv == "A")
        {
            string strErrType1 = new BDItemElementBll().itemCombExists(txtItemNo.Text.Trim()).Trim();
            if (strErrType1.Length > 0)//判断当前商品是否为称重混售的成分商品
            {
                // The return is inside this check, so a component item with an allowed supplier
                // still goes on to the type "A" and type "4" rules.
                if (txtSupFlag.Text.Trim() == "C" || txtSupFlag.Text.Trim() == "联营")
                {
                    BasePage.Alert("当前商品为混售商品的成分商品，不能为联营供应商！", Page);
                    DataTable dt11 = _objItemInfoBll.GetItemInfoByItem(txtItemNo.Text.Trim());
                    // If the stored item row is missing, the supplier fields and controls are left
                    // as they are, but the method still returns.
                    if (dt11.Rows.Count > 0)
                    {
                        txtSupNo.objNo.Text = dt11.Rows[0]["main_supcust"].ToString().Trim();
                        txtSupNo.objName.Text = dt11.Rows[0]["sup_name"].ToString().Trim();
                        // selSupFlag2 gives "flag#rate"; the controls change only when the text is
                        // non-empty and has at least one '#'. Example: "联营#15" sets the flag to 联营
                        // and the rate box to FormatRate("15").
                        string strSupFlag = _objSupBll.selSupFlag2(txtSupNo.objNo.Text.Trim());
                        if (strSupFlag != "")
                        {
                            if (strSupFlag.Split('#').Length > 1)
                            {
                                txtSupFlag.Text = strSupFlag.Split('#')[0];
                                switch (txtSupFlag.Text.Trim())
                                {
                                    case "购销":
                                        ckStock.Checked = true;
                                        ckStock.Enabled = true;
                                        txtCombRate.Enabled = false;
                                        //有些商品在这里会把更多属性里面的扣率清掉  所以使用格式化扣率
                                        txtCombRate.Text = PubClass.FormatRate("0");
                                        break;
                                    case "代销":
                                        ckStock.Checked = true;
                                        ckStock.Enabled = false;
                                        txtCombRate.Enabled = false;
                                        //有些商品在这里会把更多属性里面的扣率清掉  所以使用格式化扣率
                                        txtCombRate.Text = PubClass.FormatRate("0");
                                        break;
                                    case "联营":
                                        ckStock.Checked = false;
                                        ckStock.Enabled = false;
                                        // The rate label text is set only for the two rate-bearing
                                        // flags; other flags keep the current label.
                                        lblCombRate.Text = "联营扣率：";
                                        txtCombRate.Enabled = true;

                                        //有些商品在这里会把更多属性里面的扣率清掉  所以使用格式化扣率
                                        txtCombRate.Text = PubClass.FormatRate(strSupFlag.Split('#')[1]);
                                        break;
                                    case "扣率代销":
                                        ckStock.Checked = true;
                                        ckStock.Enabled = false;
                                        lblCombRate.Text = "代销扣率：";
                                        txtCombRate.Enabled = true;
                                        //有些商品在这里会把更多属性里面的扣率清掉  所以使用格式化扣率
                                        txtCombRate.Text = PubClass.FormatRate(strSupFlag.Split('#')[1]);
                                        break;
                                    default:
                                        ckStock.Checked = true;
                                        ckStock.Enabled = true;
                                        txtCombRate.Enabled = false;
                                        //有些商品在这里会把更多属性里面的扣率清掉  所以使用格式化扣率
                                        txtCombRate.Text = PubClass.FormatRate("0");
                                        break;
                                }
                            }
                        }
                    }
                    return;
                }
            }
            if (ddlItemType.SelectedValue.Trim() == "A" && txtSupFlag.Text.Trim() == "扣率代销")
            {
                BasePage.Alert("当前商品为混售商品，不能为扣率代销供应商！", Page);
                // Unlike the first rule, a missing stored row clears the supplier code, name and
                // display box, so the lookup then runs on an empty code.
                DataTable dt11 = _objItemInfoBll.GetItemInfoByItem(txtItemNo.Text.Trim());
                if (dt11.Rows.Count > 0)
                {
                    txtSupNo.objNo.Text = dt11.Rows[0]["main_supcust"].ToString().Trim();
                    txtSupNo.objName.Text = dt11.Rows[0]["sup_name"].ToString().Trim();
                }
                else
                {
                    txtSupNo.objNo.Text = "";
                    txtSupNo.objName.Text = "";
                    txtSupNo.objTextShow.Text = "";
                }
                string strSupFlag = _objSupBll.selSupFlag2(txtSupNo.objNo.Text.Trim());
                // An empty lookup result or one with no '#' clears the flag and falls back to
                // stock on and the rate locked at a formatted zero.
                if (strSupFlag != "")
                {
                    if (strSupFlag.Split('#').Length > 1)
                    {
                        txtSupFlag.Text = strSupFlag.Split('#')[0];
                        switch (txtSupFlag.Text.Trim())
                        {
                            case "购销":
                                ckStock.Checked = true;
                                ckStock.Enabled = true;
                                txtCombRate.Enabled = false;
                                //有些商品在这里会把更多属性里面的扣率清掉  所以使用格式化扣率
                                txtCombRate.Text = PubClass.FormatRate("0");
                                break;
                            case "代销":
                                ckStock.Checked = true;
                                ckStock.Enabled = false;
                                txtCombRate.Enabled = false;
                                //有些商品在这里会把更多属性里面的扣率清掉  所以使用格式化扣率
                                txtCombRate.Text = PubClass.FormatRate("0");
                                break;
                            case "联营":
                                ckStock.Checked = false;
                                ckStock.Enabled = false;
                                lblCombRate.Text = "联营扣率：";
                                txtCombRate.Enabled = true;
                                //有些商品在这里会把更多属性里面的扣率清掉  所以使用格式化扣率
                                txtCombRate.Text = PubClass.FormatRate(strSupFlag.Split('#')[1]);
                                break;
                            case "扣率代销":
                                ckStock.Checked = true;
                                ckStock.Enabled = false;
                                lblCombRate.Text = "代销扣率：";
                                txtCombRate.Enabled = true;
                                //有些商品在这里会把更多属性里面的扣率清掉  所以使用格式化扣率
                                txtCombRate.Text = PubClass.FormatRate(strSupFlag.Split('#')[1]);
                                break;
                            default:
                                ckStock.Checked = true;
                                ckStock.Enabled = true;
                                txtCombRate.Enabled = false;
                                //有些商品在这里会把更多属性里面的扣率清掉  所以使用格式化扣率
                                txtCombRate.Text = PubClass.FormatRate("0");
                                break;
                        }
                    }
                    else
                    {
                        txtSupFlag.Text = "";
                        ckStock.Checked = true;
                        ckStock.Enabled = true;
                        txtCombRate.Enabled = false;
                        //有些商品在这里会把更多属性里面的扣率清掉  所以使用格式化扣率
                        txtCombRate.Text = PubClass.FormatRate("0");
                    }
                }
                else
                {
                    txtSupFlag.Text = "";
                    ckStock.Checked = true;
                    ckStock.Enabled = true;
                    txtCombRate.Enabled = false;
                    //有些商品在这里会把更多属性里面的扣率清掉  所以使用格式化扣率
                    txtCombRate.Text = PubClass.FormatRate("0");
                }
                return;
            }
            // Same restore flow as the type "A" rule, except that the stock checkbox ends up
            // locked (Enabled false) on every branch, matching the type "4" lock in the type
            // dropdown handler.
            if (ddlItemType.SelectedValue.Trim() == "4")
            {
                if (txtSupFlag.Text.Trim() == "C" || txtSupFlag.Text.Trim() == "联营")
                {
                    BasePage.Alert("当前商品为自动转货商品，不能为联营供应商！", Page);
                    DataTable dt11 = _objItemInfoBll.GetItemInfoByItem(txtItemNo.Text.Trim());
                    if (dt11.Rows.Count > 0)
                    {
                        txtSupNo.objNo.Text = dt11.Rows[0]["main_supcust"].ToString().Trim();
                        txtSupNo.objName.Text = dt11.Rows[0]["sup_name"].ToString().Trim();
                    }
                    else
                    {
                        txtSupNo.objNo.Text = "";
                        txtSupNo.objName.Text = "";
                        txtSupNo.objTextShow.Text = "";
                    }
                    string strSupFlag = _objSupBll.selSupFlag2(txtSupNo.objNo.Text.Trim());
                    if (strSupFlag != "")
                    {
                        if (strSupFlag.Split('#').Length > 1)
                        {
                            txtSupFlag.Text = strSupFlag.Split('#')[0];
                            switch (txtSupFlag.Text.Trim())
                            {
                                // Even a 购销 supplier leaves stock locked here, because the item
                                // type is "4".
                                case "购销":
                                    ckStock.Checked = true;
                                    ckStock.Enabled = false;
                                    txtCombRate.Enabled = false;
                                    //有些商品在这里会把更多属性里面的扣率清掉  所以使用格式化扣率
                                    txtCombRate.Text = PubClass.FormatRate("0");
                                    break;
                                case "代销":
                                    ckStock.Checked = true;
                                    ckStock.Enabled = false;
                                    txtCombRate.Enabled = false;
                                    //有些商品在这里会把更多属性里面的扣率清掉  所以使用格式化扣率
                                    txtCombRate.Text = PubClass.FormatRate("0");
                                    break;
                                case "联营":
                                    ckStock.Checked = false;
                                    ckStock.Enabled = false;
                                    lblCombRate.Text = "联营扣率：";
                                    txtCombRate.Enabled = true;
                                    //有些商品在这里会把更多属性里面的扣率清掉  所以使用格式化扣率
                                    txtCombRate.Text = PubClass.FormatRate(strSupFlag.Split('#')[1]);
                                    break;
                                case "扣率代销":
                                    ckStock.Checked = true;
                                    ckStock.Enabled = false;
                                    lblCombRate.Text = "代销扣率：";
                                    txtCombRate.Enabled = true;
                                    //有些商品在这里会把更多属性里面的扣率清掉  所以使用格式化扣率
                                    txtCombRate.Text = PubClass.FormatRate(strSupFlag.Split('#')[1]);
                                    break;
                                default:
                                    ckStock.Checked = true;
                                    ckStock.Enabled = false;
                                    txtCombRate.Enabled = false;
                                    //有些商品在这里会把更多属性里面的扣率清掉  所以使用格式化扣率
                                    txtCombRate.Text = PubClass.FormatRate("0");
                                    break;
                            }
                        }
                        else
                        {
                            // A flag without '#' still clears the flag text and falls back to
                            // stock on, locked, with a zero rate.
                            txtSupFlag.Text = "";
                            ckStock.Checked = true;
                            ckStock.Enabled = false;
                            txtCombRate.Enabled = false;
                            //有些商品在这里会把更多属性里面的扣率清掉  所以使用格式化扣率
                            txtCombRate.Text = PubClass.FormatRate("0");
                        }
                    }
                    else
                    {
                        txtSupFlag.Text = "";
                        ckStock.Checked = true;
                        ckStock.Enabled = false;
                        txtCombRate.Enabled = false;
                        //有些商品在这里会把更多属性里面的扣率清掉  所以使用格式化扣率
                        txtCombRate.Text = PubClass.FormatRate("0");
                    }
                    return;
                }
            }
        }
    }
}
