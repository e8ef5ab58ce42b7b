/*
 * Drives a multi-step promotion setup page. Before each render it copies the master record's rule
 * and range codes into hidden fields for the active step, sets flags telling the client whether
 * the detail and category/brand grids hold data, and registers startup scripts that show the
 * matching panel. The cell-edit handlers for the brand, gift and threshold grids reformat typed
 * numbers with the shared rate and number formats. They reject unknown or duplicate brands and
 * duplicate thresholds, and append a blank row when the last row is filled. MasterModel and
 * hidCurrentPage are the shared state that decides which grid and which hidden fields each step
 * works with.
 */
using EVMETOR.Common;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.WebControl;
using System;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Newtonsoft.Json;

public partial class ProCode_Prc_PromotionGuide : BasePage
{
    #region >>>>>   OnPreRender   <<<<<
    /// <summary>
    /// Runs after the postback event handlers, so the hidden fields and scripts reflect MasterModel
    /// as those handlers left it. hidCurrentPage picks the fields to refresh: "2" fills the hidtxt
    /// pair, "3" the hidPub pair and "0" both pairs; "1" and any other value leave them as they
    /// were.
    /// </summary>
    protected override void OnPreRender(EventArgs e)
    {
        if (hidCurrentPage.Text == "2")  //条件1  买满件数
        {
            // Null or empty becomes an empty string, so the client never receives null; other
            // values are trimmed, e.g. "MA " becomes "MA".
            if (string.IsNullOrEmpty(MasterModel.rule_no))
            {
                hidtxtRuleNo.Text = string.Empty;
            }
            else
            {
                hidtxtRuleNo.Text = MasterModel.rule_no.Trim();
            }

            if (string.IsNullOrEmpty(MasterModel.range_flag))
            {
                hidtxtRangeFlag.Text = string.Empty;
            }
            else
            {
                hidtxtRangeFlag.Text = MasterModel.range_flag.Trim();
            }
        }
        else if (hidCurrentPage.Text == "3")  //特价类别
        {
            if (string.IsNullOrEmpty(MasterModel.rule_no))
            {
                hidPubtxtRuleNo.Text = string.Empty;
            }
            else
            {
                hidPubtxtRuleNo.Text = MasterModel.rule_no.Trim();
            }

            if (string.IsNullOrEmpty(MasterModel.range_flag))
            {
                hidPubtxtRangeFlag.Text = string.Empty;
            }
            else
            {
                hidPubtxtRangeFlag.Text = MasterModel.range_flag.Trim();
            }
        }
        else if (hidCurrentPage.Text == "0")
        {
            // On step "0" both field pairs get identical values from the same master fields.
            if (string.IsNullOrEmpty(MasterModel.rule_no))
            {
                hidtxtRuleNo.Text = string.Empty;
                hidPubtxtRuleNo.Text = string.Empty;
            }
            else
            {
                hidtxtRuleNo.Text = MasterModel.rule_no.Trim();
                hidPubtxtRuleNo.Text = MasterModel.rule_no.Trim();
            }
            if (string.IsNullOrEmpty(MasterModel.range_flag))
            {
                hidtxtRangeFlag.Text = string.Empty;
                hidPubtxtRangeFlag.Text = string.Empty;
            }
            else
            {
                hidtxtRangeFlag.Text = MasterModel.range_flag.Trim();
                hidPubtxtRangeFlag.Text = MasterModel.range_flag.Trim();
            }
        }

        // An empty or null plan number clears the box instead of being passed to FormatSheetNo.
        if (!string.IsNullOrEmpty(MasterModel.plan_no))
        {
            txtPlanNo.Text = MasterModel.plan_no.FormatSheetNo();
        }
        else
        {
            txtPlanNo.Text = string.Empty;
        }

        #region ----明细数据----

        // isExist turns true when any checked column holds at least one row whose value differs
        // from ''. A grid with no source, or a source missing that column, adds nothing. The
        // client script reads the result as "1" or "0".
        bool isExist = false;

        if (gvList.DtSource != null)
        {
            if (gvList.DtSource.Columns.Contains("item_no") && ((DataTable)gvList.DtSource).Select(" item_no <> '' ").Length > 0)
            {
                isExist = true;
            }
            if (gvList.DtSource.Columns.Contains("cls_no") && ((DataTable)gvList.DtSource).Select(" cls_no <> '' ").Length > 0)
            {
                isExist = true;
            }
            if (gvList.DtSource.Columns.Contains("brand_no") && ((DataTable)gvList.DtSource).Select(" brand_no <> '' ").Length > 0)
            {
                isExist = true;
            }
        }
        // This check uses the same "<> ''" filter as the three gvList checks above.
        if (gvSend.DtSource != null && gvSend.DtSource.Columns.Contains("item_no") && ((DataTable)gvSend.DtSource).Select(" item_no <> '' ").Length > 0)
        {
            isExist = true;
        }
        hidDetailDataExist.Text = isExist ? "1" : "0";
        #endregion

        #region ----特价类别或单品----
        // isExist is not reset here. hidPubDataExist is therefore "1" whenever the detail checks
        // above found data, or either pub grid has a non-empty brand_no or cls_no.
        if (gvPubBrand.DtSource != null && gvPubBrand.DtSource.Columns.Contains("brand_no") && ((DataTable)gvPubBrand.DtSource).Select(" brand_no <> '' ").Length > 0)
        {
            isExist = true;
        }
        if (gvPubCLS.DtSource != null && gvPubCLS.DtSource.Columns.Contains("cls_no") && ((DataTable)gvPubCLS.DtSource).Select(" cls_no <> '' ").Length > 0)
        {
            isExist = true;
        }

        hidPubDataExist.Text = isExist ? "1" : "0";
        #endregion

        // Every branch registers under the same key "MyDivDetail", so one ShowMainDivByRadio call
        // is emitted per render. Step "0" and any unknown value fall through to btnBaseInfo.
        if (hidCurrentPage.Text == "1")
        {
            ScriptManager.RegisterStartupScript(Page, Page.GetType(), "MyDivDetail", "ShowMainDivByRadio('btnPromoteMode');", true);
        }
        else if (hidCurrentPage.Text == "2")
        {
            ScriptManager.RegisterStartupScript(Page, Page.GetType(), "MyDivDetail", "ShowMainDivByRadio('btnPromoteDetail');", true);
        }
        else if (hidCurrentPage.Text == "3")
        {
            ScriptManager.RegisterStartupScript(Page, Page.GetType(), "MyDivDetail", "ShowMainDivByRadio('btnCLSBrand');", true);
        }
        else
        {
            ScriptManager.RegisterStartupScript(Page, Page.GetType(), "MyDivDetail", "ShowMainDivByRadio('btnBaseInfo');", true);
        }

        // PreRender() is registered after the panel script, and base.OnPreRender runs last.
        ScriptManager.RegisterStartupScript(Page, Page.GetType(), "PreRender", "PreRender();", true);
        base.OnPreRender(e);
    }
    #endregion

