/*
 * Checks a promotion plan's detail grids before it is saved. DetailValid returns true when every
 * check that applies passes; otherwise it returns false and puts the text to show in retMessage.
 * Which checks run depends on MasterModel.rule_no, on range_flag and on whether chkM is checked.
 * gvList holds the main detail rows, and the class, brand, discount, gift and gift certificate
 * grids are tied to gvList or gvPubCLS rows through a shared row_id column, which is matched with
 * DataTable.Select. The blocks run in a fixed order and pass state through locals: validCount
 * counts usable rows for the final test, detailChecked lets an early block skip the general
 * per-row loop, and groupNoFlag records whether PG rows span more than one group. The method can
 * also change the page: for FI plans it removes rows whose full_amt is zero and rebinds gvList,
 * and it can raise an alert for a negative limit_qty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EVMETOR.ISHOP4.BLL;
using System.Data.OleDb;
using AjaxPro;
using EVMETOR.ISHOP4.MODEL;

using EVMETOR.ISHOP4.DAL;
using System.Data.SqlClient;
using log4net;
using EVMETOR.Common;

public partial class ProCode_Prc_PromotionGuide : BasePage
{
    #region 保存前检查必输项
    /// <summary>
    /// 保存前检查必输项
    /// </summary>
    public bool DetailValid(ref string retMessage)
    {
        // The checks below run in a fixed order and return at the first failure, so retMessage holds
        // only the first problem found. validCount and detailChecked carry over from block to
        // block. validCount is reset only inside the range O branches and before counting
        // buy/reward pairs, so rows counted in an earlier block still count toward the final "no
        // valid data" test.
        retMessage = string.Empty;
        // groupNo and tempPrefix are used only for PG plans in the per-row gvList loop. tempPrefix
        // keeps the first non-empty group_no seen, and groupNo holds the current row's value, so
        // the two can be compared row by row.
        string groupNo = string.Empty;
        string tempPrefix = string.Empty;
        // message is a per-row prefix built from the row number and, where present, the row's
        // brand, class or item name. It becomes retMessage only when a check on that row fails, so
        // its text always names the failing row.
        string message = string.Empty;

        // tempRUleNO collects class codes, each followed by a comma, for class rows that have no
        // matching brand rows in the W-range checks of the MS/FS/FR/MP and MD blocks near the end.
        string tempRUleNO = "";
        // groupNoFlag starts true and is cleared only when two PG rows carry different group
        // numbers. If it is still true when the PG check runs, the plan is rejected as having only
        // one group.
        bool groupNoFlag = true;
        int j = 0;
        int validCount = 0;
        // flag makes the negative limit_qty alert appear at most once per call, even when several
        // rows have a negative limit.
        bool flag = false;
        // detailChecked is set when either of the first two blocks completes. Once it is true, the
        // FI and FG fallback blocks and the general per-row gvList loop are all skipped.
        bool detailChecked = false;
        // This first block handles MT plans only when chkM is checked and the range is B, C or I.
        // Any other range falls through to the later blocks with detailChecked still false.
        if ((this.chkM.Checked) && (this.MasterModel.rule_no == "MT"))
        {
            if ((this.MasterModel.range_flag == "B") || (this.MasterModel.range_flag == "C") || (this.MasterModel.range_flag == "I"))
            {
                // k counts gvList rows whose key column for the range is filled: brand_no for B,
                // cls_no for C, item_no for I. Unlike validCount, it is local to this block and
                // decides only whether the GR1 check runs.
                int k = 0;
                if (this.MasterModel.range_flag == "B")
                {
                    // An empty grid only sets the message here and does not return. The loop then
                    // runs zero times, k stays 0, and the block returns false with this message.
                    if (this.gvList.DtSource.Rows.Count <= 0)
                    {
                        retMessage = "请填写明细信息";
                    }
                    for (j = 0; j < this.gvList.DtSource.Rows.Count; j++)
                    {
                        DataRow row = this.gvList.DtSource.Rows[j];
                        if ((row["brand_no"] == null) || (row["brand_no"].ToString().Trim() == string.Empty))
                        {
                            retMessage = "第" + (j + 1).ToString() + "行未选择品牌";
                        }
                        else
                        {
                            validCount++;
                            k++;
                        }
                    }
                }
                else if (this.MasterModel.range_flag == "C")
                {
                    for (int row_index = 0; row_index < this.gvList.DtSource.Rows.Count; row_index++)
                    {
                        DataRow row = this.gvList.DtSource.Rows[row_index];
                        if ((row["cls_no"] == null) || (row["cls_no"].ToString().Trim() == string.Empty))
                        {
                            retMessage = "第" + (row_index + 1).ToString() + "行未选择类别";
                        }
                        else
                        {
                            validCount++;
                            k++;
                        }
                    }
                }
                else if (this.MasterModel.range_flag == "I")
                {
                    for (int row_index = 0; row_index < this.gvList.DtSource.Rows.Count; row_index++)
                    {
                        DataRow row = this.gvList.DtSource.Rows[row_index];
                        if ((row["item_no"] == null) || (row["item_no"].ToString().Trim() == string.Empty))
                        {
                            retMessage = "第" + (row_index + 1).ToString() + "行未选择商品";
                        }
                        else
                        {
                            validCount++;
                            k++;
                        }
                    }
                }
                // One filled row is enough to pass this step, because when k is above 0 the
                // messages about blank rows are cleared. Example: three rows whose brands are
                // blank, filled, blank give k = 1, and validation goes on to GR1.
                if (k == 0)
                {
                    return false;
                }
                else
                {
                    retMessage = "";
                    if (this.GR1.DtSource.Rows.Count <= 0)
                    {
                        retMessage = "请填写特价信息";
                        return false;
                    }
                    int temp = 0;
                    // Each GR1 row falls into one of three cases. A blank full_qty or spec_price
                    // appends a message and the loop continues. A zero value appends a message and
                    // returns. A row with both values filled and non-zero is counted in temp.
                    for (int index = 0; index < this.GR1.DtSource.Rows.Count; index++)
                    {
                        DataRow row = this.GR1.DtSource.Rows[index];
                        if ((row["full_qty"] == null) || (row["full_qty"].ToString().Trim() == string.Empty) || (row["spec_price"] == null) || (row["spec_price"].ToString().Trim() == string.Empty))
                        {
                            if ((row["full_qty"] == null) || (row["full_qty"].ToString().Trim() == string.Empty))
                            {
                                retMessage = retMessage + "第" + (index + 1).ToString() + "行未选填写买满数量";
                            }
                            if ((row["spec_price"] == null) || (row["spec_price"].ToString().Trim() == string.Empty))
                            {
                                retMessage = retMessage + "第" + (index + 1).ToString() + "行未选填写特价金额";
                            }
                        }
                        else if ((row["full_qty"].ToString() == "0" || row["full_qty"].ToString() == "0.00") || (row["spec_price"].ToString() == "0" || row["spec_price"].ToString() == "0.00"))
                        {
                            if ((row["full_qty"].ToString() == "0" || row["full_qty"].ToString() == "0.00"))
                            {
                                retMessage = retMessage + "第" + (index + 1).ToString() + "行买满数量不能为0";

                            }
                            if ((row["spec_price"].ToString() == "0" || row["spec_price"].ToString() == "0.00"))
                            {
                                retMessage = retMessage + "第" + (index + 1).ToString() + "行特价金额不能为0";
                            }
                            if (!string.IsNullOrWhiteSpace(retMessage))
                            {
                                return false;
                            }
                        }
                        else
                        {
                            temp = temp + 1;
                        }

                    }
                    // If no row was both complete and non-zero, this generic message replaces any
                    // blank-field text collected in the loop.
                    if (temp == 0)
                    {
                        retMessage = "请填写特价信息";
                        return false;
                    }
                    detailChecked = true;
                }
            }
        }

        // The second block runs when the first did not complete, chkM is checked, and the rule is
        // none of DM, MD, MS, FS or FR. Those rules are validated by their own blocks further
        // down.
        if (!detailChecked && (this.chkM.Checked) && !((this.MasterModel.rule_no == "DM") || (this.MasterModel.rule_no == "MD") || (this.MasterModel.rule_no == "MS") || (this.MasterModel.rule_no == "FS")) && !(this.MasterModel.rule_no == "FR"))
        {
            if (!((this.MasterModel.rule_no == "MP") || (this.MasterModel.rule_no == "FV")) || !(this.MasterModel.range_flag == "I"))
            {
                // A null gvPubCLS table ends validation here, because the loop below and the W and
                // O checks all read its rows.
                if (this.gvPubCLS.DtSource == null)
                {
                    retMessage = "未能找到有效数据，请填写明细数据后重试！";
                    return false;
                }
                // This loop only counts class rows. message is rebuilt for every row and is not used
                // after the loop.
                for (int index = 0; index < this.gvPubCLS.DtSource.Rows.Count; index++)
                {
                    DataRow row = this.gvPubCLS.DtSource.Rows[index];
                    message = "第" + (index + 1).ToString() + "行中，";
                    // A row counts only when both the cls_no and cls_name columns exist and cls_no
                    // is not blank after trimming. Rows without a class add nothing to validCount
                    // and raise no error.
                    if ((this.gvPubCLS.DtSource.Columns.Contains("cls_no") && this.gvPubCLS.DtSource.Columns.Contains("cls_name")) && (SIString.TryStr(row["cls_no"]).Trim() != string.Empty))
                    {
                        message = message + "类别[" + SIString.TryStr(row["cls_name"]).Trim() + "]的";
                        validCount++;
                    }
                }
                // For FG, FI, FT and FH the range decides the extra checks. W requires brand rows
                // under each class, and O requires at least one class and at least one brand.
                // Other ranges go straight to the FG and FI limit checks.
                if (this.MasterModel.rule_no == "FG" || this.MasterModel.rule_no == "FI" || this.MasterModel.rule_no == "FT" || this.MasterModel.rule_no == "FH")
                {
                    int cls_id = 0;
                    string cls_message = string.Empty;

                    // Under range W each class row is counted again in validCount, so a filled
                    // class row adds 2 in total after the loop above. Brands are looked up by
                    // row_id in gvPubBrandOther.
                    if (this.MasterModel.range_flag == "W")
                    {
                        //判断添加的行的类别是否存在品牌，如果不存在则不能保存
                        for (int index = 0; index < this.gvPubCLS.DtSource.Rows.Count; index++)
                        {
                            System.Data.DataRow row = this.gvPubCLS.DtSource.Rows[index];
                            if ((((this.gvPubCLS.DtSource.Columns.Contains("cls_no") && this.gvPubCLS.DtSource.Columns.Contains("cls_name")) && (SIString.TryStr(row["cls_no"]).Trim() != string.Empty)) && true))
                            {
                                cls_id = EVMETOR.Common.SIString.TryInt(row["row_id"]);
                                validCount++;
                                // The class row's row_id, parsed with TryInt, is matched as quoted
                                // text in a DataTable.Select filter. A class with no match adds
                                // its cls_no and a comma to cls_message.
                                System.Data.DataRow[] dataRowTemps = this.gvPubBrandOther.DtSource.Select("(row_id = '" + cls_id + "')");
                                if (dataRowTemps == null || dataRowTemps.Length <= 0)
                                {
                                    cls_message = cls_message + SIString.TryStr(row["cls_no"]).Trim() + ",";
                                }
                            }
                        }
                        if (!string.IsNullOrEmpty(cls_message) && cls_message.Length > 0)
                        {
                            // Substring cuts off the trailing comma. Example: classes C01 and C02
                            // without brands build "C01,C02,", and the message lists "C01,C02".
                            // The text ends with a line break.
                            retMessage = "类别[" + cls_message.Substring(0, cls_message.Length - 1) + "]下，未设置品牌。\r\n";
                            return false;
                        }

                        if (validCount == 0)
                        {
                            retMessage = "不存在有效数据！请输入！";
                            return false;
                        }
                    }
                    else if (this.MasterModel.range_flag == "O")
                    {
                        //添加类别
                        for (int index = 0; index < this.gvPubCLS.DtSource.Rows.Count; index++)
                        {
                            System.Data.DataRow row = this.gvPubCLS.DtSource.Rows[index];
                            if ((((this.gvPubCLS.DtSource.Columns.Contains("cls_no") && this.gvPubCLS.DtSource.Columns.Contains("cls_name")) && (SIString.TryStr(row["cls_no"]).Trim() != string.Empty)) && true))
                            {
                                cls_id = EVMETOR.Common.SIString.TryInt(row["row_id"]);
                                validCount++;

                            }
                        }
                        // validCount here already includes the counts from the class loop above,
                        // so each filled class row has been counted twice by this point. Any
                        // non-zero value passes.
                        if (validCount == 0)
                        {
                            retMessage = "没有添加类别！";
                            return false;
                        }
                        //添加品牌
                        validCount = 0;
                        for (int index = 0; index < this.gvPubBrand.DtSource.Rows.Count; index++)
                        {
                            System.Data.DataRow row = this.gvPubBrand.DtSource.Rows[index];
                            if ((((this.gvPubBrand.DtSource.Columns.Contains("brand_no") && this.gvPubBrand.DtSource.Columns.Contains("brand_name")) && (SIString.TryStr(row["brand_no"]).Trim() != string.Empty)) && true))
                            {
                                validCount++;

                            }
                        }
                        if (validCount == 0)
                        {
                            retMessage = "没有添加品牌！";
                            return false;
                        }
                    }
                }
                // FG plans need limit values on every gvList row that has a full_qty. The check
                // runs only when the full_qty, limit_qty and limit_amt columns all exist, and rows
                // with a blank full_qty are skipped.
                if (this.MasterModel.rule_no == "FG")
                {
                    DataTable dataTableTemp = this.gvList.DtSource;
                    if ((dataTableTemp != null) && (dataTableTemp.Rows.Count > 0))
                    {
                        DataRow rowTemp = null;
                        for (int i = 0; i < dataTableTemp.Rows.Count; i++)
                        {
                            rowTemp = dataTableTemp.Rows[i];
                            if ((dataTableTemp.Columns.Contains("full_qty")) && (dataTableTemp.Columns.Contains("limit_qty")) && (dataTableTemp.Columns.Contains("limit_amt")) && (rowTemp["full_qty"].ToString().Trim() != ""))
                            {
                                //检查限制数量，限制金额不能为空
                                if (rowTemp["limit_qty"].ToString().Trim() == "" || rowTemp["limit_amt"].ToString().Trim() == "")
                                {
                                    retMessage = "明细信息第" + (i + 1).ToString() + "行中，限制数量、限制金额不能为空，但可以为 0 , 0 表示不进行限制！";
                                    return false;
                                }
                                //检查限制数量，限制金额是否同时限制
                                if (EVMETOR.Common.SIString.TryDec(rowTemp["limit_qty"].ToString().Trim()) > 0 && EVMETOR.Common.SIString.TryDec(rowTemp["limit_amt"].ToString().Trim()) > 0)
                                {
                                    retMessage = "明细信息第" + (i + 1).ToString() + "行中，限制数量、限制金额只能限制其一，不能同时被限制 , 0 表示不进行限制！";
                                    return false;
                                }
                            }
                        }
                    }
                }

                // FI applies the same two limit rules, keyed on full_amt instead of full_qty.
                if (this.MasterModel.rule_no == "FI")
                {
                    DataTable dataTableTemp = this.gvList.DtSource;
                    if ((dataTableTemp != null) && (dataTableTemp.Rows.Count > 0))
                    {
                        DataRow rowTemp = null;
                        for (int i = 0; i < dataTableTemp.Rows.Count; i++)
                        {
                            rowTemp = dataTableTemp.Rows[i];
                            if ((dataTableTemp.Columns.Contains("full_amt")) && (dataTableTemp.Columns.Contains("limit_qty")) && (dataTableTemp.Columns.Contains("limit_amt")) && (rowTemp["full_amt"].ToString().Trim() != ""))
                            {
                                //检查限制数量，限制金额不能为空
                                if (rowTemp["limit_qty"].ToString().Trim() == "" || rowTemp["limit_amt"].ToString().Trim() == "")
                                {
                                    retMessage = "明细信息第" + (i + 1).ToString() + "行中，限制数量、限制金额不能为空，但可以为 0 , 0 表示不进行限制！";
                                    return false;
                                }
                                //检查限制数量，限制金额是否同时限制
                                if (EVMETOR.Common.SIString.TryDec(rowTemp["limit_qty"].ToString().Trim()) > 0 && EVMETOR.Common.SIString.TryDec(rowTemp["limit_amt"].ToString().Trim()) > 0)
                                {
                                    retMessage = "明细信息第" + (i + 1).ToString() + "行中，限制数量、限制金额只能限制其一，不能同时被限制 , 0 表示不进行限制！";
                                    return false;
                                }
                            }
                        }
                    }
                }
                // Reaching this point marks the detail as checked, so the FI and FG fallback
                // blocks and the per-row gvList loop below do not run for this plan.
                detailChecked = true;
            }
        }



        // FI plans not handled above are checked here. retMessage is cleared first, because the loop
        // below appends to it.
        if (!detailChecked && this.MasterModel.rule_no == "FI")
        {
            // delRowFlag records whether any zero-amount row was removed, so the grid is rebound
            // and reselected only once, after the loop.
            bool delRowFlag = false;
            retMessage = "";
            if ((this.MasterModel.range_flag == "B") || (this.MasterModel.range_flag == "C") || (this.MasterModel.range_flag == "I"))
            {
                if ((this.gvList.DtSource.Rows.Count <= 0) || (this.gvList.SelectedRow == null))
                {
                    retMessage = "请填写明细信息！";
                    return false;
                }
            }
            if ((this.MasterModel.range_flag == "B") && string.IsNullOrEmpty(SIString.TryStr(this.gvList.DtSource.Rows[this.gvList.SelectedIndex]["brand_no"]).Trim()))
            {
                retMessage = "明细信息第" + (this.gvList.SelectedIndex + 1).ToString() + "行中，品牌不能为空！";
                return false;
            }
            if ((this.MasterModel.range_flag == "C") && string.IsNullOrEmpty(SIString.TryStr(this.gvList.DtSource.Rows[this.gvList.SelectedIndex]["cls_no"]).Trim()))
            {
                retMessage = "明细信息第" + (this.gvList.SelectedIndex + 1).ToString() + "行中，类别不能为空！";
                return false;
            }
            if ((this.MasterModel.range_flag == "I") && string.IsNullOrEmpty(SIString.TryStr(this.gvList.DtSource.Rows[this.gvList.SelectedIndex]["item_no"]).Trim()))
            {
                retMessage = "明细信息第" + (this.gvList.SelectedIndex + 1).ToString() + "行中，商品不能为空！";
                return false;
            }
            for (int index = 0; index < this.gvList.DtSource.Rows.Count; index++)
            {
                DataRow row = this.gvList.DtSource.Rows[index];
                // A row is examined only when the table has both full_amt and add_amt. hasKey
                // picks its key column by which column pair the table has, in the order brand,
                // class, item. A table with none of these pairs treats every row as keyed.
                if (this.gvList.DtSource.Columns.Contains("full_amt") && this.gvList.DtSource.Columns.Contains("add_amt"))
                {
                    bool hasKey;
                    if (this.gvList.DtSource.Columns.Contains("brand_no") && this.gvList.DtSource.Columns.Contains("brand_name"))
                    {
                        hasKey = SIString.TryStr(row["brand_no"]).Trim() != string.Empty;
                    }
                    else if (this.gvList.DtSource.Columns.Contains("cls_no") && this.gvList.DtSource.Columns.Contains("cls_name"))
                    {
                        hasKey = SIString.TryStr(row["cls_no"]).Trim() != string.Empty;
                    }
                    else
                    {
                        hasKey = !(this.gvList.DtSource.Columns.Contains("item_no") && this.gvList.DtSource.Columns.Contains("item_name")) || (SIString.TryStr(row["item_no"]).Trim() != string.Empty);
                    }
                    // For a keyed row with a full_amt, a negative amount or a missing add_amt
                    // appends a message, while an amount of exactly zero removes the row. Rows
                    // with a blank full_amt are left untouched.
                    if (hasKey && (row["full_amt"].ToString().Trim() != ""))
                    {
                        if (EVMETOR.Common.SIString.TryDec(row["full_amt"]) < 0M)
                        {
                            retMessage += "明细信息第" + (index + 1).ToString() + "行中，买满金额不能小于零！\r\n";
                        }
                        else if (EVMETOR.Common.SIString.TryDec(row["full_amt"]) == 0M)
                        {
                            // Removing a row shifts the later rows down, so index is set to -1 and
                            // the loop's increment restarts the scan at 0. Example: amounts 100,
                            // 0, 50 cause the second row to be removed, and the scan restarts over
                            // 100, 50.
                            this.gvList.DtSource.Rows.Remove(row);
                            index = -1;
                            delRowFlag = true;
                        }
                        else if (row["add_amt"].ToString().Trim() == "")
                        {
                            retMessage += "明细信息第" + (index + 1).ToString() + "行中，增加金额为空！\r\n";
                        }
                    }
                }
                // This check sits inside the loop, so validation stops after the first row that
                // added a message. Later rows are neither checked nor removed.
                if (retMessage.Length > 0)
                {
                    return false;
                }
            }
            // After a removal the grid is rebound and hidIsDeleteRow is cleared. When rows remain,
            // the first row is selected and the hidden row id is set to "1". The row-selection
            // click handler is then run with null arguments.
            if (delRowFlag == true)
            {
                this.gvList.DataTableBing();
                this.hidIsDeleteRow.Text = string.Empty;
                if (this.gvList.DtSource.Rows.Count > 0)
                {
                    this.gvList.SelectedIndex = 0;
                    this.hidtxtSelectsGvlistRowID.Text = "1";
                }
                btnSelectRow_Click(null, null);
            }
        }
        // This repeats the FG limit rules for FG plans that did not go through the second block,
        // for example when chkM is not checked.
        if (!detailChecked && this.MasterModel.rule_no == "FG")
        {
            for (int index = 0; index < this.gvList.DtSource.Rows.Count; index++)
            {
                DataRow row = this.gvList.DtSource.Rows[index];
                if (((this.gvList.DtSource.Columns.Contains("full_qty")) && (this.gvList.DtSource.Columns.Contains("limit_qty")) && (this.gvList.DtSource.Columns.Contains("limit_amt"))) && (row["full_qty"].ToString().Trim() != ""))
                {
                    if (row["limit_qty"].ToString().Trim() == "" || row["limit_amt"].ToString().Trim() == "")
                    {
                        retMessage = "明细信息第" + (index + 1).ToString() + "行中，限制数量、限制金额不能为空，但可以为 0 , 0 表示不进行限制！";
                        return false;

                    }
                    if (EVMETOR.Common.SIString.TryDec(row["limit_qty"].ToString().Trim()) > 0 && EVMETOR.Common.SIString.TryDec(row["limit_amt"].ToString().Trim()) > 0)
                    {
                        retMessage = "明细信息第" + (index + 1).ToString() + "行中，限制数量、限制金额只能限制其一，不能同时被限制 , 0 表示不进行限制！";
                        return false;
                    }
                }
            }
        }
        // The loop condition includes !detailChecked, so nothing in this loop runs once either of
        // the first two blocks has completed.
        for (int index = 0; !detailChecked && index < this.gvList.DtSource.Rows.Count; index++)
        {
            DataRow row = this.gvList.DtSource.Rows[index];
            // Each nested condition skips a row that is empty for one rule and range, and only
            // when the named columns exist. DA with range A skips a row with a blank full_amt. DQ
            // with A skips a row with blank full_qty and discount. FS with A, W or O skips a row
            // with blank full_amt and send_amt. MS with W or O skips a row where either full_qty
            // or pay_amt is blank. FR with A skips a row with blank full_amt and reduce_amt.
            if (!(this.MasterModel.rule_no == "DA") || !(this.MasterModel.range_flag == "A") || !this.gvList.DtSource.Columns.Contains("full_amt") || !this.gvList.DtSource.Columns.Contains("discount") || !(row["full_amt"].ToString().Trim() == ""))
            {
                if (!(this.MasterModel.rule_no == "DQ") || !(this.MasterModel.range_flag == "A") || !this.gvList.DtSource.Columns.Contains("full_qty") || !this.gvList.DtSource.Columns.Contains("discount") || !(row["full_qty"].ToString().Trim() == "") || !(row["discount"].ToString().Trim() == ""))
                {
                    if (!(this.MasterModel.rule_no == "FS") || !(this.MasterModel.range_flag == "A") || !this.gvList.DtSource.Columns.Contains("full_amt") || !this.gvList.DtSource.Columns.Contains("send_amt") || !(row["full_amt"].ToString().Trim() == "") || !(row["send_amt"].ToString().Trim() == ""))
                    {
                        if (!(this.MasterModel.rule_no == "FS") || (!(this.MasterModel.range_flag == "W") && !(this.MasterModel.range_flag == "O") || (!this.gvList.DtSource.Columns.Contains("full_amt") || !this.gvList.DtSource.Columns.Contains("send_amt") || !(row["full_amt"].ToString().Trim() == "") || !(row["send_amt"].ToString().Trim() == ""))))
                        {
                            if (!(this.MasterModel.rule_no == "MS") || (!(this.MasterModel.range_flag == "W") && !(this.MasterModel.range_flag == "O") || (!this.gvList.DtSource.Columns.Contains("full_qty") || !this.gvList.DtSource.Columns.Contains("pay_amt") || !(row["full_qty"].ToString().Trim() == "") && !(row["pay_amt"].ToString().Trim() == ""))))
                            {
                                if (!(this.MasterModel.rule_no == "FR") || !(this.MasterModel.range_flag == "A") || !this.gvList.DtSource.Columns.Contains("full_amt") || !this.gvList.DtSource.Columns.Contains("reduce_amt") || !(row["full_amt"].ToString().Trim() == "") || !(row["reduce_amt"].ToString().Trim() == ""))
                                {
                                    // FI with range A skips a row whose full_amt and add_amt are
                                    // both blank or both exactly "0.00". FG with A skips a row
                                    // with a blank full_qty. MP with A skips a row with blank
                                    // full_qty and send_qty. FT and FH with A skip a row with a
                                    // blank full_amt.
                                    if (!(this.MasterModel.rule_no == "FI") || !(this.MasterModel.range_flag == "A") || !this.gvList.DtSource.Columns.Contains("full_amt") || !this.gvList.DtSource.Columns.Contains("add_amt") || ((!(row["full_amt"].ToString().Trim() == "") || !(row["add_amt"].ToString().Trim() == "")) && (!(row["full_amt"].ToString().Trim() == "0.00") || !(row["add_amt"].ToString().Trim() == "0.00"))))
                                    {
                                        if (!(this.MasterModel.rule_no == "FG") || !(this.MasterModel.range_flag == "A") || !this.gvList.DtSource.Columns.Contains("full_qty") || !(row["full_qty"].ToString().Trim() == ""))
                                        {
                                            if (!(this.MasterModel.rule_no == "MP") || !(this.MasterModel.range_flag == "A") || !this.gvList.DtSource.Columns.Contains("full_qty") || !this.gvList.DtSource.Columns.Contains("send_qty") || !(row["full_qty"].ToString().Trim() == "") || !(row["send_qty"].ToString().Trim() == ""))
                                            {
                                                if ((!(this.MasterModel.rule_no == "FT") && !(this.MasterModel.rule_no == "FH")) || (!(this.MasterModel.range_flag == "A") || !this.gvList.DtSource.Columns.Contains("full_amt") || !(row["full_amt"].ToString().Trim() == "")))
                                                {
                                                    message = "第" + (index + 1).ToString() + "行中，";
                                                    // For range A each row that gets this far counts
                                                    // once here, and it can count again below for each
                                                    // key column present. Example: a range A row with a
                                                    // brand adds 2.
                                                    if (this.MasterModel.range_flag == "A")
                                                    {
                                                        validCount++;
                                                    }
                                                    // A blank brand, class or item skips the row
                                                    // silently with continue. No error is raised and the
                                                    // later value checks are not run, so only rows with
                                                    // a filled key are validated.
                                                    if (this.gvList.DtSource.Columns.Contains("brand_no") && this.gvList.DtSource.Columns.Contains("brand_name"))
                                                    {
                                                        if (SIString.TryStr(row["brand_no"]).Trim() == string.Empty)
                                                        {
                                                            continue;
                                                        }
                                                        message = message + "品牌[" + SIString.TryStr(row["brand_name"]).Trim() + "]的";
                                                        validCount++;
                                                    }
                                                    if (this.gvList.DtSource.Columns.Contains("cls_no") && this.gvList.DtSource.Columns.Contains("cls_name"))
                                                    {
                                                        if (SIString.TryStr(row["cls_no"]).Trim() == string.Empty)
                                                        {
                                                            continue;
                                                        }
                                                        message = message + "类别[" + SIString.TryStr(row["cls_name"]).Trim() + "]的";
                                                        validCount++;
                                                    }
                                                    if (this.gvList.DtSource.Columns.Contains("item_no") && this.gvList.DtSource.Columns.Contains("item_name"))
                                                    {
                                                        if (SIString.TryStr(row["item_no"]).Trim() == string.Empty)
                                                        {
                                                            continue;
                                                        }
                                                        message = message + "商品[" + SIString.TryStr(row["item_name"]).Trim() + "]的";
                                                        validCount++;
                                                    }
                                                    // A blank discount fails. DQ allows 0 < discount ≤
                                                    // 1, and under range A it holds only rows whose
                                                    // full_qty is above 0 to that rule. Every other rule
                                                    // needs 0 < discount < 1 and uses the page's
                                                    // disBetweenZeroAndOneAlert text. Example: 1.00
                                                    // passes for DQ but fails for DA.
                                                    if (this.gvList.DtSource.Columns.Contains("discount"))
                                                    {
                                                        if (row["discount"].ToString().Trim() == "")
                                                        {
                                                            message += "折扣值不能为空！";
                                                            retMessage = message;
                                                            return false;
                                                        }
                                                        if (this.MasterModel.rule_no == "DQ")
                                                        {
                                                            if (SIString.TryDec(row["discount"]) <= 0M || SIString.TryDec(row["discount"]) > 1M)
                                                            {
                                                                if (this.MasterModel.range_flag == "A")
                                                                {
                                                                    if (SIString.TryDec(row["full_qty"]) > 0)
                                                                    {
                                                                        message += "折扣值不能小于等于0或大于1.00！";
                                                                        retMessage = message;
                                                                        return false;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    message += "折扣值不能小于等于0或大于1.00！";
                                                                    retMessage = message;
                                                                    return false;
                                                                }
                                                            }
                                                        }
                                                        else if (SIString.TryDec(row["discount"]) <= 0M || SIString.TryDec(row["discount"]) >= 1M)
                                                        {
                                                            message += this.disBetweenZeroAndOneAlert;
                                                            retMessage = message;
                                                            return false;
                                                        }
                                                    }
                                                    // A non-empty full_amt must be above 0. Null, DBNull
                                                    // and empty text skip this test.
                                                    if (((this.gvList.DtSource.Columns.Contains("full_amt") && (row["full_amt"] != null)) && ((row["full_amt"] != System.DBNull.Value) && (SIString.TryStr(row["full_amt"], "") != ""))) && (SIString.TryDec(row["full_amt"]) <= 0M))
                                                    {
                                                        message += "买满金额不能小于等于0！";
                                                        retMessage = message;
                                                        return false;
                                                    }
                                                    if (((this.gvList.DtSource.Columns.Contains("full_qty") && (row["full_qty"] != null)) && ((row["full_qty"] != System.DBNull.Value) && (SIString.TryStr(row["full_qty"], "") != ""))))
                                                    {
                                                        if (SIString.TryDec(row["full_qty"]) <= 0M)
                                                        {
                                                            message += "买满数量不能小于等于0！";
                                                            retMessage = message;
                                                            return false;
                                                        }
                                                        // The whole-number test compares the decimal value
                                                        // with the value rounded by Convert.ToInt32.
                                                        // Example: "3" gives 3 and 3, which passes, while
                                                        // "2.5" gives 2.5 and 2, which fails. Text that
                                                        // cannot be converted throws, and the catch reports
                                                        // the same message.
                                                        try
                                                        {
                                                            decimal num2 = Convert.ToDecimal(row["full_qty"].ToString().Trim());
                                                            int num = Convert.ToInt32(Convert.ToDouble(row["full_qty"].ToString().Trim()));
                                                            if (num2 != num)
                                                            {
                                                                message += "买满数量只能为正整数，请检查！";
                                                                retMessage = message;
                                                                return false;
                                                            }
                                                        }
                                                        catch (Exception)
                                                        {
                                                            message += "买满数量只能为正整数，请检查！";
                                                            retMessage = message;
                                                            return false;
                                                        }
                                                    }
                                                    // For MP rows without a full_qty, the rest of the
                                                    // row's checks, including spec_price and group_no,
                                                    // are skipped with continue. Otherwise send_qty must
                                                    // be above 0.
                                                    if ((this.MasterModel.rule_no == "MP") && this.gvList.DtSource.Columns.Contains("send_qty"))
                                                    {
                                                        if (!this.gvList.DtSource.Columns.Contains("full_qty") || (row["full_qty"] == null) || ((row["full_qty"] == System.DBNull.Value) || !(SIString.TryStr(row["full_qty"], "") != "")))
                                                        {
                                                            continue;
                                                        }
                                                        if (SIString.TryDec(row["send_qty"]) <= 0M)
                                                        {
                                                            message += "赠送数量不能小于等于0！";
                                                            retMessage = message;
                                                            return false;
                                                        }
                                                    }
                                                    if ((this.MasterModel.rule_no == "MS") && this.gvList.DtSource.Columns.Contains("pay_amt") && SIString.TryDec(row["pay_amt"]) <= 0M)
                                                    {
                                                        message += "金额不能小于等于0！";
                                                        retMessage = message;
                                                        return false;
                                                    }
                                                    // For FR the send_amt rule applies only when
                                                    // full_amt is above 0 and send_amt is set. For every
                                                    // other rule, any send_amt of 0 or less fails. Both
                                                    // cases use the same message as the reduce_amt check
                                                    // below.
                                                    if (this.gvList.DtSource.Columns.Contains("send_amt"))
                                                    {
                                                        if (this.MasterModel.rule_no == "FR")
                                                        {
                                                            if (((row["full_amt"] != null) && (row["full_amt"] != System.DBNull.Value) && (SIString.TryDec(row["full_amt"]) > 0M)) && ((row["send_amt"] != null) && (row["send_amt"] != System.DBNull.Value) && (SIString.TryDec(row["send_amt"]) <= 0M)))
                                                            {
                                                                message += "减少金额不能小于等于0！";
                                                                retMessage = message;
                                                                return false;
                                                            }
                                                        }
                                                        else if (SIString.TryDec(row["send_amt"]) <= 0M)
                                                        {
                                                            message += "减少金额不能小于等于0！";
                                                            retMessage = message;
                                                            return false;
                                                        }
                                                    }
                                                    // add_amt may be 0 but not negative, while
                                                    // reduce_amt must be strictly above 0.
                                                    if (this.gvList.DtSource.Columns.Contains("add_amt") && SIString.TryDec(row["add_amt"]) < 0M)
                                                    {
                                                        message += "增加金额不能小于0！";
                                                        retMessage = message;
                                                        return false;
                                                    }
                                                    if (this.gvList.DtSource.Columns.Contains("reduce_amt") && SIString.TryDec(row["reduce_amt"]) <= 0M)
                                                    {
                                                        message += "减少金额不能小于等于0！";
                                                        retMessage = message;
                                                        return false;
                                                    }
                                                    // PG rows are exempt from both spec_price rules.
                                                    // When rdoP and rdoPE are both checked, a price of 0
                                                    // is allowed and only negative prices fail.
                                                    // Otherwise the price must be above 0.
                                                    if (this.gvList.DtSource.Columns.Contains("spec_price"))
                                                    {
                                                        if (this.rdoP.Checked && this.rdoPE.Checked)
                                                        {
                                                            if ((this.MasterModel.rule_no != "PG") && (SIString.TryDec(row["spec_price"]) < 0M))
                                                            {
                                                                message += "偶数特价不能小于0！";
                                                                retMessage = message;
                                                                return false;
                                                            }
                                                        }
                                                        else if ((this.MasterModel.rule_no != "PG") && (SIString.TryDec(row["spec_price"]) <= 0M))
                                                        {
                                                            message += "特价不能小于等于0！";
                                                            retMessage = message;
                                                            return false;
                                                        }
                                                    }
                                                    // A negative limit_qty only raises a page alert
                                                    // through Alert and does not fail validation. flag
                                                    // limits this to one alert per call.
                                                    if (this.gvList.DtSource.Columns.Contains("limit_qty") && (SIString.TryDec(row["limit_qty"]) < 0M) && !flag)
                                                    {
                                                        Alert("每单限量不能小于0！等于0为不限制！", this.Page);
                                                        flag = true;
                                                    }
                                                    // When the column exists, every row must carry a
                                                    // group_no. For PG, tempPrefix takes the first group
                                                    // number, and any later, different number clears
                                                    // groupNoFlag. Example: groups 1, 1, 2 clear the
                                                    // flag, while groups 1, 1 leave it set.
                                                    if (this.gvList.DtSource.Columns.Contains("group_no"))
                                                    {
                                                        if (SIString.TryStr(row["group_no"]).Equals(""))
                                                        {
                                                            message += "商品组号不能为空！";
                                                            retMessage = message;
                                                            return false;
                                                        }
                                                        if (this.MasterModel.rule_no == "PG")
                                                        {
                                                            groupNo = SIString.TryStr(row["group_no"]);
                                                            if ((tempPrefix != groupNo) && (tempPrefix != "") && (groupNo != ""))
                                                            {
                                                                groupNoFlag = false;
                                                            }
                                                            if (tempPrefix == "")
                                                            {
                                                                tempPrefix = groupNo;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // groupNoFlag is cleared only in the per-row loop above. A PG plan that skipped that loop,
        // or whose rows all share one group, stops here.
        if (groupNoFlag && this.MasterModel.rule_no == "PG")
        {
            retMessage = "只有一组，不能使用组合促销！";
            return false;
        }
        if (this.MasterModel.rule_no == "PV")
        {
            // The member type is read from txtVipType.objNo, and the values "ALL" and "N" are
            // refused for PV plans.
            if (this.txtVipType.objNo.Text.Trim() == "ALL" || this.txtVipType.objNo.Text.Trim() == "N")
            {
                retMessage = "请先选择会员等级，只有会员才能使用此方案！";
                return false;
            }
        }
        if (this.MasterModel.rule_no == "FI" || this.MasterModel.rule_no == "FG")
        {
            // SetDetailSendData runs before gvSend and gvSendOther are read, so the gift checks
            // below see those grids as that call leaves them.
            this.SetDetailSendData();
            if (this.MasterModel.range_flag == "C" || this.MasterModel.range_flag == "B")
            {
                // For ranges C and B, at least one of the two gift grids must have rows.
                if (this.gvSend.DtSource.Rows.Count <= 0 && this.gvSendOther.DtSource.Rows.Count <= 0)
                {
                    retMessage = "赠品不存在有效数据！请输入！";
                    return false;
                }
                retMessage = "";


                // The key is read by position, column index 2, rather than by name. Each keyed
                // gvList row must have a gift row with the same row_id in gvSend, or failing that
                // in gvSendOther. All missing keys are collected before returning, labelled as
                // class for C and brand for B.
                foreach (System.Data.DataRow item in this.gvList.DtSource.Rows)
                {
                    string cls_no = EVMETOR.Common.SIString.TryStr(item[2]).Trim();
                    string row_id = EVMETOR.Common.SIString.TryStr(item["row_id"]);
                    if (!string.IsNullOrEmpty(cls_no))
                    {
                        DataRow[] dataRowTemps = this.gvSend.DtSource.Select("(row_id = '" + row_id + "')");
                        if ((dataRowTemps == null || dataRowTemps.Length == 0))
                        {
                            dataRowTemps = this.gvSendOther.DtSource.Select("(row_id = '" + row_id + "')");
                            if ((dataRowTemps == null || dataRowTemps.Length == 0))
                            {
                                retMessage += (this.MasterModel.range_flag == "C" ? "类别" : "品牌") + "[" + cls_no + "]未添加赠品！\r\n";
                            }
                        }
                    }



                }
                if (retMessage.Length > 0)
                {
                    return false;
                }
            }
            // Only gvSend rows with both item_no and item_name count. Such a row with qty 0 fails
            // at once, and at least one such row must exist.
            int temp = 0;
            foreach (System.Data.DataRow row in this.gvSend.DtSource.Rows)
            {
                if (!(EVMETOR.Common.SIString.TryStr(row["item_no"]).Trim() == string.Empty) && !(EVMETOR.Common.SIString.TryStr(row["item_name"]).Trim() == string.Empty))
                {
                    if (EVMETOR.Common.SIString.TryDec(row["qty"]) == 0)
                    {
                        retMessage = "赠品[" + EVMETOR.Common.SIString.TryStr(row["item_name"]) + "]的数量不能为零！";
                        return false;
                    }
                    temp++;
                }
            }
            if (temp == 0)
            {
                retMessage = "赠品不存在有效数据！请输入！";
                return false;
            }
            string error = string.Empty;
            // Rows whose row_id parses to 0 are skipped. For the others, a missing gift in
            // gvSendOther adds one line for each full_amt or full_qty column present. Errors from
            // all rows are joined and returned together.
            foreach (DataRow row in this.gvList.DtSource.Rows)
            {
                int i = 0;
                if (gvSendOther.DtSource.Columns.Contains("row_id"))
                {
                    DataRow[] cRows = null;
                    i = SIString.TryInt(row["row_id"]);
                    if (i != 0)
                    {
                        cRows = gvSendOther.DtSource.Select("(row_id = '" + i + "')");
                        if (cRows == null || cRows.Length < 1)
                        {
                            if (this.gvList.DtSource.Columns.Contains("full_amt"))
                            {
                                error = error + "买满[" + SIString.TryStr(row["full_amt"]) + "]金额没有设置赠品！\r\n";
                            }
                            if (this.gvList.DtSource.Columns.Contains("full_qty"))
                            {
                                error = error + "买满[" + SIString.TryStr(row["full_qty"]) + "]数量没有设置赠品！\r\n";
                            }
                        }
                        else
                        {
                            foreach (DataRow item in cRows)
                            {
                                // A positive limit_qty caps each gift's qty, and 0 means no cap.
                                // Example: limit_qty 2 with a gift qty of 3 adds an error, while a
                                // qty of 2 passes.
                                if (((this.gvList.DtSource.Columns.Contains("limit_qty") && this.gvSendOther.DtSource.Columns.Contains("qty"))))
                                {
                                    var limtQty = EVMETOR.Common.SIString.TryDec(row["limit_qty"].ToString().Trim());
                                    if (limtQty > 0 && limtQty < EVMETOR.Common.SIString.TryDec(item["qty"]))
                                    {
                                        if (this.gvList.DtSource.Columns.Contains("full_amt"))
                                        {
                                            error = error + "买满[" + SIString.TryStr(row["full_amt"]) + "]金额设置赠品[" + SIString.TryStr(item["item_name"]) + "]的金额不能大于限制赠送金额！\r\n";
                                        }
                                        if (this.gvList.DtSource.Columns.Contains("full_qty"))
                                        {
                                            error = error + "买满[" + SIString.TryStr(row["full_qty"]) + "]数量设置赠品[" + SIString.TryStr(item["item_name"]) + "]的数量不能大于限制赠送数量！\r\n";
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (error.Length > 0)
            {
                retMessage = error;
                return false;
            }
        }

        // FT and FH check the gift certificate grids the same way. gvGiftCert rows with a
        // cert_code and memo need a non-zero qty, at least one such row is required, and every
        // gvList row with a non-zero row_id needs a matching row in gvGiftCertOther.
        if (this.MasterModel.rule_no == "FT" || this.MasterModel.rule_no == "FH")
        {
            this.SetDetailSendData();
            int temp = 0;
            foreach (System.Data.DataRow row in this.gvGiftCert.DtSource.Rows)
            {
                if (!(EVMETOR.Common.SIString.TryStr(row["cert_code"]).Trim() == string.Empty) && !(EVMETOR.Common.SIString.TryStr(row["memo"]).Trim() == string.Empty))
                {
                    if (EVMETOR.Common.SIString.TryDec(row["qty"]) == 0)
                    {
                        retMessage = "礼券[" + EVMETOR.Common.SIString.TryStr(row["memo"]) + "]的数量不能为零！";
                        return false;
                    }
                    temp++;
                }
            }
            if (temp == 0)
            {
                retMessage = "赠品不存在有效数据！请输入！";
                return false;
            }
            string error = string.Empty;
            foreach (DataRow row in this.gvList.DtSource.Rows)
            {
                int i = 0;
                if (gvGiftCertOther.DtSource.Columns.Contains("row_id"))
                {
                    DataRow[] cRows = null;
                    i = SIString.TryInt(row["row_id"]);
                    if (i != 0)
                    {
                        cRows = gvGiftCertOther.DtSource.Select("(row_id = '" + i + "')");
                        if (cRows == null || cRows.Length < 1)
                        {
                            // The message for a missing certificate is built from full_amt only,
                            // whatever other columns the row has.
                            error = error + "买满[" + SIString.TryStr(row["full_amt"]) + "]没有设置赠品！\r\n";
                        }

                    }
                }
            }
            if (error.Length > 0)
            {
                retMessage = error;
                return false;
            }
        }
        if (this.MasterModel.rule_no == "MP" && this.MasterModel.range_flag == "I")
        {
            if (this.gvSetBCls.DtSource.Rows.Count <= 0)
            {
                retMessage = "赠品不存在有效数据！请输入！";
                return false;
            }
            retMessage = "";


            foreach (System.Data.DataRow item in this.gvList.DtSource.Rows)
            {
                string cls_no = EVMETOR.Common.SIString.TryStr(item[2]).Trim();
                string row_id = EVMETOR.Common.SIString.TryStr(item["row_id"]);
                if (!string.IsNullOrEmpty(cls_no))
                {
                    DataRow[] dataRowTemps = this.gvSetBCls.DtSource.Select("(row_id = '" + row_id + "')");
                    if ((dataRowTemps == null || dataRowTemps.Length == 0))
                    {
                        retMessage += "商品[" + cls_no + "]未添加赠品！\r\n";
                    }
                }



            }
            if (retMessage.Length > 0)
            {
                return false;
            }
        }
        // MA, MD, MQ and DM share this block. All but MD first check the discount tiers in
        // gvSetBCls, while MD checks brand discounts in gvBrandOther instead.
        if ((this.MasterModel.rule_no == "MA") || (this.MasterModel.rule_no == "MD") || (this.MasterModel.rule_no == "MQ") || (this.MasterModel.rule_no == "DM"))
        {
            if (this.MasterModel.rule_no != "MD")
            {
                int temp = 0;
                for (int index = 0; index < this.gvSetBCls.DtSource.Rows.Count; index++)
                {
                    message = "第" + (index + 1).ToString() + "行中，";
                    // Rows are checked only when the table has a discount column. A blank full_amt
                    // skips the row; a blank full_qty does so only when a discount is given. A
                    // filled value is counted in temp and must be above 0. A table with both
                    // columns can count one row twice.
                    if (this.gvSetBCls.DtSource.Columns.Contains("discount"))
                    {
                        DataRow row = this.gvSetBCls.DtSource.Rows[index];
                        if (this.gvSetBCls.DtSource.Columns.Contains("full_amt"))
                        {
                            if (string.IsNullOrEmpty(SIString.TryStr(row["full_amt"])))
                            {
                                continue;
                            }

                            temp++;

                            if ((SIString.TryDec(row["full_amt"]) <= 0M) && (SIString.TryStr(row["discount"]).Trim() != string.Empty))
                            {
                                message += "买满金额等于0！";
                                retMessage = message;
                                return false;
                            }
                        }
                        if (this.gvSetBCls.DtSource.Columns.Contains("full_qty") && (SIString.TryStr(row["discount"]).Trim() != string.Empty))
                        {

                            if (string.IsNullOrEmpty(SIString.TryStr(row["full_qty"])))
                            {
                                continue;
                            }

                            temp++;

                            if (SIString.TryDec(row["full_qty"]) <= 0M)
                            {
                                message += "买满数量等于0！";
                                retMessage = message;
                                return false;
                            }
                        }
                        // A given discount must satisfy 0 < discount ≤ 1 here, so 1.00 is
                        // accepted. The MD and DM checks further down use different bounds.
                        if (!(SIString.TryStr(row["discount"]).Trim() == string.Empty) && ((SIString.TryDec(row["discount"]) > 1M) || (SIString.TryDec(row["discount"]) <= 0M)))
                        {
                            message = message + "折扣[" + SIString.TryStr(row["discount"]).Trim() + "]的";
                            message += this.disBetweenZeroAndOneAlert;
                            retMessage = message;
                            return false;
                        }
                    }
                }
                // When no tier is set, MA and MQ fail with their own messages. DM falls through to
                // its own check below, which reports the same case.
                if (temp == 0)
                {
                    if (this.MasterModel.rule_no == "MA")
                    {
                        retMessage = "未设置任何买满金额！";
                        return false;
                    }
                    else if (this.MasterModel.rule_no == "MQ")
                    {
                        retMessage = "未设置任何买满数量！";
                        return false;
                    }
                }

            }
            if (this.MasterModel.rule_no == "MD")
            {
                // For MD, each gvBrandOther row with a brand needs 0 < discount < 1, so 1.00 is
                // refused.
                for (int index = 0; index < this.gvBrandOther.DtSource.Rows.Count; index++)
                {
                    if (this.gvBrandOther.DtSource.Columns.Contains("discount"))
                    {
                        DataRow row = this.gvBrandOther.DtSource.Rows[index];
                        if (!(SIString.TryStr(row["brand_no"]).Trim() == string.Empty))
                        {
                            message = "";
                            if ((SIString.TryDec(row["discount"]) >= 1M) || (SIString.TryDec(row["discount"]) <= 0M))
                            {
                                message = message + "品牌[" + SIString.TryStr(row["brand_name"]).Trim() + "]的";
                                message += this.disBetweenZeroAndOneAlert;
                                retMessage = message;
                                return false;
                            }
                        }
                    }

                }
            }
            // n counts valid rows in the grid that belongs to the rule, and each branch fails when
            // n stays 0.
            int n = 0;
            if (this.MasterModel.rule_no == "MD")
            {
                foreach (System.Data.DataRow row in this.gvBrand.DtSource.Rows)
                {
                    // MD counts gvBrand rows that have a brand number and name, and whose discount
                    // lies strictly between 0 and 1 when the column exists.
                    if ((!(SIString.TryStr(row["brand_no"]).Trim() == string.Empty) && !(SIString.TryStr(row["brand_name"]).Trim() == string.Empty)) && (!this.gvBrand.DtSource.Columns.Contains("discount") || (!(SIString.TryDec(row["discount"]) <= 0M) && !(SIString.TryDec(row["discount"]) >= 1M))))
                    {
                        n++;
                    }
                }
                if (n == 0)
                {
                    retMessage = "品牌不存在有效数据！请输入！";
                    return false;
                }
            }
            else if (this.MasterModel.rule_no == "DM")
            {
                // DM counts gvList rows that have a key and a name: class for range C, brand for
                // range B. Each row also needs a discount strictly between 0 and 1 when the tested
                // table has a discount column. Other ranges add no check here.
                if (this.MasterModel.range_flag == "C")
                {
                    foreach (System.Data.DataRow row in this.gvList.DtSource.Rows)
                    {
                        if ((!(SIString.TryStr(row["cls_no"]).Trim() == string.Empty) && !(SIString.TryStr(row["cls_name"]).Trim() == string.Empty)) && (!this.gvPubBrand.DtSource.Columns.Contains("discount") || (!(SIString.TryDec(row["discount"]) <= 0M) && !(SIString.TryDec(row["discount"]) >= 1M))))
                        {
                            n++;
                        }
                    }
                    if (n == 0)
                    {
                        retMessage = "类别不存在有效数据！请输入！";
                        return false;
                    }
                }
                if (this.MasterModel.range_flag == "B")
                {
                    foreach (System.Data.DataRow row in this.gvList.DtSource.Rows)
                    {
                        if ((!(SIString.TryStr(row["brand_no"]).Trim() == string.Empty) && !(SIString.TryStr(row["brand_name"]).Trim() == string.Empty)) && (!this.gvList.DtSource.Columns.Contains("discount") || (!(SIString.TryDec(row["discount"]) <= 0M) && !(SIString.TryDec(row["discount"]) >= 1M))))
                        {
                            n++;
                        }
                    }
                    if (n == 0)
                    {
                        retMessage = "品牌不存在有效数据！请输入！";
                        return false;
                    }
                }
            }
            else
            {
                // This branch serves MA and MQ. Range B counts gvPubBrand rows that have a brand
                // and, when that column exists, a discount strictly between 0 and 1.
                if (this.MasterModel.range_flag == "B")
                {
                    foreach (System.Data.DataRow row in this.gvPubBrand.DtSource.Rows)
                    {
                        if ((!(SIString.TryStr(row["brand_no"]).Trim() == string.Empty) && !(SIString.TryStr(row["brand_name"]).Trim() == string.Empty)) && (!this.gvPubBrand.DtSource.Columns.Contains("discount") || (!(SIString.TryDec(row["discount"]) <= 0M) && !(SIString.TryDec(row["discount"]) >= 1M))))
                        {
                            n++;
                        }
                    }
                    if (n == 0)
                    {
                        retMessage = "品牌不存在有效数据！请输入！";
                        return false;
                    }
                }
                // For range W, each class row in gvPubCLS needs a brand row with the same row_id
                // in gvPubBrandOther. The listed codes keep their trailing comma, for example
                // "C01,".
                if (this.MasterModel.range_flag == "W")
                {
                    string tempCLS = string.Empty;
                    foreach (DataRow row in this.gvPubCLS.DtSource.Rows)
                    {
                        string rowid = EVMETOR.Common.SIString.TryStr(row["row_id"]);
                        string cls_no = EVMETOR.Common.SIString.TryStr(row["cls_no"]);
                        if (!(cls_no.Trim() == string.Empty))
                        {
                            DataRow[] rows = this.gvPubBrandOther.DtSource.Select("(row_id='" + rowid + "')");
                            if (rows.Length <= 0)
                            {
                                tempCLS = tempCLS + cls_no + ",";
                            }
                        }
                    }
                    if (tempCLS.Trim() != string.Empty)
                    {
                        retMessage = "类别[" + tempCLS + "]没有品牌信息，请先增加或删除此行！";
                        return false;
                    }
                }
                if (this.MasterModel.rule_no != "MD")
                {
                    // k counts gvSetBCls rows with a non-zero full_amt and full_qty, where those
                    // columns exist, and a discount other than exactly 0 or 1. At least one such
                    // row is needed.
                    int k = 0;
                    foreach (System.Data.DataRow row in this.gvSetBCls.DtSource.Rows)
                    {
                        if (((!this.gvSetBCls.DtSource.Columns.Contains("full_amt") || !(SIString.TryDec(row["full_amt"]) == 0M)) && (!this.gvSetBCls.DtSource.Columns.Contains("full_qty") || !(SIString.TryDec(row["full_qty"]) == 0M))) && (!(SIString.TryDec(row["discount"]) == 0M) && !(SIString.TryDec(row["discount"]) == 1M)))
                        {
                            k++;
                        }
                    }
                    if (k == 0)
                    {
                        retMessage = "未设置折扣信息，请输入！";
                        return false;
                    }
                }
            }
        }
        // DM tiers in gvSetBCls are checked as pairs, and a row with both fields blank is ignored.
        // Otherwise the tests run in this order: quantity without discount, discount without
        // quantity, quantity not above 0, then discount outside 0 < d ≤ 1. Example: "3" with "0.8"
        // counts, "3" with a blank discount fails, and "0" with "0.8" fails on quantity.
        if (this.MasterModel.rule_no == "DM")
        {
            int discountCardinality = 0;
            foreach (DataRow dr in this.gvSetBCls.DtSource.Rows)
            {
                if (dr["full_qty"].ToString().Trim() != "" || dr["discount"].ToString().Trim() != "")
                {
                    if (EVMETOR.Common.SIString.TryDec(dr["full_qty"]) > 0 && dr["discount"].ToString().Trim() == "")
                    {
                        retMessage = "折扣信息中对应折扣不能为空，请重新设置！";
                        return false;
                    }
                    else if (dr["full_qty"].ToString().Trim() == "" && dr["discount"].ToString().Trim() != "")
                    {
                        retMessage = "折扣信息中对应买满数量不能为空，请重新设置！";
                        return false;
                    }
                    else if (EVMETOR.Common.SIString.TryDec(dr["full_qty"]) <= 0)
                    {
                        retMessage = "折扣信息中买满数量需大于0，请重新设置！";
                        return false;
                    }
                    else if (EVMETOR.Common.SIString.TryDec(dr["discount"]) <= 0 || EVMETOR.Common.SIString.TryDec(dr["discount"]) > 1)
                    {
                        retMessage = "折扣信息需大于0小于1，请重新设置！";
                        return false;
                    }
                    else
                    {
                        discountCardinality++;
                    }
                }
            }
            if (discountCardinality == 0)
            {
                retMessage = "未设置折扣信息，请输入！";
                return false;
            }
        }
        // MS, FS, FR and MP repeat the W and O range checks against gvPubCLS, gvPubBrandOther and
        // gvPubBrand. validCount is not reset before the W loop or the class loop, so rows counted
        // earlier still let these tests pass.
        if ((this.MasterModel.rule_no == "MS") || (this.MasterModel.rule_no == "FS") || (this.MasterModel.rule_no == "FR") || (this.MasterModel.rule_no == "MP"))
        {
            int num = 0;
            tempRUleNO = string.Empty;
            if (this.MasterModel.range_flag == "W")
            {
                for (int index = 0; index < this.gvPubCLS.DtSource.Rows.Count; index++)
                {
                    DataRow cRow = this.gvPubCLS.DtSource.Rows[index];
                    if ((((this.gvPubCLS.DtSource.Columns.Contains("cls_no") && this.gvPubCLS.DtSource.Columns.Contains("cls_name")) && (SIString.TryStr(cRow["cls_no"]).Trim() != string.Empty)) && true))
                    {
                        num = EVMETOR.Common.SIString.TryInt(cRow["row_id"]);
                        validCount++;
                        DataRow[] dataRowTemps = this.gvPubBrandOther.DtSource.Select("(row_id = '" + num + "')");
                        if (dataRowTemps == null || dataRowTemps.Length <= 0)
                        {
                            tempRUleNO = tempRUleNO + SIString.TryStr(cRow["cls_no"]).Trim() + ",";
                        }
                    }
                }
                if (!string.IsNullOrEmpty(tempRUleNO) && tempRUleNO.Length > 0)
                {
                    retMessage = "类别[" + tempRUleNO.Substring(0, tempRUleNO.Length - 1) + "]下，未设置品牌。\r\n";
                    return false;
                }

                if (validCount == 0)
                {
                    retMessage = "不存在有效数据！请输入！";
                    return false;
                }
            }
            else if (this.MasterModel.range_flag == "O")
            {
                //添加类别
                for (int index = 0; index < this.gvPubCLS.DtSource.Rows.Count; index++)
                {
                    System.Data.DataRow row = this.gvPubCLS.DtSource.Rows[index];
                    if ((((this.gvPubCLS.DtSource.Columns.Contains("cls_no") && this.gvPubCLS.DtSource.Columns.Contains("cls_name")) && (SIString.TryStr(row["cls_no"]).Trim() != string.Empty)) && true))
                    {
                        num = EVMETOR.Common.SIString.TryInt(row["row_id"]);
                        validCount++;

                    }
                }
                if (validCount == 0)
                {
                    retMessage = "没有添加类别！";
                    return false;
                }
                //添加品牌
                validCount = 0;
                for (int index = 0; index < this.gvPubBrand.DtSource.Rows.Count; index++)
                {
                    System.Data.DataRow row = this.gvPubBrand.DtSource.Rows[index];
                    if ((((this.gvPubBrand.DtSource.Columns.Contains("brand_no") && this.gvPubBrand.DtSource.Columns.Contains("brand_name")) && (SIString.TryStr(row["brand_no"]).Trim() != string.Empty)) && true))
                    {
                        validCount++;

                    }
                }
                if (validCount == 0)
                {
                    retMessage = "没有添加品牌！";
                    return false;
                }
            }
            // For O and W, validCount is reset and then counts gvList rows with a filled reward
            // pair: full_qty with pay_amt, full_amt with send_amt, or full_qty with send_qty. A
            // blank value in the first pair present skips the whole row, so later pairs are not
            // looked at for that row.
            if (this.MasterModel.range_flag == "O" || this.MasterModel.range_flag == "W")
            {
                validCount = 0;
                for (int index = 0; index < this.gvList.DtSource.Rows.Count; index++)
                {
                    DataRow row = this.gvList.DtSource.Rows[index];
                    if ((this.gvList.DtSource.Columns.Contains("full_qty") && this.gvList.DtSource.Columns.Contains("pay_amt")))
                    {
                        if ((SIString.TryStr(row["full_qty"]).Trim() == string.Empty) || (SIString.TryStr(row["pay_amt"]).Trim() == string.Empty))
                        {
                            continue;
                        }

                        validCount++;

                    }
                    if (this.gvList.DtSource.Columns.Contains("full_amt") && this.gvList.DtSource.Columns.Contains("send_amt"))
                    {
                        if ((SIString.TryStr(row["full_amt"]).Trim() == string.Empty) || (SIString.TryStr(row["send_amt"]).Trim() == string.Empty))
                        {
                            continue;
                        }

                        validCount++;

                    }
                    if ((this.gvList.DtSource.Columns.Contains("full_qty") && this.gvList.DtSource.Columns.Contains("send_qty") && !(SIString.TryStr(row["full_qty"]).Trim() == string.Empty)) && !(SIString.TryStr(row["send_qty"]).Trim() == string.Empty))
                    {
                        validCount++;

                    }
                }
                if (validCount == 0)
                {
                    retMessage = "请添加有效的促销明细信息！买满信息及赠送信息都必须填写！";
                    return false;
                }
            }
        }
        // MD runs the same W and O checks using gvList, gvBrandOther and gvBrand. Here the class
        // rows come from gvList rather than gvPubCLS.
        if (this.MasterModel.rule_no == "MD")
        {
            int num = 0;
            tempRUleNO = string.Empty;
            if (this.MasterModel.range_flag == "W")
            {
                for (int index = 0; index < this.gvList.DtSource.Rows.Count; index++)
                {
                    DataRow cRow = this.gvList.DtSource.Rows[index];
                    if ((((this.gvList.DtSource.Columns.Contains("cls_no") && this.gvList.DtSource.Columns.Contains("cls_name")) && (SIString.TryStr(cRow["cls_no"]).Trim() != string.Empty)) && true))
                    {
                        num = EVMETOR.Common.SIString.TryInt(cRow["row_id"]);
                        validCount++;
                        DataRow[] dataRowTemps = this.gvBrandOther.DtSource.Select("(row_id = '" + num + "')");
                        if (dataRowTemps == null || dataRowTemps.Length <= 0)
                        {
                            tempRUleNO = tempRUleNO + SIString.TryStr(cRow["cls_no"]).Trim() + ",";
                        }
                    }
                }
                if (!string.IsNullOrEmpty(tempRUleNO) && tempRUleNO.Length > 0)
                {
                    retMessage = "类别[" + tempRUleNO.Substring(0, tempRUleNO.Length - 1) + "]下，未设置品牌。\r\n";
                    return false;
                }

                if (validCount == 0)
                {
                    retMessage = "不存在有效数据！请输入！";
                    return false;
                }
            }
            else if (this.MasterModel.range_flag == "O")
            {
                //添加类别
                for (int index = 0; index < this.gvList.DtSource.Rows.Count; index++)
                {
                    DataRow row = this.gvList.DtSource.Rows[index];
                    if ((((this.gvList.DtSource.Columns.Contains("cls_no") && this.gvList.DtSource.Columns.Contains("cls_name")) && (SIString.TryStr(row["cls_no"]).Trim() != string.Empty)) && true))
                    {
                        num = EVMETOR.Common.SIString.TryInt(row["row_id"]);
                        validCount++;

                    }
                }
                if (validCount == 0)
                {
                    retMessage = "没有添加类别！";
                    return false;
                }
                //添加品牌
                validCount = 0;
                for (int index = 0; index < this.gvBrand.DtSource.Rows.Count; index++)
                {
                    System.Data.DataRow row = this.gvBrand.DtSource.Rows[index];
                    if ((((this.gvBrand.DtSource.Columns.Contains("brand_no") && this.gvBrand.DtSource.Columns.Contains("brand_name")) && (SIString.TryStr(row["brand_no"]).Trim() != string.Empty)) && true))
                    {
                        validCount++;

                    }
                }
                if (validCount == 0)
                {
                    retMessage = "没有添加品牌！";
                    return false;
                }
            }
        }
        // The final test is skipped only for range A with rule DD or FG. Everywhere else a
        // validCount of 0 fails, using whatever value the last block that touched validCount left
        // in it.
        if (!(this.MasterModel.range_flag == "A") || !(this.MasterModel.rule_no == "DD") && !(this.MasterModel.rule_no == "FG"))
        {
            if (validCount == 0)
            {
                retMessage = "不存在有效数据！请输入！";
                return false;
            }
        }
        // Reaching this line means every check that applied to this rule and range passed.
        return true;
    }
    #endregion
}
