/*
 * Validates and fills in cell edits made in the promotion detail grid and in the gift grid gvSend.
 * gvList is used, or gvPubCLS when hidCurrentPage is "3". Each edited brand, class or item code is
 * looked up through the business-layer objects and checked against rows already in the grid. The
 * checks that apply depend on MasterModel.rule_no and MasterModel.range_flag. The edit is then
 * either written back with names and prices, or rejected with an alert and e.Cancel. For some rule
 * codes, detail rows get a numeric row_id handed out through the hidden text box
 * hidtxtSelectsRowID and seeded by Get_gvlistCol; gvSend_CellEdit copies that id into a gift row
 * so the gift belongs to the selected detail row. Editing the last grid row appends a blank row
 * and rebinds, so a new entry row follows.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EVMETOR.Common;
using EVMETOR.ISHOP4.BLL;
using System.Data;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.WebControl;

public partial class ProCode_Prc_PromotionGuide : BasePage
{
    #region  页面代码

    /// <summary>
    /// Runs once per edited cell and passes through its sections in order: brand, class, class for
    /// range W/O, item, item barcode, duplicate full_qty/full_amt, blank-key checks, GridCellEdit,
    /// row_id allocation, and the trailing blank row. Many paths return early. Setting e.Cancel
    /// rejects the edit, while a plain return keeps the typed value in the row.
    /// </summary>
    protected void gvList_CellEdit(object sender, GridViewCellEventArgs e)
    {
        // Set before any check, so even an edit that is rejected below marks the detail data as
        // changed.
        IsDetailDataChange = true;

        // Holds the row_id of the current row when clearing its code must also remove the gift
        // rows linked to it.
        int UserRowID = 0;

        //编辑品牌时，文本框失去焦点触发
        if (MasterModel.range_flag == "B" && e.ColumnName == "brand_no")
        {

            var brandBll = new BDItemBrandBll();
            // The code is trimmed before any lookup, so a value of only spaces is handled as a
            // cleared cell.
            string strValue = SIString.TryStr(e.CurrentRow["brand_no"]).Trim();

            if (strValue == string.Empty)
            {
                //清空相关信息
                e.CurrentRow["brand_name"] = string.Empty;
                // Under FG and FI a detail row owns gift rows keyed by its row_id. Clearing the
                // brand deletes them through DelDetailSendData and resets row_id to 0, so the
                // allocation block near the end hands out a fresh id on the next edit.
                if (MasterModel.rule_no == "FG" || MasterModel.rule_no == "FI")
                {
                    UserRowID = SIString.TryInt(e.CurrentRow["row_id"]);
                    if (UserRowID > 0)
                    {
                        DelDetailSendData(UserRowID);
                    }

                    e.CurrentRow["row_id"] = 0;
                }
                SetColNumber(e.CurrentRow);
                CellEnd();
                return;
            }
            else
            {
                //每品牌记录
                if (MasterModel.rule_no != "FR" && MasterModel.rule_no != "MS" && MasterModel.rule_no != "DQ" && MasterModel.rule_no != "DA" && MasterModel.rule_no != "FI" && MasterModel.rule_no != "FS" && MasterModel.rule_no != "FG")
                {
                    // The duplicate check applies only to rule codes outside the seven listed. A
                    // row whose brand_name is still empty, such as a new row not yet resolved, is
                    // not counted as an existing entry.
                    DataRow[] foundrows = gvList.DtSource.Select("brand_no='" + strValue + "' and brand_name<>''");
                    if (foundrows.Length >= 1)
                    {
                        Alert("该品牌[" + strValue + "]已存在，请重新输入！", this.Page);
                        CellEnd();
                        // Cancelling here leaves the row without a looked-up name, so nothing
                        // below fills it in.
                        e.Cancel = true;
                        return;
                    }
                }

                if (!brandBll.Exists(strValue))
                {
                    // The alert is registered as a script delayed by 200 ms, so it runs on the
                    // client after the postback and then calls focusBack with the argument 2.
                    RegisterJs2("focubk1", "setTimeout(function(){alert('该品牌不存在！');focusBack(2);},200);", this.Page);
                    CellEnd();
                    e.Cancel = true;
                    return;
                }


                // The stored item_brand code and item_brandname from the lookup overwrite the
                // cell, so the row keeps the code as the brand table holds it rather than as
                // typed.
                var brandInfo = brandBll.getBrandInfo(strValue);
                if (brandInfo != null && brandInfo.Rows.Count > 0)
                {
                    strValue = SIString.TryStr(brandInfo.Rows[0]["item_brand"]);

                    if (MasterModel.rule_no != "MS" && MasterModel.rule_no != "DQ" && MasterModel.rule_no != "DA" && MasterModel.rule_no != "FS" && MasterModel.rule_no != "FG")
                    {
                        var values2458 = gvList.DtSource.Select(" brand_no = '" + strValue.Trim() + "'");
                    }

                    e.CurrentRow["brand_no"] = SIString.TryStr(brandInfo.Rows[0]["item_brand"]);
                    e.CurrentRow["brand_name"] = SIString.TryStr(brandInfo.Rows[0]["item_brandname"]);
                }
                // SetColNumber runs on both the cleared path and the resolved path before control
                // falls through to the later sections.
                SetColNumber(e.CurrentRow);
            }
        }

        //编辑类别时，文本框失去焦点触发
        if (MasterModel.range_flag == "C" && e.ColumnName == "cls_no")
        {

            // Mirrors the brand branch for cls_no and cls_name. The existence check passes "0" as
            // its second argument, and the resolved code comes from item_clsno.
            var clsBll = new BDItemClsBll();
            string strValue = SIString.TryStr(e.CurrentRow["cls_no"]).Trim();

            if (strValue == string.Empty)
            {
                //清空相关信息
                e.CurrentRow["cls_name"] = string.Empty;

                // As with brands, under FG and FI clearing the class drops the linked gift rows
                // and zeroes row_id so a new id is allocated later.
                if (MasterModel.rule_no == "FG" || MasterModel.rule_no == "FI")
                {
                    UserRowID = SIString.TryInt(e.CurrentRow["row_id"]);
                    if (UserRowID > 0)
                    {
                        DelDetailSendData(UserRowID);
                    }

                    e.CurrentRow["row_id"] = 0;
                }

                SetColNumber(e.CurrentRow);
                CellEnd();
                return;
            }
            else
            {
                //每品牌记录
                if (MasterModel.rule_no != "FR" && MasterModel.rule_no != "MS" && MasterModel.rule_no != "DQ" && MasterModel.rule_no != "DA" && MasterModel.rule_no != "FI" && MasterModel.rule_no != "FS" && MasterModel.rule_no != "FG")
                {
                    DataRow[] foundrows = gvList.DtSource.Select("cls_no='" + strValue + "' and cls_name<>''");
                    if (foundrows.Length >= 1)
                    {
                        Alert("该类别[" + strValue + "]已存在，请重新输入！", this.Page);
                        CellEnd();
                        e.Cancel = true;
                        return;
                    }
                }

                if (!clsBll.Exists(strValue, "0"))
                {
                    // Same delayed client alert as for brands, also calling focusBack(2) after 200
                    // ms.
                    RegisterJs2("focubk", "setTimeout(function(){alert('该类别不存在！');focusBack(2);},200);", this.Page);
                    CellEnd();
                    e.Cancel = true;
                    return;

                }

                var clsInfo = clsBll.GetClsInfo(strValue);
                if (clsInfo != null && clsInfo.Rows.Count > 0)
                {
                    strValue = SIString.TryStr(clsInfo.Rows[0]["item_clsno"]);

                    if (MasterModel.rule_no != "MS" && MasterModel.rule_no != "DQ" && MasterModel.rule_no != "DA" && MasterModel.rule_no != "FI" && MasterModel.rule_no != "FG")
                    {
                        var values2458 = gvList.DtSource.Select(" cls_no = '" + strValue.Trim() + "'");
                    }

                    e.CurrentRow["cls_no"] = SIString.TryStr(clsInfo.Rows[0]["item_clsno"]);
                    e.CurrentRow["cls_name"] = SIString.TryStr(clsInfo.Rows[0]["item_clsname"]);
                }
                SetColNumber(e.CurrentRow);
            }
        }

        // Entered for every range_flag when cls_no is edited, but its body acts only for W and O;
        // range C was already handled by the branch above.
        if (e.ColumnName == "cls_no")
        {
            #region 非会员分类优惠活动
            if (MasterModel.range_flag == "W" || MasterModel.range_flag == "O")
            {
                var clsBll = new BDItemClsBll();
                string strValue = SIString.TryStr(e.CurrentRow["cls_no"]).Trim();
                if (strValue == string.Empty)
                {
                    //清空相关信息
                    e.CurrentRow["cls_name"] = string.Empty;

                    // Only range W removes linked data when the class is cleared:
                    // DelgvPubBrandOtherData when page "3" is active, otherwise
                    // DelDetailBrandData. row_id is not reset on this path.
                    if (MasterModel.range_flag == "W")
                    {
                        UserRowID = SIString.TryInt(e.CurrentRow["row_id"]);
                        if (UserRowID > 0)
                        {
                            if (hidCurrentPage.Text == "3")
                            {
                                DelgvPubBrandOtherData(UserRowID);
                            }
                            else
                            {
                                DelDetailBrandData(UserRowID);
                            }
                        }

                    }

                    CellEnd();
                    return;
                }
                else
                {
                    if (!clsBll.Exists(strValue, "0"))
                    {
                        // Unlike the brand and class branches, this script calls focusBack with no
                        // argument.
                        RegisterJs2("focubk2", "setTimeout(function(){alert('该类别不存在！');focusBack();},200);", this.Page);
                        CellEnd();
                        e.Cancel = true;
                        return;
                    }
                }

                var clsInfo = clsBll.GetClsInfo(strValue);
                if (clsInfo != null && clsInfo.Rows.Count > 0)
                {

                    strValue = SIString.TryStr(clsInfo.Rows[0]["item_clsno"]);

                    // The duplicate search uses the resolved code against whichever grid is
                    // active, chosen by the same page "3" test used elsewhere.
                    DataRow[] seachCls = null;
                    if (hidCurrentPage.Text == "3")
                    {
                        if (gvPubCLS.DtSource.Columns.Contains("cls_no"))
                        {
                            seachCls = gvPubCLS.DtSource.Select(" cls_no ='" + strValue.Trim() + "'");
                        }
                    }
                    else
                    {
                        if (gvList.DtSource.Columns.Contains("cls_no"))
                        {
                            seachCls = gvList.DtSource.Select(" cls_no ='" + strValue.Trim() + "'");
                        }
                    }

                    // The limit is more than one because the edited row normally already holds the
                    // code and matches itself. For example, one other row with the same class plus
                    // the edited row gives 2, and the edit is rejected.
                    if (seachCls.Length > 1)
                    {
                        Alert("页面已经存在[" + strValue.Trim() + "]类别，请重新输入！", this.Page);
                        e.Cancel = true;
                        return;
                    }

                    e.CurrentRow["cls_no"] = strValue;
                    e.CurrentRow["cls_name"] = SIString.TryStr(clsInfo.Rows[0]["item_clsname"]);
                }
            }

            #endregion
        }

        //编辑商品时，文本框失去焦点触发
        if (MasterModel.range_flag == "I" && e.ColumnName == "item_no")
        {

            // itemBll reads item master data, and itemBll2 turns a typed barcode into an item
            // number.
            var itemBll = new BDItemInfoBll();
            var itemBll2 = new SheetManageBLL();
            string strValue = SIString.TryStr(e.CurrentRow["item_no"]).Trim();


            if (string.IsNullOrEmpty(strValue))
            {
                // Clearing the item blanks only item_name here; prices and item_subno keep their
                // previous values.
                e.CurrentRow["item_name"] = string.Empty;

                if (MasterModel.rule_no == "FG" || MasterModel.rule_no == "FI")
                {
                    UserRowID = SIString.TryInt(e.CurrentRow["row_id"]);
                    if (UserRowID > 0)
                    {
                        DelDetailSendData(UserRowID);
                    }

                    e.CurrentRow["row_id"] = 0;
                }

                CellEnd();
                return;
            }
            else
            {
                // Counts rows in a copy of the grid table whose trimmed item_no equals the typed
                // value; the edited row counts itself. For example, typing "A1" when one other row
                // already holds "A1" gives ss = 2, and the edit is rejected.
                if (MasterModel.rule_no != "FR" && MasterModel.rule_no != "MS" && MasterModel.rule_no != "DQ" && MasterModel.rule_no != "DA" && MasterModel.rule_no != "FI" && MasterModel.rule_no != "FS" && MasterModel.rule_no != "FG")
                {
                    DataTable dt = gvList.DtSource.Copy();
                    int ss = 0;
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (dr["item_no"].ToString().Trim() == strValue)
                        {
                            ss++;
                        }
                    }
                    if (ss > 1)
                    {
                        Alert("该商品[" + strValue + "]已存在，请重新输入！", this.Page);
                        CellEnd();
                        e.Cancel = true;
                        return;
                    }
                }

                //转码
                bool BarType = false;
                // GetItemNoByBarEx replaces strValue with the resolved item number and reports
                // through BarType what kind of code was typed. An empty result is handled as an
                // unknown item.
                strValue = itemBll2.GetItemNoByBarEx(strValue, ref BarType);


                if (string.IsNullOrEmpty(strValue))
                {

                    // The message quotes the value read from the row before it is cleared, encoded
                    // with JavaScriptStringEncode because it is embedded inside a script string.
                    // The row is then reset, with both prices written as zero in PriceFormat.
                    RegisterJs2("focubk2", "setTimeout(function(){alert('商品[" + HttpUtility.JavaScriptStringEncode(SIString.TryStr(e.CurrentRow["item_no"]).Trim()) + "]不存在！');focusBack(4);},200);", this.Page);
                    e.CurrentRow["item_no"] = string.Empty;
                    e.CurrentRow["item_name"] = string.Empty;
                    e.CurrentRow["sale_price"] = Convert.ToDecimal(0).ToString(BasePage.GVar.PriceFormat);
                    e.CurrentRow["in_price"] = Convert.ToDecimal(0).ToString(BasePage.GVar.PriceFormat);
                    if (MasterModel.rule_no == "FG" || MasterModel.rule_no == "FI")
                    {
                        UserRowID = SIString.TryInt(e.CurrentRow["row_id"]);
                        if (UserRowID > 0)
                        {
                            DelDetailSendData(UserRowID);
                        }

                        e.CurrentRow["row_id"] = 0;
                    }
                    SetColNumber(e.CurrentRow);
                    CellEnd();
                    return;
                }
                else
                {
                    string popUrl = "../../CommonPage/ItemSelect.aspx?mutilFlag=0";
                    // When BarType is true, the row is not filled here. A selection popup opens
                    // for the resolved item with freQty=1 and the ClientID of the cell's TextBox,
                    // and the handler returns without cancelling or running the later sections.
                    if (BarType == true && !string.IsNullOrEmpty(strValue))
                    {
                        TextBox itemText = ((GridView)(sender as GridViewEx)).Rows[e.RowIndex].Cells[e.ColumnIndex].Controls[0] as TextBox;
                        RegisterJs2("OpenPreQty", "setTimeout(function(){PopWindow('" + popUrl + "&item_no='" + "+ escape('" + HttpUtility.JavaScriptStringEncode(strValue.Trim()) + "')+'" + "&freQty=1','dialogHeight=450px;dialogWidth=774px; center=yes; scroll=no; resizable=no; status=no','" + itemText.ClientID + "')},0);", this.Page);
                        return;
                    }

                    #region 校验
                    // Only the first entry of the '|'-separated branch list is used for the
                    // branch-specific checks; an empty list yields an empty branchNo, which is
                    // rejected a few lines below.
                    string branchNo = this.txtBranchList.Text.Split('|')[0];//获取一个促销门店号
                    if (MasterModel.rule_no != "FR" && MasterModel.rule_no != "MS" && MasterModel.rule_no != "DQ" && MasterModel.rule_no != "DA" && MasterModel.rule_no != "FI" && MasterModel.rule_no != "FS" && MasterModel.rule_no != "FG")
                    {
                        // This second duplicate check uses the resolved item number and counts
                        // only rows whose item_name is already filled.
                        DataRow[] foundrows = gvList.DtSource.Select(" item_no = '" + strValue.Trim() + "' and item_name <>'' ");

                        if (foundrows.Length >= 1)
                        {

                            Alert("页面已经存在[" + strValue.Trim() + "]商品，请重新输入！", this.Page);
                            e.Cancel = true;
                            return;
                        }
                    }

                    if (string.IsNullOrEmpty(branchNo))
                    {
                        Alert("请先在促销基本信息中选择好促销分店！", this.Page);
                        CellEnd();
                        e.Cancel = true;
                        return;
                    }

                    // Checks the item against the user's class and brand data grants for the
                    // branch, with "PS" as the last argument. On failure the alert text comes from
                    // _SMBll.AlterMessage.
                    if (!_SMBll.GetItemDataGrantBranch(strValue, GVar.ItemClsDataGrant, GVar.ItemBrandDataGrant, branchNo, "PS"))
                    {
                        Alert(_SMBll.AlterMessage, this.Page);
                        CellEnd();
                        e.Cancel = true;
                        return;
                    }

                    // A true result is treated as the item being retired or suspended at that
                    // branch, and the edit is rejected.
                    if (itemBll.GetItemStatusByBranch(strValue, branchNo))
                    {
                        Alert("该商品已淘汰或停售！", this.Page);
                        CellEnd();
                        e.Cancel = true;
                        return;
                    }

                    if (!itemBll.Exists(strValue))
                    {
                        Alert("该商品不存在！", this.Page);
                        CellEnd();
                        e.Cancel = true;
                        return;
                    }

                    //普通商品判断
                    string itemSelected = PubClass.GetSystemValue("promotion_itemselect").Trim();
                    // For PQ and DQ only, when the system value promotion_itemselect is "1", items
                    // whose measure flag is "1" are refused, reported as weighed items.
                    if (MasterModel.rule_no == "PQ" || MasterModel.rule_no == "DQ")
                    {
                        if (itemSelected == "1" && itemBll.getMeasureFlag(strValue) == "1")
                        {
                            Alert("该商品为称重商品！", this.Page);
                            CellEnd();
                            e.Cancel = true;
                            return;
                        }
                    }

                    #endregion

                    var itemBll2458 = new BDItemInfoBll();
                    // GetItemInfoForPromote returns the item's data for the chosen branch. If it
                    // is null, the row keeps the typed code with no name or prices. On success
                    // item_no is stored upper-cased, and in_price is taken from the price column.
                    var dr2458 = itemBll2458.GetItemInfoForPromote(strValue, branchNo);
                    if (dr2458 != null)
                    {
                        e.CurrentRow["item_no"] = strValue.ToUpper().Trim();
                        e.CurrentRow["item_name"] = dr2458["item_name"];
                        e.CurrentRow["item_subno"] = dr2458["item_subno"];
                        e.CurrentRow["sale_price"] = Convert.ToDecimal(dr2458["sale_price"]).ToString(BasePage.GVar.PriceFormat);
                        e.CurrentRow["in_price"] = Convert.ToDecimal(dr2458["price"]).ToString(BasePage.GVar.PriceFormat);
                    }
                    SetColNumber(e.CurrentRow);
                }
            }
        }

        #region 单品条形码调价功能

        // Barcode edits for single-item PS promotions are handled entirely by EditItemBarcode, so
        // GridCellEdit, row_id allocation and row appending are skipped for them.
        if (MasterModel.range_flag == "I" && MasterModel.rule_no == "PS" && e.ColumnName == "item_barcode")
        {
            EditItemBarcode(sender, e);
            return;
        }

        #endregion

        //买满数量和买满金额，相同的则说明已存在
        #region
        if (MasterModel.rule_no == "MS")
        {
            if (MasterModel.range_flag == "W" || MasterModel.range_flag == "O")
            {
                if (e.ColumnName == "full_qty")
                {
                    decimal new_qty = SIString.TryDec(e.CurrentRow["full_qty"]);
                    // A zero quantity is accepted without a duplicate check; only
                    // SetColNumberOther runs.
                    if (new_qty == 0)
                    {
                        SetColNumberOther(e.CurrentRow);
                        CellEnd();
                        return;
                    }
                    // The edited row is included in the count, so more than one match means
                    // another row has the same full_qty. For example, rows holding 10 and 20 plus
                    // a new entry of 10 give 2 matches. The alert does not cancel the edit, so the
                    // value stays in the row.
                    if (gvList.DtSource.Select("full_qty=" + new_qty).Length > 1)
                    {
                        Alert("买满数量[" + new_qty + "]已存在，请重新输入！", this.Page);
                        SetColNumberOther(e.CurrentRow);
                        CellEnd();
                        return;
                    }
                }
            }
        }

        if (MasterModel.rule_no == "FS")
        {
            if (MasterModel.range_flag == "W" || MasterModel.range_flag == "O")
            {
                if (e.ColumnName == "full_amt")
                {
                    // Same pattern for FS on full_amt: zero skips the check, and a duplicate
                    // raises an alert without cancelling.
                    decimal new_fullAmt = SIString.TryDec(e.CurrentRow["full_amt"]);
                    if (new_fullAmt == 0)
                    {
                        SetColNumberOther(e.CurrentRow);
                        CellEnd();
                        return;
                    }
                    if (gvList.DtSource.Select("full_amt=" + new_fullAmt).Length > 1)
                    {
                        Alert("买满数量[" + new_fullAmt + "]已存在，请重新输入！", this.Page);
                        SetColNumberOther(e.CurrentRow);
                        CellEnd();
                        return;
                    }
                }
            }
        }
        #endregion

        //编辑
        #region 数据初始化，促销为空时的处理

        if (MasterModel.range_flag == "B")
        {
            // The section from here checks the row's key for any edited column, not only the key
            // column. A row with no brand, class or item code gets SetColNumberOther and returns
            // before GridCellEdit and row appending.
            string strValue = SIString.TryStr(e.CurrentRow["brand_no"]).Trim();
            if (strValue == string.Empty)
            {
                e.CurrentRow["brand_name"] = string.Empty;
                SetColNumberOther(e.CurrentRow);
                CellEnd();
                return;
            }

        }
        else if (MasterModel.range_flag == "C")
        {
            string strValue = SIString.TryStr(e.CurrentRow["cls_no"]).Trim();
            if (strValue == string.Empty)
            {
                e.CurrentRow["cls_name"] = string.Empty;
                SetColNumberOther(e.CurrentRow);
                CellEnd();
                return;
            }

        }
        else if (MasterModel.range_flag == "I")
        {
            string strValue = SIString.TryStr(e.CurrentRow["item_no"]).Trim();
            if (string.IsNullOrEmpty(strValue))
            {
                e.CurrentRow["item_name"] = string.Empty;
                SetColNumberOther(e.CurrentRow);
                CellEnd();
                return;
            }

        }
        else if (MasterModel.range_flag == "A")
        {
            if (MasterModel.rule_no == "FG" || MasterModel.rule_no == "FI")
            {
                if (MasterModel.rule_no == "FG")
                {
                    // For FG across the whole range, a blank full_qty stops processing after
                    // SetColNumber.
                    string strValue = SIString.TryStr(e.CurrentRow["full_qty"]).Trim();
                    if (string.IsNullOrEmpty(strValue))
                    {
                        e.CurrentRow["full_qty"] = string.Empty;
                        SetColNumber(e.CurrentRow);
                        CellEnd();
                        return;
                    }
                }
                else if (MasterModel.rule_no == "FI")
                {
                    // For FI across the whole range, both amounts and the cell's previous value
                    // are parsed as decimals before row_id allocation and validation.
                    decimal fullAmt = SIString.TryDec(e.CurrentRow["full_amt"]);
                    decimal addAmt = SIString.TryDec(e.CurrentRow["add_amt"]);
                    var OldValue = SIString.TryDec(e.OldValue);
                    // Allocates a row_id when the row has none, using the same scheme as the later
                    // gift block. The hidden box keeps the last id handed out; when it is empty
                    // the seed is the highest existing row_id plus one. For example, a highest id
                    // of 3 gives 4, and the next allocation gives 5.
                    string sEntryValue = SIString.TryStr(e.CurrentRow["row_id"]).Trim();
                    if (sEntryValue == "" || sEntryValue == "0")
                    {
                        string fffff = hidtxtSelectsRowID.Text;
                        int fddsffs = 0;
                        if (string.IsNullOrEmpty(fffff) || fffff == "")
                        {
                            fddsffs = Get_gvlistCol() + 1;
                        }
                        else
                        {
                            fddsffs = SIString.TryInt(fffff) + 1;
                        }
                        hidtxtSelectsRowID.Text = fddsffs.ToString();
                        e.CurrentRow["row_id"] = fddsffs;
                    }

                    // When the previous value of the cell was zero or negative, such as on a first
                    // entry, the positivity checks below are skipped and the handler returns
                    // before GridCellEdit.
                    if (OldValue <= 0)
                    {
                        SetColNumber(e.CurrentRow);
                        CellEnd();
                        return;
                    }

                    if (e.ColumnName == "full_amt")
                    {
                        if (fullAmt <= 0)
                        {
                            // A non-positive full_amt is put back to the previous value in
                            // PriceFormat before the alert is shown.
                            e.CurrentRow["full_amt"] = Convert.ToDecimal(OldValue > 0 ? OldValue : 0).ToString(BasePage.GVar.PriceFormat);
                            SetColNumber(e.CurrentRow);
                            CellEnd();
                            BasePage.Alert("买满金额不能小于等于0！", this.Page);
                            return;
                        }
                    }
                    else if (e.ColumnName == "add_amt")
                    {
                        if (addAmt <= 0)
                        {
                            e.CurrentRow["add_amt"] = Convert.ToDecimal(OldValue > 0 ? OldValue : 0).ToString(BasePage.GVar.PriceFormat);
                            SetColNumber(e.CurrentRow);
                            CellEnd();
                            BasePage.Alert("增加金额不能小于等于0！", this.Page);
                            return;
                        }
                    }
                    else if (fullAmt == 0 || addAmt == 0)
                    {
                        e.CurrentRow["full_amt"] = Convert.ToDecimal(0).ToString(BasePage.GVar.PriceFormat);
                        e.CurrentRow["add_amt"] = Convert.ToDecimal(0).ToString(BasePage.GVar.PriceFormat);
                        SetColNumber(e.CurrentRow);
                        CellEnd();
                        BasePage.Alert("买满金额和增加金额不能小于等于0！", this.Page);
                        return;
                    }

                }
            }
        }

        #endregion


        // GridCellEdit makes the final accept-or-reject decision on the edit; a false result
        // cancels it.
        if (!GridCellEdit(e))
        { e.Cancel = true; return; }

        #region 赠送商品（只记录首行有值情况下的添加）
        // Row ids are handed out for FI, FG, FT and FH, and for range W under any rule code. This
        // covers rows that reached this point without one, for example under range B, C or I.
        if (MasterModel.rule_no == "FI" || MasterModel.rule_no == "FG" || MasterModel.rule_no == "FT" || MasterModel.rule_no == "FH" || MasterModel.range_flag == "W")
        {
            string sEntryValue = SIString.TryStr(e.CurrentRow["row_id"]).Trim();
            if (sEntryValue == "" || sEntryValue == "0")
            {
                string dddd = hidtxtSelectsRowID.Text;
                int ffff = 0;
                if (string.IsNullOrEmpty(dddd) || dddd == "")
                {
                    ffff = Get_gvlistCol() + 1;
                }
                else
                {
                    ffff = SIString.TryInt(dddd) + 1;
                }
                hidtxtSelectsRowID.Text = ffff.ToString();
                e.CurrentRow["row_id"] = ffff;

                // When the table has limit_qty and it is blank, or the rule is DD, limit_qty and
                // limit_amt are set to formatted zeros and the handler returns, so no blank row is
                // appended. Any exception inside this block, such as a missing limit_amt column,
                // is ignored and processing continues.
                if (gvList.DtSource.Columns.Contains("limit_qty"))
                {
                    try
                    {
                        string strLimitQty = SIString.TryStr(e.CurrentRow["limit_qty"]).Trim();
                        if (string.IsNullOrEmpty(strLimitQty) || MasterModel.rule_no == "DD")
                        {
                            e.CurrentRow["limit_qty"] = Convert.ToDecimal(0).ToString(BasePage.GVar.NumberFormat);
                            e.CurrentRow["limit_amt"] = Convert.ToDecimal(0).ToString(BasePage.GVar.PriceFormat);
                            CellEnd();
                            return;
                        }
                    }
                    catch (Exception)
                    {
                        //无需处理
                    }

                }

            }
        }
        #endregion

        #region 添加行

        // For every range except A, editing the last displayed row appends a new blank DataRow to
        // the active grid's table, rebinds it and sets e.BreakNow. The grid is gvPubCLS on page
        // "3", otherwise gvList.
        if (MasterModel.range_flag != "A")//如果是全场,不需要添加数据
        {

            if (hidCurrentPage.Text == "3")
            {
                if (e.RowIndex == gvPubCLS.Rows.Count - 1)
                {
                    gvPubCLS.DtSource.Rows.Add(gvPubCLS.DtSource.NewRow());
                    gvPubCLS.DataTableBing();
                    e.BreakNow = true;
                }
            }
            else
            {
                if (e.RowIndex == gvList.Rows.Count - 1)
                {
                    gvList.DtSource.Rows.Add(gvList.DtSource.NewRow());
                    gvList.DataTableBing();
                    e.BreakNow = true;
                }
            }

        }
        // Commits the row's edits so they are no longer pending changes in the table.
        e.CurrentRow.AcceptChanges();
        CellEnd();

        #endregion

        return;
    }

    private void CellEnd()
    {

    }

    /// <summary>
    /// Returns the largest positive row_id found in gvList. It returns 0 when the table is empty,
    /// has no row_id column, or holds no positive id. For example, ids "2", "" and "7" give 7, and
    /// callers add one to get the next free id.
    /// </summary>
    protected int Get_gvlistCol()
    {
        if (gvList.DtSource.Rows.Count > 0)
        {
            int _int = 0;
            int _retValue = 0;
            int _no;
            string colName = "row_id";
            foreach (DataRow dr in gvList.DtSource.Rows)
            {
                int index = dr.Table.Columns.IndexOf(colName);
                if (index >= 0)
                {
                    string strRowNo = dr[index].ToString().Trim();
                    _no = SIString.TryInt(strRowNo);
                    if (_no > _retValue) _retValue = _no;
                }
            }

            if (_retValue > 0) return _retValue;

            return _int;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// 赠送商品
    /// </summary>
    protected void gvSend_Bind()
    {
        // Only applies the general column settings to the gift grid; no data is loaded here.
        ColumnsSetting.SetGeneralColunms(gvSend);
    }

    /// <summary>
    /// 赠券赠品
    /// </summary>
    protected void gvGiftCert_Bind()
    {
        ColumnsSetting.SetGeneralColunms(gvGiftCert);
    }


    /// <summary>
    /// Handles the item_no and qty columns of the gift grid. Edits to any other column only reach
    /// the row-append step at the end.
    /// </summary>
    protected void gvSend_CellEdit(object sender, GridViewCellEventArgs e)
    {
        IsDetailDataChange = true;

        DataRow dr = e.CurrentRow;
        object editvalue = dr[e.ColumnName];
        string _itemNo = string.Empty;
        string i = string.Empty;
        int j = 0;
        string _temp = string.Empty;
        int UserRowID = 0;

        switch (e.ColumnName.ToLower())
        {
            case "item_no":
                _itemNo = editvalue.ToString().Trim();
                i = string.Empty;
                j = 0;
                // Under FI and FG a gift must belong to a detail row. gvList must hold rows, and
                // outside range A a detail row must be selected, its number kept in
                // hidtxtSelectsGvlistRowID. These alerts return without cancelling, so the typed
                // value remains in the cell.
                if (MasterModel.rule_no == "FI" || MasterModel.rule_no == "FG")
                {
                    if (gvList.DtSource == null) { Alert("请先添加明细商品信息！", this.Page); return; }
                    if (gvList.DtSource.Rows.Count < 1) { Alert("请先添加明细商品信息！", this.Page); return; }
                    i = hidtxtSelectsGvlistRowID.Text;
                    j = SIString.TryInt(i);
                    if (MasterModel.range_flag != "A")
                    {
                        if (j == 0 || i == null || i == "")
                        {
                            Alert("请先选择明细商品信息！", this.Page);
                            return;
                        }
                    }


                    // GetGvlistRowID maps the selected row number to that row's row_id. A result
                    // of "0" means the selected row has not been given an id yet.
                    i = GetGvlistRowID(j);

                    if (MasterModel.range_flag != "A" && i == "0")
                    {
                        Alert("请先添加选中行，明细商品信息！", this.Page);
                        return;
                    }

                    if (MasterModel.range_flag == "A")
                    {
                        #region
                        // Across the whole range, the first gvList row carries the thresholds: FI
                        // needs full_amt or add_amt to be non-zero, and FG needs a non-zero
                        // full_qty.
                        if (MasterModel.rule_no == "FI")
                        {
                            int colIndex = gvList.GetColIndex("full_amt");
                            colIndex = gvList.GetColIndex("add_amt");

                            decimal fullAmt = SIString.TryDec(gvList.DtSource.Rows[0]["full_amt"]);
                            decimal addAmt = SIString.TryDec(gvList.DtSource.Rows[0]["add_amt"]);
                            if (addAmt == 0 && fullAmt == 0)
                            {
                                Alert("请先设置买满金额和增加金额，明细商品信息！", this.Page);
                                return;
                            }
                        }
                        if (MasterModel.rule_no == "FG")
                        {
                            decimal full_qty = SIString.TryDec(gvList.DtSource.Rows[0]["full_qty"]);
                            if (full_qty == 0)
                            {
                                Alert("请先设置买满数量，明细商品信息！", this.Page);
                                return;
                            }
                        }
                        #endregion
                    }


                    // This id is written into the gift row further down, linking it to the detail
                    // row. Clearing the detail row's code later removes these gift rows through
                    // DelDetailSendData.
                    UserRowID = SIString.TryInt(i);
                }

                if (string.IsNullOrEmpty(_itemNo))
                {
                    // An empty item code clears the gift row and writes qty as zero in
                    // NumberFormat.
                    dr["item_no"] = string.Empty;
                    dr["item_name"] = string.Empty;
                    dr["qty"] = Convert.ToDecimal(0).ToString(BasePage.GVar.NumberFormat);
                    dr["sale_price"] = string.Empty;
                    dr["in_price"] = string.Empty;
                    dr["unit_no"] = string.Empty;
                    CellEnd();
                    return;
                }
                else
                {
                    //校验
                    BDItemInfoBll itemBll = new BDItemInfoBll();
                    SheetManageBLL itemBll2 = new SheetManageBLL();

                    //转码
                    _itemNo = itemBll2.GetItemNoByBar(_itemNo);

                    // GetItemNoByBar has already replaced _itemNo with the resolved item number.
                    // An empty result means the typed code matched nothing, so the alert quotes
                    // the original cell value and the row is cleared.
                    if (string.IsNullOrEmpty(_itemNo))
                    {
                        Alert("商品[" + SIString.TryStr(editvalue.ToString()).Trim() + "]不存在！", this.Page);
                        dr["item_no"] = string.Empty;
                        dr["item_name"] = string.Empty;
                        dr["qty"] =  Convert.ToDecimal(0).ToString(BasePage.GVar.NumberFormat);
                        dr["sale_price"] = string.Empty;
                        dr["in_price"] = string.Empty;
                        dr["unit_no"] = string.Empty;
                        CellEnd();
                        return;
                    }


                    #region 校验

                    string branchNo = this.txtBranchList.Text.Split('|')[0];//获取一个促销门店号

                    // Applies the same data-grant check as the detail grid, using the first
                    // promotion branch.
                    if (!_SMBll.GetItemDataGrantBranch(_itemNo, GVar.ItemClsDataGrant, GVar.ItemBrandDataGrant, branchNo, "PS"))
                    {
                        Alert(_SMBll.AlterMessage, this.Page);
                        CellEnd();
                        e.Cancel = true;
                        return;
                    }

                    // Unlike the detail grid, the status check here is not tied to a branch.
                    if (itemBll.GetItemStatusN(_itemNo))
                    {
                        Alert("该商品已淘汰或停售！", this.Page);
                        CellEnd();
                        e.Cancel = true;
                        return;
                    }

                    if (!itemBll.Exists(_itemNo))
                    {
                        Alert("该商品不存在！", this.Page);
                        CellEnd();
                        e.Cancel = true;
                        return;
                    }

                    // Only gift rows that already have a resolved item_name count as existing
                    // entries.
                    DataRow[] foundrows = gvSend.DtSource.Select(" item_no = '" + _itemNo.Trim() + "' and item_name<>''");

                    if (foundrows.Length >= 1)
                    {
                        Alert("页面已经存在[" + _itemNo.Trim() + "]商品，请重新输入！", this.Page);
                        e.Cancel = true;
                        return;
                    }

                    #endregion

                    branchNo = this.txtBranchList.Text.Split('|')[0];//获取一个促销门店号

                    // GetItemInfo returns the branch's item data, or null with a message placed in
                    // _temp. A new gift row defaults to a quantity of 1.
                    var itemData = _masterBll.GetItemInfo(_itemNo, branchNo, ref _temp);//获取店铺商品数据
                    if (itemData != null)
                    {
                        dr["item_no"] = SIString.TryStr(_itemNo).ToUpper().Trim();
                        dr["item_name"] = itemData["item_name"].ToString();
                        dr["qty"] = Convert.ToDecimal(1).ToString(BasePage.GVar.NumberFormat);
                        dr["sale_price"] = Convert.ToDecimal(itemData["sale_price"].ToString()).ToString(BasePage.GVar.PriceFormat);
                        dr["in_price"] = Convert.ToDecimal(itemData["price"].ToString()).ToString(BasePage.GVar.PriceFormat);
                        dr["unit_no"] = itemData["unit_no"].ToString();

                        if ((MasterModel.rule_no == "FI") || (MasterModel.rule_no == "FG"))
                        {
                            dr["row_id"] = UserRowID;
                        }
                    }
                    else
                    {
                        // With no data and no message, the handler returns quietly and the row
                        // keeps the typed code.
                        if (_temp.Length > 0)
                        {
                            Alert(_temp, this.Page);
                            e.Cancel = true;
                            CellEnd();
                        }
                        return;
                    }
                }
                break;


            case "qty":
                // A blank quantity is left unchanged; any other value is reformatted with
                // NumberFormat.
                if (editvalue != null && editvalue.ToString().Trim() != string.Empty)
                {
                    //设置保留几位小数
                    dr["qty"] = Convert.ToDecimal(editvalue.ToString().Trim()).ToString(BasePage.GVar.NumberFormat);
                }
                break;
        }


        //行自动添加
        if (e.RowIndex == gvSend.Rows.Count - 1)
        {
            // Editing the last gift row appends a blank row and rebinds the grid, so another gift
            // can be entered.
            gvSend.DtSource.Rows.Add(gvSend.DtSource.NewRow());

            gvSend.DataTableBing();
        }
        // Commits the gift row's edits in its table.
        e.CurrentRow.AcceptChanges();
        CellEnd();
    }

    #endregion
}
