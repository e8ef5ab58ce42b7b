/*
 * Validates and fills gift-certificate rows on the promotion page when a grid cell is edited, and
 * looks up the item_no edit control while the send grid binds rows. A certificate code entry goes
 * through these checks in order: under rules FT or FH, a detail row must be selected in gvList;
 * the code is mapped from a barcode; the type must be enabled and exist; it must be allowed in
 * every branch listed in txtBranchList; and it must not already be on the page. The row then gets
 * its memo, quantity 1, amount and the linked detail row_id. Editing the grid's last row appends a
 * blank row for the next entry.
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
using System.Web.UI.WebControls.Expressions;
using EVMETOR.WebControl;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.Common;

public partial class ProCode_Prc_PromotionGuide : BasePage
{
    /// <summary>
    /// Handles edits to the cert_code and qty columns of gvGiftCert; e.CurrentRow already holds the
    /// newly typed value.
    /// </summary>
    protected void gvGiftCert_CellEdit(object sender, GridViewCellEventArgs e)
    {
        // Set before any validation, so the flag stays set even when the edit is rejected further
        // down.
        IsDetailDataChange = true;

        DataRow currentRow = e.CurrentRow;
        object values = currentRow[e.ColumnName];
        string colName = e.ColumnName.ToLower();
        string itemno = string.Empty;
        String dgdhs = string.Empty;

        string planCode = string.Empty;
        int gvlistID = 0;

        string value = gvGiftCert.DtSource.Rows[e.RowIndex][e.ColumnName].ToString();//获取修改此前单元格值
        switch (colName)
        {
            case "cert_code":
                dgdhs = values.ToString().Trim();
                string gvlistSelectRowID = string.Empty;
                int selectRow = 0;
                #region

                //买满后赠宝，买满后加价购的赠品需要检查是否选中gvList行，以及Aspx中的买满金额
                if (MasterModel.rule_no == "FT" || MasterModel.rule_no == "FH")
                {
                    // 检查gvList 的数据源
                    if (gvList.DtSource == null)
                    {
                        Alert("请先添加明细商品信息！", this.Page);
                        // Clears the typed code so the rejected input does not stay in the grid.
                        currentRow[e.ColumnName] = "";
                        return;
                    }
                    else if (gvList.DtSource.Rows.Count < 1)
                    {
                        Alert("请先添加明细商品信息！", this.Page);
                        currentRow[e.ColumnName] = "";
                        return;
                    }

                    gvlistSelectRowID = hidtxtSelectsGvlistRowID.Text;
                    // A result of 0 from TryInt is treated the same as having no selection.
                    selectRow = SIString.TryInt(gvlistSelectRowID);
                    if (selectRow == 0 || gvlistSelectRowID == null || gvlistSelectRowID == "")
                    {
                        Alert("请先选择明细信息！", this.Page);
                        currentRow[e.ColumnName] = "";
                        return;
                    }

                    // Maps the selected row position to a detail row id; "0" means no matching row
                    // was found.
                    gvlistSelectRowID = this.GetGvlistRowID(selectRow);
                    if (gvlistSelectRowID == "0")
                    {
                        Alert("请先添加选中行，明细信息！", this.Page);
                        return;
                    }

                    // With range flag A, only the first detail row's full_amt is checked, and it
                    // must be non-zero.
                    if (MasterModel.range_flag == "A")
                    {
                        if (MasterModel.rule_no == "FT" || MasterModel.rule_no == "FH")
                        {
                            int idx = gvList.GetColIndex("full_amt");
                            decimal full_amt = SIString.TryDec(gvList.DtSource.Rows[0]["full_amt"]);
                            if (full_amt == 0)
                            {
                                Alert("请先设置买满金额，明细信息！", this.Page);
                                return;
                            }
                        }
                    }

                    // Stored into row_id later, which links this gift to the selected detail row;
                    // it stays 0 for rules other than FT and FH.
                    gvlistID = SIString.TryInt(gvlistSelectRowID);
                }

                #endregion

                // An emptied code resets the whole row, with qty set to a formatted zero.
                if (string.IsNullOrEmpty(dgdhs))
                {
                    currentRow["cert_code"] = string.Empty;
                    currentRow["memo"] = string.Empty;
                    currentRow["qty"] = Convert.ToDecimal(0).ToString(GVar.NumberFormat);
                    currentRow["cert_amt"] = string.Empty;
                    CellEnd();
                    return;
                }
                else
                {
                    // Single quotes are doubled to escape them in the DataTable filter, e.g. O'K
                    // becomes 'O''K'. The current row may itself match, so only more than one
                    // match counts as a duplicate.
                    if (gvGiftCert.DtSource.Select("cert_code='" + dgdhs.Replace("'", "''") + "' and memo<>''").Length > 1)
                    {
                        Alert("该礼券[" + dgdhs + "]已存在，请重新输入！", this.Page);
                        CellEnd();
                        e.Cancel = true;
                        return;
                    }

                    //当优惠劵代码不是数字时
                    RMGiftCertificateBll bll = new RMGiftCertificateBll();
                    SheetManageBLL manageBll = new SheetManageBLL();
                    // Translates a scanned barcode into the certificate code; an empty result
                    // means the input is unknown.
                    dgdhs = bll.GetCertCodeByBar(dgdhs);

                    if (string.IsNullOrEmpty(dgdhs))
                    {
                        Alert("劵类型[" + SIString.TryStr(values.ToString()).Trim() + "]不存在！", this.Page);
                        currentRow["cert_code"] = string.Empty;
                        currentRow["memo"] = string.Empty;
                        currentRow["qty"] = Convert.ToDecimal(0).ToString(GVar.NumberFormat);
                        currentRow["cert_amt"] = string.Empty;
                        CellEnd();
                        return;
                    }

                    if (!bll.EnSend(dgdhs))
                    {
                        Alert("该券类型已停用！", this.Page);
                        CellEnd();
                        e.Cancel = true;
                        return;
                    }

                    //获取门店信息
                    string strBranchNo = txtBranchList.Text;
                    // Branches are pipe-separated; planCode takes the first one.
                    planCode = strBranchNo.Split('|')[0];

                    if (!bll.CertInfoExists(dgdhs))
                    {
                        Alert("该券类型不存在！", this.Page);
                        CellEnd();
                        e.Cancel = true;
                        return;
                    }

                    // The allowed branches come back comma-separated, and an empty result skips
                    // the branch check entirely.
                    string branchList = bll.GetCertSBByCertCode(dgdhs);

                    if (!string.IsNullOrEmpty(branchList))
                    {
                        string[] branchNos = branchList.Split(',');

                        string[] arr = strBranchNo.Split('|');

                        List<string> noExistNo = new List<string>();

                        // Each page branch must appear in the allowed list. For example, page
                        // "01|02" with allowed "01,03" reports branch 02.
                        for (int i = 0; i < arr.Length; i++)
                        {
                            if (!branchNos.Contains(arr[i]))
                            {
                                noExistNo.Add(arr[i]);
                            }
                        }

                        if (noExistNo.Any())
                        {
                            Alert("劵类型[" + SIString.TryStr(values.ToString()).Trim() + "]不能在门店[" + string.Join(",", noExistNo) + "]进行发放！", this.Page);
                            currentRow["cert_code"] = string.Empty;
                            currentRow["memo"] = string.Empty;
                            currentRow["qty"] = Convert.ToDecimal(0).ToString(GVar.NumberFormat);
                            currentRow["cert_amt"] = string.Empty;
                            CellEnd();
                            return;
                        }
                    }


                    // Repeats the duplicate check with the resolved code and excludes the current
                    // row by reference. This catches a barcode that maps to a code already on the
                    // page.
                    DataRow[] drs = gvGiftCert.DtSource.Select(" cert_code = '" + dgdhs.Trim().Replace("'", "''") + "' and memo<>''").Where(r => r != gvGiftCert.DtSource.Rows[e.RowIndex]).ToArray();
                    if (drs.Length > 0)
                    {
                        Alert("页面已经存在[" + dgdhs.Trim() + "]券类型，请重新输入！", this.Page);
                        e.Cancel = true;
                        return;
                    }
                    else
                    {
                        DataRow drTemp = bll.GetPGiftCertForPromote(dgdhs);
                        if (drTemp != null)
                        {
                            // Stores the code upper-cased and trimmed, with a default quantity of
                            // 1.
                            currentRow["cert_code"] = SIString.TryStr(dgdhs).ToUpper().Trim();
                            currentRow["memo"] = drTemp["memo"].ToString();
                            currentRow["qty"] = Convert.ToDecimal(1).ToString(GVar.NumberFormat);
                            // Convert.ToDecimal throws if the stored amount is not numeric.
                            currentRow["cert_amt"] = Convert.ToDecimal(drTemp["cert_amt"].ToString()).ToString(GVar.PriceFormat);
                            currentRow["row_id"] = gvlistID;
                        }
                        else
                        {
                            Alert("该券类型不存在！", this.Page);
                            e.Cancel = true;
                            CellEnd();
                            return;
                        }
                    }
                }
                break;

            case "qty":
                if (values != null && values.ToString().Trim() != string.Empty)
                {
                    // Keeps only the part before the decimal point, so "3.7" becomes 3; the value
                    // is truncated, not rounded.
                    currentRow["qty"] = SIString.TryInt(values.ToString().Trim().Split('.')[0]).ToString(GVar.NumberFormat);
                }
                break;
        }

        // Compares against the rendered grid row count, so editing the bottom row always adds a
        // fresh blank row below it.
        if (e.RowIndex == gvGiftCert.Rows.Count - 1)//判断是否编辑到了最后一行
        {
            gvGiftCert.DtSource.Rows.Add(gvGiftCert.DtSource.NewRow());
            gvGiftCert.DataTableBing();
        }

        // Commits the row's changes so it is marked Unchanged after the edit.
        e.CurrentRow.AcceptChanges();

        CellEnd();
    }

    /// <summary>
    /// Runs for each bound row of gvSend and records the client ID of the item_no edit control in a
    /// local variable.
    /// </summary>
    protected void gvSend_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)//处理数据行行
        {
            string ClientID = string.Empty;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                // Stops when a row has more cells than the grid has declared columns.
                if (i >= gvSend.Columns.Count)
                {
                    return;
                }
                // The as cast gives null for columns that are not IDataField, and the is check
                // below skips those.
                IDataField fieldt = gvSend.Columns[i] as IDataField;//判断指定列是否实现了接口IDataField     
                {
                    if (fieldt is IDataField)//判断指定列是否实现了接口IDataField
                    {
                        if (fieldt.ColName.ToLower() == "item_no")
                        {
                            if (gvSend.Columns[i] is EditCellField)//判断列是否支持编辑切换
                            {
                                // Takes the first control in the item_no cell, which is its editor
                                // when the column is an EditCellField.
                                ClientID = e.Row.Cells[i].Controls[0].ClientID;
                            }
                        }
                    }
                    
                }
            }
        }
    }
}
