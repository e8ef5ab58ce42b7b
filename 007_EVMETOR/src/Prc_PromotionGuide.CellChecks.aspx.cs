/*
 * Validates and normalizes edits in the promotion plan's detail grid, and provides helpers the
 * page uses for default row values, popup value filling, child-grid switching and moving header
 * fields between form controls and the plan master model. GridCellEdit runs once per edited cell.
 * It first rewrites numeric cells in their display format, then applies column-specific range
 * checks that depend on MasterModel.rule_no and some radio buttons. Last, it scans the whole grid
 * source with GetSameItem or GetSameItemTwo to reject duplicate thresholds under the same item,
 * brand or class. MasterModel must therefore be loaded before any cell edit arrives.
 * ModelToBaseInfo and BaseInfoToModel read and write the same set of header controls in opposite
 * directions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EVMETOR.Common;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.WebApi;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.WebControl;

public partial class ProCode_Prc_PromotionGuide : BasePage
{
    #region 私有函数
    /// <summary>
    /// 单元格数据编辑后触发
    /// </summary>
    /// <param name="e"></param>
    /// <returns></returns>
    public bool GridCellEdit(GridViewCellEventArgs e)
    {
        // The lowercased name is used only for the substring tests in the formatting step below.
        // Every later check compares e.ColumnName exactly, so those checks fire only for columns
        // whose names are already lowercase.
        string colName = e.ColumnName.ToLower();

        decimal decDone;
        decimal discount;
        #region 输入值类型检查
        // Whatever SIString.TryDec yields for the raw cell text is written back as a formatted
        // string, so the later checks re-read an already formatted value. "qty" is tested before
        // "amt" and "price", so a name containing both would get the quantity format.
        if(colName.Contains("qty") || colName.Contains("amt") || colName.Contains("price"))
        {
            decDone = SIString.TryDec(e.CurrentRow[e.ColumnName]);
            if(colName.Contains("qty"))
            {
                e.CurrentRow[e.ColumnName] = decDone.ToString(GVar.NumberFormat);
            }
            else if(colName.Contains("amt"))
            {
                e.CurrentRow[e.ColumnName] = decDone.ToString(GVar.AmountFormat);
            }
            else if(colName.Contains("price"))
            {
                e.CurrentRow[e.ColumnName] = decDone.ToString(GVar.PriceFormat);
            }
        }
        #endregion

        #region 折扣值 0~1 之间
        // A blank discount skips the range test and is accepted. For example, 0.85 passes, while
        // 1.2 or -0.1 raises the alert and the edit returns false.
        if(e.ColumnName == "discount" && e.CurrentRow["discount"].ToString().Trim() != "")
        {
            discount = SIString.TryDec(e.CurrentRow["discount"]);
            if(discount < 0 || discount > 1)
            {
                Alert(disBetweenZeroAndOneAlert, this.Page);
                return false;
            }
        }
        #endregion

        decimal oldValue;
        decimal curValue;

        #region 买满金额
        // An unchanged value returns true at once, which also skips the duplicate-row scan at the
        // end of the method for this edit.
        if(e.ColumnName=="full_amt")
        {
            oldValue = SIString.TryDec(e.OldValue);
            curValue = SIString.TryDec(e.CurrentRow["full_amt"]);
            if(oldValue == curValue)
            {
                return true;
            }
            if(curValue <= 0)
            {
                Alert("买满金额不能小于等于0！",this.Page);
                return false;
            }

            decimal SendAmt;
            decimal ReduceAmt;
            // For these two rule numbers the threshold must be strictly greater than send_amt and
            // reduce_amt, whenever those columns exist in the grid. For example, full_amt 100 with
            // reduce_amt 100 is refused, while reduce_amt 99 passes.
            if(MasterModel.rule_no=="FS" || MasterModel.rule_no=="FR")
            {
                if(gvList.GetColumn("send_amt")!=null)
                {
                    SendAmt = SIString.TryDec(e.CurrentRow["send_amt"]);
                    if(SendAmt >= curValue)
                    {
                        Alert("买满金额不能小于减少金额！",this.Page);
                        return false;
                    }
                }
                if(gvList.GetColumn("reduce_amt")!=null)
                {
                    ReduceAmt = SIString.TryDec(e.CurrentRow["reduce_amt"]);
                    if(ReduceAmt >= curValue)
                    {
                        Alert("买满金额不能小于减少金额！",this.Page);
                        return false;
                    }
                }
                
            }
        }
        #endregion

        #region 买满数量
        // Same shape as the full_amt block: an unchanged value returns true early, and zero or
        // negative values are refused.
        if(e.ColumnName == "full_qty")
        {
            curValue = SIString.TryDec(e.CurrentRow["full_qty"]);
            oldValue = SIString.TryDec(e.OldValue);
            if(oldValue == curValue)
            {
                return true;
            }
            if(curValue <= 0)
            {
                Alert("买满数量不能小于等于0！",this.Page);
                return false;
            }
        }
        #endregion

        #region 减少金额
        // Only negative values are refused here, so zero passes. For FS and FR, full_amt equal to
        // send_amt also passes, because the comparison is strict (fullamt < sendamt).
        if(e.ColumnName=="send_amt")
        {
            decimal sendamt = SIString.TryDec(e.CurrentRow["send_amt"]);
            if(sendamt < 0)
            {
                Alert("减少金额不能小于等于0！",this.Page);
                return false;
            }
            if(MasterModel.rule_no=="FS" || MasterModel.rule_no=="FR")
            {
                if(gvList.GetColumn("full_amt")!=null)
                {
                    decimal fullamt = SIString.TryDec(e.CurrentRow["full_amt"]);
                    if(fullamt < sendamt)
                    {
                        Alert("减少金额不能大于买满金额！",this.Page);
                        return false;
                    }
                }
            }
        }
        #endregion

        #region 增加金额
        // A negative add_amt rejects the edit without showing any alert.
        if(e.ColumnName == "add_amt")
        {
            decimal addAmt = SIString.TryDec(e.CurrentRow["add_amt"]);
            if(addAmt < 0)
            {
                return false;
            }
        }
        #endregion

        #region 减少金额
        // Unlike send_amt, zero is refused here, and FV joins FS and FR in requiring full_amt to
        // be strictly greater. For example, full_amt 50 with reduce_amt 50 returns false.
        if(e.ColumnName == "reduce_amt")
        {
            decimal reduceAmt = SIString.TryDec(e.CurrentRow["reduce_amt"]);
            oldValue = SIString.TryDec(e.OldValue);
            if(reduceAmt == oldValue)
            {
                return true;
            }
            if(reduceAmt <= 0)
            {
                Alert("减少金额不能小于等于0！",this.Page);
                return false;
            }
            if(MasterModel.rule_no == "FS" || MasterModel.rule_no == "FR" || MasterModel.rule_no == "FV")
            {
                if(gvList.GetColumn("full_amt")!=null)
                {
                    decimal fullamt = SIString.TryDec(e.CurrentRow["full_amt"]);
                    if(fullamt <= reduceAmt)
                    {
                        Alert("减少金额不能大于买满金额！",this.Page);
                        return false;
                    }
                }
            }
        }
        #endregion

        #region 特价金额
        // When rdoP and rdoPE are both checked, a zero special price is allowed and only negatives
        // are refused; otherwise zero is refused too. An unchanged value, or rule PG, skips both
        // tests.
        if(e.ColumnName=="spec_price")
        {
            decimal sp = SIString.TryDec(e.CurrentRow["spec_price"]);
            decimal oldSp = SIString.TryDec(e.OldValue);
            if(rdoP.Checked && rdoPE.Checked)
            {
                if(MasterModel.rule_no != "PG" && oldSp != sp && sp < 0)
                {
                    Alert("特价金额不能小于0！",this.Page);
                    return false;
                }
            }
            else if(MasterModel.rule_no != "PG" && oldSp != sp && sp <= 0)
            {
                Alert("特价金额不能小于等于0！",this.Page);
                return false;
            }
            #region 特价金额不能大于零售价
            // A special price above the sale price only alerts. It does not return false, so the
            // edit is kept and the checks below still run.
            if(gvList.DtSource.Columns.Contains("sale_price"))
            {
                decimal salePrice = SIString.TryDec(e.CurrentRow["sale_price"]);
                if(salePrice < sp)
                {
                    Alert("商品["+e.CurrentRow["item_no"] +"]"+ e.CurrentRow["item_name"] + " 特价金额大于零售金额！",this.Page);
                }
            }
            #endregion

            #region 特价金额低于进价金额
            // Below-cost prices are flagged in the cell itself rather than rejected. For example,
            // in_price 8 with spec_price 7.5 turns the cell red with a tooltip. Raising the price
            // to 8 or more resets the cell to white with an empty title, which clears the flag.
            if(gvList.DtSource.Columns.Contains("in_price"))
            {
                decimal inPrice = SIString.TryDec(e.CurrentRow["in_price"]);
                if(inPrice > sp)
                {
                    gvList.Rows[e.RowIndex].Cells[e.ColumnIndex].BackColor = System.Drawing.Color.Red;
                    gvList.Rows[e.RowIndex].Cells[e.ColumnIndex].Attributes.Add("title","特价金额低于进价金额");
                }
                else
                {
                    gvList.Rows[e.RowIndex].Cells[e.ColumnIndex].BackColor = System.Drawing.Color.White;
                    gvList.Rows[e.RowIndex].Cells[e.ColumnIndex].Attributes.Add("title","");
                }
            }
            #endregion
        }

        #endregion

        #region 每单限量
        // A negative limit only alerts and does not return false, so processing continues to the
        // next checks.
        if(e.ColumnName == "limit_qty")
        {
            decimal limitQty = SIString.TryDec(e.CurrentRow["limit_qty"]);
            if(limitQty < 0)
            {
                Alert("每单限量不能小于0！等于0为不限制！",this.Page);
            }
        }
        #endregion

        #region 抵扣积分
        if(e.ColumnName == "vip_num")
        {
            decimal vipNum = SIString.TryDec(e.CurrentRow["vip_num"]);
            if(vipNum <= 0)
            {
                Alert("抵扣积分不能小于等于0！",this.Page);
                return false;
            }
        }
        #endregion

        #region 行组号只能输入数字
        // Empty text is allowed. Convert.ToInt32 throws for text such as "1.5" or "A1", or for
        // values outside the Int32 range, and the catch turns that into an alert and a false
        // return.
        if(e.ColumnName == "group_no")
        {
            string strGNo = SIString.TryStr(e.CurrentRow["group_no"].ToString().Trim());
            if(!string.IsNullOrEmpty(strGNo))
            {
                try
                {
                    Convert.ToInt32(strGNo);
                }
                catch(Exception)
                {

                    Alert("商品[" + SIString.TryStr(e.CurrentRow["item_no"]) + "]行组号只能输入数字！",this.Page);
                    return false;
                }
            }
        }
        #endregion

        #region 指定商品must

        // For rule MP, editing send_qty also rechecks full_qty on the same row. A send_qty edit is
        // refused while full_qty holds a value below 1, such as 0.5, while an empty full_qty
        // passes.
        if(e.ColumnName == "send_qty")
        {
            decimal sendQty = SIString.TryDec(e.CurrentRow["send_qty"]);
            if(MasterModel.rule_no == "MP" && gvList.GetColumn("full_qty")!= null)
            {
                decimal fullQty = SIString.TryDec(e.CurrentRow["full_qty"]);
                if(fullQty < 1 && !string.IsNullOrEmpty(e.CurrentRow["full_qty"].ToString()))
                {
                    Alert("买满数量必须大于0！",this.Page);
                     return false;
                }
            }
        }

        // The earlier full_qty block refuses only values at or below zero. For MP this one also
        // refuses fractions such as 0.5, and it runs even when the value was unchanged, because
        // that case already returned true earlier.
        if(e.ColumnName == "full_qty")
        {
            decimal fullQty = SIString.TryDec(e.CurrentRow["full_qty"]);
            if(MasterModel.rule_no == "MP" && fullQty < 1 && !string.IsNullOrEmpty(e.CurrentRow["full_qty"].ToString()))
            {
                Alert("买满数量必须大于0！",this.Page);
                return false;
            }
        }
        #endregion

        #region 检测重复记录
        if(MasterModel.rule_no == "FS" || MasterModel.rule_no == "FR" ||
            MasterModel.rule_no == "FG" || MasterModel.rule_no == "FI" ||
            MasterModel.rule_no == "DA" || MasterModel.rule_no == "DQ" ||
            MasterModel.rule_no == "MS" || MasterModel.rule_no == "MP")
        {
            if(MasterModel.range_flag == "I")
            {
                // A zero threshold on the edited row skips the amount scan, so rows still at zero
                // are never reported as duplicates.
                if(gvList.DtSource.Columns.Contains("full_amt") && (SIString.TryDec(e.CurrentRow["full_amt"]) != 0))
                {
                    #region 手工修改数据的改变，导致 买满金额 与 增加金额（这两项为联合主键）重复报错
                    // For FI the pair (full_amt, add_amt) must be unique per key. Two rows for the
                    // same item with full_amt 100 may coexist if their add_amt values differ, such
                    // as 10 and 20.
                    if(MasterModel.rule_no == "FI")
                    {
                        if(GetSameItemTwo(gvList.DtSource, SIString.TryStr(e.CurrentRow["item_no"]).Trim(), "item_no", SIString.TryDec(e.CurrentRow["full_amt"]), "full_amt", SIString.TryDec(e.CurrentRow["add_amt"]), "add_amt"))
                        {
                            Alert("商品[" + SIString.TryStr(e.CurrentRow["item_no"]).Trim() + "]买满金额，增加金额不能存在多个相同！",this.Page);
                            return false;
                        }
                    }
                    else
                    {
                        if(GetSameItem(gvList.DtSource, SIString.TryStr(e.CurrentRow["item_no"]).Trim(), "item_no", SIString.TryDec(e.CurrentRow["full_amt"]), "full_amt"))
                        {
                            Alert("商品[" + SIString.TryStr(e.CurrentRow["item_no"]).Trim() + "]买满金额不能存在多个相同！",this.Page);
                            return false;
                        }
                    }
                    #endregion
                }
                // The quantity scan runs independently of the amount scan, so a row with both
                // thresholds set is checked on both.
                if(gvList.DtSource.Columns.Contains("full_qty") && (SIString.TryDec(e.CurrentRow["full_qty"]) != 0) && GetSameItem(gvList.DtSource, SIString.TryStr(e.CurrentRow["item_no"]).Trim(), "item_no", SIString.TryDec(e.CurrentRow["full_qty"]), "full_qty"))
                {
                    Alert("商品[" + SIString.TryStr(e.CurrentRow["item_name"]).Trim() + "]买满数量不能存在多个相同！",this.Page);
                    return false;
                }
            }
            else if(MasterModel.range_flag == "B")
            {
                // Same checks as the item branch, keyed on brand_no.
                if(gvList.DtSource.Columns.Contains("full_amt") && (SIString.TryDec(e.CurrentRow["full_amt"]) != 0))
                {
                    #region 手工修改数据的改变，导致 买满金额 与 增加金额（这两项为联合主键）重复报错
                    if(MasterModel.rule_no == "FI")
                    {
                        if(GetSameItemTwo(gvList.DtSource, SIString.TryStr(e.CurrentRow["brand_no"]).Trim(), "brand_no", SIString.TryDec(e.CurrentRow["full_amt"]), "full_amt", SIString.TryDec(e.CurrentRow["add_amt"]), "add_amt"))
                        {
                            Alert("品牌[" + SIString.TryStr(e.CurrentRow["brand_no"]).Trim() + "]买满金额，增加金额不能存在多个相同！",this.Page);
                            return false;
                        }
                    }
                    else
                    {
                        if(GetSameItem(gvList.DtSource, SIString.TryStr(e.CurrentRow["brand_no"]).Trim(), "brand_no", SIString.TryDec(e.CurrentRow["full_amt"]), "full_amt"))
                        {
                            Alert("品牌[" + SIString.TryStr(e.CurrentRow["brand_name"]).Trim() + "]买满金额不能存在多个相同！",this.Page);
                            return false;
                        }
                    }
                    #endregion
                    
                }
                if(gvList.DtSource.Columns.Contains("full_qty") && (SIString.TryDec(e.CurrentRow["full_qty"]) != 0) && GetSameItem(gvList.DtSource, SIString.TryStr(e.CurrentRow["brand_no"]).Trim(), "brand_no", SIString.TryDec(e.CurrentRow["full_qty"]), "full_qty"))
                {
                    Alert("品牌[" + SIString.TryStr(e.CurrentRow["brand_name"]).Trim() + "]买满数量不能存在多个相同！",this.Page);
                    return false;
                }
            }
            else if(MasterModel.range_flag == "C")
            {
                // Same checks as the item branch, keyed on cls_no.
                if(gvList.DtSource.Columns.Contains("full_amt") && (SIString.TryDec(e.CurrentRow["full_amt"]) != 0))
                {
                    #region 手工修改数据的改变，导致 买满金额 与 增加金额（这两项为联合主键）重复报错
                    if(MasterModel.rule_no == "FI")
                    {
                        if(GetSameItemTwo(gvList.DtSource, SIString.TryStr(e.CurrentRow["cls_no"]).Trim(), "cls_no", SIString.TryDec(e.CurrentRow["full_amt"]), "full_amt", SIString.TryDec(e.CurrentRow["add_amt"]), "add_amt"))
                        {
                            Alert("类别[" + SIString.TryStr(e.CurrentRow["cls_name"]).Trim() + "]买满金额，增加金额不能存在多个相同！",this.Page);
                            return false;
                        }
                    }
                    else
                    {
                        if(GetSameItem(gvList.DtSource, SIString.TryStr(e.CurrentRow["cls_no"]).Trim(), "cls_no", SIString.TryDec(e.CurrentRow["full_amt"]), "full_amt"))
                        {
                            Alert("类别[" + SIString.TryStr(e.CurrentRow["cls_name"]).Trim() + "]买满金额不能存在多个相同！",this.Page);
                            return false;
                        }
                    }
                    #endregion
                }
                if(gvList.DtSource.Columns.Contains("full_qty") && (SIString.TryDec(e.CurrentRow["full_qty"]) != 0) && GetSameItem(gvList.DtSource, SIString.TryStr(e.CurrentRow["cls_no"]).Trim(), "cls_no", SIString.TryDec(e.CurrentRow["full_qty"]), "full_qty"))
                {
                    Alert("类别[" + SIString.TryStr(e.CurrentRow["cls_name"]).Trim() + "]买满数量不能存在多个相同！",this.Page);
                    return false;
                }
            }
            else if(MasterModel.range_flag != "W" &&
                MasterModel.range_flag != "O" )
            {
                if(gvList.DtSource.Columns.Contains("full_amt") && (SIString.TryDec(e.CurrentRow["full_amt"]) != 0))
                {
                    #region 手工修改数据的改变，导致 买满金额 与 增加金额（这两项为联合主键）重复报错
                    if(MasterModel.rule_no == "FI")
                    {
                        if(GetSameItemTwo(gvList.DtSource, "", "", SIString.TryDec(e.CurrentRow["full_amt"]), "full_amt", SIString.TryDec(e.CurrentRow["add_amt"]), "add_amt"))
                        {
                            Alert("全场买满金额，增加金额不能存在多个相同！",this.Page);
                            return false;
                        }
                    }
                    else
                    {
                        if(GetSameItem(gvList.DtSource, "", "", SIString.TryDec(e.CurrentRow["full_amt"]), "full_amt"))
                        {
                            Alert("全场买满金额不能存在多个相同！",this.Page);
                            return false;
                        }
                    }
                    #endregion
                }
                if(gvList.DtSource.Columns.Contains("full_qty") && (SIString.TryDec(e.CurrentRow["full_qty"]) != 0) && GetSameItem(gvList.DtSource, "", "", SIString.TryDec(e.CurrentRow["full_qty"]), "full_qty"))
                {
                    Alert("全场买满数量不能存在多个相同！",this.Page);
                    return false;
                }
            }
        }
        #endregion

        return true;
    }

    #region 手工修改判断重复记录
    /// <summary>
    /// 手工修改判断是否已经存在要输入的记录,只判断一个参数
    /// </summary>
    /// <param name="dt"></param>
    /// <param name="itemNo"></param>
    /// <param name="itemColName"></param>
    /// <param name="amt"></param>
    /// <param name="amtColName"></param>
    /// <returns></returns>
    public bool GetSameItem(DataTable dt, string itemNo, string itemColName, decimal amt, string amtColName)
    {
        // Counts rows that carry the given key and the same decimal value. The edited row is part
        // of the table and counts once, so reaching 2 means at least one other row matches. For
        // example, with rows (A,100), (A,100), (B,100) and key A with amount 100, the second row
        // brings the count to 2 and the method returns true. An empty table or a single match
        // returns false.
        int i = 0;
        foreach(DataRow dr in dt.Rows)
        {
            // An empty key column name disables this filter so every row is compared. Keys are
            // compared after trimming, with ordinary case-sensitive string inequality.
            if((itemColName != string.Empty) && (SIString.TryStr(dr[itemColName]).Trim() != SIString.TryStr(itemNo).Trim()))
            {
                continue;
            }
            // Values are compared as decimals after TryDec, so "100" and "100.00" count as the
            // same threshold.
            if(SIString.TryDec(dr[amtColName]) == amt)
            {
                i++;
            }
            if(i >= 2)
            {
                return true;
            }
        }
        return false;

    }

    /// <summary>
    /// 手工修改判断是否已经存在要输入的记录,判断两个参数
    /// </summary>
    /// <param name="dt"></param>
    /// <param name="itemNo"></param>
    /// <param name="itemColName"></param>
    /// <param name="amt"></param>
    /// <param name="amtColName"></param>
    /// <returns></returns>
    public bool GetSameItemTwo(DataTable dt, string itemNo, string itemColName, decimal amt, string amtColName, decimal amtOne, string amtColNameOne)
    {
        // Same counting as GetSameItem, but a row counts only when both value columns match. For
        // example, (100,10) and (100,20) do not count as duplicates.
        int i = 0;
        foreach(DataRow dr in dt.Rows)
        {
            if((itemColName != string.Empty) && (SIString.TryStr(dr[itemColName]).Trim() != SIString.TryStr(itemNo).Trim()))
            {
                continue;
            }
            if((SIString.TryDec(dr[amtColName]) == amt) && (SIString.TryDec(dr[amtColNameOne]) == amtOne))
            {
                i++;
            }
            if(i >= 2)
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region 弹出类-获取与设置
    /// <summary>
    /// Fills up to three decimal values from a popup list into the row. list[0] is never read;
    /// list[1], list[2] and list[3] go, in that order, to the first, second and third qualifying
    /// grid columns. A qualifying column is a visible, editable EditCellField other than item_no,
    /// item_barcode and row_id whose DataField exists in the row's table.
    /// </summary>
    public DataRow setColData(GridViewEx gv, DataRow row, string[] list)
    {
        decimal? val0 = null, val1 = null, val2 = null;
        if(list.Count() >= 2 && !string.IsNullOrEmpty(list[1].Trim()))
        {
            val0 = list[1].Trim().Get<decimal>(0);
        }
        if(list.Count() >= 3 && !string.IsNullOrEmpty(list[2].Trim()))
        {
            val1 = list[2].Trim().Get<decimal>(0);
        }
        if(list.Count() >= 4 && !string.IsNullOrEmpty(list[3].Trim()))
        {
            val2 = list[3].Trim().Get<decimal>(0);
        }
        // first is the slot waiting to be filled and advances only when a value is written. A
        // blank value therefore stops all later assignments. For example, with list
        // {"x","5","","2"}, the first qualifying column gets 5, slot 2 has no value, and the 2 is
        // never applied.
        int first = 1;
        for(int i = 0; i < gv.Columns.Count; i++)
        {
            if(gv.Columns[i] is EditCellField)
            {
                EditCellField edf = gv.Columns[i] as EditCellField;
                if(edf.Visible && !edf.ReadOnly && edf.DataField != "item_no" && edf.DataField != "item_barcode" && edf.DataField != "row_id")
                {
                    if(first == 1 && val0.HasValue && row.Table.Columns.Contains(edf.DataField))
                    {
                        first += 1;
                        row[edf.DataField] = val0;
                    }
                    else if(first == 2 && val1.HasValue && row.Table.Columns.Contains(edf.DataField))
                    {
                        first += 1;
                        row[edf.DataField] = val1;
                    }
                    else if(first == 3 && val2.HasValue && row.Table.Columns.Contains(edf.DataField))
                    {
                        first += 1;
                        row[edf.DataField] = val2;
                        // The loop stops after the third value is placed, so remaining columns are
                        // not examined.
                        break;
                    }
                }
            }
        }
        return row;
    }
    #endregion

    #region 金额数量的格式化
    /// <summary>
    /// 数字类型的列: 保留小数设置
    /// </summary>
    /// <param name="row"></param>
    /// <returns></returns>
    public DataRow SetColNumber(DataRow row)
    {
        // Gives empty numeric cells a formatted zero; cells that already hold a value are left
        // untouched. "amt" is tested before "qty", "price" and "num". As a result, limit_amt gets
        // AmountFormat, limit_qty gets NumberFormat, spec_price gets PriceFormat, and vip_num
        // falls through to the "num" branch, which also uses AmountFormat.
        foreach(string strCol in new List<string>() { "full_amt", "full_qty", "send_amt", "reduce_amt", "spec_price", "add_amt", "pay_amt", "limit_qty", "limit_amt", "vip_num", "qty" })
        {
            if(row.Table.Columns.Contains(strCol))
            {
                if(strCol.Contains("amt"))
                {
                    if(string.IsNullOrEmpty(row[strCol].ToString()))
                    {
                        row[strCol] = Convert.ToDecimal(0).ToString(GVar.AmountFormat);
                    }
                }
                else if(strCol.Contains("qty"))
                {
                    if(string.IsNullOrEmpty(row[strCol].ToString()))
                    {
                        row[strCol] = Convert.ToDecimal(0).ToString(GVar.NumberFormat);
                    }
                }
                else if(strCol.Contains("price"))
                {
                    if(string.IsNullOrEmpty(row[strCol].ToString()))
                    {
                        row[strCol] = Convert.ToDecimal(0).ToString(GVar.PriceFormat);
                    }
                }
                else if(strCol.Contains("num"))
                {
                    if(string.IsNullOrEmpty(row[strCol].ToString()))
                    {
                        row[strCol] = Convert.ToDecimal(0).ToString(GVar.AmountFormat);
                    }
                }
            }
        }
        //折扣的列，默认：1
        if(row.Table.Columns.Contains("discount") && string.IsNullOrEmpty(row["discount"].ToString()))
        {
            row["discount"] = "1.00";
        }
        return row;
    }
    /// <summary>
    /// 数字类型的列: 空置
    /// </summary>
    /// <param name="row"></param>
    /// <returns></returns>
    public DataRow SetColNumberOther(DataRow row)
    {
        // Blanks every listed numeric column present in the table. spec_price is the exception: it
        // is set to empty only when it is already empty, so an existing special price is kept.
        foreach(string strCol in new List<string>() { "full_amt", "full_qty", "send_amt", "reduce_amt", "spec_price", "add_amt", "pay_amt", "limit_qty", "limit_amt", "vip_num", "qty" })
        {
            if(row.Table.Columns.Contains(strCol))
            {
                if(strCol.Contains("amt"))
                {
                    row[strCol] = "";
                }
                else if(strCol.Contains("qty"))
                {
                    row[strCol] = "";
                }
                else if(strCol.Contains("price"))
                {
                    if(strCol.Equals("spec_price"))
                    {
                        if(string.IsNullOrEmpty(row[strCol].ToString()))
                        {
                            row[strCol] = "";
                        }
                    }
                    else
                    {
                        row[strCol] = "";
                    }
                }
                else if(strCol.Contains("num"))
                {
                    row[strCol] = "";
                }
            }
            //折扣的置空
            if(row.Table.Columns.Contains("discount"))
            {
                // This step sits inside the loop, so discount is cleared whenever the table has
                // that column, whichever numeric columns exist.
                row["discount"] = "";
            }

        }

        return row;
    }
    #endregion


    /// <summary>
    /// Looks only at the direct children of rdoDD's parent container. It returns the ToolTip of the
    /// checked radio button in group "RANGE" (matched case-insensitively via ToUpper) as the range
    /// code, or "A" when none is checked.
    /// </summary>
    private string GetCurRange()
    {
        string curRange = string.Empty;
        Control ctrl = rdoDD.Parent;
        foreach(Control c in ctrl.Controls)
        {
            if(c is RadioButton)
            {
                RadioButton rdo = c as RadioButton;
                if(rdo.GroupName.ToUpper() == "RANGE" && rdo.Checked)
                {
                    return rdo.ToolTip;
                }
            }
        }
        return "A";
    }
    /// <summary>
    /// Same scan as GetCurRange over the "PROMOTE" group, returning "DD" when no rule radio button
    /// is checked.
    /// </summary>
    private string GetCurRule()
    {
        string curRange = string.Empty;
        Control ctrl = rdoDD.Parent;
        foreach(Control c in ctrl.Controls)
        {
            if(c is RadioButton)
            {
                RadioButton rdo = c as RadioButton;
                if(rdo.GroupName.ToUpper() == "PROMOTE" && rdo.Checked)
                {
                    return rdo.ToolTip;
                }
            }
        }
        return "DD";
    }
    #endregion

    #region 事件-保存前检查
    /// <summary>
    /// On each parent-row selection, reloads the child grid that belongs to the current rule and
    /// page. The hidden text box holds the selected row id, which serves both as the lookup key for
    /// the stored child rows and as a one-based grid position; SelectedIndex is set to selIndex -
    /// 1, so id 3 selects the third row. hidCurrentPage decides which section applies.
    /// </summary>
    protected void btnSelectRow_Click(object sender, EventArgs e)
    {
        #region 赠卷与第三方券
        if(MasterModel.rule_no == "FT" || MasterModel.rule_no == "FH")
        {
            if(hidCurrentPage.Text == "2")
            {
                if(gvList.DtSource != null)
                {
                    // The helper is called only when the shown gift-certificate grid has rows, and
                    // it runs before the new parent's rows are loaded, so it reads the grid
                    // contents shown for the previous selection.
                    if(gvGiftCert.DtSource.Rows.Count > 0)
                    {
                        SetDetailSendData();
                    }
                    string rowId = this.hidtxtSelectsGvlistRowID.Text;
                    int selIndex = SIString.TryInt(rowId);
                    DataTable dt = GetDetailSendCertData(gvGiftCertOther.DtSource, selIndex);
                    // With no stored rows, the grid is reset to one blank row so the user still
                    // sees an editable line.
                    if(dt == null || dt.Rows.Count == 0)
                    {
                        gvGiftCert.DtSource.Clear();
                        gvGiftCert.DtSource.Rows.Add(gvGiftCert.DtSource.NewRow());
                    }
                    else
                    {
                        gvGiftCert.DtSource = dt;
                    }
                    gvGiftCert.DataTableBing();
                    gvList.SelectedIndex = selIndex - 1;

                }
            }
        }
        #endregion

        #region 只判断是否指定赠送，条件金额对应赠送金额或赠送一个指定的商品。（除了类别或品牌类型）
        // Same switch-and-reload sequence as above, using gvSend and the rows kept in gvSendOther.
        if(MasterModel.rule_no == "FI" || MasterModel.rule_no == "FG" )
        {
            if(hidCurrentPage.Text == "2")
            {
                if(gvList.DtSource != null)
                {
                    if(gvSend.DtSource.Rows.Count > 0)
                    {
                        SetDetailSendData();
                    }
                    string rowId = this.hidtxtSelectsGvlistRowID.Text;
                    int selIndex = SIString.TryInt(rowId);
                    DataTable dt = GetDetailSendData(gvSendOther.DtSource, selIndex);
                    if(dt == null || dt.Rows.Count == 0)
                    {
                        gvSend.DtSource.Clear();
                        gvSend.DtSource.Rows.Add(gvSend.DtSource.NewRow());
                    }
                    else
                    {
                        gvSend.DtSource = dt;
                    }
					gvSend.DataTableBing();
                    gvList.SelectedIndex = selIndex - 1;
                }
            }
        }
        #endregion

        #region 全场类型 促销范围为品牌,品牌商品 和 品牌除外
        // For range W, page 3 reloads the public brand grid. The listed rules and MD on page 0
        // leave the brand grid alone, and every other case reloads the detail brand grid for the
        // row selected in gvList.
        if(MasterModel.range_flag == "W")
        {
            if(hidCurrentPage.Text == "3")
            {
                #region 全场 品牌 商品
                // This branch checks gvPubCLS rather than gvList before reloading gvPubBrand, so
                // it depends on the public class grid having a source.
                if(gvPubCLS.DtSource != null)
                {
                    if(gvPubBrand.DtSource.Rows.Count > 0)
                    {
                        SetPubBrandOtherData();
                    }
                    string rowId = this.hidtxtSelectsGvlistRowID.Text;
                    int selIndex = SIString.TryInt(rowId);
                    DataTable dt = GetPubBrandData(gvPubBrandOther.DtSource, selIndex);
                    if(dt == null || dt.Rows.Count == 0)
                    {
                        gvPubBrand.DtSource.Clear();
                        gvPubBrand.DtSource.Rows.Add(gvPubBrand.DtSource.NewRow());
                    }
                    else
                    {
                        gvPubBrand.DtSource = dt;
                    }
                    gvPubBrand.DataTableBing();
                }
                #endregion
            }
            else if(MasterModel.rule_no == "FS" || MasterModel.rule_no == "FR" || MasterModel.rule_no == "FI" || MasterModel.rule_no == "FG"
                        || MasterModel.rule_no == "MS" || MasterModel.rule_no == "MP" || MasterModel.rule_no == "MA" || MasterModel.rule_no == "MQ"
                        || MasterModel.rule_no == "FT" || MasterModel.rule_no == "FH")
            {
                // 满额类 满减，满赠（不是买送） 满量折1，满量特2 满件特3，满件折4 第二页无品牌
            }
            else if(MasterModel.rule_no == "MD" && (hidCurrentPage.Text == "0"))
            {
                // 买满阶梯 第一页无品牌
            }
            else
            {
                #region 第一页 和 第三页（买送，买满阶梯）
                if(gvList.DtSource != null)
                {
                    if(gvBrand.DtSource.Rows.Count > 0)
                    {
                        SetDetailBrandData();
                    }
                    string rowId = this.hidtxtSelectsGvlistRowID.Text;
                    int selIndex = SIString.TryInt(rowId);
                    DataTable dt = GetDetailBrandData(gvBrandOther.DtSource, selIndex);
                    if(dt == null || dt.Rows.Count == 0)
                    {
                        gvBrand.DtSource.Clear();
                        gvBrand.DtSource.Rows.Add(gvBrand.DtSource.NewRow());
                    }
                    else
                    {
                        gvBrand.DtSource = dt;
                    }
                    gvBrand.DataTableBing();
                }
                #endregion
            }
        }
        #endregion
    }
    #endregion

    #region model 转 基本类
    /// <summary>
    /// model 转 基本类
    /// </summary>
    /// <param name="master"></param>
    /// <returns></returns>
    private bool ModelToBaseInfo(t_rm_plan_master master)
    {
        txtPlanNo.Text = master.plan_no;
        txtPlanName.Text = master.plan_name;
        txtPlanMemo.Text = master.plan_memo;
        // The begin and end datetimes are each split into a date box and a time box, which
        // BaseInfoToModel joins again with a space.
        txtBeginAndEnd.Text = master.begin_date.ToString("yyyy-MM-dd");
        txtBeginAndEnd.Text2 = master.end_date.ToString("yyyy-MM-dd");
        txtStart.Text = master.begin_date.ToString("HH:mm:ss");
        string endTime = master.end_date.ToString("HH:mm:ss");
        // A midnight end time is shown as 23:59:59, so saving the form later writes 23:59:59 back,
        // not midnight.
        if(endTime == "00:00:00")
        {
            endTime = "23:59:59";
        }
        txtEnd.Text = endTime;
        SetWeek(master.week);
        #region
        // An empty vip_type is replaced on the passed model itself, not only in the text box, so
        // the caller's object changes too.
        if(master.vip_type == string.Empty)
        {
            master.vip_type = "ALL";
        }
        txtVipType.objNo.Text = master.vip_type;
        #endregion
        txtBranchList.Text = master.branch_list;
        // When the login branch is not "0000" and TradeType is not "1", the stored branch list is
        // replaced in the text box by the login branch, and BaseInfoToModel then saves that value.
        if(!BasePage.GVar.LoginBranchNo.Equals("0000") && BasePage.GVar.TradeType != "1")
        {
            txtBranchList.Text = BasePage.GVar.LoginBranchNo;
        }
        txtOperName.Text = CommonBLL.GetOperName(master.oper_man);
        txtOperDate.Text = PubClass.FormatDate(master.oper_date);
        txtConfirmName.Text = CommonBLL.GetOperName(master.confirm_man);
        txtConfirmDate.Text = PubClass.FormatDate(master.confirm_date);
        txtStopName.Text = CommonBLL.GetOperName(master.stop_man);
        // A null stop_date shows as empty text; otherwise only the date part is shown.
        txtStopDate.Text = (master.stop_date == null) ? string.Empty : Convert.ToDateTime(master.stop_date).ToString("yyyy-MM-dd");
        txtYear.Text = master.year_no;
        if(!string.IsNullOrWhiteSpace(master.season_id))
        {
            ddlSeason.SelectedValue = master.season_id;
        }

        #region 价格方式和计算方式
        // Only the values 0 and 1 check a radio button. Any other price_option leaves both buttons
        // in whatever state they already had.
        if(master.price_option == 0)
        {
            rdoSalePrice.Checked = true;
        }
        if(master.price_option == 1)
        {
            rdoTagsPrice.Checked = true;
        }
        #endregion

        chkSubcode.Checked = master.is_subcode_special_price;

        return true;
    }
    #endregion

    #region 基本类 转 model
    /// <summary>
    /// 基本类 转 model
    /// </summary>
    /// <param name="master"></param>
    /// <returns></returns>
    private bool BaseInfoToModel(t_rm_plan_master master)
    {
        master.plan_name = txtPlanName.Text.Trim();
        master.plan_memo = txtPlanMemo.Text.Trim();

        // Convert.ToDateTime throws if the joined date and time text cannot be parsed, so bad
        // input surfaces as an exception rather than a false return.
        master.begin_date = Convert.ToDateTime(txtBeginAndEnd.Text + " " + txtStart.Text);
        master.end_date = Convert.ToDateTime(txtBeginAndEnd.Text2 + " " + txtEnd.Text);

        master.week = GetWeek();
        master.vip_type = txtVipType.objNo.Text;
        master.branch_list = txtBranchList.Text;
        master.year_no = txtYear.Text;
        master.season_id = ddlSeason.SelectedValue;

        #region 价格方式和计算方式
        // Any state other than rdoSalePrice checked is stored as 1, the value that ModelToBaseInfo
        // maps back to rdoTagsPrice.
        master.price_option = (rdoSalePrice.Checked) ? 0 : 1;
         #endregion

        master.is_subcode_special_price = chkSubcode.Checked;

        return true;
    }
    #endregion
}