    #region >>>>>   GridView   <<<<<

    /// <summary>
    /// 货号明细数据绑定
    /// </summary>
    protected void gvList_Bind()
    {
    }

    /// <summary>
    /// Handles edits in the brand grids. It formats the discount, links the row to a selected
    /// category row in whole-store mode, resolves the brand code, rejects duplicates, range-checks
    /// the discount and keeps a blank row at the end.
    /// </summary>
    protected void gvList_CellEditBrand(object sender, EVMETOR.WebControl.GridViewCellEventArgs e)
    {
        this.IsDetailDataChange = true;

        int row_id = 0;
        this.IsDetailDataChange = true;

        #region ----折扣与全场行号----
        DataRow r = e.CurrentRow;
        object oValue = r[e.ColumnName];
        string colName = e.ColumnName.ToLower();

        // The discount is reformatted with RateFormat before any check. A value that is not a
        // number is rejected here.
        if (colName == "discount" && oValue != null && oValue.ToString().Trim() != "")
        {
            decimal dDiscount;
            if (!decimal.TryParse(oValue.ToString().Trim(), out dDiscount))
            {
                Alert(disBetweenZeroAndOneAlert, this.Page);
                e.Cancel = true;
                return;
            }
            r["discount"] = dDiscount.ToString(BasePage.GVar.RateFormat);
        }
        // In "W" mode every brand row must carry the row_id of a selected category row. A selected
        // id of 0, null or empty stops the edit with an alert but without cancelling it.
        if (MasterModel.range_flag == "W")//判断是否全场
        {
            //获取选中的行ID，如果没有选中，提示
            string strRowID = hidtxtSelectsGvlistRowID.Text;

            
            int rowID = SIString.TryInt(strRowID);
            if (rowID == 0 || strRowID == null || strRowID == "")
            {
                Alert("请先选择一行类别信息！", Page);
                return;
            }
            // Step "3" maps the selected id through gvPubCLS and other steps through gvList. A
            // mapped id of "0" means no usable category row, and the edit stops.
            if (hidCurrentPage.Text == "3")
            {
                strRowID = GetGvPubCLSRowID(rowID);
            }
            else
            {
                strRowID =  GetGvlistRowID(rowID);
            }
          

            row_id = SIString.TryInt(strRowID);
            if (strRowID == "0")
            { 
                Alert("请先添加选中行，类别信息！", Page);
                return ;
            }
            e.CurrentRow["row_id"] = row_id;
        }
        #endregion


        #region  -- 商品品牌：品牌号  --

        BDItemBrandBll cbll = new BDItemBrandBll();

        string brand_no = e.CurrentRow["brand_no"].TryStr().Trim();
        // Clearing the brand code clears the name and the row link and renumbers through
        // SetColNumber. It then returns before the discount handling and CellEnd.
        if (brand_no == string.Empty)
        {
            e.CurrentRow["brand_name"] = string.Empty;

            row_id = e.CurrentRow["row_id"].TryInt();
            e.CurrentRow["row_id"] = 0;
            SetColNumber(e.CurrentRow);
            return;
        }

        // An unknown brand is the one case here that calls CellEnd before cancelling.
        if (!cbll.Exists(brand_no))
        {
            Alert("该品牌不存在！", Page);
            this.CellEnd();
            e.Cancel = true;
            return;
        }
        DataTable dBrand = cbll.getBrandInfo(brand_no);
        #endregion
        if (dBrand != null && dBrand.Rows.Count > 0)
        {
            // The code is replaced by the stored item_brand value, and the duplicate search uses
            // that value. The edited row can match itself, so only more than one match counts as a
            // duplicate.
            brand_no = dBrand.Rows[0]["item_brand"].TryStr();
            DataRow[] dr = null;
            if (hidCurrentPage.Text == "3")
            {
                dr = ((DataTable)this.gvPubBrand.DtSource).Select("brand_no = '" + brand_no.Trim() + "'");
            }
            else
            {
                dr = ((DataTable)this.gvBrand.DtSource).Select("brand_no = '" + brand_no.Trim() + "'");
            }
            if (dr.Length > 1)
            {
                Alert("页面已经存在[" + brand_no.Trim() + "]品牌，请重新输入！", Page);
                e.Cancel = true;
                return;
            }

            e.CurrentRow["brand_no"] = brand_no;
            e.CurrentRow["brand_name"] = dBrand.Rows[0]["item_brandname"].TryStr();
        }

        // A discount cleared in this edit is set to 1, i.e. no discount, and then formatted with
        // RateFormat.
        if (e.ColumnName.ToLower() == "discount" && e.ColumnName.ToLower() != null && e.ColumnName.ToLower().Trim() != string.Empty)
        {
            if (e.CurrentRow["discount"].ToString().Trim() == string.Empty)
            {
                e.CurrentRow["discount"] = 1;
            }
            e.CurrentRow["discount"] = Convert.ToDecimal(e.CurrentRow["discount"].ToString().Trim()).ToString(BasePage.GVar.RateFormat);

        }
        #region 校验
        // Valid discounts lie from 0 to 1, e.g. 0.85 passes and 1.2 raises the alert. Failing
        // values stay in the row because the return skips cancel and CellEnd. Unlike colName
        // above, this check compares the column name case-sensitively.
        if (e.ColumnName == "discount" && e.CurrentRow["discount"].ToString().Trim() != "")
        {
            decimal discountValue = e.CurrentRow["discount"].TryDec();
            if (discountValue < 0 || discountValue > 1m)
            {
                Alert(disBetweenZeroAndOneAlert, this.Page);
                return ;
            }
        }
        #endregion

        // Editing the last row of gvBrand appends a blank row, so the grid always has an empty row
        // for new input. When the edit came from the page "3" grid, gvPubBrand gets the blank row.
        if (hidCurrentPage.Text == "3")
        {
            if (e.RowIndex == ((GridView)this.gvPubBrand).Rows.Count - 1)
            {
                this.gvPubBrand.DtSource.Rows.Add(((DataTable)this.gvPubBrand.DtSource).NewRow());
                this.gvPubBrand.DataTableBing();
            }
        }
        else if (e.RowIndex == ((GridView)this.gvBrand).Rows.Count - 1)
        {
            this.gvBrand.DtSource.Rows.Add(((DataTable)this.gvBrand.DtSource).NewRow());
            this.gvBrand.DataTableBing();
        }

        // AcceptChanges marks the row unchanged before CellEnd pushes it to the grid.
        e.CurrentRow.AcceptChanges();
        this.CellEnd();
    }
    //赠品
    protected void gvsetGr1_CellEdit(object sender, EVMETOR.WebControl.GridViewCellEventArgs e)
    {
        // Handles edits in the gift grid GR1. full_amt and spec_price values above zero are
        // reformatted with NumberFormat, while blank, zero or negative input is left as typed.
        try
        {
            this.IsDetailDataChange = true;
            DataRow r = e.CurrentRow;
            object oValue = r[e.ColumnName];
            switch (e.ColumnName.ToLower())
            {
                case "full_amt":
                    if (oValue != null && oValue.ToString().Trim() != string.Empty && oValue.TryDec() > 0)
                    {
                        r["full_amt"] = Convert.ToDecimal(oValue.ToString().Trim()).ToString(BasePage.GVar.NumberFormat);
                    }
                    break;
                case "spec_price":
                    if (oValue != null && oValue.ToString().Trim() != string.Empty && oValue.TryDec() > 0)
                    {
                        r["spec_price"] = Convert.ToDecimal(oValue.ToString().Trim()).ToString(BasePage.GVar.NumberFormat);
                    }
                    break;
                default:
                    break;
            }

            decimal fullAmt = 0;
            decimal price = 0;
            #region ----数据校验----
            // Each column is read only if the grid's table has it, so a missing column leaves its
            // value at 0.
            if (GR1.DtSource.Columns.Contains("full_qty"))
            {
                fullAmt = SIString.TryDec(r["full_qty"]);
            }
            if (GR1.DtSource.Columns.Contains("spec_price"))
            {
                price = SIString.TryDec(r["spec_price"]);
            }
            #endregion
            e.CurrentRow.AcceptChanges();
            CellEnd();
        }
        catch (Exception e2)
        {
            // The exception is passed to JsonConvert.SerializeObject and then rethrown to the
            // page.
            JsonConvert.SerializeObject(e2);           
            throw e2;
        }
     
    }

