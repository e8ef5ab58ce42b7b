/*
 * Handles the save button of the promotion page. It checks the promotion date range and the daily
 * time window, then runs the master and detail validators. It then flattens the page's grids into
 * a detail table of (row_id, rule_para, rule_val) rows and passes that table, with the master
 * model, to _masterBll.SavaData. Which grids are read and how parameters are named depends on
 * MasterModel.rule_no, MasterModel.range_flag, chkM and a few radio and check controls. The
 * _isParsed flag makes the buy-gift, common-table and per-row regions exclusive in that order,
 * while the regions keyed on specific rule codes run on their own and may append to the same
 * table. A failed check shows an alert and returns before SavaData is called; after a successful
 * save the grids are cut down to their filled rows and rebound.
 */
using System.Web.UI.WebControls;
using System;
using System.Data;
using EVMETOR.Common;
using System.Web.UI;
using System.Collections.Generic;


public partial class ProCode_Prc_PromotionGuide : BasePage
{
    #region 控件事件
    /// <summary>
    /// 保存
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        #region 日期控制
        // Both variables start at DateTime.Now only so they have a value before the out
        // parameters. TryParse overwrites them, and a failed parse returns before either value is
        // used.
        DateTime sBeginDate = DateTime.Now;
        DateTime sEndDate = DateTime.Now;
        // txtBeginAndEnd carries the start date in Text and the end date in Text2. Each must parse
        // on its own before the two are compared. An early return here happens before
        // hidCurrentPage is touched, so it keeps its previous value.
        if (!DateTime.TryParse(txtBeginAndEnd.Text, out sBeginDate))
        {
            // The alert asks the user to re-enter an unreadable start date; nothing in the grids
            // or the model has been changed yet at this point.
            Alert("促销开始日期有误,请重新输入！", Page);
            return;
        }
        // The end date goes through the same parse; an empty or malformed Text2 stops the save
        // here, even when the start date was fine.
        if (!DateTime.TryParse(txtBeginAndEnd.Text2, out sEndDate))
        {
            Alert("促销结束日期有误,请重新输入！", Page);
            return;
        }
        // The range may be a single day. Equal dates pass and only a start later than the end is
        // refused, so 3 May to 3 May is accepted while 4 May to 3 May is not.
        if (!(sBeginDate <= sEndDate))
        {
            Alert("促销开始日期不能大于结束日期,请重新输入！", Page);
            return;
        }
        // The trimmed text is converted again instead of reusing sBeginDate, and it is compared
        // with DateTime.Today, which is midnight. Any value on today's date passes, and a start in
        // the past is refused whether or not MasterModel.plan_no is already set.
        if (Convert.ToDateTime(txtBeginAndEnd.Text.Trim()) < DateTime.Today)
        {
            Alert("促销开始日期必须是今天或今天之后,请重新输入！", Page);
            return;
        }
        // The end date must also be today or later. With the check above, a range that ended
        // yesterday cannot be saved even if the start was valid when the plan was first created.
        if (Convert.ToDateTime(txtBeginAndEnd.Text2.Trim()) < DateTime.Today)
        {
            Alert("促销结束日期必须是今天或今天之后,请重新输入！", Page);
            return;
        }
        // Only the time of day matters here. Both strings get today's date put in front, so the
        // comparison below is between txtStart and txtEnd as two times within one day.
        DateTime sBeginTime = DateTime.Now;
        DateTime sEndTime = DateTime.Now;
        // Example: txtStart holding 08:30 becomes today's date, a space, then 08:30. Text that is
        // not a valid time makes TryParse fail and triggers the matching alert below.
        string sBeginTimeS = string.Concat(sBeginTime.ToString("yyyy-MM-dd"), " ", txtStart.Text);
        string sEndTimeS = string.Concat(sEndTime.ToString("yyyy-MM-dd"), " ", txtEnd.Text);
        if (!DateTime.TryParse(sBeginTimeS, out sBeginTime))
        {
            Alert("促销开始时间有误,请重新输入！", Page);
            return;
        }
        if (!DateTime.TryParse(sEndTimeS, out sEndTime))
        {
            Alert("促销结束时间有误,请重新输入！", Page);
            return;
        }
        // The window must rise strictly within one day. 09:00 to 09:00 is refused, and so is a
        // window that crosses midnight, such as 22:00 to 02:00, because both times carry the same
        // date.
        if (sBeginTime >= sEndTime)
        {
            Alert("促销开始时间不能大于或等于促销结束时间！", Page);
            return;
        }
        #endregion

        // hidCurrentPage is set to "2" before validation, and only a MasterValid failure resets it
        // to "0". Every later early return (detail errors, unknown goods, empty tiers, empty
        // parse, failed save) leaves it at "2".
        hidCurrentPage.Text = "2";
        // MasterValid reports its failure text through the shared _message field passed by ref.
        // DetailValid reuses the same field below, so the alert always shows the message of the
        // check that just failed.
        if (!MasterValid(ref _message))
        {
            Alert(_message, Page);
            hidCurrentPage.Text = "0";
            return;
        }
        // For range W the brand data is gathered before DetailValid runs. With chkM checked, rule
        // MD uses SetDetailBrandData and every other rule uses SetPubBrandOtherData; with chkM
        // unchecked, SetDetailBrandData is used for any rule.
        if (MasterModel.range_flag == "W")
        {
            if (chkM.Checked)
            {
                if (MasterModel.rule_no == "MD")
                {
                    SetDetailBrandData();
                }
                else
                {
                    SetPubBrandOtherData();
                }
            }
            else
            {
                SetDetailBrandData();
            }

        }
        // Detail validation runs after the brand collection above and before BaseInfoToModel. A
        // detail error therefore returns without copying the page's base fields into MasterModel.
        if (!DetailValid(ref _message))
        {
            Alert(_message, Page);
            return;
        }
        // range_flag is already read above, before this call, so that branch sees whatever
        // MasterModel held beforehand. This call fills the model from the page before the parsing
        // below and before SavaData receives it.
        BaseInfoToModel(MasterModel);
        // GetDetail with an empty key is used only for its column layout. The rows are cleared so
        // _dt starts as an empty table with the detail schema, and every later region appends
        // (row_id, rule_para, rule_val) rows to it.
        DataTable _dt = _detailBll.GetDetail(string.Empty);
        _dt.Rows.Clear();
        // _no, _qty and _group are scratch values reused by every region. _row is the rule row
        // number used by the common-table and per-row regions.
        String _no = string.Empty;
        decimal _qty = 0;
        string _group = string.Empty;
        int _row = 1;//行标
        // p holds a row_id read from a grid row and starts at 1. For rules FI, FG, FT and FH, a
        // gvList without a row_id column leaves p at 1, so every grid row then lands in rule row
        // 1.
        int p = 1;
        // _isParsed chains the next three regions. Once the buy-gift or common-table region has
        // run, the ones after it that test the flag are skipped.
        bool _isParsed = false;

