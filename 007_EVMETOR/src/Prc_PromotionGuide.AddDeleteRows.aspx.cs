#region 命名空间
using EVMETOR.Common;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using EVMETOR.WebControl;
#endregion

public partial class ProCode_Prc_PromotionGuide : BasePage
{
    #region 类变量定义
    RMPlanMasterBll _masterBll = new RMPlanMasterBll();
    RMPlanDetailBll _detailBll = new RMPlanDetailBll();
    SheetManageBLL _SMBll = new SheetManageBLL();
    public string _BranchDis = "BranchNoZB";
    private string _message = string.Empty;
    #endregion

    #region 公用属性
    // MasterModel, IsRightToUpdate and IsNew stand in Prc_PromotionGuide.aspx.cs (kept in the view state and in
    // hidRightToUpdate across post-backs); this repeat stays out of the build.
#if false
    /// <summary>
    /// 获取或设置单据主档信息
    /// </summary>
    public t_rm_plan_master MasterModel
    {
        get;
        set;
    }

    /// <summary>
    /// 获取或设置当前用户是否具有编辑权限
    /// </summary>
    public bool IsRightToUpdate
    {
        get;
        set;
    }

    /// <summary>
    /// 是否新增
    /// </summary>
    public bool IsNew
    {
        get
        {
            // Whether the plan is new is decided by IsAdd, called with the ClientID of hidDJBHSta.
            return IsAdd(hidDJBHSta.ClientID);
        }
    }
#endif
    #endregion