    //9-2设定
    protected void gvsetBCls_CellEdit(object sender, EVMETOR.WebControl.GridViewCellEventArgs e)
    {
        // Handles edits in the buy-threshold grid gvSetBCls. Each column has its own
        // normalisation, then the handler adds a trailing blank row and, for rule MA, rejects
        // duplicate amounts.
        this.IsDetailDataChange = true;

        #region  -- 买满：买满件数，买满金额，折扣率，买送数量  --
        DataRow r = e.CurrentRow;
        object oValue = r[e.ColumnName];
        decimal fullAmt = 0;
        decimal dValue;
        switch (e.ColumnName.ToLower())
        {
            case "full_amt":
                if (oValue != null && oValue.ToString().Trim() != string.Empty && oValue.TryDec() > 0)
                {
                    r["full_amt"] = Convert.ToDecimal(oValue.ToString().Trim()).ToString(BasePage.GVar.NumberFormat);
                }
                break;
            // Input must first exceed 0 and, once formatted, reach at least 1. For example, 0.5
            // passes the first test but fails the second, so the cell is renumbered, committed and
            // left.
            case "full_qty":
                if (oValue != null && oValue.ToString().Trim() != string.Empty && oValue.TryDec() > 0)
                {
                    r["full_qty"] = Convert.ToDecimal(oValue.ToString().Trim()).ToString(BasePage.GVar.NumberFormat);

                    if (r["full_qty"].TryDec() < 1)
                    {
                        Alert("买满数量必须大于0，请重新输入！", this.Page);
                        SetColNumberOther(e.CurrentRow);
                        this.CellEnd();
                        return;
                    }
                }
                break;
            // Any number that parses is formatted, including zero and negatives; text that does
            // not parse is left as typed.
            case "send_qty":
                if (oValue != null && oValue.ToString().Trim() != string.Empty && decimal.TryParse(oValue.ToString().Trim(), out dValue))
                {
                    r["send_qty"] = dValue.ToString(BasePage.GVar.NumberFormat);
                }
                break;
            case "discount":
                if (oValue != null && oValue.ToString().Trim() != string.Empty && decimal.TryParse(oValue.ToString().Trim(), out dValue))
                {
                    r["discount"] = dValue.ToString(BasePage.GVar.RateFormat);

                }

                // A blank discount ends the handler at once, without the checks below or CellEnd.
                if (e.CurrentRow["discount"].ToString().Trim() == "")
                {
                    return;
                }
                break;
        }
        #endregion

        #region ----数据校验----
        // When both columns exist, full_amt overwrites full_qty, so the amount decides the
        // threshold test below.
        if (this.gvSetBCls.DtSource.Columns.Contains("full_qty"))
        {
            fullAmt = r["full_qty"].TryDec();
        }
        if (this.gvSetBCls.DtSource.Columns.Contains("full_amt"))
        {
            fullAmt = r["full_amt"].TryDec();
        }

        // Editing the last row adds a new row once that row has a discount above 0 and a threshold
        // above 0. For example, full_amt 100 with discount 0.9 adds a row whose discount starts at
        // "1".
        if (gvSetBCls.DtSource.Columns.Contains("discount")
            && r["discount"].TryDec() > 0
            && fullAmt > 0 && e.RowIndex == ((GridView)this.gvSetBCls).Rows.Count - 1)
        {
            DataRow newRow = ((DataTable)this.gvSetBCls.DtSource).NewRow();
            newRow["discount"] = "1";
            ((DataTable)this.gvSetBCls.DtSource).Rows.Add(newRow);
            this.gvSetBCls.DataTableBing();
        }

        // Whole-store ("W") or "O" range under rule MA: a zero amount is only renumbered and
        // committed. A non-zero amount must not appear in another row, and the edited row itself
        // is the one match allowed. The filter compares full_amt with the decimal's text form,
        // e.g. "100.00".
        if (MasterModel.rule_no == "MA" && (MasterModel.range_flag == "W" || MasterModel.range_flag == "O"))
        {
            if (e.ColumnName == "full_amt")
            {
                decimal fullAmounnt = e.CurrentRow["full_amt"].TryDec();
                if (fullAmounnt == 0)
                {
                    SetColNumberOther(e.CurrentRow);
                    this.CellEnd();
                    return;
                }

                //全场：如果买满数量已存在，则提示并继续编辑!
                if (this.gvSetBCls.DtSource.Select("full_amt='" + fullAmounnt + "'").Length > 1)
                {
                    Alert("买满数量[" + fullAmounnt + "]已存在，请重新输入！", this.Page);
                    SetColNumberOther(e.CurrentRow);
                    this.CellEnd();
                    return;
                }
            }
        }
        #endregion

        // Normal exit; every earlier return in the threshold checks also calls CellEnd.
        this.CellEnd();//结果保存到表格。
    }
    #endregion
}