        #region 买赠解析
        // Buy-gift parsing applies only when chkM is checked, rule_no is MT and range_flag is I, C
        // or B. _row is never incremented in this region, so all rows it writes carry row_id 1.
        if (chkM.Checked)
        {
            if (MasterModel.rule_no == "MT")
            {
                if (MasterModel.range_flag == "I" || MasterModel.range_flag == "C" || MasterModel.range_flag == "B")
                {
                    #region 折扣
                    for (int dr = 0; dr < gvList.DtSource.Rows.Count; dr++)
                    {
                        DataRow dr1 = gvList.DtSource.Rows[dr];

                        if (gvList.DtSource.Columns.Contains("cls_no"))
                        {
                            if (MasterModel.range_flag == "C")
                            {
                                _no = SIString.TryStr(dr1["cls_no"]).Trim();
                                if (_no == string.Empty)
                                {
                                    continue;
                                }
                                DataRow dr2 = _dt.NewRow();
                                dr2["row_id"] = _row;
                                dr2["rule_para"] = "CLS" + (dr + 1);
                                dr2["rule_val"] = _no;
                                _dt.Rows.Add(dr2);
                            }
                        }
                        if (gvList.DtSource.Columns.Contains("brand_no"))
                        {
                            if (MasterModel.range_flag == "B")
                            {
                                _no = SIString.TryStr(dr1["brand_no"]).Trim();
                                if (_no == string.Empty)
                                {
                                    continue;
                                }
                                DataRow dr2 = _dt.NewRow();
                                dr2["row_id"] = _row;
                                dr2["rule_para"] = "BRAND" + (dr + 1);
                                dr2["rule_val"] = _no;
                                _dt.Rows.Add(dr2);
                            }
                        }
                        if (gvList.DtSource.Columns.Contains("item_no"))
                        {
                            if (MasterModel.range_flag == "I")
                            {
                                _no = SIString.TryStr(dr1["item_no"]).Trim();
                                if (_no == string.Empty)
                                {
                                    continue;
                                }

                                DataRow dr2 = _dt.NewRow();
                                dr2["row_id"] = _row;
                                dr2["rule_para"] = "ITEM" + (dr + 1);
                                dr2["rule_val"] = _no;
                                _dt.Rows.Add(dr2);

                            }

                        }
                    }
                    #endregion
                    #region 赠送

                    // GR1 supplies the tiers. Each kept row gives a threshold T and a value R with
                    // the same suffix, which again is the grid position plus one, so gaps appear
                    // where rows were dropped.
                    for (int dr = 0; dr < GR1.DtSource.Rows.Count; dr++)
                    {
                        DataRow dr1 = GR1.DtSource.Rows[dr];

                        if (MasterModel.range_flag == "C" || MasterModel.range_flag == "B" || MasterModel.range_flag == "I")
                        {
                            _no = SIString.TryStr(dr1["full_qty"]).Trim();
                            string _price = ""; _price = SIString.TryStr(dr1["spec_price"]).Trim();
                            // A tier is written only when both full_qty and spec_price convert to
                            // a number above zero. A row with full_qty 2 and spec_price 0 is
                            // dropped entirely, so T and R are always written in pairs.
                            if (_no == string.Empty || SIString.TryDec(_no, 0) <= 0 || SIString.TryDec(_price, 0) <= 0)
                            {
                                continue;
                            }
                            DataRow dr2 = _dt.NewRow();
                            dr2["row_id"] = _row;
                            dr2["rule_val"] = _no;
                            // full_qty goes into T and spec_price into R under the same suffix, in
                            // that order, so each pair sits next to each other in _dt.
                            dr2["rule_para"] = "T" + (dr + 1);
                            _dt.Rows.Add(dr2);
                            DataRow dr3 = _dt.NewRow();
                            dr3["row_id"] = _row;
                            dr3["rule_val"] = _price;
                            dr3["rule_para"] = "R" + (dr + 1);
                            _dt.Rows.Add(dr3);

                        }
                    }

                    #endregion
                    // With _isParsed set, the common-table and per-row regions are skipped. None
                    // of the later rule-specific regions matches rule MT with range I, C or B, so
                    // these rows are all that reaches SavaData for this case.
                    _isParsed = true;
                }
            }
        }
        #endregion
        #region 单品解析
        // The common-table region runs when chkM is checked, unless the rule is DM or MD, or MP or
        // FV with item range I, which have their own regions below. It walks gvPubCLS, the shared
        // category list, and gives one rule row to each category.
        if (!_isParsed && chkM.Checked)
        {
            if (MasterModel.rule_no != "DM" && MasterModel.rule_no != "MD" && !(MasterModel.rule_no == "MP" && MasterModel.range_flag == "I") && !(MasterModel.rule_no == "FV" && MasterModel.range_flag == "I"))
            {
                #region 品类通用表
                // _row advances at the end of each gvPubCLS row. A blank cls_no under range W, or
                // under range O outside the gift rules, leaves through continue before that
                // increment, so blank categories do not use up a row number.
                for (int dr = 0; dr < gvPubCLS.DtSource.Rows.Count; dr++)
                {
                    DataRow dr1 = gvPubCLS.DtSource.Rows[dr];

                    if (gvPubCLS.DtSource.Columns.Contains("cls_no"))
                    {
                        // Category rows are written for range W, and for range O except under FI,
                        // FG, FT and FH, whose range-O categories are written per tier by their
                        // own regions further down.
                        if (MasterModel.range_flag == "W" ||
                            (MasterModel.range_flag == "O" && MasterModel.rule_no != "FI" && MasterModel.rule_no != "FG" && MasterModel.rule_no != "FT" && MasterModel.rule_no != "FH"))
                        {
                            _no = SIString.TryStr(dr1["cls_no"]).Trim();
                            if (_no == string.Empty)
                            {
                                continue;
                            }
                            DataRow dr2 = _dt.NewRow();
                            dr2["row_id"] = _row;
                            // Range O packs every category into rule row 1 as CLS1, CLS2 and so
                            // on, while range W gives each category its own rule row _row with the
                            // single parameter CLS1. Categories X and Y give (1, CLS1, X), (1,
                            // CLS2, Y) under O, and (1, CLS1, X), (2, CLS1, Y) under W.
                            if (MasterModel.range_flag == "O")
                            {
                                dr2["row_id"] = 1;
                                dr2["rule_para"] = "CLS" + _row;
                            }
                            else
                            {
                                dr2["rule_para"] = "CLS1";
                            }
                            dr2["rule_val"] = _no;
                            _dt.Rows.Add(dr2);
                        }
                    }
                    // For range W the tier table of the rule is copied into every category's rule
                    // row, so each category carries the same T/R pairs under its own row_id.
                    if (MasterModel.range_flag == "W")
                    {
                        // MA pairs amount thresholds with discounts from gvSetBCls. Rows with
                        // either value zero are skipped and i3 numbers only the kept ones, so
                        // (100, 0.9), (0, 0.8), (200, 0.8) give T1 = 100, R1 = 0.9, T2 = 200, R2 =
                        // 0.8.
                        if (MasterModel.rule_no == "MA")
                        {
                            if (gvSetBCls.DtSource != null)
                            {
                                decimal _meetAmt = 0;
                                decimal _disRat = 1;
                                int i3 = 1;
                                foreach (DataRow dr3 in gvSetBCls.DtSource.Rows)
                                {
                                    _meetAmt = SIString.TryDec(dr3["full_amt"]);
                                    _disRat = SIString.TryDec(dr3["discount"]);
                                    if (_meetAmt != 0 && _disRat != 0)
                                    {
                                        DataRow dr2 = _dt.NewRow();
                                        dr2["row_id"] = _row;
                                        dr2["rule_para"] = "T" + i3;
                                        dr2["rule_val"] = _meetAmt;
                                        _dt.Rows.Add(dr2);
                                        DataRow dr4 = _dt.NewRow();
                                        dr4["row_id"] = _row;
                                        dr4["rule_para"] = "R" + i3;
                                        dr4["rule_val"] = _disRat;
                                        _dt.Rows.Add(dr4);
                                        i3++;
                                    }
                                }
                            }
                        }
                        // MQ works like MA but takes the threshold from full_qty, so the T values
                        // are quantities rather than amounts.
                        if (MasterModel.rule_no == "MQ")
                        {
                            if (gvSetBCls.DtSource != null)
                            {
                                decimal _meetAmt = 0;
                                decimal _disRat = 1;
                                int i3 = 1;
                                foreach (DataRow dr3 in gvSetBCls.DtSource.Rows)
                                {
                                    _meetAmt = SIString.TryDec(dr3["full_qty"]);
                                    _disRat = SIString.TryDec(dr3["discount"]);
                                    if (_meetAmt != 0 && _disRat != 0)
                                    {
                                        DataRow dr2 = _dt.NewRow();
                                        dr2["row_id"] = _row;
                                        dr2["rule_para"] = "T" + i3;
                                        dr2["rule_val"] = _meetAmt;
                                        _dt.Rows.Add(dr2);
                                        DataRow dr4 = _dt.NewRow();
                                        dr4["row_id"] = _row;
                                        dr4["rule_para"] = "R" + i3;
                                        dr4["rule_val"] = _disRat;
                                        _dt.Rows.Add(dr4);
                                        i3++;
                                    }
                                }
                            }
                        }
                        // FS and FR pair full_amt with send_amt, MS pairs full_qty with pay_amt
                        // and MP pairs full_qty with send_qty, all read from gvList. They use the
                        // same zero filter and the same gap-free numbering.
                        if (MasterModel.rule_no == "FS" || MasterModel.rule_no == "FR")
                        {
                            if (gvList.DtSource != null)
                            {
                                decimal _meetAmt = 0;
                                decimal _disRat = 0;
                                int i3 = 1;
                                foreach (DataRow dr3 in gvList.DtSource.Rows)
                                {
                                    _meetAmt = SIString.TryDec(dr3["full_amt"]);
                                    _disRat = SIString.TryDec(dr3["send_amt"]);
                                    if (_meetAmt != 0 && _disRat != 0)
                                    {
                                        DataRow dr2 = _dt.NewRow();
                                        dr2["row_id"] = _row;
                                        dr2["rule_para"] = "T" + i3;
                                        dr2["rule_val"] = _meetAmt;
                                        _dt.Rows.Add(dr2);
                                        DataRow dr4 = _dt.NewRow();
                                        dr4["row_id"] = _row;
                                        dr4["rule_para"] = "R" + i3;
                                        dr4["rule_val"] = _disRat;
                                        _dt.Rows.Add(dr4);
                                        i3++;
                                    }
                                }
                            }
                        }
                        if (MasterModel.rule_no == "MS")
                        {
                            if (gvList.DtSource != null)
                            {
                                decimal _meetAmt = 0;
                                decimal _disRat = 0;
                                int i3 = 1;
                                foreach (DataRow dr3 in gvList.DtSource.Rows)
                                {
                                    _meetAmt = SIString.TryDec(dr3["full_qty"]);
                                    _disRat = SIString.TryDec(dr3["pay_amt"]);
                                    if (_meetAmt != 0 && _disRat != 0)
                                    {
                                        DataRow dr2 = _dt.NewRow();
                                        dr2["row_id"] = _row;
                                        dr2["rule_para"] = "T" + i3;
                                        dr2["rule_val"] = _meetAmt;
                                        _dt.Rows.Add(dr2);
                                        DataRow dr4 = _dt.NewRow();
                                        dr4["row_id"] = _row;
                                        dr4["rule_para"] = "R" + i3;
                                        dr4["rule_val"] = _disRat;
                                        _dt.Rows.Add(dr4);
                                        i3++;
                                    }
                                }
                            }
                        }
                        if (MasterModel.rule_no == "MP")
                        {
                            if (gvList.DtSource != null)
                            {
                                decimal _meetAmt = 0;
                                decimal _disRat = 0;
                                int i3 = 1;
                                foreach (DataRow dr3 in gvList.DtSource.Rows)
                                {
                                    _meetAmt = SIString.TryDec(dr3["full_qty"]);
                                    _disRat = SIString.TryDec(dr3["send_qty"]);
                                    if (_meetAmt != 0 && _disRat != 0)
                                    {
                                        DataRow dr2 = _dt.NewRow();
                                        dr2["row_id"] = _row;
                                        dr2["rule_para"] = "T" + i3;
                                        dr2["rule_val"] = _meetAmt;
                                        _dt.Rows.Add(dr2);
                                        DataRow dr4 = _dt.NewRow();
                                        dr4["row_id"] = _row;
                                        dr4["rule_para"] = "R" + i3;
                                        dr4["rule_val"] = _disRat;
                                        _dt.Rows.Add(dr4);
                                        i3++;
                                    }
                                }
                            }
                        }
                        // Brands in gvPubBrandOther are linked to a category through row_id. The
                        // category row's own row_id, read into p, selects them, and each kept
                        // brand becomes BRAND1, BRAND2 and so on in that category's rule row.
                        if (gvPubBrandOther.DtSource != null)
                        {
                            decimal _discount = 1;
                            string _brandNo = string.Empty;
                            int i2 = 1;
                            p = SIString.TryInt(dr1["row_id"]);
                            // The filter compares row_id with the number written as text in
                            // quotes, and DataTable.Select returns the matching rows as an array.
                            // No match leaves the category without brand rows.
                            DataRow[] drsPubBrandO = gvPubBrandOther.DtSource.Select("(row_id = '" + p + "')");
                            if (drsPubBrandO.Length > 0)
                            {
                                foreach (DataRow dr5 in drsPubBrandO)
                                {
                                    _brandNo = SIString.TryStr(dr5["brand_no"]).Trim();
                                    // _discount starts at 1 and is changed only by the MD branch
                                    // below, so for the other rules only a blank brand_no skips a
                                    // brand.
                                    if (_brandNo == string.Empty || _discount == 0)
                                    {
                                        continue;
                                    }
                                    DataRow dr2 = _dt.NewRow();
                                    dr2["row_id"] = _row;
                                    dr2["rule_para"] = "BRAND" + i2;
                                    dr2["rule_val"] = _brandNo;
                                    _dt.Rows.Add(dr2);

                                    #region 满品牌送其他
                                    if (MasterModel.rule_no == "MD")
                                    {
                                        _discount = SIString.TryDec(dr5["discount"]);
                                        DataRow dr4 = _dt.NewRow();
                                        dr4["row_id"] = _row;
                                        dr4["rule_para"] = "R" + i2;
                                        dr4["rule_val"] = _discount;
                                        _dt.Rows.Add(dr4);
                                    }
                                    #endregion
                                    i2++;
                                }
                            }
                        }
                    }
                    // The per-category counter moves on here. Because dr1["row_id"] is read above
                    // for range W, gvPubCLS needs a row_id column in that case.
                    _row++;
                }
                #endregion
                // The flag is set even when no category produced a row. The per-row region is then
                // skipped, and unless a later rule-specific region adds rows, an empty result is
                // caught by the row-count check before saving.
                _isParsed = true;
            }
        }
        #endregion
        #region 非通用表解析
        // The per-row region walks gvList only when no earlier region ran, and each grid row
        // normally becomes one rule row numbered _row. Any continue below also skips the _row++ at
        // the end, so after an early skip the next grid row reuses the same number: a blank first
        // row leaves the second row as row 1.
        for (int dr = 0; !_isParsed && dr < gvList.DtSource.Rows.Count; dr++)
        {
            DataRow dr1 = gvList.DtSource.Rows[dr];
            // For FI, FG, FT and FH, a positive row_id from the grid replaces the running counter.
            // These rule rows then share row_id values with the gift rows written later from the
            // gift grids' own row_id.
            if (MasterModel.rule_no == "FI" || MasterModel.rule_no == "FG" || MasterModel.rule_no == "FT" || MasterModel.rule_no == "FH")
            {
                if (gvList.DtSource.Columns.Contains("row_id"))
                    p = SIString.TryInt(dr1["row_id"]);
                if (p > 0)
                    _row = p;
            }
            // A brand grid row writes one BRAND row. DM collects all brands in rule row 1 as
            // BRAND1, BRAND2 and so on, numbered by _row, while other rules put BRAND1 in rule row
            // _row.
            if (gvList.DtSource.Columns.Contains("brand_no"))
            {
                _no = SIString.TryStr(dr1["brand_no"]).Trim();
                if (_no == string.Empty)
                {
                    continue;
                }
                DataRow dr2 = _dt.NewRow();
                dr2["row_id"] = _row;
                if (MasterModel.rule_no == "DM")
                {
                    dr2["row_id"] = 1;
                    dr2["rule_para"] = "BRAND" + _row;
                }
                else
                {
                    dr2["rule_para"] = "BRAND1";
                }
                dr2["rule_val"] = _no;
                _dt.Rows.Add(dr2);
            }
            // Category codes from gvList are handled here only for ranges other than W and O.
            // Those two ranges are handled by the category block further down, which numbers them
            // differently.
            if (gvList.DtSource.Columns.Contains("cls_no"))
            {
                if (!(MasterModel.range_flag == "W" || MasterModel.range_flag == "O"))
                {
                    _no = SIString.TryStr(dr1["cls_no"]).Trim();
                    if (_no == string.Empty)
                    {
                        continue;
                    }
                    DataRow dr2 = _dt.NewRow();
                    dr2["row_id"] = _row;
                    if (MasterModel.rule_no == "DM")
                    {
                        dr2["row_id"] = 1;
                        dr2["rule_para"] = "CLS" + _row;
                    }
                    else
                    {
                        dr2["rule_para"] = "CLS1";
                    }
                    dr2["rule_val"] = _no;
                    _dt.Rows.Add(dr2);
                }
            }
            if (gvList.DtSource.Columns.Contains("item_no"))
            {
                // In barcode mode (rdoPS and chkSubcode checked and an item_barcode column
                // present), the barcode is read with the item number; otherwise it stays empty.
                _no = SIString.TryStr(dr1["item_no"]).Trim();
                //条码
                String item_barcode = rdoPS.Checked && chkSubcode.Checked && gvList.DtSource.Columns.Contains("item_barcode") ? dr1["item_barcode"].ToString().Trim() : string.Empty;

                if (_no == string.Empty)
                {
                    continue;
                }
                else
                {
                    // Every non-blank item must pass _detailBll.ExsitGoods. A single unknown item
                    // stops the whole save with an alert that names it, and none of the rows
                    // parsed so far is kept.
                    if (!_detailBll.ExsitGoods(_no))
                    {
                        Alert("不存在对应的[" + _no + "]商品！", Page);
                        return;
                    }
                }
                //有条码判断的时候，无条码条目直接舍弃不生效
                if (rdoPS.Checked && chkSubcode.Checked && string.IsNullOrWhiteSpace(item_barcode)) continue;
                // Only items that passed the existence check, and in barcode mode also have a
                // barcode, reach this point.
                DataRow dr2 = _dt.NewRow();
                dr2["row_id"] = _row;
                // PG gives each item its own rule row as ITEM{_row} in row _row. DM, MP and FV
                // pack all items into row 1 as ITEM1, ITEM2 and so on. Every other rule writes
                // ITEM1 in row _row.
                if (MasterModel.rule_no == "PG")
                {
                    dr2["rule_para"] = "ITEM" + _row;
                }
                else if (MasterModel.rule_no == "DM" || MasterModel.rule_no == "MP" || MasterModel.rule_no == "FV")
                {
                    dr2["row_id"] = 1;
                    dr2["rule_para"] = "ITEM" + _row;
                }
                else
                {
                    dr2["rule_para"] = "ITEM1";
                }
                // In barcode mode the stored value is the barcode, not the item number, even
                // though the existence check above used the item number.
                dr2["rule_val"] = (rdoPS.Checked && chkSubcode.Checked ? item_barcode : _no);
                _dt.Rows.Add(dr2);
            }

            #region 品类
            if (gvList.DtSource.Columns.Contains("cls_no"))
            {
                // Range O packs categories into row 1 numbered by _row, the way DM does for brands
                // and items, while range W writes CLS1 into each rule row.
                if (MasterModel.range_flag == "W" || MasterModel.range_flag == "O")
                {
                    _no = SIString.TryStr(dr1["cls_no"]).Trim();
                    if (_no == string.Empty)
                    {
                        continue;
                    }
                    DataRow dr2 = _dt.NewRow();
                    dr2["row_id"] = _row;
                    if (MasterModel.range_flag == "O")
                    {
                        dr2["row_id"] = 1;
                        dr2["rule_para"] = "CLS" + _row;
                    }
                    else
                    {
                        dr2["rule_para"] = "CLS1";
                    }
                    dr2["rule_val"] = _no;
                    _dt.Rows.Add(dr2);
                }
            }
            #endregion
            // From here on each column that is present adds one parameter to the current rule row.
            // A zero discount, full_amt, full_qty, reduce_amt or send_amt, or a blank group_no,
            // ends the grid row with continue, so columns checked after it write nothing for that
            // row.
            if (gvList.DtSource.Columns.Contains("discount"))
            {
                _qty = SIString.TryDec(dr1["discount"]);
                if (_qty == 0)
                {
                    continue;
                }
                DataRow dr3 = _dt.NewRow();
                dr3["row_id"] = _row;
                // A discount is stored as R1 of its rule row. It shares that name with reduce_amt,
                // send_amt, pay_amt and send_qty, so a grid is expected to carry only one of them.
                dr3["rule_para"] = "R1";
                dr3["rule_val"] = _qty;
                _dt.Rows.Add(dr3);
            }
            if (gvList.DtSource.Columns.Contains("full_amt"))
            {
                _qty = SIString.TryDec(dr1["full_amt"]);
                if (_qty == 0)
                {
                    continue;
                }
                DataRow dr3 = _dt.NewRow();
                dr3["row_id"] = _row;
                // FI stores full_amt as T2 because add_amt, handled below, takes T1. add_amt 10
                // and full_amt 100 give T2 = 100 and then T1 = 10 in the same rule row.
                if (MasterModel.rule_no == "FI")
                {
                    dr3["rule_para"] = "T2";
                }
                else
                {
                    dr3["rule_para"] = "T1";
                }

                dr3["rule_val"] = _qty;
                _dt.Rows.Add(dr3);
            }
            if (gvList.DtSource.Columns.Contains("full_qty"))
            {

                _qty = SIString.TryDec(dr1["full_qty"]);
                if (_qty == 0)
                {
                    continue;
                }
                DataRow dr3 = _dt.NewRow();
                dr3["row_id"] = _row;
                // For PG the threshold suffix follows the rule row, T{_row}, matching the
                // ITEM{_row} and R{_row} written for the same row. Other rules use T1.
                if (MasterModel.rule_no == "PG")
                {
                    dr3["rule_para"] = "T" + _row;
                }
                else
                {
                    dr3["rule_para"] = "T1";
                }
                dr3["rule_val"] = _qty;
                _dt.Rows.Add(dr3);
            }

            // PS stores limit_qty as T2 with no zero check, so a zero limit is still written.
            if (MasterModel.rule_no == "PS")
            {
                if (gvList.DtSource.Columns.Contains("limit_qty"))
                {
                    _qty = SIString.TryDec(dr1["limit_qty"]);
                    DataRow dr3 = _dt.NewRow();
                    dr3["row_id"] = _row;
                    dr3["rule_para"] = "T2";
                    dr3["rule_val"] = _qty;
                    _dt.Rows.Add(dr3);
                }
            }
            // With rdoP and rdoPE both checked, only a negative price ends the row and zero is
            // kept. Otherwise only a zero price ends it, and under PG not even that, so PG keeps
            // zero prices.
            if (gvList.DtSource.Columns.Contains("spec_price"))
            {
                _qty = SIString.TryDec(dr1["spec_price"]);
                if (rdoP.Checked && rdoPE.Checked)
                {
                    if (_qty < 0)
                        continue;
                }
                else
                {
                    if (!(MasterModel.rule_no == "PG") && _qty == 0)
                        continue;
                }
                DataRow dr3 = _dt.NewRow();
                dr3["row_id"] = _row;
                // The price suffix follows the same PG rule as the threshold, so a PG row keeps
                // ITEM, T and R under one matching number.
                if (MasterModel.rule_no == "PG")
                {
                    dr3["rule_para"] = "R" + _row;
                }
                else
                {
                    dr3["rule_para"] = "R1";
                }
                dr3["rule_val"] = _qty;
                _dt.Rows.Add(dr3);
            }
            // vip_num and add_amt are written as T1 with no zero check, so a zero value still
            // produces a parameter row.
            if (gvList.DtSource.Columns.Contains("vip_num"))
            {
                _qty = SIString.TryDec(dr1["vip_num"]);
                DataRow dr3 = _dt.NewRow();
                dr3["row_id"] = _row;
                dr3["rule_para"] = "T1";
                dr3["rule_val"] = _qty;
                _dt.Rows.Add(dr3);
            }
            if (gvList.DtSource.Columns.Contains("add_amt"))
            {
                _qty = SIString.TryDec(dr1["add_amt"]);
                DataRow dr3 = _dt.NewRow();
                dr3["row_id"] = _row;
                dr3["rule_para"] = "T1";
                dr3["rule_val"] = _qty;
                _dt.Rows.Add(dr3);
            }
            // FG adds its two limits as L1 (Limit_qty) and L2 (Limit_amt), with no zero check.
            if (MasterModel.rule_no == "FG")
            {
                if (gvList.DtSource.Columns.Contains("Limit_qty"))
                {
                    _qty = SIString.TryDec(dr1["Limit_qty"]);
                    DataRow dr3 = _dt.NewRow();
                    dr3["row_id"] = _row;
                    dr3["rule_para"] = "L1";
                    dr3["rule_val"] = _qty;
                    _dt.Rows.Add(dr3);
                }
                if (gvList.DtSource.Columns.Contains("Limit_amt"))
                {
                    _qty = SIString.TryDec(dr1["Limit_amt"]);
                    DataRow dr3 = _dt.NewRow();
                    dr3["row_id"] = _row;
                    dr3["rule_para"] = "L2";
                    dr3["rule_val"] = _qty;
                    _dt.Rows.Add(dr3);
                }
            }
            if (gvList.DtSource.Columns.Contains("reduce_amt"))
            {
                // A reduction amount of zero ends the grid row, so no R1 and none of the later
                // columns are written for it.
                _qty = SIString.TryDec(dr1["reduce_amt"]);
                if (_qty == 0)
                {
                    continue;
                }
                DataRow dr3 = _dt.NewRow();
                dr3["row_id"] = _row;
                dr3["rule_para"] = "R1";
                dr3["rule_val"] = _qty;
                _dt.Rows.Add(dr3);
            }
            if (gvList.DtSource.Columns.Contains("send_amt"))
            {
                _qty = SIString.TryDec(dr1["send_amt"]);
                if (_qty == 0)
                {
                    continue;
                }
                DataRow dr3 = _dt.NewRow();
                dr3["row_id"] = _row;
                dr3["rule_para"] = "R1";
                dr3["rule_val"] = _qty;
                _dt.Rows.Add(dr3);
            }
            if (gvList.DtSource.Columns.Contains("group_no"))
            {
                // The group code is stored as G{_row}, with its suffix following the rule row
                // number, and a blank group ends the grid row.
                _group = SIString.TryStr(dr1["group_no"]);
                if (_group.Equals(""))
                {
                    continue;
                }
                DataRow dr3 = _dt.NewRow();
                dr3["row_id"] = _row;
                dr3["rule_para"] = "G" + _row;
                dr3["rule_val"] = _group;
                _dt.Rows.Add(dr3);
            }
            if (gvList.DtSource.Columns.Contains("pay_amt"))
            {
                // pay_amt is written as R1 even when it is zero, unlike reduce_amt and send_amt.
                _qty = SIString.TryDec(dr1["pay_amt"]);
                DataRow dr3 = _dt.NewRow();
                dr3["row_id"] = _row;
                dr3["rule_para"] = "R1";
                dr3["rule_val"] = _qty;
                _dt.Rows.Add(dr3);
            }

            //满品赠品的情况下如果不填写满品信息 优惠可以为空
            if (gvList.DtSource.Columns.Contains("send_qty"))
            {
                _qty = SIString.TryDec(dr1["send_qty"]);

                // For MP the send quantity is written only when a full_qty value is present. A
                // missing column, null, DBNull or empty text skips it and, through continue, the
                // rest of the row.
                if (MasterModel.rule_no == "MP" && (!gvList.DtSource.Columns.Contains("full_qty") || dr1["full_qty"] == null || dr1["full_qty"] == DBNull.Value || SIString.TryStr(dr1["full_qty"], "") == ""))
                {
                    continue;
                }

                DataRow dr3 = _dt.NewRow();
                dr3["row_id"] = _row;
                dr3["rule_para"] = "R1";
                dr3["rule_val"] = _qty;
                _dt.Rows.Add(dr3);
            }

            #region 通用表解析
            // For range W the rule-level tiers of MA and MQ are repeated into every gvList rule
            // row as T1/R1, T2/R2 and so on by kept tier, with the same zero filter as the
            // common-table region.
            if (MasterModel.range_flag == "W")
            {
                if (MasterModel.rule_no == "MA")
                {
                    if (gvSetBCls.DtSource != null)
                    {
                        decimal _meetAmt = 0;
                        decimal _disRat = 1;
                        int i4 = 1;
                        foreach (DataRow dr3 in gvSetBCls.DtSource.Rows)
                        {
                            _meetAmt = SIString.TryDec(dr3["full_amt"]);
                            _disRat = SIString.TryDec(dr3["discount"]);
                            if (_meetAmt != 0 && _disRat != 0)
                            {
                                DataRow dr2 = _dt.NewRow();
                                dr2["row_id"] = _row;
                                dr2["rule_para"] = "T" + i4;
                                dr2["rule_val"] = _meetAmt;
                                _dt.Rows.Add(dr2);
                                DataRow dr4 = _dt.NewRow();
                                dr4["row_id"] = _row;
                                dr4["rule_para"] = "R" + i4;
                                dr4["rule_val"] = _disRat;
                                _dt.Rows.Add(dr4);
                                i4++;
                            }
                        }
                    }
                }
                if (MasterModel.rule_no == "MQ")
                {
                    if (gvSetBCls.DtSource != null)
                    {
                        decimal _meetAmt = 0;
                        decimal _disRat = 1;
                        int i4 = 1;
                        foreach (DataRow dr3 in gvSetBCls.DtSource.Rows)
                        {
                            _meetAmt = SIString.TryDec(dr3["full_qty"]);
                            _disRat = SIString.TryDec(dr3["discount"]);
                            if (_meetAmt != 0 && _disRat != 0)
                            {
                                DataRow dr2 = _dt.NewRow();
                                dr2["row_id"] = _row;
                                dr2["rule_para"] = "T" + i4;
                                dr2["rule_val"] = _meetAmt;
                                _dt.Rows.Add(dr2);
                                DataRow dr4 = _dt.NewRow();
                                dr4["row_id"] = _row;
                                dr4["rule_para"] = "R" + i4;
                                dr4["rule_val"] = _disRat;
                                _dt.Rows.Add(dr4);
                                i4++;
                            }
                        }
                    }
                }

                // Brands in gvBrandOther attach to the gvList row whose row_id matches. Each kept
                // brand becomes BRAND{i2}, and under MD it also gets R{i2} holding its discount.
                if (gvBrandOther.DtSource != null)
                {
                    decimal _discount = 1;
                    string _brandNo = string.Empty;
                    int i2 = 1;
                    p = SIString.TryInt(dr1["row_id"]);
                    // The lookup uses the gvList row's row_id, so gvList needs that column
                    // whenever gvBrandOther is set under range W.
                    DataRow[] drsBrandOther = gvBrandOther.DtSource.Select("(row_id = '" + p + "')");
                    if (drsBrandOther.Length > 0)
                    {
                        foreach (DataRow dr5 in drsBrandOther)
                        {
                            _brandNo = SIString.TryStr(dr5["brand_no"]).Trim();
                            if (_brandNo == string.Empty || _discount == 0)
                            {
                                continue;
                            }
                            DataRow dr2 = _dt.NewRow();
                            dr2["row_id"] = _row;
                            dr2["rule_para"] = "BRAND" + i2;
                            dr2["rule_val"] = _brandNo;
                            _dt.Rows.Add(dr2);

                            #region 满品牌送其他
                            if (MasterModel.rule_no == "MD")
                            {
                                _discount = SIString.TryDec(dr5["discount"]);
                                DataRow dr4 = _dt.NewRow();
                                dr4["row_id"] = _row;
                                dr4["rule_para"] = "R" + i2;
                                dr4["rule_val"] = _discount;
                                _dt.Rows.Add(dr4);
                            }
                            #endregion
                            i2++;
                        }
                    }
                }
            }

            #endregion
            // The rule row number advances only when the grid row was processed to the end.
            _row++;

        }
        #endregion

