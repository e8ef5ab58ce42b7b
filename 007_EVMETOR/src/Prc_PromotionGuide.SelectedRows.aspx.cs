/*
 * Handles postback selections for a promotion editing page. hidbtnSelects_Click takes codes chosen
 * on the client, checks the page state, and merges them as new rows into one of several
 * DataTable-backed grids, picked by the hidden page number, the item-or-send flag, the
 * brand-or-class flag and the master rule_no and range_flag. Shared hidden text boxes carry the
 * selected detail row and a running row_id counter, so gift, send, brand and class rows are tied
 * to a parent row in gvList or gvPubCLS through row_id. Each merge drops blank placeholder rows,
 * skips duplicates where the rule calls for it, then pads the table and hands it back through
 * DataTableBing or a DtSource assignment. hidbtnResetDetail_Click reloads the detail for the
 * current rule and range, and SetWeek and GetWeek convert between a seven-character 0/1 string and
 * the seven weekday checkboxes.
 */
using System;
using System.Linq;
using System.Data;
using EVMETOR.Common;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using System.Collections.Generic;
using AjaxPro;

public partial class ProCode_Prc_PromotionGuide : BasePage
{
    #region 页面对象、属性
    /// <summary>
    /// 根据周设置控件
    /// </summary>
    /// <param name="strWeek"></param>
    private void SetWeek(string strWeek)
    {
        // A null or empty pattern falls back to all seven days ticked.
        if (string.IsNullOrEmpty(strWeek))
        {
            strWeek = "1111111";
        }
        // Any length other than seven is also replaced, which keeps Substring(i, 1) in range for i
        // from 0 to 6.
        if (strWeek.Length != 7)
        {
            strWeek = "1111111";
        }
        // Each character position maps to the checkbox at the same index; only "0" clears a box
        // and any other character ticks it. For "1011111" the item at index 1 is cleared and the
        // other six are ticked. The loop needs cblWeek to hold at least seven items.
        for (int i = 0; i < 7; i++)
        {
            if (strWeek.Substring(i, 1) == "0")
            {
                this.cblWeek.Items[i].Selected = false;
            }
            else
            {
                this.cblWeek.Items[i].Selected = true;
            }
        }
    }
    /// <summary>
    /// 取得控件周设置
    /// </summary>
    /// <returns></returns>
    private string GetWeek()
    {
        // Builds the inverse of SetWeek: one character per checkbox in index order, "1" for ticked
        // and "0" for cleared, so all seven ticked gives "1111111".
        string str = string.Empty;
        for (int i = 0; i < 7; i++)
        {
            if (cblWeek.Items[i].Selected)
                str += "1";
            else
                str += "0";
        }
        return str;
    }
    #endregion