    #region 添加行
    /// <summary>
    /// 添加行
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnRowAdd_Click(object sender, EventArgs e)
    {
        #region 获取触发按钮
        Button btnLocateControl = sender as Button;
        #endregion

        #region gvList 明细类别信息添加行
        if (btnLocateControl.CommandName == "gvList")
        {
            // Under whole-store scope, rules listed in this switch get a fixed detail grid. At
            // present only discount "DD" is listed.
            if (MasterModel.range_flag == "A")
            {
                string promotionName = string.Empty;
                switch (MasterModel.rule_no)
                {
                    case "DD":
                        promotionName = "折扣";
                        break;
                }
                if (!string.IsNullOrEmpty(promotionName))
                {
                    BasePage.Alert(string.Format("全场{0}不能新增行！", promotionName), this.Page);
                    return;
                }
            }
            if (IsRightToUpdate)
            {
                gvList.DtSource.Rows.Add(gvList.DtSource.NewRow());
                gvList.DataTableBing();
                return;
            }
            else
            {
                BasePage.Alert("当前状态下不能编辑明细！", this.Page);
                return;
            }
        }
        #endregion

        #region gvBrand 添加行
        else if (btnLocateControl.CommandName == "gvBrand")
        {
            if (gvList.DtSource == null)
            {
                BasePage.Alert("请先添加明细类别信息!", this.Page); return;
            }
            if (gvList.DtSource.Rows.Count < 1)
            {
                BasePage.Alert("请先添加明细类别信息", this.Page);
                return;
            }
            string SelectsGvlistRowID = hidtxtSelectsGvlistRowID.Text;
            int SelectRowIndex = SIString.TryInt(SelectsGvlistRowID);
            if (SelectRowIndex == 0)
            {
                BasePage.Alert("请先选择一行明细类别信息！", this.Page);
            }

            // In per-category mode ("W"), brands can only be added under a selected category row
            // that already has a row_id.
            if (MasterModel.range_flag == "W")//按类别
            {
                SelectsGvlistRowID = GetGvlistRowID(SelectRowIndex);
                if (SelectsGvlistRowID == "0")
                {
                    BasePage.Alert("请先添加选中行，明细商品信息！", this.Page);
                    return;
                }
            }
            gvBrand.DtSource.Rows.Add(gvBrand.DtSource.NewRow());
            gvBrand.DataTableBing();
            return;
        }
        #endregion

        #region gvSetBCls 添加行
        else if (btnLocateControl.CommandName == "gvSetBCls")
        {
            if (gvList.DtSource == null)
            {
                BasePage.Alert("请先添加明细类别信息!", this.Page); return;
            }
            if (gvList.DtSource.Rows.Count < 1)
            {
                BasePage.Alert("请先添加明细类别信息", this.Page);
                return;
            }
            DataRow row = this.gvSetBCls.DtSource.NewRow();
            gvSetBCls.DtSource.Rows.Add(row);
            gvSetBCls.DataTableBing();
            return;
        }
        #endregion

        #region gvSend 添加行
        else if (btnLocateControl.CommandName == "gvSend")
        {
            if (IsRightToUpdate)
            {
                // FI and FG add a gift item row to gvSend. FT and FH add a gift certificate row to
                // gvGiftCert instead, even though both come from the gvSend button.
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
                    string SelectsGvlistRowID = hidtxtSelectsGvlistRowID.Text;
                    int SelectRowIndex = SIString.TryInt(SelectsGvlistRowID);
                    if (SelectRowIndex == 0 || SelectsGvlistRowID == null || SelectsGvlistRowID == "")
                    {
                        BasePage.Alert("请先选择一行明细商品信息！", this.Page);
                        return;
                    }
                    SelectsGvlistRowID = GetGvlistRowID(SelectRowIndex);
                    if (SelectsGvlistRowID == "0")
                    {
                        BasePage.Alert("请先添加选中行，明细商品信息！", this.Page);
                        return;
                    }
                    // For whole-store plans (range_flag "A"), the selected detail line must
                    // already carry its threshold before gifts can be attached. For FI that is
                    // full_amt or add_amt, and for FG it is full_qty.
                    if (MasterModel.range_flag == "A")
                    {
                       
                            if (MasterModel.rule_no == "FI")
                            {
                                int amtCol = gvList.GetColIndex("full_amt");
                                int amtCol1 = gvList.GetColIndex("add_amt");
                                // SelectRowIndex is 1-based, so 1 is subtracted to index the
                                // DataTable.
                                decimal OriAmt = SIString.TryDec(gvList.DtSource.Rows[SelectRowIndex - 1]["full_amt"]);
                                decimal OriAmt1 = SIString.TryDec(gvList.DtSource.Rows[SelectRowIndex - 1]["add_amt"]);
                                if (OriAmt1 == 0 && OriAmt == 0) {
                                    BasePage.Alert("请先添加选中行，明细商品信息！", this.Page);
                                return;
                                }
                            }
                            if (MasterModel.rule_no == "FG")
                            {
                                decimal o_flag = SIString.TryDec(gvList.DtSource.Rows[SelectRowIndex - 1]["full_qty"]);
                                if (o_flag == 0) {
                                    BasePage.Alert("请先添加选中行，明细商品信息！", this.Page);
                                return;
                                }
                            }
                        

                    }
                    gvSend.DtSource.Rows.Add(gvSend.DtSource.NewRow());
                    gvSend.DataTableBing();
                    return;
                }
                else if (MasterModel.rule_no == "FT" || MasterModel.rule_no == "FH")
                {
                    if (gvList.DtSource == null)
                    {
                        BasePage.Alert("请先添加明细商品信息！", this.Page);
                        return;
                    }
                    if (gvList.DtSource.Rows.Count < 1)
                    {
                        BasePage.Alert("请先添加明细信息！", this.Page);
                        return;
                    }
                    string SelectsGvlistRowID = hidtxtSelectsGvlistRowID.Text;
                    int SelectRowIndex = SIString.TryInt(SelectsGvlistRowID);
                    if (SelectRowIndex == 0 || SelectsGvlistRowID == null || SelectsGvlistRowID == "")
                    {
                        BasePage.Alert("请先选择一行明细信息！", this.Page);
                        return;
                    }
                    SelectsGvlistRowID = GetGvlistRowID(SelectRowIndex);
                    if (SelectsGvlistRowID == "0")
                    {
                        BasePage.Alert("请先添加选中行，明细信息！", this.Page);
                        return;
                    }
                    if (MasterModel.range_flag == "A" && MasterModel.rule_no == "FI")
                    {
                        int amtCol = gvList.GetColIndex("full_amt");
                        decimal OriAmt = SIString.TryDec(gvList.DtSource.Rows[SelectRowIndex - 1]["full_amt"]);
                        if (OriAmt == 0)
                        {
                            BasePage.Alert("请先添加选中行，明细信息！", this.Page);
                            return;
                        }

                    }
                    gvGiftCert.DtSource.Rows.Add(gvGiftCert.DtSource.NewRow());
                    gvGiftCert.DataTableBing();
                    return;
                }

            }
            else
            {
                BasePage.Alert("当前状态下不能编辑明细！", this.Page);
                return;
            }

        }
        #endregion