        #region 数量折扣解析
        // DM keeps its quantity tiers in gvSetBCls and writes them into rule row 1, next to the
        // BRAND, CLS or ITEM entries packed there. Rows (3, 0.9), (0, 0.8), (5, 0.8) give T1 = 3,
        // R1 = 0.9, T2 = 5, R2 = 0.8.
        if (MasterModel.rule_no == "DM")
        {
            if (gvSetBCls.DtSource != null)
            {
                decimal _fullQty = 0;
                decimal _discount = 1;
                int _k = 1;
                foreach (DataRow dr in gvSetBCls.DtSource.Rows)
                {
                    _fullQty = SIString.TryDec(dr["full_qty"]);
                    _discount = SIString.TryDec(dr["discount"]);
                    if (_fullQty != 0 && _discount != 0)
                    {
                        DataRow dr3 = _dt.NewRow();
                        dr3["row_id"] = 1;
                        dr3["rule_para"] = "T" + _k;
                        dr3["rule_val"] = _fullQty;
                        _dt.Rows.Add(dr3);
                        DataRow dr4 = _dt.NewRow();
                        dr4["row_id"] = 1;
                        dr4["rule_para"] = "R" + _k;
                        dr4["rule_val"] = _discount;
                        _dt.Rows.Add(dr4);
                        _k++;
                    }
                }
            }
        }
        #endregion
        #region 满送赠送
        // For MP with item range I, the tiers come from gvSetBCls as full_qty/send_qty pairs in
        // rule row 1.
        if (MasterModel.rule_no == "MP")
        {
            if (MasterModel.range_flag == "I")
            {
                int _k1 = 1;
                if (gvSetBCls.DtSource != null)
                {
                    foreach (DataRow dr in gvSetBCls.DtSource.Rows)
                    {
                        decimal _fullQty = SIString.TryDec(dr["full_qty"]); //买满数量
                        decimal _sendQty = SIString.TryDec(dr["send_qty"]); //优惠数量
                        if (_fullQty != 0 && _sendQty != 0)
                        {
                            DataRow dr3 = _dt.NewRow();
                            dr3["row_id"] = 1;
                            dr3["rule_para"] = "T" + _k1;
                            dr3["rule_val"] = _fullQty;
                            _dt.Rows.Add(dr3);
                            DataRow dr4 = _dt.NewRow();
                            dr4["row_id"] = 1;
                            dr4["rule_para"] = "R" + _k1;
                            dr4["rule_val"] = _sendQty;
                            _dt.Rows.Add(dr4);
                            _k1++;
                        }
                    }
                }
                // If _k1 is still 1 here, no tier was kept, so the save stops with an alert that
                // the gift information is empty.
                if (_k1 == 1)
                {
                    Alert("赠送信息为空！", Page);
                    return;
                }
            }
        }
        #endregion
        #region 满减解析
        if (MasterModel.rule_no == "FV" && MasterModel.range_flag == "I")
        {
            int _k2 = 1;
            if (gvSetBCls.DtSource != null)
            {
                foreach (DataRow dr in gvSetBCls.DtSource.Rows)
                {
                    decimal _fullAmt = SIString.TryDec(dr["full_amt"]);
                    decimal _reduceAmt = SIString.TryDec(dr["reduce_amt"]);
                    if (_fullAmt != 0 && _reduceAmt != 0)
                    {
                        DataRow dr3 = _dt.NewRow();
                        dr3["row_id"] = 1;
                        dr3["rule_para"] = "T" + _k2;
                        dr3["rule_val"] = _fullAmt;
                        _dt.Rows.Add(dr3);
                        DataRow dr4 = _dt.NewRow();
                        dr4["row_id"] = 1;
                        dr4["rule_para"] = "R" + _k2;
                        dr4["rule_val"] = _reduceAmt;
                        _dt.Rows.Add(dr4);
                        _k2++;
                    }
                }
            }
            if (_k2 == 1)
            {
                Alert("满减信息为空！", Page);
                return;
            }
        }
        #endregion
        #region 通用表解析
        // For range O the rule-level settings go into rule row 1. This covers the shared brand
        // list (except under FI, FG, FT and FH, which write brands per tier below) and the tier
        // pairs of MA, MQ, FS, FR, MS and MP.
        if (MasterModel.range_flag == "O")
        {
            if (gvPubBrand.DtSource != null && MasterModel.rule_no != "FI" && MasterModel.rule_no != "FG" && MasterModel.rule_no != "FT" && MasterModel.rule_no != "FH")
            {
                decimal _discount = 1;
                string _brandNo = string.Empty;
                int i2 = 1;
                foreach (DataRow dr3 in gvPubBrand.DtSource.Rows)
                {
                    _brandNo = SIString.TryStr(dr3["brand_no"]).Trim();
                    // _discount is not changed in this loop, so only a blank brand_no skips a
                    // brand; kept brands are numbered BRAND1, BRAND2 and so on without gaps.
                    if (_brandNo == string.Empty || _discount == 0)
                    {
                        continue;
                    }
                    DataRow dr2 = _dt.NewRow();
                    dr2["row_id"] = 1;
                    dr2["rule_para"] = "BRAND" + i2;
                    dr2["rule_val"] = _brandNo;
                    _dt.Rows.Add(dr2);

                    i2++;
                }

            }

            // MA and MQ read their tiers from gvSetBCls with the zero filter and gap-free
            // numbering used above, but always into row 1.
            if (MasterModel.rule_no == "MA")
            {
                if (gvSetBCls.DtSource != null)
                {
                    decimal _meetAmt = 0;
                    decimal _disRat = 1;
                    int i2 = 1;
                    foreach (DataRow dr3 in gvSetBCls.DtSource.Rows)
                    {
                        _meetAmt = SIString.TryDec(dr3["full_amt"]);
                        _disRat = SIString.TryDec(dr3["discount"]);
                        if (_meetAmt != 0 && _disRat != 0)
                        {
                            DataRow dr2 = _dt.NewRow();
                            dr2["row_id"] = 1;
                            dr2["rule_para"] = "T" + i2;
                            dr2["rule_val"] = _meetAmt;
                            _dt.Rows.Add(dr2);
                            DataRow dr4 = _dt.NewRow();
                            dr4["row_id"] = 1;
                            dr4["rule_para"] = "R" + i2;
                            dr4["rule_val"] = _disRat;
                            _dt.Rows.Add(dr4);
                            i2++;
                        }
                    }
                }
            }
            if (MasterModel.rule_no == "MQ")
            {
                if (gvSetBCls.DtSource != null)
                {
                    decimal _meetAmt = 0;
                    decimal _disRat = 1;
                    int i2 = 1;
                    foreach (DataRow dr3 in gvSetBCls.DtSource.Rows)
                    {
                        _meetAmt = SIString.TryDec(dr3["full_qty"]);
                        _disRat = SIString.TryDec(dr3["discount"]);
                        if (_meetAmt != 0 && _disRat != 0)
                        {
                            DataRow dr2 = _dt.NewRow();
                            dr2["row_id"] = 1;
                            dr2["rule_para"] = "T" + i2;
                            dr2["rule_val"] = _meetAmt;
                            _dt.Rows.Add(dr2);
                            DataRow dr4 = _dt.NewRow();
                            dr4["row_id"] = 1;
                            dr4["rule_para"] = "R" + i2;
                            dr4["rule_val"] = _disRat;
                            _dt.Rows.Add(dr4);
                            i2++;
                        }
                    }
                }
            }
            // FS, FR, MS and MP keep their tiers in gvList, so each gvList row with both values
            // non-zero becomes one T/R pair in row 1.
            if (MasterModel.rule_no == "FS" || MasterModel.rule_no == "FR")
            {
                if (gvList.DtSource != null)
                {
                    decimal _meetAmt = 0;
                    decimal _disRat = 0;
                    int i2 = 1;
                    foreach (DataRow dr3 in gvList.DtSource.Rows)
                    {
                        _meetAmt = SIString.TryDec(dr3["full_amt"]);
                        _disRat = SIString.TryDec(dr3["send_amt"]);
                        if (_meetAmt != 0 && _disRat != 0)
                        {
                            DataRow dr2 = _dt.NewRow();
                            dr2["row_id"] = 1;
                            dr2["rule_para"] = "T" + i2;
                            dr2["rule_val"] = _meetAmt;
                            _dt.Rows.Add(dr2);
                            DataRow dr4 = _dt.NewRow();
                            dr4["row_id"] = 1;
                            dr4["rule_para"] = "R" + i2;
                            dr4["rule_val"] = _disRat;
                            _dt.Rows.Add(dr4);
                            i2++;

                        }
                    }
                }
            }
            if (MasterModel.rule_no == "MS")
            {
                if (gvList.DtSource != null)
                {
                    decimal _meetAmt = 0;
                    decimal _disRat = 0;
                    int i3 = 1;
                    foreach (DataRow dr3 in gvList.DtSource.Rows)
                    {
                        _meetAmt = SIString.TryDec(dr3["full_qty"]);
                        _disRat = SIString.TryDec(dr3["pay_amt"]);
                        if (_meetAmt != 0 && _disRat != 0)
                        {
                            DataRow dr2 = _dt.NewRow();
                            dr2["row_id"] = 1;
                            dr2["rule_para"] = "T" + i3;
                            dr2["rule_val"] = _meetAmt;
                            _dt.Rows.Add(dr2);
                            DataRow dr4 = _dt.NewRow();
                            dr4["row_id"] = 1;
                            dr4["rule_para"] = "R" + i3;
                            dr4["rule_val"] = _disRat;
                            _dt.Rows.Add(dr4);
                            i3++;
                        }
                    }
                }
            }
            if (MasterModel.rule_no == "MP")
            {
                if (gvList.DtSource != null)
                {
                    decimal _meetAmt = 0;
                    decimal _disRat = 0;
                    int i3 = 1;
                    foreach (DataRow dr3 in gvList.DtSource.Rows)
                    {
                        _meetAmt = SIString.TryDec(dr3["full_qty"]);
                        _disRat = SIString.TryDec(dr3["send_qty"]);
                        if (_meetAmt != 0 && _disRat != 0)
                        {
                            DataRow dr2 = _dt.NewRow();
                            dr2["row_id"] = 1;
                            dr2["rule_para"] = "T" + i3;
                            dr2["rule_val"] = _meetAmt;
                            _dt.Rows.Add(dr2);
                            DataRow dr4 = _dt.NewRow();
                            dr4["row_id"] = 1;
                            dr4["rule_para"] = "R" + i3;
                            dr4["rule_val"] = _disRat;
                            _dt.Rows.Add(dr4);
                            i3++;
                        }
                    }
                }
            }
        }