    /// <summary>
    /// 选择明细接收按钮
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void hidbtnSelects_Click(object sender, EventArgs e)
    {
        // The hidden text box holds the codes picked on the client; the first split below uses
        // commas, while the brand and class branches split the same text again on '|'.
        string currentindex = hidtxtSelects.Text.Trim();
        int tmpint = 0;
        // An empty selection ends the handler with nothing changed; tmpint later holds the
        // resolved parent row_id for certificate and send rows.
        if (currentindex == string.Empty)
            return;
        string[] array = currentindex.Split(',');
        //明细状态
        if (!IsRightToUpdate)
        {
            BasePage.Alert("当前状态下不能编辑明细！", this.Page);
            return;
        }
        #region 档次、赠券规则 可编辑明细
        // Page "2" is the detail editing page; which grid receives the codes depends on
        // hidSelectItemOrSend, hidSelectBrandOrCls and the master rule_no and range_flag.
        if (hidCurrentPage.Text == "2")
        {
            // Flag "1" routes the codes into the gift certificate grid or the send grid; any other
            // value routes them into gvList and the sub-brand grid gvBrand.
            if (hidSelectItemOrSend.Text == "1")  //主商品
            {
                //社区-醋类,买赠方式,不要限制只有一行货品是空行
                if ("FT/FH".Contains(MasterModel.rule_no)) //父级规则类型,对统一的价格进行赢取赠品
                {
                    //控制状态
                    if (gvGiftCert.DtSource == null)
                        return;
                    // For rules FT and FH, matched as substrings of "FT/FH", the codes are
                    // certificate codes added to gvGiftCert; when gvGiftCert has no table the
                    // handler has already returned.
                    RMGiftCertificateBll giftCertBll = new RMGiftCertificateBll();
                    // Only the last row is checked: a trailing placeholder with an empty cert_code
                    // is dropped so new rows are not appended after a blank line.
                    if (array.Length > 0 && gvGiftCert.DtSource.Rows.Count > 0)
                    {
                        if (SIString.TryStr(gvGiftCert.DtSource.Rows[gvGiftCert.DtSource.Rows.Count - 1]["cert_code"]).Trim() == string.Empty)
                            gvGiftCert.DtSource.Rows.RemoveAt(gvGiftCert.DtSource.Rows.Count - 1);
                    }
                    //不能选择，子商品、赠品为空时
                    if (gvList.DtSource == null)
                    {
                        // Certificate rows hang off a gvList row, so a missing or empty detail
                        // table stops the merge with an alert.
                        BasePage.Alert("请先添加明细商品信息！", this.Page);
                        return;
                    }
                    if (gvList.DtSource.Rows.Count < 1)
                    {
                        BasePage.Alert("请先添加明细商品信息！", this.Page);
                        return;
                    }
                    // hidtxtSelectsGvlistRowID carries the selected gvList row; text that reads as
                    // 0, or empty text, counts as no selection. GetGvlistRowID then turns that
                    // index into a row id string, and a result of "0" is also rejected.
                    string strIndex = hidtxtSelectsGvlistRowID.Text;
                    int indexvo = SIString.TryInt(strIndex);
                    if (indexvo == 0 || strIndex == null || strIndex == "")
                    {
                        BasePage.Alert("请先选择一行明细商品信息！", this.Page);
                        return;
                    }
                    strIndex = this.GetGvlistRowID(indexvo);
                    if (strIndex == "0")
                    {
                        BasePage.Alert("请先添加选中行，明细信息！", this.Page);
                        return;
                    }
                    int fullAmtVisibleIndex = gvList.GetColIndex("full_amt");
                    // Only the first gvList row's full_amt is checked; zero there blocks adding
                    // certificates.
                    decimal fulldectmp = SIString.TryDec(gvList.DtSource.Rows[0]["full_amt"]);
                    if (fulldectmp == 0)
                    {
                        BasePage.Alert("请先设置买满金额，明细信息！", this.Page);
                        return;
                    }
                    // The resolved row id is written as row_id on every certificate row added in
                    // this pass.
                    tmpint = SIString.TryInt(strIndex);
                    string msgresult = string.Empty;
                    foreach (string tmps in array)
                    {
                        if (!string.IsNullOrEmpty(tmps))
                        {
                            DataRow item = null;
                            // Single quotes are doubled so the code stays inside the quoted
                            // literal of the DataTable.Select filter; a code already in the grid,
                            // or one for which EnSend returns false, is skipped.
                            if (gvGiftCert.DtSource.Select("cert_code = '" + tmps.Replace("'", "''") + "'").Length <= 0 && giftCertBll.EnSend(tmps))
                            {
                                bool isExist = false;
                                #region 过滤总部下发的不同分店的券类
                                // txtBranchList lists the page's stores separated by '|', while
                                // GetCertSBByCertCode returns a ','-separated store list. If any
                                // page store is missing from a non-empty list, a message is added
                                // and the certificate is skipped. Example: list "01,02" with page
                                // stores "01|03" stops at "03". An empty list skips this check
                                // entirely.
                                string currstores = txtBranchList.Text;
                                string stores = giftCertBll.GetCertSBByCertCode(tmps);
                                if (!string.IsNullOrEmpty(stores))
                                {
                                    string[] arist = stores.Split(',');
                                    string[] arcuru = currstores.Split('|');
                                    List<string> noexitsStoreCert = new List<string>();
                                    for (int i = 0; i < arcuru.Length; i++)
                                    {
                                        if (!arist.Contains(arcuru[i]))
                                        {
                                            noexitsStoreCert.Add(tmps);
                                            msgresult += "门店[" + arcuru[i] + "]不在券类型[" + tmps + "]发放限制范围内;";
                                            isExist = true;
                                            break;
                                        }
                                    }
                                    if (isExist)
                                        continue;
                                }
                                #endregion
                                // The row starts with only cert_code; when GetPGiftCertForPromote
                                // returns a row, code, memo, amount in AmountFormat, a quantity of
                                // 1 in NumberFormat and row_id are filled in, otherwise the bare
                                // row is still added.
                                item = gvGiftCert.DtSource.NewRow();
                                item["cert_code"] = tmps;
                                DataRow drInfo = giftCertBll.GetPGiftCertForPromote(tmps);
                                if (drInfo != null)
                                {
                                    item["cert_code"] = drInfo["cert_code"];
                                    item["memo"] = drInfo["memo"];
                                    item["cert_amt"] = Convert.ToDecimal(drInfo["cert_amt"]).ToString(BasePage.GVar.AmountFormat);
                                    item["qty"] = Convert.ToDecimal(1).ToString(BasePage.GVar.NumberFormat);
                                    item["row_id"] = tmpint;
                                }
                                if (item != null)
                                    gvGiftCert.DtSource.Rows.Add(item);
                            }
                        }
                    }
                    // Removing the row at i shifts the next row into i, so i-- makes the loop look
                    // at that index again; this clears every blank certificate row, not only the
                    // trailing one.
                    if (gvGiftCert.DtSource != null && gvGiftCert.DtSource.Rows.Count > 0)
                    {
                        for (int i = 0; i < gvGiftCert.DtSource.Rows.Count; i++)
                        {
                            if (SIString.TryStr(gvGiftCert.DtSource.Rows[i]["cert_code"]).Trim() == string.Empty)
                            {
                                gvGiftCert.DtSource.Rows.Remove(gvGiftCert.DtSource.Rows[i]);
                                i--;
                            }
                        }
                    }
                    // All store-range messages are joined and shown in one alert after the loop,
                    // while the certificates that passed are still kept.
                    if (msgresult.Length > 0)
                    {
                        BasePage.Alert(msgresult, this.Page);
                    }
                    gvGiftCert.DataTableBing();
                }
                else
                {
                    // Every other rule adds items to gvSend; a missing table ends the handler.
                    if (gvSend.DtSource == null)
                        return;
                    BDItemInfoBll itemInfoBll = new BDItemInfoBll();
                    if (array.Length > 0 && gvSend.DtSource.Rows.Count > 0)
                    {
                        // With range_flag "A" and rule FI or FG the trailing blank send row stays
                        // at this step; in every other combination it is dropped when its item_no
                        // is empty.
                        if (MasterModel.range_flag == "A")
                        {
                            if ("FI/FG".Contains(MasterModel.rule_no))
                            {

                            }
                            else
                            {
                                if (SIString.TryStr(gvSend.DtSource.Rows[gvSend.DtSource.Rows.Count - 1]["item_no"]).Trim() == string.Empty)
                                    gvSend.DtSource.Rows.RemoveAt(gvSend.DtSource.Rows.Count - 1);
                            }
                        }
                        else
                        {
                            if (SIString.TryStr(gvSend.DtSource.Rows[gvSend.DtSource.Rows.Count - 1]["item_no"]).Trim() == string.Empty)
                                gvSend.DtSource.Rows.RemoveAt(gvSend.DtSource.Rows.Count - 1);
                        }
                    }

                    // For FI and FG each send row is tied to a gvList row through row_id, so the
                    // selected detail row is resolved first.
                    if (MasterModel.rule_no == "FI" || MasterModel.rule_no == "FG")
                    {
                        if (gvList.DtSource == null)
                        {
                            BasePage.Alert("请先添加明细商品信息！", this.Page);
                            return;
                        }
                        if (gvList.DtSource.Rows.Count < 1)
                        {
                            BasePage.Alert("请先添加明细商品信息！", this.Page);
                            return;
                        }
                        string strIndex = hidtxtSelectsGvlistRowID.Text;
                        int indexvo = SIString.TryInt(strIndex);
                        // Under range "A" no detail row has to be picked, so a zero index goes on
                        // to GetGvlistRowID and its result is not checked.
                        if (MasterModel.range_flag != "A")
                        {
                            if (indexvo == 0 || strIndex == null || strIndex == "")
                            {
                                BasePage.Alert("请先选择一行明细商品信息！", this.Page);
                                return;
                            }
                        }
                        strIndex = this.GetGvlistRowID(indexvo);
                        if (MasterModel.range_flag != "A" && strIndex == "0")
                        {
                            BasePage.Alert("请先添加选中行，明细商品信息！", this.Page);
                            return;
                        }
                        if (MasterModel.range_flag == "A")
                        {
                            // Under range "A" only the first gvList row is checked: FI alerts only
                            // when full_amt and add_amt are both zero, and FG needs a nonzero
                            // full_qty.
                            if (MasterModel.rule_no == "FI") // 送商品的情况
                            {
                                int fullAmtVisibleIndex = gvList.GetColIndex("full_amt");
                                int addAmtVisibleIndex = gvList.GetColIndex("add_amt");
                                decimal fulldectmp = SIString.TryDec(gvList.DtSource.Rows[0]["full_amt"]);
                                decimal adddectmp = SIString.TryDec(gvList.DtSource.Rows[0]["add_amt"]);
                                if (adddectmp == 0 && fulldectmp == 0)
                                {
                                    BasePage.Alert("请先设置买满金额和增加金额，明细商品信息！", this.Page);
                                    return;
                                }
                            }
                            if (MasterModel.rule_no == "FG") //买满数量送商品（ByQty)
                            {
                                decimal fulldectmp2 = SIString.TryDec(gvList.DtSource.Rows[0]["full_qty"]);
                                if (fulldectmp2 == 0)
                                {
                                    BasePage.Alert("请先设置买满数量，明细商品信息！", this.Page);
                                    return;
                                }
                            }
                        }
                        // tmpint is set only on this path, so send rows receive a row_id only for
                        // FI and FG.
                        tmpint = SIString.TryInt(strIndex);
                    }
                    foreach (string tmps in array)
                    {
                        if (!string.IsNullOrEmpty(tmps))
                        {
                            DataRow item = null;
                            // An item already in gvSend, or one for which GetItemStatusN returns
                            // true, is skipped.
                            if (gvSend.DtSource.Select("item_no = '" + tmps.Replace("'", "''") + "'").Length <= 0 && !itemInfoBll.GetItemStatusN(tmps))
                            {
                                item = gvSend.DtSource.NewRow();
                                item["item_no"] = tmps;
                                // Item data is looked up for the first store in the '|'-separated
                                // branch list.
                                string defBranch = txtBranchList.Text.Split('|')[0];
                                DataRow drInfo = itemInfoBll.GetItemInfoForPromote(tmps, defBranch);
                                // Without a lookup row the item is still added with only item_no;
                                // name, unit, prices in PriceFormat, quantity 1 and row_id are set
                                // only when data comes back.
                                if (drInfo != null)
                                {
                                    item["item_name"] = drInfo["item_name"];
                                    item["unit_no"] = drInfo["unit_no"];
                                    item["in_price"] = Convert.ToDecimal(drInfo["price"]).ToString(BasePage.GVar.PriceFormat);
                                    item["sale_price"] = Convert.ToDecimal(drInfo["sale_price"]).ToString(BasePage.GVar.PriceFormat);
                                    item["qty"] = Convert.ToDecimal(1).ToString(BasePage.GVar.NumberFormat);
                                    if (MasterModel.rule_no == "FI" || MasterModel.rule_no == "FG")
                                    {
                                        item["row_id"] = tmpint;
                                    }
                                }
                                if (item != null)
                                    gvSend.DtSource.Rows.Add(item);
                            }
                        }
                    }
                    //后续处理
                    if (gvSend.DtSource != null && gvSend.DtSource.Rows.Count > 0)
                    {
                        // Clears every blank item_no row, including one kept earlier for range "A"
                        // with FI or FG, using the same i-- step as the certificate grid.
                        for (int i = 0; i < gvSend.DtSource.Rows.Count; i++)
                        {
                            if (SIString.TryStr(gvSend.DtSource.Rows[i]["item_no"]).Trim() == string.Empty)
                            {
                                gvSend.DtSource.Rows.Remove(gvSend.DtSource.Rows[i]);
                                i--;
                            }
                        }
                    }
                    gvSend.DataTableBing();
                }
            }
            else
            {
                // The codes go into the main detail grid gvList; range_flag picks the key column:
                // "B" brands, "C" classes, "I" items, while "W" and "O" add classes only when the
                // sub flag is "0".
                if (gvList.DtSource == null)
                    return;
                if (MasterModel.range_flag == "B")
                {
                    // Brand codes are split on '|' rather than the commas used by the first split.
                    array = currentindex.Split('|');
                    BDItemBrandBll itemBrandBll = new BDItemBrandBll();
                    if (array.Length > 0 && gvList.DtSource.Rows.Count > 0)
                    {
                        if (SIString.TryStr(gvList.DtSource.Rows[gvList.DtSource.Rows.Count - 1]["brand_no"]).Trim() == string.Empty)
                            gvList.DtSource.Rows.RemoveAt(gvList.DtSource.Rows.Count - 1);
                    }
                    foreach (string tmps in array)
                    {
                        if (!string.IsNullOrEmpty(tmps))
                        {
                            // Duplicate brands are allowed for rules FR, MS, DQ, DA, FI, FS and
                            // FG; for any other rule a brand already in the grid is skipped.
                            if (MasterModel.rule_no != "FR"
                                && MasterModel.rule_no != "MS"
                                && MasterModel.rule_no != "DQ"
                                && MasterModel.rule_no != "DA"
                                && MasterModel.rule_no != "FI"
                                && MasterModel.rule_no != "FS"
                                && MasterModel.rule_no != "FG")
                            {
                                DataRow[] drs = gvList.DtSource.Select(" brand_no = '" + tmps.Trim().Replace("'", "''") + "'");
                                if (drs.Length > 0)
                                {
                                    continue;
                                }
                            }
                            DataRow item = gvList.DtSource.NewRow();
                            item["brand_no"] = tmps;
                            item["brand_name"] = itemBrandBll.getBrandName(tmps);
                            if (MasterModel.rule_no == "FI" || MasterModel.rule_no == "FG" || MasterModel.rule_no == "FT" || MasterModel.rule_no == "FH")
                            {
                                // hidtxtSelectsRowID holds the last row_id handed out; each new
                                // row takes the next number and writes it back. When the box is
                                // empty, numbering starts at Get_gvlistCol() + 1. Example: "4"
                                // gives 5, then 6 for the next row in the same pass.
                                string strIndex1 = hidtxtSelectsRowID.Text;
                                int indexvo1 = 0;
                                if (string.IsNullOrEmpty(strIndex1) || strIndex1 == "")
                                {
                                    indexvo1 = Get_gvlistCol() + 1;
                                }
                                else
                                {
                                    indexvo1 = SIString.TryInt(strIndex1) + 1;
                                }
                                hidtxtSelectsRowID.Text = indexvo1.ToString();
                                item["row_id"] = indexvo1;
                            }
                            // SetColNumber runs on each new row before it is added to the table.
                            SetColNumber(item);
                            gvList.DtSource.Rows.Add(item);
                        }
                    }
                    //后续处理
                    DataTable dtList = gvList.DtSource;
                    // Setting i to -1 restarts the scan at index 0 after each removal, so every
                    // blank brand row is removed wherever it sits, rescanning from the top each
                    // time.
                    for (int i = 0; i < dtList.Rows.Count; i++)
                    {
                        if (dtList.Rows[i]["brand_no"].ToString().Trim() == "")
                        {
                            dtList.Rows.RemoveAt(i); i = -1;
                        }
                    }
                    // The table is then padded with empty rows up to PageSize. Example: PageSize
                    // 10 with 3 filled rows adds 7; when the rows already reach PageSize none are
                    // added.
                    int rowcount = dtList.Rows.Count;

                    for (int i = 0; i < gvList.PageSize - rowcount; i++)
                    {
                        dtList.Rows.Add(dtList.NewRow());
                    }
                    gvList.DtSource = dtList;
                }
                // Classes are added for range "C", and for "W" or "O" only when the sub flag is
                // "0"; a class already in gvList is skipped for every rule.
                if ((MasterModel.range_flag == "C") || (((MasterModel.range_flag == "W") || (MasterModel.range_flag == "O")) && (hidSelectBrandOrCls.Text == "0")))
                {
                    array = currentindex.Split('|');
                    BDItemClsBll itemclsBll = new BDItemClsBll();
                    if (array.Length > 0 && gvList.DtSource.Rows.Count > 0)
                    {
                        if (SIString.TryStr(gvList.DtSource.Rows[gvList.DtSource.Rows.Count - 1]["cls_no"]).Trim() == string.Empty)
                            gvList.DtSource.Rows.RemoveAt(gvList.DtSource.Rows.Count - 1);
                    }
                    foreach (string tmps in array)
                    {
                        if (!string.IsNullOrEmpty(tmps))
                        {
                            DataRow[] drs = gvList.DtSource.Select(" cls_no = '" + tmps.Trim().Replace("'", "''") + "'");
                            if (drs.Length <= 0)
                            {
                                DataRow item = gvList.DtSource.NewRow();
                                item["cls_no"] = tmps;
                                item["cls_name"] = itemclsBll.GetClsName(tmps);
                                // Besides FI, FG, FT and FH, ranges "W" and "O" also number their
                                // class rows, and sub brands added later read that row_id from the
                                // parent gvList row.
                                if (MasterModel.rule_no == "FI" || MasterModel.rule_no == "FG" || MasterModel.rule_no == "FT" || MasterModel.rule_no == "FH" ||
                                    MasterModel.range_flag == "W" || MasterModel.range_flag == "O")
                                {
                                    string strIndex1 = hidtxtSelectsRowID.Text;
                                    int indexvo1 = 0;
                                    if (string.IsNullOrEmpty(strIndex1) || strIndex1 == "")
                                    {
                                        indexvo1 = Get_gvlistCol() + 1;
                                    }
                                    else
                                    {
                                        indexvo1 = SIString.TryInt(strIndex1) + 1;
                                    }
                                    hidtxtSelectsRowID.Text = indexvo1.ToString();
                                    item["row_id"] = indexvo1;
                                }
                                SetColNumber(item);
                                gvList.DtSource.Rows.Add(item);
                            }
                        }
                    }
                    //后续处理
                    DataTable dtList = gvList.DtSource;
                    // Same restart-at-zero removal of blank cls_no rows and padding to PageSize as
                    // the brand branch.
                    for (int i = 0; i < dtList.Rows.Count; i++)
                    {
                        if (dtList.Rows[i]["cls_no"].ToString().Trim() == "")
                        {
                            dtList.Rows.RemoveAt(i); i = -1;
                        }
                    }
                    int rowcount = dtList.Rows.Count;

                    for (int i = 0; i < gvList.PageSize - rowcount; i++)
                    {
                        dtList.Rows.Add(dtList.NewRow());
                    }
                    gvList.DtSource = dtList;
                }
                // Range "I" uses the comma-split codes from the start of the handler, not a '|'
                // split.
                if (MasterModel.range_flag == "I")
                {
                    BDItemInfoBll iteminfoBll = new BDItemInfoBll();
                    if (array.Length > 0 && gvList.DtSource.Rows.Count > 0)
                    {
                        if (SIString.TryStr(gvList.DtSource.Rows[gvList.DtSource.Rows.Count - 1]["item_no"]).Trim() == string.Empty)
                            gvList.DtSource.Rows.RemoveAt(gvList.DtSource.Rows.Count - 1);
                    }
                    foreach (string tmps in array)
                    {
                        if (!string.IsNullOrEmpty(tmps))
                        {
                            // When both rdoPS and chkSubcode are checked the codes are barcodes:
                            // status is tested with GetItemBarcodeStatusN, the code goes into
                            // item_barcode, and item_no, color and size come from the first row of
                            // the barcode lookup.
                            if (rdoPS.Checked && chkSubcode.Checked)
                            {
                                if (iteminfoBll.GetItemBarcodeStatusN(tmps))
                                    continue;
                            }
                            else if (iteminfoBll.GetItemStatusN(tmps))
                                continue;
                            // The duplicate test compares the code against item_no in both modes.
                            DataRow[] drs = gvList.DtSource.Select(" item_no = '" + tmps.Trim().Replace("'", "''") + "'");
                            if (drs.Length <= 0)
                            {
                                DataRow item = gvList.DtSource.NewRow();
                                item[rdoPS.Checked && chkSubcode.Checked ? "item_barcode" : "item_no"] = tmps;
                                string defBranch = txtBranchList.Text.Split('|')[0];
                                DataRow info = null;
                                if (rdoPS.Checked && chkSubcode.Checked)
                                {
                                    DataTable infoBarcode = iteminfoBll.GetItemBarcodeForPromote(tmps, defBranch);
                                    if (infoBarcode != null && infoBarcode.Rows.Count > 0)
                                    {
                                        info = infoBarcode.Rows[0];
                                    }
                                }
                                else
                                {
                                    info = iteminfoBll.GetItemInfoForPromote(tmps, defBranch);
                                }
                                // Without lookup data the row keeps only its code; in barcode mode
                                // item_no then stays empty and the cleanup below removes the row
                                // again.
                                if (info != null)
                                {
                                    if (rdoPS.Checked && chkSubcode.Checked)
                                    {
                                        item["item_no"] = info["item_no"];
                                        item["color_name"] = info["color_name"];
                                        item["size_name"] = info["size_name"];
                                    }
                                    item["item_name"] = info["item_name"];
                                    item["item_subno"] = info["item_subno"];
                                    item["sale_price"] = Convert.ToDecimal(info["sale_price"]).ToString(BasePage.GVar.PriceFormat);
                                    item["in_price"] = Convert.ToDecimal(info["price"]).ToString(BasePage.GVar.PriceFormat);
                                }
                                if (MasterModel.rule_no == "FI" || MasterModel.rule_no == "FG" || MasterModel.rule_no == "FT" || MasterModel.rule_no == "FH")
                                {
                                    string strIndex1 = hidtxtSelectsRowID.Text;
                                    int indexvo1 = 0;
                                    if (string.IsNullOrEmpty(strIndex1) || strIndex1 == "")
                                    {
                                        indexvo1 = Get_gvlistCol() + 1;
                                    }
                                    else
                                    {
                                        indexvo1 = SIString.TryInt(strIndex1) + 1;
                                    }
                                    hidtxtSelectsRowID.Text = indexvo1.ToString();
                                    item["row_id"] = indexvo1;
                                }
                                SetColNumber(item);
                                gvList.DtSource.Rows.Add(item);
                            }
                        }
                    }
                    //后续处理
                    DataTable dtList = gvList.DtSource;
                    // Blank item_no rows are removed with the same restart at zero, then the grid
                    // is padded to PageSize.
                    for (int i = 0; i < dtList.Rows.Count; i++)
                    {
                        if (dtList.Rows[i]["item_no"].ToString().Trim() == "")
                        {
                            dtList.Rows.RemoveAt(i); i = -1;
                        }
                    }
                    int rowcount = dtList.Rows.Count;

                    for (int i = 0; i < gvList.PageSize - rowcount; i++)
                    {
                        dtList.Rows.Add(dtList.NewRow());
                    }
                    gvList.DtSource = dtList;
                }
                // Flag "1" adds sub brands to gvBrand under a gvList row, after any range branch
                // above has already run on the same codes.
                if (hidSelectBrandOrCls.Text == "1")  //明细子品牌、子类别情况
                {
                    if (gvList.DtSource == null)
                    {
                        BasePage.Alert("请先添加明细类别信息！", this.Page);
                        return;
                    }
                    if (gvList.DtSource.Rows.Count < 1)
                    {
                        BasePage.Alert("请先添加明细类别信息！", this.Page);
                        return;
                    }
                    // Under range "W" a gvList row must be selected before sub brands can be
                    // added.
                    if (SIString.TryStr(hidtxtSelectsGvlistRowID.Text).Trim() == string.Empty && MasterModel.range_flag == "W")
                    {
                        BasePage.Alert("请先选择一行类别行信息！", this.Page);
                        return;
                    }
                    array = currentindex.Split('|');
                    BDItemBrandBll itemBrandBll = new BDItemBrandBll();
                    if (array.Length > 0 && gvBrand.DtSource.Rows.Count > 0)
                    {
                        // Blank rows are removed from the end backwards, stopping at the first row
                        // that has a brand, so blanks between filled rows stay.
                        int tmpint1 = gvBrand.DtSource.Rows.Count - 1;
                        for (int i = tmpint1; i >= 0; i--)
                        {
                            if (SIString.TryStr(gvBrand.DtSource.Rows[i]["brand_no"]).Trim() == string.Empty)
                                gvBrand.DtSource.Rows.RemoveAt(i);
                            else
                                break;
                        }
                    }
                    foreach (string tmps in array)
                    {
                        if (!string.IsNullOrEmpty(tmps))
                        {
                            DataRow[] drs = gvBrand.DtSource.Select(" brand_no = '" + tmps.Trim().Replace("'", "''") + "'");
                            if (drs.Length <= 0)
                            {
                                DataRow item = gvBrand.DtSource.NewRow();
                                item["brand_no"] = tmps;
                                item["brand_name"] = itemBrandBll.getBrandName(tmps);
                                // The parent index is the selected gvList row, or Get_gvlistCol()
                                // when none is selected, with 0 lifted to 1. It is one-based, so
                                // index 3 reads row_id from gvList row 2, and the brand row takes
                                // that row_id.
                                string str = hidtxtSelectsGvlistRowID.Text;
                                int tmpintaa = 0;
                                if (string.IsNullOrEmpty(str) || str == "")
                                {
                                    tmpintaa = Get_gvlistCol();
                                }
                                else
                                {
                                    tmpintaa = SIString.TryInt(str);
                                }
                                if (tmpintaa == 0)
                                {
                                    tmpintaa = 1;
                                }
                                tmpintaa = SIString.TryInt(gvList.DtSource.Rows[tmpintaa - 1]["row_id"]);
                                item["row_id"] = tmpintaa;
                                SetColNumber(item);
                                gvBrand.DtSource.Rows.Add(item);
                            }
                        }
                    }

                    //添加一行空内容


                    if (array.Length > 0 && gvBrand.DtSource.Rows.Count > 0)
                    {
                        // One empty row is appended after the merge whenever gvBrand holds rows.
                        gvBrand.DtSource.Rows.Add(gvBrand.DtSource.NewRow());
                    }
                    gvBrand.DataTableBing();
                }
                else
                {
                    // When the sub flag is not "1", gvList is handed to DataTableBing after the
                    // range branches.
                    gvList.DataTableBing();
                }
            }
            // Reached only when no check above returned early: the detail is marked changed, the
            // sub flag goes back to "0" so the next selection targets the main grid, and the page
            // stays on "2".
            IsDetailDataChange = true;
            hidSelectBrandOrCls.Text = "0";
            hidCurrentPage.Text = "2";
        }
        #endregion
        #region 门店接收
        else if (hidCurrentPage.Text == "3")
        {
            // Page "3" works on the gvPubCLS class grid and its gvPubBrand sub brands, using the
            // same '|' split and shared hidden row counters.
            if (hidSelectBrandOrCls.Text == "0")
            {
                if (gvPubCLS.DtSource == null)
                    return;
                array = currentindex.Split('|');
                BDItemClsBll itemclsBll = new BDItemClsBll();
                //如果最后一行有为空的就删除
                if (array.Length > 0 && gvPubCLS.DtSource.Rows.Count > 0)
                {
                    int tmpint1 = gvPubCLS.DtSource.Rows.Count;
                    // Every blank class row is removed, restarting at index 0 after each removal.
                    for (int i = 0; i < gvPubCLS.DtSource.Rows.Count; i++)
                    {
                        if (SIString.TryStr(gvPubCLS.DtSource.Rows[i]["cls_no"]).Trim() == string.Empty)
                        {
                            gvPubCLS.DtSource.Rows.RemoveAt(i); i = -1;
                        }
                    }
                }

                foreach (string tmps in array)
                {
                    if (!string.IsNullOrEmpty(tmps))
                    {
                        //不存在的进行添加
                        if ((MasterModel.range_flag == "W") ||  (MasterModel.range_flag == "O"))
                        {
                            // Only ranges "W" and "O" skip classes already present and number new
                            // rows through hidtxtSelectsRowID, starting from Get_gvlistCol() + 1
                            // when it is empty; other ranges add duplicates without a row_id.
                            DataRow[] drs = gvPubCLS.DtSource.Select(" cls_no = '" + tmps.Trim().Replace("'", "''") + "'");
                            if (drs.Length > 0)
                            {
                                continue;
                            }
                        }
                        DataRow item = gvPubCLS.DtSource.NewRow();
                        item["cls_no"] = tmps;
                        item["cls_name"] = itemclsBll.GetClsName(tmps);
                        if ((MasterModel.range_flag == "W") ||  (MasterModel.range_flag == "O"))
                        {
                            string strIndex1 = hidtxtSelectsRowID.Text;
                            int indexvo1 = 0;
                            if (string.IsNullOrEmpty(strIndex1) || strIndex1 == "")
                            {
                                indexvo1 = Get_gvlistCol() + 1;
                            }
                            else
                            {
                                indexvo1 = SIString.TryInt(strIndex1) + 1;
                            }
                            hidtxtSelectsRowID.Text = indexvo1.ToString();
                            item["row_id"] = indexvo1;
                        }
                        SetColNumber(item);
                        gvPubCLS.DtSource.Rows.Add(item);
                    }
                }
                //后续处理
                if (gvPubCLS.DtSource.Rows.Count < gvPubCLS.PageSize)
                {
                    // When the grid holds fewer rows than PageSize, blank rows are added until it
                    // holds eight. Example: 5 rows gives 3 blanks; 8 or more rows gives none.
                    int tmpint1 = 8 - gvPubCLS.DtSource.Rows.Count;
                    for (int i = 0; i < tmpint1; i++)
                    {
                        gvPubCLS.DtSource.Rows.Add(gvPubCLS.DtSource.NewRow());
                    }
                }
                gvPubCLS.DataTableBing();
            }
            else
            {
                if (hidSelectBrandOrCls.Text == "1")  //明细子品牌、子类别情况
                {
                    // Sub brands need an existing class table with rows, and under range "W" a
                    // selected class row.
                    if (gvPubCLS.DtSource == null)
                    {
                        BasePage.Alert("请先添加类别信息！", this.Page);
                        return;
                    }
                    if (gvPubCLS.DtSource.Rows.Count < 1)
                    {
                        BasePage.Alert("请先添加明细类别信息！", this.Page);
                        return;
                    }
                    if (SIString.TryStr(hidtxtSelectsGvlistRowID.Text).Trim() == string.Empty && MasterModel.range_flag == "W")
                    {
                        BasePage.Alert("请先选择一行类别行信息！", this.Page);
                        return;
                    }
                    array = currentindex.Split('|');
                    BDItemBrandBll itemBrandBll = new BDItemBrandBll();
                    // Blank brand rows are removed throughout the table, not only at the end.
                    if (array.Length > 0 && gvPubBrand.DtSource.Rows.Count > 0)
                    {
                        int tmpint1 = gvPubBrand.DtSource.Rows.Count;
                        for (int i = 0; i < gvPubBrand.DtSource.Rows.Count; i++)
                        {

                            if (SIString.TryStr(gvPubBrand.DtSource.Rows[i]["brand_no"]).Trim() == string.Empty)
                            {
                                gvPubBrand.DtSource.Rows.RemoveAt(i); i = -1;
                            }
                        }

                    }
                    foreach (string tmps in array)
                    {
                        if (!string.IsNullOrEmpty(tmps))
                        {
                            DataRow[] drs = gvPubBrand.DtSource.Select(" brand_no = '" + tmps.Trim().Replace("'", "''") + "'");
                            if (drs.Length <= 0)
                            {
                                DataRow item = gvPubBrand.DtSource.NewRow();
                                item["brand_no"] = tmps;
                                item["brand_name"] = itemBrandBll.getBrandName(tmps);
                                // The parent index comes from the selected row or
                                // Get_gvPubCLSCol(), with 0 lifted to 1, and the brand takes the
                                // row_id of that one-based gvPubCLS row.
                                string str = hidtxtSelectsGvlistRowID.Text;
                                int tmpintaa = 0;
                                if (string.IsNullOrEmpty(str) || str == "")
                                {
                                    tmpintaa = Get_gvPubCLSCol();
                                }
                                else
                                {
                                    tmpintaa = SIString.TryInt(str);
                                }
                                if (tmpintaa == 0)
                                {
                                    tmpintaa = 1;
                                }
                                tmpintaa = SIString.TryInt(gvPubCLS.DtSource.Rows[tmpintaa - 1]["row_id"]);
                                item["row_id"] = tmpintaa;
                                SetColNumber(item);
                                gvPubBrand.DtSource.Rows.Add(item);
                            }
                        }
                    }

                    //后续处理
                    if (gvPubBrand.DtSource.Rows.Count < gvPubBrand.PageSize)
                    {
                        // Same padding as the class grid: blank rows up to eight when below
                        // PageSize.
                        int tmpint1 = 8 - gvPubBrand.DtSource.Rows.Count;
                        for (int i = 0; i < tmpint1; i++)
                        {
                            gvPubBrand.DtSource.Rows.Add(gvPubBrand.DtSource.NewRow());
                        }
                    }
                    gvPubBrand.DataTableBing();
                }
            }
        }
        #endregion
    }
    /// <summary>
    /// 还原明细数据
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void hidbtnResetDetail_Click(object sender, EventArgs e)
    {
        // The master model takes the rule and range from GetCurRule and GetCurRange, and those
        // same values are passed to ResetPromoteDetail with an empty first argument.
        string ruleno = GetCurRule(), rangeno = GetCurRange();
        MasterModel.rule_no = ruleno;
        MasterModel.range_flag = rangeno;
        ResetPromoteDetail(string.Empty, ruleno, rangeno);
        // Clearing the change flag and the row counter means the next numbered row starts again
        // from Get_gvlistCol() + 1; the page returns to "2".
        IsDetailDataChange = false;
        hidtxtSelectsRowID.Text = "";
        hidCurrentPage.Text = "2";
    }
}