        #region gvPubCLS 添加行
        else if (btnLocateControl.CommandName == "gvPubCLS")
        {
            if (!IsRightToUpdate)
            {
                BasePage.Alert("当前状态下不能编辑类别信息！", this.Page);
                return;
            }
            if (gvPubCLS.DtSource == null)
            {
                BasePage.Alert("请先添加明细类别信息!", this.Page); return;
            }
            if (gvPubCLS.DtSource.Columns.Count < 1)
            {
                BasePage.Alert("请先添加明细类别信息", this.Page);
                return;
            }
            DataRow row = this.gvPubCLS.DtSource.NewRow();
            gvPubCLS.DtSource.Rows.Add(row);
            gvPubCLS.DataTableBing();
            return;
        }
        #endregion

        #region gvPubBrand 添加行
        else if (btnLocateControl.CommandName == "gvPubBrand")
        {
            if (!IsRightToUpdate)
            {
                BasePage.Alert("当前状态下不能编辑品牌信息！", this.Page);
                return;
            }
            if (gvPubCLS.DtSource == null)
            {
                BasePage.Alert("请先添加类别信息!", this.Page); return;
            }
            if (gvPubCLS.DtSource.Rows.Count < 1)
            {
                BasePage.Alert("请先添加类别信息", this.Page);
                return;
            }
            // Brands are tied to a category only in per-category mode ("W"). In other modes, a
            // brand row is added without needing a selected category.
            if (MasterModel.range_flag == "W")
            {
                string SelectsGvlistRowID = hidtxtSelectsGvlistRowID.Text;
                int SelectRowIndex = SIString.TryInt(SelectsGvlistRowID);
                if (SelectRowIndex == 0)
                {
                    BasePage.Alert("请先选择一行类别信息！", this.Page);
                    return;
                }
                SelectsGvlistRowID = GetGvPubCLSRowID(SelectRowIndex);
                if (SelectsGvlistRowID == "0")
                {
                    BasePage.Alert("请先添加对应的类别信息！", this.Page);
                    return;
                }
            }
            gvPubBrand.DtSource.Rows.Add(gvPubBrand.DtSource.NewRow());
            gvPubBrand.DataTableBing();
            return;
        }
        #endregion
        else if (btnLocateControl.CommandName == "GR1")
        {
            DataRow row = this.GR1.DtSource.NewRow();
          
            GR1.DtSource.Rows.Add(row);
            GR1.DataTableBing();
        }
    }
    /// <summary>
    /// 是否为新增状态
    /// </summary>
    /// <param name="lable"></param>
    /// <returns></returns>
    private bool IsAdd(string lable)
    {

        // Only the first of these columns that exists in the table decides the result, because
        // every branch below either returns or breaks. For example, a table with "item_no" but no
        // "cls_no" is judged on "item_no" alone.
        string[] coluName = { "cls_no", "item_no", "brand_no", "full_amt", "discount" };
        /*是否根据每类数据列进行判断*/

        DataRow row = null;

        if (lable.ToLower().Equals("gvlist"))
        {
            // The last row is checked because the add handlers append the new blank row at the
            // end. An empty table has no last row, so indexing here needs at least one row.
            row = gvList.DtSource.Rows[gvList.DtSource.Rows.Count - 1];

        }
        else if (lable.ToLower().Equals("gvbrand"))
        {
            row = gvBrand.DtSource.Rows[gvBrand.DtSource.Rows.Count - 1];

        }
        else if (lable.ToLower().Equals("gvsetbcls"))
        {
            row = gvSetBCls.DtSource.Rows[gvSetBCls.DtSource.Rows.Count - 1];

        }
        else
        {
            row = gvSend.DtSource.Rows[gvSend.DtSource.Rows.Count - 1];

        }

        // A numeric column counts as empty when it is 0, and a text column counts as empty when it
        // is blank after trimming. If none of the listed columns exist, the row is treated as
        // filled.
        foreach (string col in coluName)
        {
            int i = row.Table.Columns.IndexOf(col);
            if (i >= 0)
            {
                string str = row[i].ToString().Trim();
                if (col == "full_amt")
                {
                    if (SIString.TryDec(str) == 0m)
                    {
                        return false;
                    }
                    break;
                }
                else if (col == "full_qty")
                {
                    if (SIString.TryDec(str) == 0m)
                    {
                        return false;
                    }
                    break;
                }
                else if (col == "discount")
                {
                    if (SIString.TryDec(str) == 0m)
                    {
                        return false;
                    }
                    break;
                }
                else
                {
                    if (string.IsNullOrEmpty(str))
                    {
                        return false;
                    }
                    break;
                }
            }
        }
        return true;
    }
    #endregion

    #region 删除行

    protected void btnRowDelete_Click(object sender, EventArgs e)
    {
        #region 获取触发按钮
        Button btnLocateControl = sender as Button;
        #endregion

        #region gvList 删除行
        if (btnLocateControl.CommandName == "gvList")
        {
            if (MasterModel.rule_no == "DD" && MasterModel.range_flag == "A")
            {
                BasePage.Alert("全场折扣不能删除行！", this.Page);
                return;
            }
            if (IsRightToUpdate)
            {
                // hidIsDeleteRow holds a 1-based row number and is converted here to a 0-based
                // index. A value of 0 or less gives a negative index, and the user is asked to
                // pick a row.
                int number = SIString.TryInt(hidIsDeleteRow.Text) - 1;
                if (number < 0)
                {
                    BasePage.Alert("请先选择要删除的行!", this.Page);
                    return;
                }
                // A plan keeps at least one detail row, so the last remaining row is refused
                // rather than removed.
                if (gvList.DtSource.Rows.Count == 1)
                {
                    BasePage.Alert("最后一行不能刪除!", this.Page);
                    return;
                }

                // A stale or out-of-range selection is ignored silently, with no alert.
                if (gvList.DtSource.Rows.Count > number)
                {
                    if (MasterModel.rule_no == "FI" || MasterModel.rule_no == "FG" || MasterModel.rule_no == "FT" || MasterModel.rule_no == "FH") //满赠删除明细送单
                    {
                        // The plan detail row_id has to be read before RemoveAt. GetGvlistRowID
                        // reads it by its 1-based position, and that position stops pointing at
                        // this row once the row is removed.
                        int RowID = SIString.TryInt(GetGvlistRowID(SIString.TryInt(hidIsDeleteRow.Text)));
                        // For the gift rules FI, FG, FT and FH, the gift rows that belong to this
                        // detail line are removed together with it.
                        DelDetailSendData(RowID);
                    }
                    gvList.DtSource.Rows.RemoveAt(number);
                    gvList.DataTableBing();
                    hidIsDeleteRow.Text = string.Empty;
                    // Selection falls back to the first row, and the dependent grids are then
                    // rebound for that row by btnSelectRow_Click.
                    if (gvList.DtSource.Rows.Count > 0)
                        hidtxtSelectsGvlistRowID.Text = "1";
                    btnSelectRow_Click(null, null);
                }
                return;
            }
            else
            {
                BasePage.Alert("当前状态下不能编辑明细！", this.Page);
                return;
            }
        }
        #endregion

        #region gvBrand 删除行
        else if (btnLocateControl.CommandName == "gvBrand")
        {
            if (IsRightToUpdate)
            {
                int number = SIString.TryInt(hidIsDeleteRow.Text) - 1;
                if (number < 0)
                {
                    BasePage.Alert("请先选择要删除的行!", this.Page);
                    return;
                }
                if (gvBrand.DtSource.Rows.Count > number)
                {
                    gvBrand.DtSource.Rows.RemoveAt(number);
                    gvBrand.DataTableBing();
                    hidIsDeleteRow.Text = string.Empty;
                }
                return;
            }
            else
            {
                BasePage.Alert("当前状态下不能编辑明细！", this.Page);
                return;
            }
        }
        #endregion

        #region gvSetBCls 删除行
        else if (btnLocateControl.CommandName == "gvSetBCls")
        {
            if (IsRightToUpdate)
            {
                int number = SIString.TryInt(hidIsDeleteRow.Text) - 1;
                if (number < 0)
                {
                    BasePage.Alert("请先选择要删除的行!", this.Page);
                    return;
                }

                if (gvSetBCls.DtSource.Rows.Count > number)
                {
                    gvSetBCls.DtSource.Rows.RemoveAt(number);
                    gvSetBCls.DataTableBing();
                    hidIsDeleteRow.Text = string.Empty;
                }
                return;
            }
            else
            {
                BasePage.Alert("当前状态下不能编辑明细！", this.Page);
                return;
            }
        }
        #endregion

        #region gvSend 删除行
        else if (btnLocateControl.CommandName == "gvSend")
        {
            if (IsRightToUpdate)
            {
                int number = SIString.TryInt(hidIsDeleteRow.Text) - 1;
                if (MasterModel.rule_no == "FT" || MasterModel.rule_no == "FH")
                {
                    if (number < 0)
                    {
                        BasePage.Alert("请先选择要删除的行!", this.Page);
                        return;
                    }
                    if (gvGiftCert.DtSource.Rows.Count == 1)
                    {
                        BasePage.Alert("最后一行不能刪除!", this.Page);
                        return;
                    }
                    if (gvGiftCert.DtSource.Rows.Count > number)
                    {
                        gvGiftCert.DtSource.Rows.RemoveAt(number);
                        gvGiftCert.DataTableBing();
                        hidIsDeleteRow.Text = string.Empty;
                    }
                    return;
                }
                else
                {
                    if (number < 0)
                    {
                        BasePage.Alert("请先选择要删除的行!", this.Page);
                        return;
                    }
                    if (gvSend.DtSource.Rows.Count == 1)
                    {
                        BasePage.Alert("最后一行不能刪除!", this.Page);
                        return;
                    }
                    if (gvSend.DtSource.Rows.Count > number)
                    {
                        gvSend.DtSource.Rows.RemoveAt(number);
                        gvSend.DataTableBing();
                        hidIsDeleteRow.Text = string.Empty;
                    }
                    return;
                }
            }
            else
            {
                BasePage.Alert("当前状态下不能编辑明细！", this.Page);
                return;
            }
        }
        #endregion

        #region gvPubCLS 删除行
        else if (btnLocateControl.CommandName == "gvPubCLS")
        {
            if (IsRightToUpdate)
            {
                int number = SIString.TryInt(hidIsDeleteRow.Text) - 1;
                if (number < 0)
                {
                    BasePage.Alert("请先选择要删除的行!", this.Page);
                    return;
                }
                if (gvPubCLS.DtSource.Rows.Count == 1)
                {
                    BasePage.Alert("最后一行不能刪除!", this.Page);
                    return;
                }

                if (gvPubCLS.DtSource.Rows.Count > number)
                {
                    if (MasterModel.range_flag == "W")//按类别
                    {
                        // The category row_id is read while the row still exists, so that its
                        // brands in gvPubBrandOther can be dropped first. Removing the category
                        // first would make its brands impossible to find.
                        int RowID = SIString.TryInt(GetGvPubCLSRowID(SIString.TryInt(hidIsDeleteRow.Text)));
                        DelgvPubBrandOtherData(RowID);
                    }
                    gvPubCLS.DtSource.Rows.RemoveAt(number);
                    gvPubCLS.DataTableBing();
                    hidIsDeleteRow.Text = string.Empty;
                    // This reselects after the delete, so gvPubBrand no longer shows brands of a
                    // category that is gone.
                    btnSelectRow_Click(null, null);
                }
                return;
            }
            else
            {
                BasePage.Alert("当前状态下不能编辑类别信息！", this.Page);
                return;
            }
        }
        #endregion

        #region gvPubBrand 删除行
        else if (btnLocateControl.CommandName == "gvPubBrand")
        {
            if (IsRightToUpdate)
            {
                int number = SIString.TryInt(hidIsDeleteRow.Text) - 1;
                if (number < 0)
                {
                    BasePage.Alert("请先选择要删除的行!", this.Page);
                    return;
                }
                if (gvPubBrand.DtSource.Rows.Count > number)
                {
                    gvPubBrand.DtSource.Rows.RemoveAt(number);
                    gvPubBrand.DataTableBing();
                    hidIsDeleteRow.Text = string.Empty;
                }
                return;
            }
            else
            {
                BasePage.Alert("当前状态下不能编辑品牌信息！", this.Page);
                return;
            }
        }
        #endregion
        else if (btnLocateControl.CommandName == "GR1")
        {
           if (IsRightToUpdate)
            {
                int number = SIString.TryInt(hidIsDeleteRow.Text) - 1;
                if (number < 0)
                {
                    BasePage.Alert("请先选择要删除的行!", this.Page);
                    return;
                }
                if (GR1.DtSource.Rows.Count > number)
                {
                    GR1.DtSource.Rows.RemoveAt(number);
                    GR1.DataTableBing();
                    hidIsDeleteRow.Text = string.Empty;
                }
                return;
            }
            else
            {
                BasePage.Alert("当前状态下不能编辑信息！", this.Page);
                return; }
        }
    }
    #endregion 

    /// <summary>
    /// 按类别品牌 则重新绑定类别品牌的数据
    /// </summary>
    protected void hidBtnPubCLSBrand_Click(object sender, EventArgs e)
    {
        string RuleName = GetCurRule();
        string RuleRang = GetCurRange();
        // The grids are rebound first, and then the selected rule and range are recorded on
        // MasterModel, so later handlers in this request see the new type.
        ResetPubCLSBrand(string.Empty, RuleName, RuleRang);
        MasterModel.rule_no = RuleName;
        MasterModel.range_flag = RuleRang;
        // Page 3 is the step the wizard returns to after this rebind.
        this.hidCurrentPage.Text = "3";
    }
    #region 根据不同促销类型，重绑 品牌与类别信息
    /// <summary>
    /// 根据不同促销类型，重绑 品牌与类别信息
    /// </summary>
    /// <param name="planNo"></param>
    /// <param name="ruleNo"></param>
    /// <param name="rangeFlag"></param>
    public void ResetPubCLSBrand(string planNo, string ruleNo, string rangeFlag)
    {
        #region gvPubCLS 类别信息
        //根据不同方案，单据商品类别显示类别编码或者系列代码
        List<System.Web.UI.WebControls.DataControlField> gvPubCLSColumns = GetPubGridViewColumns("CLS");
        if (gvPubCLSColumns.Count > 0)
        {
            //移除模版列
            this.gvPubCLS.Columns.Clear();
            //按特定方案重绑列
            foreach (var column in gvPubCLSColumns)
            {
                this.gvPubCLS.Columns.Add(column);
            }
            ColumnsSetting.SetGeneralColunms(gvList);
            DataTable dt = GetDetailData(planNo, ruleNo, rangeFlag);
            // A new plan keeps only the column layout of the detail data and none of its rows.
            if (IsNew)
            {
                dt = dt.Clone();
            }
            // gvPubCLS is bound only when the data has a cls_no column, which matches the category
            // columns built above.
            if (dt.Columns.Contains("cls_no"))
            {
                gvPubCLS.DtSource = dt;
                gvPubCLS.DataTableBing();
            }
        }
        #endregion

        #region gvPubBrand 品牌信息

        DataTable dtBrand = GetBrandData(planNo, ruleNo, rangeFlag);
        if (IsRightToUpdate)
        {
            if (IsNew)
            {
                dtBrand.Rows.Add(SetColNumber(dtBrand.NewRow()));//添加一行空数据
            }
        }

        // isHad is taken before the trailing blank row is added, so it reflects only brand rows
        // that came from the data source.
        bool isHad = false;
        if (dtBrand.Rows.Count > 0)
        {
            isHad = true;
        }
        // Editors always get a trailing blank row to type into. For a new plan this is a second
        // blank row, added after the one above.
        if (IsRightToUpdate)
        {
            dtBrand.Rows.Add(SetColNumber(dtBrand.NewRow()));//添加一行空数据
        }
        gvPubBrand.DtSource = dtBrand;
        if (isHad)
        {
            // The visible grid shows only the brands of the first category row (row 1). The full
            // set stays in gvPubBrandOther.
            gvPubBrand.DtSource = GetPubBrandData(dtBrand, 1);
        }
        gvPubBrand.DataTableBing();
        // gvPubBrandOther holds the brands of every category, keyed by the category row_id.
        // gvPubBrand is only the filtered view of that set.
        gvPubBrandOther.DtSource = dtBrand; //字段gvPubBrandOther.DtSource获取所有品牌信息
        #endregion
    }


    /// <summary>
    /// 过滤品牌与类别的关系，
    /// </summary>
    /// <param name="dtBrand"></param>
    /// <param name="rowID"></param>
    /// <returns></returns>
    public DataTable GetPubBrandData(DataTable dtBrand, int rowID)
    {
        #region gvPubBrand 品牌信息

        //过滤该类型 的品牌信息
        DataTable tempBrandData = gvPubBrand.DtSource.Clone();
        // The clone is taken from gvPubBrand.DtSource, which the caller has just set to dtBrand,
        // so the result has the same columns as dtBrand.
        int rowIDNum = 0;
        int rowIDCol = gvPubBrand.GetColIndex("row_id");
        #region 根据选中的当前类别，查找当前品牌记录
        if (gvPubCLS.DtSource != null && gvPubCLS.DtSource.Rows.Count > 0 && dtBrand.Rows.Count > 0)
        {
            // rowID is the 1-based position in gvPubCLS. A category without a row_id maps to 0,
            // which returns no brands.
            rowIDNum = SIString.TryInt(GetGvPubCLSRowID(rowID));
            if (rowIDNum == 0)
            {
                return tempBrandData;
            }
            // row_id is compared as a quoted string in the DataTable filter expression, so the
            // value 12 is written as row_id = '12'.
            DataRow[] rows = dtBrand.Select("( row_id = '" + rowIDNum + "')");
            foreach (DataRow row in rows)
            {
                tempBrandData.ImportRow(row);
            }
            return tempBrandData;
        }
        #endregion
        return tempBrandData;
        #endregion
    }

    /// <summary>
    /// 获取类别主键ID根据行标
    /// </summary>
    /// <param name="rowID"></param>
    public string GetGvPubCLSRowID(int rowID)
    {
        // rowID is 1-based, and "0" is the sentinel for "no category". Callers compare the result
        // against "0".
        if (rowID <= 0)
        {
            return "0";
        }
        int rowIDCol = gvPubCLS.GetColIndex("row_id");
        string rowIDNum = "0";
        if (gvPubCLS.DtSource.Rows.Count > 0)
        {
            // rowID must not exceed the row count, because only the lower bound is checked above.
            rowIDNum = gvPubCLS.DtSource.Rows[rowID - 1]["row_id"].ToString();
            if (rowIDNum == "")
            {
                return "0";
            }
        }
        return rowIDNum;
    }
    /// <summary>
    /// 存储品牌与类别的关系，为后续操作不同类别操作。
    /// </summary>
    public void SetPubBrandOtherData()
    {
        //gvPubBrandOther 类别与品牌的临时信息，为每个一个类别储存该类别下全部的品牌信息。
        //gvPubBrand 当前要显示的品牌信息
        if (gvPubBrand.DtSource.Rows.Count > 0)
        {
            // The first displayed brand row supplies the category key for the whole gvPubBrand
            // grid. This assumes every displayed row shares one row_id.
            DataRow dr = gvPubBrand.DtSource.Rows[0];
            int rowIDNum;
            if (gvPubBrand.DtSource.Columns.Contains("row_id"))
            {
                rowIDNum = SIString.TryInt(dr["row_id"]);
            }
            else
            {
                return;
            }
            // All stored rows for that category are replaced by the current grid contents. Without
            // the removal, saving the same category twice would duplicate its brands.
            DataRow[] rows = gvPubBrandOther.DtSource.Select("(row_id = '" + rowIDNum + "')");//品牌中类别主键Id 
            //如果存在则,先删除之前品牌里面相同类别的数据
            if (rows.Length > 0)
            {
                foreach (DataRow row in rows)
                {
                    gvPubBrandOther.DtSource.Rows.Remove(row);
                }
                DataRow[] rowsGvPubBrand = gvPubBrand.DtSource.Select();
                foreach (DataRow row in rowsGvPubBrand)
                {
                    gvPubBrandOther.DtSource.ImportRow(row);
                }
                gvPubBrandOther.DataTableBing();
            }
            else
            {
                DataRow[] rowsGvPubBrand = gvPubBrand.DtSource.Select();
                foreach (DataRow row in rowsGvPubBrand)
                {
                    gvPubBrandOther.DtSource.ImportRow(row);
                }
                gvPubBrandOther.DataTableBing();
            }
        }
    }

    /// <summary>
    /// 删除当前类别下品牌的数据
    /// </summary>
    /// <param name="rowIDNum"></param>
    public void DelgvPubBrandOtherData(int rowIDNum)
    {
        // A non-positive id means the category was never keyed, so there is nothing to remove.
        if (rowIDNum > 0)
        {
            DataRow[] rows = gvPubBrandOther.DtSource.Select("(row_id = '" + rowIDNum + "')");//品牌中类别主键Id 有则
            if (rows.Length > 0)
            {
                foreach (DataRow row in rows)
                {

                    gvPubBrandOther.DtSource.Rows.Remove(row);

                }
                gvPubBrandOther.DataTableBing();
                // The visible brand grid is emptied because it was showing the category that is
                // being deleted.
                gvPubBrand.DtSource.Clear();
                gvPubBrand.DataTableBing();
            }
        }
    }
    /// <summary>
    /// 获取gvPubCLS 中最大主键row_id
    /// </summary>
    /// <returns></returns>
    protected int Get_gvPubCLSCol()
    {
        if (gvPubCLS.DtSource.Rows.Count > 0)
        {
            int rowIDNum = 0;
            int rowMax = 0;
            string rowColName = "row_id";
            int id = -1;
            string tmp;
            // The result is the largest positive integer row_id, or 0 when there is none. For
            // example, row_ids 3, 7 and 5 give 7, while all blank row_ids give 0.
            foreach (DataRow temp in gvPubCLS.DtSource.Rows)
            {
                id = temp.Table.Columns.IndexOf(rowColName);
                if (id >= 0)
                {
                    tmp = temp[id].ToString().Trim();
                    rowIDNum = SIString.TryInt(tmp);
                    if (rowIDNum > rowMax)
                    {
                        rowMax = rowIDNum;
                    }
                }
            }
            if (rowMax > 0)
                return rowMax;
            return 0;
        }
        return 0;
    }
    #endregion
    #region 各个表格样式设置
    /// <summary>
    /// 设置类别信息中的列
    /// </summary>
    /// <param name="clsOrBrand"></param>
    /// <returns></returns>
    private List<DataControlField> GetPubGridViewColumns(string clsOrBrand)
    {
        // The row number column always comes first. Any argument other than "CLS" produces the
        // brand columns.
        List<DataControlField> gvPubColumns = new List<DataControlField>();
        #region 行号列

        TemplateFieldEx trRowNumber = new TemplateFieldEx();
        trRowNumber.ColName = "row_number";
        trRowNumber.HeaderText = "行号";
        trRowNumber.ColFlag = (int)ColumnFlag.RowNumber;
        trRowNumber.HeaderStyle.Width = System.Web.UI.WebControls.Unit.Pixel(35);
        gvPubColumns.Add(trRowNumber);
        #endregion
        #region 品牌代码
        //(品牌)
        EditCellField brand_no = new EditCellField();
        brand_no.ColName = "brand_no";
        brand_no.DataField = "brand_no";
        brand_no.HeaderText = "品牌编码";
        brand_no.HeaderStyle.Width = System.Web.UI.WebControls.Unit.Pixel(200);
        // The brand code cell accepts at most 6 bytes of input.
        brand_no.ByteCount = 6;
        BoundFieldEx brand_name = new BoundFieldEx();
        brand_name.ColName = "brand_name";
        brand_name.DataField = "brand_name";
        brand_name.HeaderText = "品牌名称";
        brand_name.HeaderStyle.Width = System.Web.UI.WebControls.Unit.Pixel(200);
        #endregion
        #region 类别代码
        //类别 
        EditCellField cls = new EditCellField();
        cls.ColName = "cls_no";
        cls.DataField = "cls_no";
        cls.HeaderText = "类别编码";
        cls.HeaderStyle.Width = System.Web.UI.WebControls.Unit.Pixel(200);
        BoundFieldEx cls_namer = new BoundFieldEx();
        cls_namer.ColName = "cls_name";
        cls_namer.DataField = "cls_name";
        cls_namer.HeaderText = "类别名称";
        cls_namer.HeaderStyle.Width = System.Web.UI.WebControls.Unit.Pixel(200);
        #endregion
        if (clsOrBrand == "CLS")
        {
            gvPubColumns.Add(cls);
            gvPubColumns.Add(cls_namer);
        }
        else
        {
            gvPubColumns.Add(brand_no);
            gvPubColumns.Add(brand_name);
        }
        return gvPubColumns;
    }
    #endregion

    #region 产品组、全部产品
    protected void chkSubcode_CheckedChanged(object sender, EventArgs e)
    {
        // The detail grid is rebuilt only when the rdoPS option is checked. Otherwise the checkbox
        // change has no effect here.
        if (rdoPS.Checked)
        {
            string RuleName = GetCurRule();
            string RuleRang = GetCurRange();
            ResetPromoteDetail(string.Empty, RuleName, RuleRang);
        }
    }
    #endregion

    /// <summary>
    /// These are the gift items attached to one detail line, identified by that line's row_id.
    /// </summary>
    private class GiftDetail : List<GiftItem>
    {
        public int RowId { get; set; }
        public GiftDetail(int rowId)
        {
            this.RowId = rowId;
        }
    }
    private class GiftItem
    {
        public int Id { get; set; }
        public string CodeId { get; set; }
        public string Name { get; set; }
        public decimal Qty { get; set; }
        public decimal Amt { get; set; }
    }
}