        #endregion

        #region 获取提次章解析
        // Gift-certificate rules FT and FH. SetDetailSendData is called first in each of the three
        // range branches, before gvGiftCertOther is read.
        if (MasterModel.rule_no == "FT" || MasterModel.rule_no == "FH")
        {
            if (MasterModel.range_flag != "W" && MasterModel.range_flag != "O")
            {
                SetDetailSendData();
                if (gvGiftCertOther.DtSource != null)
                {
                    string cert_code = string.Empty;
                    decimal qty = 0;
                    int j = 1;
                    // certIndex numbers certificates per row_id. j is always 1, so each occurrence
                    // of a row_id adds 1 to its counter, and skipped rows count too: for row_id 2,
                    // the rows (C1, 1), (blank, 0), (C2, 3) give R1/N1 = C1/1 and R3/N3 = C2/3.
                    Dictionary<int, int> certIndex = new Dictionary<int, int>();
                    foreach (DataRow dr3 in gvGiftCertOther.DtSource.Rows)
                    {
                        cert_code = SIString.TryStr(dr3["cert_code"]).Trim();
                        qty = SIString.TryDec(dr3["qty"]);
                        int rowId = SIString.TryInt(dr3["row_id"]);
                        if (!certIndex.ContainsKey(rowId))
                        {
                            certIndex.Add(rowId, j);
                        }
                        else
                        {
                            certIndex[rowId] = certIndex[rowId] + j;
                        }
                        // Code and count are written as an R/N pair under the grid's own row_id,
                        // matching the rule rows the per-row region numbered from the same row_id.
                        if (cert_code != string.Empty && qty != 0)
                        {
                            DataRow dr = _dt.NewRow();
                            dr["row_id"] = rowId;
                            dr["rule_para"] = "R" + certIndex[rowId];
                            dr["rule_val"] = (cert_code);
                            _dt.Rows.Add(dr);
                            DataRow dr1 = _dt.NewRow();
                            dr1["row_id"] = rowId;
                            dr1["rule_para"] = "N" + certIndex[rowId];
                            dr1["rule_val"] = (qty);
                            _dt.Rows.Add(dr1);
                        }
                    }
                }
            }
            // For range W every non-blank category in gvPubCLS becomes rule row i, and each one
            // receives a full copy of the tier list from gvList.
            if (MasterModel.range_flag == "W")
            {
                SetDetailSendData();
                if (gvList.DtSource != null)
                {
                    int i = 1;
                    // i counts only kept categories, because the continue for a blank cls_no comes
                    // before i++.
                    foreach (DataRow dr in gvPubCLS.DtSource.Rows)
                    {
                        if (dr["cls_no"].ToString().Trim() == "")
                        {
                            continue;
                        }
                        decimal _fullAmt = 0;
                        int k = 1;
                        int j1 = 1;
                        int _rowId = 1;
                        // Inside a category, k numbers the kept tiers (full_amt not zero) and j1
                        // numbers certificates across all of them without a reset. Tier 1 with two
                        // certificates and tier 2 with one give R1_T1, R2_T1 and R3_T2, with
                        // matching N names.
                        foreach (DataRow dr3 in gvList.DtSource.Rows)
                        {
                            _rowId = SIString.TryInt(dr3["row_id"]);
                            _fullAmt = SIString.TryDec(dr3["full_amt"]);
                            if (_fullAmt != 0)
                            {
                                DataRow dr2 = _dt.NewRow();
                                dr2["row_id"] = i;
                                dr2["rule_para"] = "T" + k;
                                dr2["rule_val"] = _fullAmt;
                                _dt.Rows.Add(dr2);
                                if (gvGiftCertOther.DtSource != null)
                                {
                                    string cert_code = string.Empty;
                                    decimal qty = 0;
                                    // Certificates join a tier through the gvList row's row_id, so
                                    // certificates whose row_id matches no tier are not written.
                                    DataRow[] drsGiftCertOther =
                                        gvGiftCertOther.DtSource.Select("row_id='" + _rowId + "'");
                                    foreach (DataRow dr4 in drsGiftCertOther)
                                    {
                                        cert_code = SIString.TryStr(dr4["cert_code"]).Trim();
                                        qty = SIString.TryDec(dr4["qty"]);
                                        if (cert_code != string.Empty && qty != 0)
                                        {
                                            DataRow drNew = _dt.NewRow();
                                            drNew["row_id"] = i;
                                            drNew["rule_para"] = ("R" + j1 + "_T" + k);
                                            drNew["rule_val"] = (cert_code);
                                            _dt.Rows.Add(drNew);
                                            DataRow dr1 = _dt.NewRow();
                                            dr1["row_id"] = i;
                                            dr1["rule_para"] = ("N" + j1 + "_T" + k);
                                            dr1["rule_val"] = (qty);
                                            _dt.Rows.Add(dr1);
                                            j1++;
                                        }
                                    }
                                }

                                k++;
                            }
                        }
                        i++;
                    }
                }
            }
            // For range O each gvList tier with full_amt non-zero becomes its own rule row i. It
            // holds a threshold T1 (j is reset to 1 for each row), its certificates as R1/N1,
            // R2/N2 and so on, and then the whole shared category and brand lists repeated for
            // that row.
            if (MasterModel.range_flag == "O")
            {
                SetDetailSendData();
                if (gvList.DtSource != null)
                {
                    int i = 1;
                    foreach (DataRow dr in gvList.DtSource.Rows)
                    {
                        decimal _fullAmt = 0;
                        decimal j = 1;
                        int k = 1;
                        int _rowId = 1;
                        _fullAmt = SIString.TryDec(dr["full_amt"]);
                        _rowId = SIString.TryInt(dr["row_id"]);

                        if (_fullAmt != 0)
                        {
                            DataRow dr2 = _dt.NewRow();
                            dr2["row_id"] = i;
                            dr2["rule_para"] = "T" + j;
                            dr2["rule_val"] = _fullAmt;
                            _dt.Rows.Add(dr2);

                            if (gvGiftCertOther.DtSource != null)
                            {
                                string cert_code = string.Empty;
                                decimal qty = 0;
                                DataRow[] drsGiftCertOther = gvGiftCertOther.DtSource.Select("row_id='" + _rowId + "'");
                                foreach (DataRow dr3 in drsGiftCertOther)
                                {
                                    cert_code = SIString.TryStr(dr3["cert_code"]).Trim();
                                    qty = SIString.TryDec(dr3["qty"]);
                                    if (cert_code != string.Empty && qty != 0)
                                    {
                                        DataRow drNew = _dt.NewRow();
                                        drNew["row_id"] = i;
                                        drNew["rule_para"] = "R" + k;
                                        drNew["rule_val"] = (cert_code);
                                        _dt.Rows.Add(drNew);
                                        DataRow dr1 = _dt.NewRow();
                                        dr1["row_id"] = i;
                                        dr1["rule_para"] = "N" + k;
                                        dr1["rule_val"] = (qty);
                                        _dt.Rows.Add(dr1);
                                        k++;
                                    }
                                }
                            }
                            if (gvPubCLS.DtSource != null)
                            {
                                for (int i1 = 0; i1 < gvPubCLS.DtSource.Rows.Count; i1++)
                                {
                                    DataRow dr3 = gvPubCLS.DtSource.Rows[i1];
                                    _no = SIString.TryStr(dr3["cls_no"]).Trim();
                                    if (_no != string.Empty)
                                    {
                                        DataRow drCls = _dt.NewRow();
                                        drCls["row_id"] = i;
                                        // Category suffixes follow the grid position, so a blank
                                        // category row leaves a gap in the CLS numbers, while
                                        // brands are numbered without gaps.
                                        drCls["rule_para"] = "CLS" + (i1 + 1);
                                        drCls["rule_val"] = _no;
                                        _dt.Rows.Add(drCls);
                                    }
                                }

                            }
                            if (gvPubBrand.DtSource != null)
                            {
                                string _brandNo = string.Empty;
                                int j2 = 1;
                                foreach (DataRow dr4 in gvPubBrand.DtSource.Rows)
                                {
                                    _brandNo = SIString.TryStr(dr4["brand_no"]).Trim();
                                    if (_brandNo != string.Empty)
                                    {
                                        DataRow dr5 = _dt.NewRow();
                                        dr5["row_id"] = i;
                                        dr5["rule_para"] = "BRAND" + j2;
                                        dr5["rule_val"] = _brandNo;
                                        _dt.Rows.Add(dr5);

                                        j2++;
                                    }
                                }
                            }

                            k++;
                            // i advances only for tiers that were written, so the rule rows run 1,
                            // 2, 3 without gaps.
                            i++;
                        }
                    }
                }
            }
        }
        #endregion

