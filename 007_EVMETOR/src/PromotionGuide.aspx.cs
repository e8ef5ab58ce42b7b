/*
 * Builds the detail tables for a promotion plan from the rows that _detailBll.GetDetail returns,
 * and keeps pairs of edit grids and "Other" grids in step. Each detail row carries a rule_para
 * key, a rule_val value and a row_id group. A code row (R, BARCODE or BC) is paired with a
 * quantity row whose key has the same suffix, and the code is looked up as a gift certificate or
 * an item for name and price. MasterModel.rule_no and MasterModel.range_flag pick which key
 * prefixes, grids and row_id rules apply. The grid methods move rows from gvSend, gvGiftCert or
 * gvBrand into the matching "Other" grid, keyed by row_id, and remove them again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using EVMETOR.Common;

using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.WebControl;

public partial class ProCode_Prc_PromotionGuide : BasePage
{
    /// <summary>
    /// Copies the rows being edited into the collected "Other" grid, replacing any rows there that
    /// share the same row_id, so that saving one group twice does not duplicate it. Rule numbers FT
    /// and FH use the gift certificate grids, and every other rule uses the item grids.
    /// </summary>
    public void SetDetailSendData()
    {
        if (MasterModel.rule_no == "FT" || MasterModel.rule_no == "FH")
        {
            if (gvGiftCert.DtSource.Rows.Count > 0)
            {
                // Only the first row's row_id is read, so the code treats all rows in the edit
                // grid as one row_id group.
                DataRow newRow = gvGiftCert.DtSource.Rows[0];
                int rowID = 0;
                if (gvGiftCert.DtSource.Columns.Contains("row_id"))
                {
                    rowID = SIString.TryInt(newRow["row_id"]);
                }
                else
                {
                    // Without a row_id column there is no key to match, so nothing is copied and
                    // neither grid is rebound.
                    return;
                }
                // Finds the rows of the target table that already belong to this group, for
                // example every row with row_id 3 when the edit grid's first row has row_id 3.
                DataRow[] findRow = gvGiftCertOther.DtSource.Select("(row_id = '" + rowID + "')");

                if (findRow.Length > 0)
                {
                    // The old copies are removed before the import, so the group ends up holding
                    // exactly the rows currently in the edit grid.
                    foreach (DataRow row in findRow)
                    {
                        gvGiftCertOther.DtSource.Rows.Remove(row);
                    }
                    // Every row of the edit grid is imported, not only the first. ImportRow adds a
                    // copy to the target table and leaves the source row where it is.
                    DataRow[] tempRows = gvGiftCert.DtSource.Select();
                    foreach (DataRow tempRow in tempRows)
                    {
                        gvGiftCertOther.DtSource.ImportRow(tempRow);
                    }
                    // DataTableBing is called after the table changes so the grid shows the new
                    // rows.
                    gvGiftCertOther.DataTableBing();
                }
                else
                {
                    DataRow[] tempRows = gvGiftCert.DtSource.Select();
                    foreach (DataRow tempRow in tempRows)
                    {
                        gvGiftCertOther.DtSource.ImportRow(tempRow);
                    }
                    gvGiftCertOther.DataTableBing();
                }
            }
        }
        else
        {
            // Item branch. It follows the same remove-then-import steps as the certificate branch,
            // using gvSend and gvSendOther.
            if (gvSend.DtSource.Rows.Count > 0)
            {
                DataRow newRow = gvSend.DtSource.Rows[0];
                int rowID = 0;
                if (gvSend.DtSource.Columns.Contains("row_id"))
                {
                    rowID = SIString.TryInt(newRow["row_id"]);
                }
                else
                {
                    return;
                }
                DataRow[] findRow = gvSendOther.DtSource.Select("(row_id = '" + rowID + "')");
                if (findRow.Length > 0)
                {
                    foreach (DataRow row in findRow)
                    {
                        gvSendOther.DtSource.Rows.Remove(row);
                    }
                    DataRow[] tempRows = gvSend.DtSource.Select();
                    foreach (DataRow tempRow in tempRows)
                    {
                        gvSendOther.DtSource.ImportRow(tempRow);
                    }
                    gvSendOther.DataTableBing();
                }
                else
                {
                    DataRow[] tempRows = gvSend.DtSource.Select();
                    foreach (DataRow tempRow in tempRows)
                    {
                        gvSendOther.DtSource.ImportRow(tempRow);
                    }
                    gvSendOther.DataTableBing();
                }
            }
        }
    }
    /// <summary>
    /// Removes one row_id group from the collected grid. Zero or a negative number does nothing,
    /// and if no rows match, the edit grid is left as it is.
    /// </summary>
    public void DelDetailSendData(int rowIDNum)
    {
        if (rowIDNum > 0)
        {
            if (MasterModel.rule_no == "FT" || MasterModel.rule_no == "FH")
            {
                DataRow[] findRow = gvGiftCertOther.DtSource.Select("(row_id = '" + rowIDNum + "')");
                if (findRow.Length > 0)
                {
                    foreach (DataRow row in findRow)
                    {
                        gvGiftCertOther.DtSource.Rows.Remove(row);
                    }
                    gvGiftCertOther.DataTableBing();
                    // The edit grid is emptied only after a match was removed, so its rows and the
                    // deleted group don't stay out of step.
                    gvGiftCert.DtSource.Clear();
                    gvGiftCert.DataTableBing();
                }
            }
            else
            {
                DataRow[] findRow = gvSendOther.DtSource.Select("(row_id = '" + rowIDNum + "')");
                if (findRow.Length > 0)
                {
                    foreach (DataRow row in findRow)
                    {
                        gvSendOther.DtSource.Rows.Remove(row);
                    }
                    gvSendOther.DataTableBing();
                    gvSend.DtSource.Clear();
                    gvSend.DataTableBing();
                }
            }
        }
    }

    /// <summary>
    /// Does the same as DelDetailSendData, but for the brand grids gvBrand and gvBrandOther, with
    /// no rule-number branch.
    /// </summary>
    public void DelDetailBrandData(int rowIDNum)
    {
        if (rowIDNum > 0)
        {
            DataRow[] findRow = gvBrandOther.DtSource.Select("(row_id = '" + rowIDNum + "')");
            if (findRow.Length > 0)
            {
                foreach (DataRow row in findRow)
                {
                    gvBrandOther.DtSource.Rows.Remove(row);
                }
                gvBrandOther.DataTableBing();
                gvBrand.DtSource.Clear();
                gvBrand.DataTableBing();
            }
        }
    }

    /// <summary>
    /// 获取品牌数据
    /// </summary>
    private DataTable GetBrandData(string planno)
    {
        _detailBll.GetDetail(planno);
        // The table returned has only the brand_no and brand_name columns and no rows.
        DataTable newDt = new DataTable() { Columns = { "brand_no", "brand_name" } };
        return newDt;
    }

    /// <summary>
    /// 获取赠送数据
    /// </summary>
    private DataTable GetSendData(string planNo)
    {
        // Builds the "gift" detail table. For FT and FH, each R row gives a certificate code and
        // the matching N row gives its quantity. For other rules, each BARCODE row gives an item
        // code and the matching R row gives its quantity.
        DataTable oldDt = _detailBll.GetDetail(planNo);
        DataTable newDt = new DataTable();

        string ruleNo = string.Empty;
        string ruleValue = String.Empty;
        DataRow tempDRow = null;

        string strCondition = string.Empty;
        int i = 0;
        if (MasterModel.rule_no == "FT" || MasterModel.rule_no == "FH")
        {
            RMGiftCertificateBll bll = new RMGiftCertificateBll();

            newDt.Columns.Add("cert_code");
            newDt.Columns.Add("memo");
            newDt.Columns.Add("qty");
            newDt.Columns.Add("cert_amt");
            newDt.Columns.Add("row_id");
            foreach (DataRow oldRow in oldDt.Rows)
            {
                ruleNo = SIString.TryStr(oldRow["rule_para"]).Trim();
                // N rows pass this test but add nothing here. They are read only by the inner
                // search below.
                if (ruleNo.StartsWith("N") || ruleNo.StartsWith("R"))
                {
                    if (ruleNo.StartsWith("R"))
                    {
                        tempDRow = newDt.NewRow();
                        ruleValue = SIString.TryStr(oldRow["rule_val"]).Trim();
                        if (ruleValue == string.Empty)
                        {
                            // Skipping here drops the new row before it is added, so a code row
                            // with no value leaves no output row.
                            continue;
                        }
                        DataRow row = bll.GetPGiftCertForPromote(ruleValue);
                        if (row == null)
                        {
                            // A certificate code that the lookup cannot find is left out of the
                            // table.
                            continue;
                        }
                        tempDRow["cert_code"] = ruleValue;
                        tempDRow["memo"] = row["memo"];
                        tempDRow["cert_amt"] = Convert.ToDecimal(row["cert_amt"]).ToString(GVar.AmountFormat);
                        tempDRow["row_id"] = oldRow["row_id"];

                        // The suffix left after removing the "R"s pairs the code with its
                        // quantity, for example R2 pairs with N2.
                        strCondition = ruleNo.Replace("R", string.Empty);
                        // The search covers the whole table from the start and also requires the
                        // same row_id. So R2 in group 1 takes its quantity only from N2 in group
                        // 1, not from N2 in group 2.
                        for (int j = 0; j < oldDt.Rows.Count; j++)
                        {
                            ruleNo = SIString.TryStr(oldDt.Rows[j]["rule_para"]).Trim();
                            if (ruleNo == "N" + strCondition && SIString.TryStr(oldDt.Rows[j]["row_id"]).Trim() == SIString.TryStr(tempDRow["row_id"]).Trim())
                            {
                                tempDRow["qty"] = SIString.TryDec(oldDt.Rows[j]["rule_val"]).ToString(GVar.NumberFormat);
                                // A row is added only once its quantity row is found. A code with
                                // no matching N row does not appear.
                                newDt.Rows.Add(tempDRow);
                                strCondition = string.Empty;  //一定要加此行
                                break;
                            }
                        }
                    }
                    // In this branch the counter i is never read, because the search above always
                    // starts at 0.
                    i++;
                }
            }
        }
        else
        {
            BDItemInfoBll bll = new BDItemInfoBll();

            newDt.Columns.Add("item_no");
            newDt.Columns.Add("item_name");
            newDt.Columns.Add("sale_price");
            newDt.Columns.Add("unit_no");
            newDt.Columns.Add("in_price");
            newDt.Columns.Add("qty");
            newDt.Columns.Add("row_id");
            foreach (DataRow oldRow in oldDt.Rows)
            {
                // Unless the rule is FI or FG, only rows in group 0 are used. Rows with any other
                // row_id are skipped, though they still advance i.
                if ((MasterModel.rule_no != "FI" && MasterModel.rule_no != "FG" && SIString.TryDec(oldRow["row_id"]) != 0))
                {
                    i++;
                    continue;
                }

                ruleNo = SIString.TryStr(oldRow["rule_para"]).Trim();
                // Here R marks a quantity row, the reverse of the certificate branch. R rows only
                // advance i and are read by the inner search.
                if (ruleNo.StartsWith("BARCODE") || ruleNo.StartsWith("R"))
                {                   
                    if (ruleNo.StartsWith("BARCODE"))
                    {
                        tempDRow = newDt.NewRow();
                        ruleValue = SIString.TryStr(oldRow["rule_val"]).Trim();
                        if (ruleValue == string.Empty)
                        {
                            continue;
                        }
                        // The item is looked up for the first branch in txtBranchList, the text
                        // before the first '|'. For example, "01|02" gives "01".
                        string branchNo = txtBranchList.Text.Split('|')[0];
                        DataRow row = bll.GetItemInfoForPromote(ruleValue, branchNo);
                        if (row == null)
                        {
                            continue;
                        }
                        tempDRow["item_no"] = ruleValue;
                        tempDRow["item_name"] = row["item_name"];
                        tempDRow["unit_no"] = row["unit_no"];
                        tempDRow["in_price"] = Convert.ToDecimal(row["price"]).ToString(GVar.PriceFormat);
                        tempDRow["sale_price"] = Convert.ToDecimal(row["sale_price"]).ToString(GVar.PriceFormat);
                        // row_id is kept only for FI and FG. For other rules the output row_id
                        // stays empty.
                        if (MasterModel.rule_no == "FI" || MasterModel.rule_no == "FG")
                        {
                            tempDRow["row_id"] = oldRow["row_id"];
                        }

                        // For example, rule_para BARCODE3 leaves the suffix "3", so its quantity
                        // comes from the row keyed R3.
                        strCondition = ruleNo.Replace("BARCODE", string.Empty);
                        // The search starts at i rather than 0, so it only finds a quantity row at
                        // or after that position. i goes up at the end of each pass that isn't cut
                        // short by continue.
                        for (int j = i; j < oldDt.Rows.Count; j++)
                        {
                            ruleNo = SIString.TryStr(oldDt.Rows[j]["rule_para"]).Trim();
                            if (ruleNo == "R" + strCondition)
                            {
                                tempDRow["qty"] = SIString.TryDec(oldDt.Rows[j]["rule_val"]).ToString(GVar.NumberFormat);
                                newDt.Rows.Add(tempDRow);
                                strCondition = string.Empty;
                                break;
                            }
                        }
                    }                    
                    i++;
                }
                else
                {
                    i++;
                }
            }
        }
        return newDt;
    }

    /// <summary>
    /// 获取特价明细数据（可进行特价打印）
    /// </summary>
    /// <param name="planNo"></param>
    /// <returns></returns>
    private DataTable GetSpecialSendData(string planNo)
    {
        // Builds the special-price item table. It pairs each code row with the R row that has the
        // same suffix, and the source rows depend on MasterModel.range_flag.
        BDItemInfoBll bll = new BDItemInfoBll();
        DataTable oldDt = null;
        string strRule = "";
        // For range_flag W, codes are keyed BC and only detail rows whose row_id is '1' are used.
        // For any other flag, codes are keyed BARCODE and all rows are used.
        if (MasterModel.range_flag == "W")
        {
            strRule = "BC";
            // The DataView filter and ToTable make a separate table holding only the row_id '1'
            // rows, which the loop below then scans.
            oldDt = new DataView(_detailBll.GetDetail(planNo), "row_id='1'", "", DataViewRowState.CurrentRows).ToTable();
        }
        else
        {
            strRule = "BARCODE";
            oldDt = _detailBll.GetDetail(planNo);
        }
        DataTable newDt = new DataTable();

        newDt.Columns.Add("item_no");
        newDt.Columns.Add("item_name");
        newDt.Columns.Add("sale_price");
        newDt.Columns.Add("unit_no");
        newDt.Columns.Add("in_price");
        newDt.Columns.Add("qty");
        newDt.Columns.Add("row_id");


        string ruleNo = string.Empty;
        string ruleValue = String.Empty;
        string strCondition = string.Empty;
        DataRow tempDRow = null;
        int i = 0;

        foreach (DataRow oldRow in oldDt.Rows)
        {
            ruleNo = SIString.TryStr(oldRow["rule_para"]).Trim();
            if (ruleNo.StartsWith(strRule) || ruleNo.StartsWith("R"))
            {
                if (ruleNo.StartsWith(strRule))
                {
                    tempDRow = newDt.NewRow();
                    ruleValue = SIString.TryStr(oldRow["rule_val"]).Trim();
                    if (ruleValue == string.Empty)
                    {
                        continue;
                    }
                    // As in GetSendData, the item is priced for the first branch listed in
                    // txtBranchList.
                    string branchNo = txtBranchList.Text.Split('|')[0];
                    DataRow row = bll.GetItemInfoForPromote(ruleValue, branchNo);
                    if (row == null)
                    {
                        continue;
                    }
                    tempDRow["item_no"] = ruleValue;
                    tempDRow["item_name"] = row["item_name"];
                    tempDRow["unit_no"] = row["unit_no"];
                    tempDRow["in_price"] = Convert.ToDecimal(row["price"]).ToString(GVar.PriceFormat);
                    tempDRow["sale_price"] = Convert.ToDecimal(row["sale_price"]).ToString(GVar.PriceFormat);
                    // For range_flag O the output row keeps its source row_id. For W it is set
                    // from the key once the quantity is found.
                    if (MasterModel.range_flag == "O")
                    {
                        tempDRow["row_id"] = oldRow["row_id"];
                    }

                    // The suffix after the code prefix names the quantity row, for example BCT2
                    // leaves "T2", which pairs with RT2.
                    strCondition = ruleNo.Replace(strRule, string.Empty);
                    for (int j = i; j < oldDt.Rows.Count; j++)
                    {
                        ruleNo = SIString.TryStr(oldDt.Rows[j]["rule_para"]).Trim();
                        if (ruleNo == "R" + strCondition)
                        {
                            tempDRow["qty"] = SIString.TryDec(oldDt.Rows[j]["rule_val"]).ToString(GVar.NumberFormat);
                            if (MasterModel.range_flag == "W")
                            {
                                if (MasterModel.range_flag == "FI")
                                {
                                    tempDRow["row_id"] = ((SIString.TryInt(strCondition.Split('T')[1]) + 1) / 2).ToString();
                                }
                                else
                                {
                                    // The row_id is taken from the text after the first 'T' in the
                                    // suffix, so "T2" gives "2". The code expects the suffix to
                                    // contain a 'T'.
                                    tempDRow["row_id"] = strCondition.Split('T')[1].ToString();
                                }
                            }
                            newDt.Rows.Add(tempDRow);
                            strCondition = string.Empty;
                            break;
                        }
                    }
                }
                // i is increased for code and R rows alike, except when a continue above ends the
                // pass early.
                i++;
            }
            else
            {
                i++;
            }
        }
        return newDt;
    }

    /// <summary>
    /// 获取特价礼券明细数据（可进行特价打印）
    /// </summary>
    /// <param name="planNo"></param>
    /// <returns></returns>
    private DataTable GetSpecialGiftCertData(string planNo)
    {
        // Builds the special-price gift certificate table. For W it pairs R code rows with N
        // quantity rows. For every other flag it groups the rows through GetCouponByFTO.
        RMGiftCertificateBll bll = new RMGiftCertificateBll();
        DataTable oldDt = null;
        string strRule = "";
        if (MasterModel.range_flag == "W")
        {
            strRule = "R";
            oldDt = new DataView(_detailBll.GetDetail(planNo), "row_id='1'", "", DataViewRowState.CurrentRows).ToTable();
        }
        else
        {
            strRule = "R";
            oldDt = _detailBll.GetDetail(planNo);
        }
        DataTable newDt = new DataTable();
        newDt.Columns.Add("cert_code");
        newDt.Columns.Add("memo");
        newDt.Columns.Add("cert_amt");
        newDt.Columns.Add("qty");
        newDt.Columns.Add("row_id");

        // Any flag other than W returns early with the grouped data. The block below runs only for
        // W.
        if (MasterModel.range_flag != "W")
        {
            List<GiftDetail> listGift = GetCouponByFTO(oldDt, bll);
            foreach (GiftDetail gift in listGift)
            {
                foreach (GiftItem item in gift)
                {
                    // Items whose certificate code was never set are left out. This covers both an
                    // N row without an R row and a code that the lookup did not find.
                    if (!string.IsNullOrEmpty(item.CodeId))
                    {
                        // The values are passed in the same order as the columns above: code,
                        // memo, amount, quantity, group.
                        newDt.Rows.Add(item.CodeId, item.Name, item.Amt.ToString(GVar.AmountFormat), item.Qty.ToString(GVar.NumberFormat), gift.RowId.ToString());
                    }
                }
            }
            return newDt;
        }

        {
            string ruleNo = string.Empty;
            string ruleValue = String.Empty;
            DataRow tempDRow = null;

            string strCondition = string.Empty;
            int i = 0;
            foreach (DataRow oldRow in oldDt.Rows)
            {
                ruleNo = SIString.TryStr(oldRow["rule_para"]).Trim();
                // In W mode, R rows hold certificate codes and N rows hold their quantities.
                if (ruleNo.StartsWith(strRule) || ruleNo.StartsWith("N"))
                {
                    if (ruleNo.StartsWith(strRule))
                    {
                        tempDRow = newDt.NewRow();
                        ruleValue = SIString.TryStr(oldRow["rule_val"]).Trim();
                        if (ruleValue == string.Empty)
                        {
                            continue;
                        }
                        DataRow row = bll.GetPGiftCertForPromote(ruleValue);
                        if (row == null)
                        {
                            continue;
                        }
                        tempDRow["cert_code"] = ruleValue;
                        tempDRow["memo"] = row["memo"];
                        tempDRow["cert_amt"] = Convert.ToDecimal(row["cert_amt"]).ToString(GVar.AmountFormat);
                        if (MasterModel.range_flag == "O")
                        {
                            tempDRow["row_id"] = oldRow["row_id"];
                        }

                        strCondition = ruleNo.Replace(strRule, string.Empty);
                        // The search starts at 0 and doesn't compare row_id, because W mode has
                        // already filtered the table down to row_id '1'.
                        for (int j = 0; j < oldDt.Rows.Count; j++)
                        {
                            ruleNo = SIString.TryStr(oldDt.Rows[j]["rule_para"]).Trim();
                            if (ruleNo == "N" + strCondition)
                            {
                                tempDRow["qty"] = SIString.TryDec(oldDt.Rows[j]["rule_val"]).ToString(GVar.NumberFormat);
                                if (MasterModel.range_flag == "W")
                                {
                                    // The group number is the last character of the suffix, so R12
                                    // gives suffix "12" and row_id "2". Only one character is
                                    // kept.
                                    tempDRow["row_id"] = strCondition.Substring(strCondition.Length - 1, 1);
                                }
                                newDt.Rows.Add(tempDRow);
                                strCondition = string.Empty;  //一定要加此行
                                break;
                            }
                        }
                    }
                    i++;
                }
                else
                {
                    i++;
                }
            }
            return newDt;
        }

    }


    /// <summary>
    /// 特价礼券明细（固定模板）
    /// </summary>
    /// <param name="data"></param>
    /// <param name="bll"></param>
    /// <returns></returns>
    private List<GiftDetail> GetCouponByFTO(DataTable data, RMGiftCertificateBll bll)
    {
        RMGiftCertificateBll bll1 = new RMGiftCertificateBll();
        // Groups the N and R detail rows into one GiftDetail per row_id, each holding one GiftItem
        // per rule number. A quantity and a code join the same item whatever order their rows
        // arrive in. The caller's certificate BLL is used for the lookups.
        List<GiftDetail> items = new List<GiftDetail>();
        foreach (DataRow row in data.Rows)
        {
            string ruleNo = row["rule_para"].ToString().Trim();
            // Rows whose key starts with anything other than N or R are ignored.
            if (!ruleNo.StartsWith("N") && !ruleNo.StartsWith("R")) continue;
            int rowId = SIString.TryInt(row["row_id"]);
            // The first row seen for a row_id creates its group, and later rows with that row_id
            // join it. Groups are kept in the order they first appear.
            GiftDetail gift = items.Find(g => g.RowId == rowId);
            if (gift == null)
            {
                gift = new GiftDetail(rowId);
                items.Add(gift);
            }
            // The number is the text after the first letter, so N12 and R12 both give 12 and land
            // in the same item.
            int no = SIString.TryInt(ruleNo.Substring(1));
            GiftItem item = gift.Find(t => t.Id == no);
            if (item == null)
            {
                item = new GiftItem();
                item.Id = no;
                gift.Add(item);
            }
            // An N row sets the item's quantity, and an R row sets its code, name and amount. If a
            // key repeats, the later row overwrites the earlier value.
            if (ruleNo.StartsWith("N"))
            {
                item.Qty = SIString.TryInt(row["rule_val"]);
            }
            else
            {
                string code = row["rule_val"].ToString().Trim();
                DataRow r = bll.GetPGiftCertForPromote(code);
                // If the certificate lookup returns null, CodeId stays unset.
                // GetSpecialGiftCertData then drops the item.
                if (r != null)
                {
                    item.CodeId = code;
                    item.Name = r["memo"].ToString().Trim();
                    item.Amt = SIString.TryDec(r["cert_amt"]);
                }
            }
        }
        return items;
    }
    /// <summary>
    /// 特价赠送（固定模板）
    /// </summary>
    /// <param name="planNo"></param>
    /// <returns></returns>
    private DataTable GetSpecialSendCertData(string planNo)
    {
        // Builds the special-price gift table. R rows give certificate codes and N rows with the
        // same suffix give quantities. In W mode only row_id '1' rows are used.
        RMGiftCertificateBll bll = new RMGiftCertificateBll();
        DataTable oldDt = null;
        string strRule = "R";
        if (MasterModel.range_flag == "W")
        {
            oldDt = new DataView(_detailBll.GetDetail(planNo), "row_id='1'", "", DataViewRowState.CurrentRows).ToTable();
        }
        else
        {
            oldDt = _detailBll.GetDetail(planNo);
        }
        DataTable newDt = new DataTable();

        newDt.Columns.Add("cert_code");
        newDt.Columns.Add("memo");
        newDt.Columns.Add("cert_amt");
        newDt.Columns.Add("qty");
        newDt.Columns.Add("row_id");

        string ruleNo = string.Empty;
        string ruleValue = String.Empty;
        DataRow tempDRow = null;

        string strCondition = string.Empty;
        int i = 0;
        foreach (DataRow oldRow in oldDt.Rows)
        {
            ruleNo = SIString.TryStr(oldRow["rule_para"]).Trim();
            // Both tests check for "R", so only R rows enter this block. Other rows neither add
            // output nor advance i.
            if (ruleNo.StartsWith(strRule) || ruleNo.StartsWith("R"))
            {
                if (ruleNo.StartsWith(strRule))
                {
                    tempDRow = newDt.NewRow();
                    ruleValue = SIString.TryStr(oldRow["rule_val"]).Trim();
                    if (ruleValue == string.Empty)
                    {
                        continue;
                    }
                    DataRow row = bll.GetPGiftCertForPromote(ruleValue);
                    if (row == null)
                    {
                        continue;
                    }
                    tempDRow["cert_code"] = ruleValue;
                    tempDRow["memo"] = row["memo"];
                    // The amount is read from the lookup row's price column, unlike
                    // GetSpecialGiftCertData, which reads cert_amt.
                    tempDRow["cert_amt"] = Convert.ToDecimal(row["price"]).ToString(GVar.AmountFormat);
                    if (MasterModel.range_flag == "O")
                    {
                        tempDRow["row_id"] = oldRow["row_id"];
                    }

                    strCondition = ruleNo.Replace(strRule, string.Empty);
                    // The search starts at i, which counts only R rows that got past the continue
                    // checks. So the start position is not the current row's index in the table.
                    for (int j = i; j < oldDt.Rows.Count; j++)
                    {
                        ruleNo = SIString.TryStr(oldDt.Rows[j]["rule_para"]).Trim();
                        if (ruleNo == "N" + strCondition)
                        {
                            tempDRow["qty"] = SIString.TryDec(oldDt.Rows[j]["rule_val"]).ToString(GVar.NumberFormat);
                            if (MasterModel.range_flag == "W")
                            {
                                // In W mode the number after 'T' is halved, rounding up: T3 gives
                                // (3 + 1) / 2 = 2, and T4 gives 5 / 2 = 2 by integer division.
                                // Keys T3 and T4 therefore share group 2, and T1 and T2 share
                                // group 1.
                                tempDRow["row_id"] = ((SIString.TryInt(strCondition.Split('T')[1]) + 1) / 2).ToString();
                            }
                            newDt.Rows.Add(tempDRow);
                            strCondition = string.Empty;
                            break;
                        }
                    }
                }
                i++;
            }
        }
        return newDt;
    }
    /// <summary>
    /// 统计是否双倍赠送（固定模板）
    /// </summary>
    /// <param name="planNo"></param>
    /// <returns></returns>
    private bool IsDoubleSend(string planNo)
    {
        BDItemInfoBll bll = new BDItemInfoBll();
        // Reports whether the plan's detail rows include a D1 rule.
        DataTable oldDt = _detailBll.GetDetail(planNo);

        // The key is trimmed before comparing, so " D1 " also counts. Any single match makes the
        // result true.
        var data = oldDt.AsEnumerable().Where(item => item.Field<string>("rule_para").Trim() == "D1");
        return data.Any();
    }
}