        #region 获取赠送解析
        // Gift-item rules FI and FG. They use the same three-way split by range as FT and FH, with
        // gift items from gvSendOther in place of certificates.
        if (MasterModel.rule_no == "FI" || MasterModel.rule_no == "FG")
        {
            if (MasterModel.range_flag != "W" && MasterModel.range_flag != "O")
            {
                SetDetailSendData();
                if (gvSendOther.DtSource != null)
                {
                    string item_no = string.Empty;
                    decimal qty = 0;
                    // Unlike certIndex above, j runs across all gvSendOther rows whatever their
                    // row_id, so gift rows under row_id 1 and 2 get BARCODE1/R1 and BARCODE2/R2.
                    int j = 1;
                    int _rowId = 0;
                    foreach (DataRow dr3 in gvSendOther.DtSource.Rows)
                    {
                        item_no = SIString.TryStr(dr3["item_no"]).Trim();
                        qty = SIString.TryDec(dr3["qty"]);
                        _rowId = SIString.TryInt(dr3["row_id"]);
                        if (item_no != string.Empty && qty != 0)
                        {
                            DataRow dr = _dt.NewRow();
                            dr["row_id"] = _rowId;
                            dr["rule_para"] = ("BARCODE" + j);
                            dr["rule_val"] = (item_no);
                            _dt.Rows.Add(dr);
                            DataRow dr1 = _dt.NewRow();
                            dr1["row_id"] = _rowId;
                            dr1["rule_para"] = ("R" + j);
                            dr1["rule_val"] = (qty);
                            _dt.Rows.Add(dr1);
                            //洗衣液需要记住本次操作上次贴的优惠卷数量对应的物料编码
                            if (rdoFG.Checked && cbxDouble.Checked)
                            {
                                // The D entry repeats the gift quantity under the same suffix, and
                                // it is written only when rdoFG and cbxDouble are both checked.
                                DataRow dr2 = _dt.NewRow();
                                dr2["row_id"] = _rowId;
                                dr2["rule_para"] = ("D" + j);
                                dr2["rule_val"] = (qty);
                                _dt.Rows.Add(dr2);
                            }
                            j++;
                        }
                    }
                }
            }
            // FI with range W gives one rule row to each non-blank category, and each holds every
            // tier from gvList. Tier k uses the pairs T{2k-1} = add_amt, T{2k} = full_amt and
            // L{2k-1} = Limit_qty, L{2k} = Limit_amt, so the second kept tier writes T3, T4, L3
            // and L4.
            if (MasterModel.rule_no == "FI" && MasterModel.range_flag == "W")
            {
                SetDetailSendData();
                if (gvList.DtSource != null)
                {
                    int i = 1;
                    foreach (DataRow dr in gvPubCLS.DtSource.Rows)
                    {
                        if (dr["cls_no"].ToString().Trim() == "")
                        {
                            continue;
                        }
                        decimal _fullAmt = 0;
                        decimal _fullAmt3 = 0;
                        decimal _limitAmt = 0;
                        decimal _limitAmt2 = 0;
                        int k = 1;
                        int j1 = 1;
                        int _rowId = 1;
                        foreach (DataRow dr3 in gvList.DtSource.Rows)
                        {
                            _fullAmt = SIString.TryDec(dr3["full_amt"]);
                            _fullAmt3 = SIString.TryDec(dr3["add_amt"]);
                            _limitAmt = SIString.TryDec(dr3["Limit_qty"]);
                            _limitAmt2 = SIString.TryDec(dr3["Limit_amt"]);
                            _rowId = SIString.TryInt(dr3["row_id"]);
                            // A tier is kept when full_amt is non-zero. add_amt and both limits
                            // are written even when they are zero.
                            if (_fullAmt != 0)
                            {
                                DataRow dr2 = _dt.NewRow();
                                dr2["row_id"] = i;
                                dr2["rule_para"] = "T" + (2 * k - 1);
                                dr2["rule_val"] = _fullAmt3;
                                _dt.Rows.Add(dr2);

                                DataRow dr4 = _dt.NewRow();
                                dr4["row_id"] = i;
                                dr4["rule_para"] = "T" + (2 * k);
                                dr4["rule_val"] = _fullAmt;
                                _dt.Rows.Add(dr4);

                                //限购
                                DataRow dr5 = _dt.NewRow();
                                dr5["row_id"] = i;
                                dr5["rule_para"] = "L" + (2 * k - 1);
                                dr5["rule_val"] = _limitAmt;
                                _dt.Rows.Add(dr5);
                                DataRow dr6 = _dt.NewRow();
                                dr6["row_id"] = i;
                                dr6["rule_para"] = "L" + (2 * k);
                                dr6["rule_val"] = _limitAmt2;
                                _dt.Rows.Add(dr6);

                                if (gvSendOther.DtSource != null)
                                {
                                    string item_no = string.Empty;
                                    decimal qty = 0;
                                    DataRow[] drsGiftCertOther = gvSendOther.DtSource.Select("row_id='" + _rowId + "'");
                                    foreach (DataRow dr7 in drsGiftCertOther)
                                    {
                                        item_no = SIString.TryStr(dr7["item_no"]).Trim();
                                        qty = SIString.TryDec(dr7["qty"]);
                                        if (item_no != string.Empty && qty != 0)
                                        {
                                            DataRow drNew = _dt.NewRow();
                                            drNew["row_id"] = i;
                                            // A tier's gift items are tagged with the tier's odd
                                            // threshold as BC{j1}_T{2k-1} and R{j1}_T{2k-1}. j1
                                            // keeps counting across the tiers of the same
                                            // category.
                                            drNew["rule_para"] = ("BC" + j1 + "_T" + (2 * k - 1));
                                            drNew["rule_val"] = (item_no);
                                            _dt.Rows.Add(drNew);
                                            DataRow dr1 = _dt.NewRow();
                                            dr1["row_id"] = i;
                                            dr1["rule_para"] = ("R" + j1 + "_T" + (2 * k - 1));
                                            dr1["rule_val"] = (qty);
                                            _dt.Rows.Add(dr1);
                                            j1++;
                                        }
                                    }
                                }

                                k++;
                            }
                        }
                        i++;
                    }
                }
            }
            // FI with range O gives each gvList tier with full_amt non-zero its own rule row i.
            // The row holds T1 = add_amt, T2 = full_amt, L1, L2, its gifts as BARCODE/R pairs and
            // the shared category and brand lists. k is 1 for every row, so the suffixes never go
            // past 2.
            if (MasterModel.rule_no == "FI" && MasterModel.range_flag == "O")
            {
                SetDetailSendData();
                if (gvList.DtSource != null)
                {
                    int i = 1;
                    foreach (DataRow dr in gvList.DtSource.Rows)
                    {
                        decimal _fullAmt = 0;
                        decimal _fullAmt3 = 0;
                        decimal _limitAmt = 0;
                        decimal _limitAmt2 = 0;
                        int j1 = 1;
                        int k = 1;
                        int _rowId = 1;
                        _fullAmt = SIString.TryDec(dr["full_amt"]);
                        _fullAmt3 = SIString.TryDec(dr["add_amt"]);
                        _limitAmt = SIString.TryDec(dr["Limit_qty"]);
                        _limitAmt2 = SIString.TryDec(dr["Limit_amt"]);
                        _rowId = SIString.TryInt(dr["row_id"]);

                        if (_fullAmt != 0)
                        {
                            DataRow dr2 = _dt.NewRow();
                            dr2["row_id"] = i;
                            dr2["rule_para"] = "T" + k;
                            dr2["rule_val"] = _fullAmt3;
                            _dt.Rows.Add(dr2);

                            DataRow dr4 = _dt.NewRow();
                            dr4["row_id"] = i;
                            dr4["rule_para"] = "T" + (k + 1);
                            dr4["rule_val"] = _fullAmt;
                            _dt.Rows.Add(dr4);

                            DataRow dr5 = _dt.NewRow();
                            dr5["row_id"] = i;
                            dr5["rule_para"] = "L" + k;
                            dr5["rule_val"] = _limitAmt;
                            _dt.Rows.Add(dr5);
                            DataRow dr6 = _dt.NewRow();
                            dr6["row_id"] = i;
                            dr6["rule_para"] = "L" + (k + 1);
                            dr6["rule_val"] = _limitAmt2;
                            _dt.Rows.Add(dr6);

                            if (gvSendOther.DtSource != null)
                            {
                                string item_no = string.Empty;
                                decimal qty = 0;
                                DataRow[] drsGiftCertOther = gvSendOther.DtSource.Select("row_id='" + _rowId + "'");
                                foreach (DataRow dr3 in drsGiftCertOther)
                                {
                                    item_no = SIString.TryStr(dr3["item_no"]).Trim();
                                    qty = SIString.TryDec(dr3["qty"]);
                                    if (item_no != string.Empty && qty != 0)
                                    {
                                        DataRow drNew = _dt.NewRow();
                                        drNew["row_id"] = i;
                                        drNew["rule_para"] = ("BARCODE" + j1);
                                        drNew["rule_val"] = (item_no);
                                        _dt.Rows.Add(drNew);
                                        DataRow dr1 = _dt.NewRow();
                                        dr1["row_id"] = i;
                                        dr1["rule_para"] = ("R" + j1);
                                        dr1["rule_val"] = (qty);
                                        _dt.Rows.Add(dr1);
                                        j1++;
                                    }
                                }
                            }

                            if (gvPubCLS.DtSource != null)
                            {
                                for (int i1 = 0; i1 < gvPubCLS.DtSource.Rows.Count; i1++)
                                {
                                    DataRow dr3 = gvPubCLS.DtSource.Rows[i1];
                                    _no = SIString.TryStr(dr3["cls_no"]).Trim();
                                    if (_no != string.Empty)
                                    {
                                        DataRow drCls = _dt.NewRow();
                                        drCls["row_id"] = i;
                                        drCls["rule_para"] = "CLS" + (i1 + 1);
                                        drCls["rule_val"] = _no;
                                        _dt.Rows.Add(drCls);
                                    }
                                }

                            }
                            if (gvPubBrand.DtSource != null)
                            {
                                string _brandNo = string.Empty;
                                int j2 = 1;
                                foreach (DataRow drBrand in gvPubBrand.DtSource.Rows)
                                {
                                    _brandNo = SIString.TryStr(drBrand["brand_no"]).Trim();
                                    if (_brandNo != string.Empty)
                                    {
                                        DataRow drBrandNew = _dt.NewRow();
                                        drBrandNew["row_id"] = i;
                                        drBrandNew["rule_para"] = "BRAND" + j2;
                                        drBrandNew["rule_val"] = _brandNo;
                                        _dt.Rows.Add(drBrandNew);

                                        j2++;
                                    }
                                }
                            }
                            k++;
                            i++;
                        }
                    }
                }
            }
            // FG with range W follows FI. Per category, tier k writes T{k} = full_qty and the
            // limits L{2k-1} and L{2k}, because k2 is always k - 1; tier 2 gives T2, L3 and L4.
            if (MasterModel.rule_no == "FG" && MasterModel.range_flag == "W")
            {
                SetDetailSendData();
                if (gvList.DtSource != null)
                {
                    int i = 1;
                    foreach (DataRow dr in gvPubCLS.DtSource.Rows)
                    {
                        if (dr["cls_no"].ToString().Trim() == "")
                        {
                            continue;
                        }
                        decimal _fullAmt = 0;
                        decimal _limitAmt = 0;
                        decimal _limitAmt2 = 0;
                        int k = 1;
                        int _rowId = 1;
                        int k2 = 0;
                        int l = 1;
                        foreach (DataRow dr3 in gvList.DtSource.Rows)
                        {
                            _fullAmt = SIString.TryDec(dr3["full_qty"]);
                            _limitAmt = SIString.TryDec(dr3["Limit_qty"]);
                            _limitAmt2 = SIString.TryDec(dr3["Limit_amt"]);
                            _rowId = SIString.TryInt(dr3["row_id"]);
                            if (_fullAmt != 0)
                            {
                                DataRow dr2 = _dt.NewRow();
                                dr2["row_id"] = i;
                                dr2["rule_para"] = "T" + k;
                                dr2["rule_val"] = _fullAmt;
                                _dt.Rows.Add(dr2);

                                DataRow dr5 = _dt.NewRow();
                                dr5["row_id"] = i;
                                dr5["rule_para"] = "L" + (k2 * 2 + 1);
                                dr5["rule_val"] = _limitAmt;
                                _dt.Rows.Add(dr5);
                                DataRow dr6 = _dt.NewRow();
                                dr6["row_id"] = i;
                                dr6["rule_para"] = "L" + (k2 * 2 + 2);
                                dr6["rule_val"] = _limitAmt2;
                                _dt.Rows.Add(dr6);

                                if (gvSendOther.DtSource != null)
                                {
                                    string item_no = string.Empty;
                                    decimal qty = 0;
                                    DataRow[] drsGiftCertOther = gvSendOther.DtSource.Select("row_id='" + _rowId + "'");
                                    foreach (DataRow dr7 in drsGiftCertOther)
                                    {
                                        item_no = SIString.TryStr(dr7["item_no"]).Trim();
                                        qty = SIString.TryDec(dr7["qty"]);
                                        if (item_no != string.Empty && qty != 0)
                                        {
                                            DataRow drNew = _dt.NewRow();
                                            drNew["row_id"] = i;
                                            // Gifts are tagged with the tier as BC{l}_T{k} and
                                            // R{l}_T{k}, with l running across tiers. The optional
                                            // D{l} entry holds the text "1" rather than the
                                            // quantity.
                                            drNew["rule_para"] = ("BC" + l + "_T" + k);
                                            drNew["rule_val"] = (item_no);
                                            _dt.Rows.Add(drNew);
                                            DataRow dr1 = _dt.NewRow();
                                            dr1["row_id"] = i;
                                            dr1["rule_para"] = ("R" + l + "_T" + k);
                                            dr1["rule_val"] = (qty);
                                            _dt.Rows.Add(dr1);
                                            //洗衣液需要记住本次操作上次贴的优惠卷数量对应的物料编码
                                            if (rdoFGWO.Checked && cbxDoubleWO.Checked)
                                            {
                                                DataRow drDouble = _dt.NewRow();
                                                drDouble["row_id"] = i;
                                                drDouble["rule_para"] = ("D" + l);
                                                drDouble["rule_val"] = ("1");
                                                _dt.Rows.Add(drDouble);
                                            }
                                            l++;
                                        }
                                    }
                                }

                                k2++;
                                k++;
                            }
                        }

                        i++;
                    }
                }
            }
            // FG with range O gives one rule row to each gvList tier with full_qty non-zero. The
            // row holds T1, L1, L2, its gifts as BARCODE/R pairs (plus D = "1" under rdoFGWO and
            // cbxDoubleWO) and the shared category and brand lists.
            if (MasterModel.rule_no == "FG" && MasterModel.range_flag == "O")
            {
                SetDetailSendData();
                if (gvList.DtSource != null)
                {
                    int i = 1;
                    foreach (DataRow dr in gvList.DtSource.Rows)
                    {
                        decimal _fullAmt = 0;
                        decimal _limitAmt = 0;
                        decimal _limitAmt2 = 0;
                        int k = 1;
                        int j1 = 1;
                        int _rowId = 1;
                        _fullAmt = SIString.TryDec(dr["full_qty"]);
                        _limitAmt = SIString.TryDec(dr["Limit_qty"]);
                        _limitAmt2 = SIString.TryDec(dr["Limit_amt"]);
                        _rowId = SIString.TryInt(dr["row_id"]);

                        if (_fullAmt != 0)
                        {
                            DataRow dr2 = _dt.NewRow();
                            dr2["row_id"] = i;
                            dr2["rule_para"] = "T" + k;
                            dr2["rule_val"] = _fullAmt;
                            _dt.Rows.Add(dr2);

                            DataRow dr5 = _dt.NewRow();
                            dr5["row_id"] = i;
                            dr5["rule_para"] = "L" + k;
                            dr5["rule_val"] = _limitAmt;
                            _dt.Rows.Add(dr5);
                            DataRow dr6 = _dt.NewRow();
                            dr6["row_id"] = i;
                            dr6["rule_para"] = "L" + (k + 1);
                            dr6["rule_val"] = _limitAmt2;
                            _dt.Rows.Add(dr6);

                            if (gvSendOther.DtSource != null)
                            {
                                string item_no = string.Empty;
                                decimal qty = 0;
                                DataRow[] drsGiftCertOther = gvSendOther.DtSource.Select("row_id='" + _rowId + "'");
                                foreach (DataRow dr3 in drsGiftCertOther)
                                {
                                    item_no = SIString.TryStr(dr3["item_no"]).Trim();
                                    qty = SIString.TryDec(dr3["qty"]);
                                    if (item_no != string.Empty && qty != 0)
                                    {
                                        DataRow drNew = _dt.NewRow();
                                        drNew["row_id"] = i;
                                        drNew["rule_para"] = ("BARCODE" + j1);
                                        drNew["rule_val"] = (item_no);
                                        _dt.Rows.Add(drNew);
                                        DataRow dr1 = _dt.NewRow();
                                        dr1["row_id"] = i;
                                        dr1["rule_para"] = ("R" + j1);
                                        dr1["rule_val"] = (qty);
                                        _dt.Rows.Add(dr1);
                                        //洗衣液需要记住本次操作上次贴的优惠卷数量对应的物料编码
                                        if (rdoFGWO.Checked && cbxDoubleWO.Checked)
                                        {
                                            DataRow drDouble = _dt.NewRow();
                                            drDouble["row_id"] = i;
                                            drDouble["rule_para"] = ("D" + j1);
                                            drDouble["rule_val"] = ("1");
                                            _dt.Rows.Add(drDouble);
                                        }
                                        j1++;
                                    }
                                }
                            }

                            if (gvPubCLS.DtSource != null)
                            {
                                for (int i1 = 0; i1 < gvPubCLS.DtSource.Rows.Count; i1++)
                                {
                                    DataRow dr3 = gvPubCLS.DtSource.Rows[i1];
                                    _no = SIString.TryStr(dr3["cls_no"]).Trim();
                                    if (_no != string.Empty)
                                    {
                                        DataRow drCls = _dt.NewRow();
                                        drCls["row_id"] = i;
                                        drCls["rule_para"] = "CLS" + (i1 + 1);
                                        drCls["rule_val"] = _no;
                                        _dt.Rows.Add(drCls);
                                    }
                                }

                            }
                            if (gvPubBrand.DtSource != null)
                            {
                                string _brandNo = string.Empty;
                                int j2 = 1;
                                foreach (DataRow dr4 in gvPubBrand.DtSource.Rows)
                                {
                                    _brandNo = SIString.TryStr(dr4["brand_no"]).Trim();
                                    if (_brandNo != string.Empty)
                                    {
                                        DataRow drBrandNew = _dt.NewRow();
                                        drBrandNew["row_id"] = i;
                                        drBrandNew["rule_para"] = "BRAND" + j2;
                                        drBrandNew["rule_val"] = _brandNo;
                                        _dt.Rows.Add(drBrandNew);

                                        j2++;
                                    }
                                }
                            }

                            k++;
                            i++;
                        }
                    }
                }
            }
        }
        #endregion

        // If no region produced a row, the save is refused. This is the last check before SavaData
        // writes anything.
        if (_dt.Rows.Count <= 0)
        {
            Alert("明细解析数据为空，异常！", Page);
            return;
        }
        // A plan without a number gets one from PubClass.GetSheetNo with the argument "PS". An
        // existing plan_no is kept, so saving again targets the same plan.
        if (string.IsNullOrEmpty(MasterModel.plan_no))
        {
            MasterModel.plan_no = PubClass.GetSheetNo("PS");
        }
        string _tip = string.Empty;
        // SavaData receives the master model and the whole parsed table, returns whether it
        // succeeded and passes a message back in _tip. That message is shown in both outcomes
        // unless the page closes.
        if (_masterBll.SavaData(MasterModel, _dt, ref _tip))
        {
            #region 保存隐藏域内容
            // After a successful save the grids are cut down to their filled-in rows and rebound,
            // so blank or zero lines left by the user do not come back. For gvSetBCls and GR1 the
            // full_amt test wins when both full_amt and full_qty columns exist.
            if (gvSetBCls.DtSource != null && gvSetBCls.DtSource.Rows.Count > 0)
            {
                if (gvSetBCls.DtSource.Columns.Contains("full_amt"))
                {
                    // Clone copies only the schema, and ImportRow adds copies of the rows whose
                    // amount is above zero. Zero, negative and unconvertible amounts are removed.
                    DataTable _t = gvSetBCls.DtSource.Clone();
                    foreach (DataRow dr in gvSetBCls.DtSource.Rows)
                    {
                        if (SIString.TryDec(dr["full_amt"]) > 0)
                        {
                            _t.ImportRow(dr);
                        }
                    }
                    gvSetBCls.DtSource = _t;
                    gvSetBCls.DataTableBing();
                }
                else if (gvSetBCls.DtSource.Columns.Contains("full_qty"))
                {
                    DataTable _t = gvSetBCls.DtSource.Clone();
                    foreach (DataRow dr in gvSetBCls.DtSource.Rows)
                    {
                        if (SIString.TryDec(dr["full_qty"]) > 0)
                        {
                            _t.ImportRow(dr);
                        }
                    }
                    gvSetBCls.DtSource = _t;
                    gvSetBCls.DataTableBing();
                }
            }
            // GR1 is pruned the same way as gvSetBCls, first by full_amt and otherwise by
            // full_qty.
            if (GR1.DtSource != null && GR1.DtSource.Rows.Count > 0)
            {
                if (GR1.DtSource.Columns.Contains("full_amt"))
                {
                    DataTable _t = GR1.DtSource.Clone();
                    foreach (DataRow dr in GR1.DtSource.Rows)
                    {
                        if (SIString.TryDec(dr["full_amt"]) > 0)
                        {
                            _t.ImportRow(dr);
                        }
                    }
                    GR1.DtSource = _t;
                    GR1.DataTableBing();
                }
                else if (GR1.DtSource.Columns.Contains("full_qty"))
                {
                    DataTable _t = GR1.DtSource.Clone();
                    foreach (DataRow dr in GR1.DtSource.Rows)
                    {
                        if (SIString.TryDec(dr["full_qty"]) > 0)
                        {
                            _t.ImportRow(dr);
                        }
                    }
                    GR1.DtSource = _t;
                    GR1.DataTableBing();
                }
            }
            // gvList is filtered by the first column present in the order full_qty, full_amt,
            // brand_no, cls_no, item_no. A grid with both item_no and full_qty is therefore pruned
            // by full_qty only.
            if (gvList.DtSource != null && gvList.DtSource.Rows.Count > 0)
            {
                if (gvList.DtSource.Columns.Contains("full_qty"))
                {
                    DataTable _t = gvList.DtSource.Clone();
                    foreach (DataRow dr in gvList.DtSource.Rows)
                    {
                        if (SIString.TryDec(dr["full_qty"]) > 0)
                        {
                            _t.ImportRow(dr);
                        }
                    }
                    gvList.DtSource = _t;
                    gvList.DataTableBing();
                }
                else if (gvList.DtSource.Columns.Contains("full_amt"))
                {
                    DataTable _t = gvList.DtSource.Clone();
                    foreach (DataRow dr in gvList.DtSource.Rows)
                    {
                        if (SIString.TryDec(dr["full_amt"]) > 0)
                        {
                            _t.ImportRow(dr);
                        }
                    }
                    gvList.DtSource = _t;
                    gvList.DataTableBing();
                }
                else if (gvList.DtSource.Columns.Contains("brand_no"))
                {
                    DataTable _t = gvList.DtSource.Clone();
                    foreach (DataRow dr in gvList.DtSource.Rows)
                    {
                        // A code row is kept only when both its code and its name are non-empty,
                        // so a code typed without a looked-up name is dropped from the grid.
                        if (SIString.TryStr(dr["brand_no"]) != "" && SIString.TryStr(dr["brand_name"]) != "")
                        {
                            _t.ImportRow(dr);
                        }
                    }
                    gvList.DtSource = _t;
                    gvList.DataTableBing();
                }
                else if (gvList.DtSource.Columns.Contains("cls_no"))
                {
                    DataTable _t = gvList.DtSource.Clone();
                    foreach (DataRow dr in gvList.DtSource.Rows)
                    {
                        if (SIString.TryStr(dr["cls_no"]) != "" && SIString.TryStr(dr["cls_name"]) != "")
                        {
                            _t.ImportRow(dr);
                        }
                    }
                    gvList.DtSource = _t;
                    gvList.DataTableBing();
                }
                else if (gvList.DtSource.Columns.Contains("item_no"))
                {
                    DataTable _t = gvList.DtSource.Clone();
                    foreach (DataRow dr in gvList.DtSource.Rows)
                    {
                        if (SIString.TryStr(dr["item_no"]) != "" && SIString.TryStr(dr["item_name"]) != "")
                        {
                            _t.ImportRow(dr);
                        }
                    }
                    gvList.DtSource = _t;
                    gvList.DataTableBing();
                }
            }
            // gvBrand, gvPubCLS, gvPubBrand and gvSend are pruned the same way, by code and name,
            // each only when it has rows and the code column.
            if (gvBrand.DtSource != null && gvBrand.DtSource.Rows.Count > 0 && gvBrand.DtSource.Columns.Contains("brand_no"))
            {
                DataTable _t = gvBrand.DtSource.Clone();
                foreach (DataRow dr in gvBrand.DtSource.Rows)
                {
                    if (SIString.TryStr(dr["brand_no"]) != "" && SIString.TryStr(dr["brand_name"]) != "")
                    {
                        _t.ImportRow(dr);
                    }
                }
                gvBrand.DtSource = _t;
                gvBrand.DataTableBing();
            }
            if (gvPubCLS.DtSource != null && gvPubCLS.DtSource.Rows.Count > 0 && gvPubCLS.DtSource.Columns.Contains("cls_no"))
            {
                DataTable _t = gvPubCLS.DtSource.Clone();
                foreach (DataRow dr in gvPubCLS.DtSource.Rows)
                {
                    if (SIString.TryStr(dr["cls_no"]) != "" && SIString.TryStr(dr["cls_name"]) != "")
                    {
                        _t.ImportRow(dr);
                    }
                }
                gvPubCLS.DtSource = _t;
                gvPubCLS.DataTableBing();
            }
            if (gvPubBrand.DtSource != null && gvPubBrand.DtSource.Rows.Count > 0 && gvPubBrand.DtSource.Columns.Contains("brand_no"))
            {
                DataTable _t = gvPubBrand.DtSource.Clone();
                foreach (DataRow dr in gvPubBrand.DtSource.Rows)
                {
                    if (SIString.TryStr(dr["brand_no"]) != "" && SIString.TryStr(dr["brand_name"]) != "")
                    {
                        _t.ImportRow(dr);
                    }
                }
                gvPubBrand.DtSource = _t;
                gvPubBrand.DataTableBing();
            }

            if (gvSend.DtSource != null && gvSend.DtSource.Rows.Count > 0 && gvSend.DtSource.Columns.Contains("item_no"))
            {
                DataTable _t = gvSend.DtSource.Clone();
                foreach (DataRow dr in gvSend.DtSource.Rows)
                {
                    if (SIString.TryStr(dr["item_no"]) != "" && SIString.TryStr(dr["item_name"]) != "")
                    {
                        _t.ImportRow(dr);
                    }
                }
                gvSend.DtSource = _t;
                gvSend.DataTableBing();
            }
            #endregion
            // hidIsSave records the outcome: "1" here and "0" on a failed save.
            hidIsSave.Text = "1";
            // With chkM unchecked, gvList is reloaded from the stored detail of the saved plan by
            // plan_no, rule_no and range_flag. This replaces the pruned grid built above, and
            // BindGvSend runs afterwards.
            if (!chkM.Checked)
            {

                DataTable _t = _detailBll.GetDetail(MasterModel.plan_no,
                        MasterModel.rule_no, MasterModel.range_flag);
                gvList.DtSource = _t;
                gvList.DataTableBing();
                BindGvSend();
            }
            // When HIsClose holds "1", a startup script calls parent.close() in the browser after
            // this postback and _tip is not shown; otherwise the save message is displayed.
            if (HIsClose.Value.Equals("1"))
            {
                ScriptManager.RegisterStartupScript(Page,
                    Page.GetType(), "close", "parent.close();", true);
            }
            else
            {
                Alert(_tip, Page);
            }
        }
        else
        {
            // On failure the grids keep their unpruned contents, and the message returned by
            // SavaData explains the refusal.
            hidIsSave.Text = "0";
            Alert(_tip, Page);
        }
    }
    #endregion
}
