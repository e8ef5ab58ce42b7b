/*
 * Fills the grids of a promotion plan's detail view from the plan's rule parameters, which arrive
 * as rows of rule_para, rule_val and row_id. ResetPromoteDetail picks the column set for the main
 * grid gvList from the rule code and range flag, and binds it through one of the Get…Info or
 * GetDetailData readers. It then shows and fills companion grids for gift certificates, send
 * items, tiers and brands. The readers pivot numbered keys such as T1/R1 or BRAND1 into one table
 * row per index and stop at the first missing index. The detail helpers read gvList.DtSource to
 * find the row_id of a given main grid row, so gvList must be bound before the gift, send and
 * brand grids are narrowed to that row, while their matching Other grids keep the full table.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web.UI.WebControls;

using EVMETOR.Common;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.WebControl;

//活动促销攻略、品牌组
public partial class ProCode_Prc_PromotionGuide : BasePage
{
    /// <summary>
    /// 根据促销规则加载相应的gridview头
    /// </summary>
    /// <param name="ruleNo"></param>
    /// <param name="rangeFlag"></param>
    public void ResetPromoteDetail(string planNo, string ruleNo, string rangeFlag)
    {
        // The column set comes from the rule code and range flag; when it is empty the main grid
        // keeps its current columns and data, and only the companion grids below are refreshed.
        List<DataControlField> list = this.GetGridViewColumns(ruleNo, rangeFlag);
        if (list.Count > 0)
        {
            this.gvList.Columns.Clear(); 
            
            foreach (var field in list)
            {
                this.gvList.Columns.Add(field);
            }
            ColumnsSetting.SetGeneralColunms(gvList);
            // The rule tests use String.IndexOf on slash-joined codes, so a branch is taken when
            // ruleNo occurs as a substring of the joined text; FS, FR, MS and MP each match this
            // first test. Ranges W and O read the special per-row layouts, and every other range
            // goes through GetDetailData.
            if ("FS/FR/MS/MP".IndexOf(ruleNo) >= 0 && "W/O".IndexOf(rangeFlag) >=0)
            {
                DataTable dt = GetWOGvListInfo(planNo, ruleNo, rangeFlag);
                // Page size 13 is used for the W/O tier list of these rules, while the FI, FG and
                // FT/FH special layouts below use 8.
                this.gvList.PageSize = 13;
                this.gvList.DtSource = dt;
                this.gvList.DataTableBing();
            }
           else if ("FI".IndexOf(ruleNo) >= 0 && "W/O".IndexOf(rangeFlag) >= 0)
            {
                DataTable dt = GetFISpecialGvListInfo(planNo, ruleNo, rangeFlag);
                this.gvList.PageSize = 8;
                this.gvList.DtSource = dt;
                this.gvList.DataTableBing();
            }
            else if ("FG".IndexOf(ruleNo) >= 0 && "W/O".IndexOf(rangeFlag) >= 0)
            {
                DataTable dt = GetFGSpecialGvListInfo(planNo, ruleNo, rangeFlag);
                this.gvList.PageSize = 8;
                this.gvList.DtSource = dt;
                this.gvList.DataTableBing();
            }
            else if ("FT/FH".IndexOf(ruleNo) >= 0 && "W/O".IndexOf(rangeFlag) >= 0)
            {
                DataTable dt = GetFTFHSpecialGvListInfo(planNo, ruleNo, rangeFlag);
                this.gvList.PageSize = 8;
                this.gvList.DtSource = dt;
                this.gvList.DataTableBing();
            }
            else
            {
                DataTable dt = GetDetailData(planNo, ruleNo, rangeFlag);
                // For the ordinary layout the page size is 13 for the listed rule codes and 8 for
                // the rest. For example, DD uses 13 unless the range is A, and MP uses 13 unless
                // the range is I, where the tier grid gvSetBCls is shown as well.
                if (ruleNo == "DA" || ruleNo == "DQ" || (ruleNo == "DD" && rangeFlag != "A") ||
                   (ruleNo == "PS" || ruleNo == "PQ" || ruleNo == "PE" || ruleNo == "PG"
                    || ruleNo == "MS" || ruleNo == "PV" || ruleNo == "FS" || (ruleNo == "FG" && "W/O".IndexOf(rangeFlag) >= 0)
                    || (ruleNo == "MP" && rangeFlag != "I") || ruleNo == "FR"))
                {
                    this.gvList.PageSize = 13;
                }
                else
                {
                    this.gvList.PageSize = 8;
                }
                gvList.DtSource = dt;
                this.gvList.DataTableBing();
            }
        }

            //促销为满送赠品--确认赠品数据是否正常
            if ("FT/FH".IndexOf(ruleNo) >= 0)
            {
                // For FT and FH the gift certificate grid is shown and the send grid hidden.
                // Ranges W and O read certificates from the special source, and other ranges read
                // the ordinary send data.
                gvGiftCert.Visible = true;
                this.gvSend.Visible = false; //第2个
                DataTable dtSend = null;
                if ("W/O".IndexOf(rangeFlag) >= 0)
                {
                    dtSend = this.GetSpecialGiftCertData(planNo); //特殊的
                }
                else
                    dtSend = this.GetSendData(planNo);
                // gvGiftCertOther keeps the full table while gvGiftCert is narrowed below.
                // gvGiftCert must hold dtSend first, because GetDetailSendCertData clones its
                // schema from gvGiftCert.DtSource.
                bool isSend = false;
                {
                    if (dtSend.Rows.Count > 0)
                    {
                        isSend = true;
                    }
                    gvGiftCert.DtSource = dtSend;
                    gvGiftCertOther.DtSource = dtSend;
                }
                if (isSend)
                {
                    // Only the rows for the first main grid row (rowID 1) are kept, plus rows
                    // whose row_id is 0. For example, if gvList's first row has row_id 2, rows
                    // with row_id 0 or 2 remain.
                    gvGiftCert.DtSource = this.GetDetailSendCertData(dtSend, 1);
                }
                ((BoundFieldEx)gvGiftCert.GetColumn("row_id")).ColVisible = false;
                // The row_id column is hidden before binding, and the cast requires that column to
                // be a BoundFieldEx.
                gvGiftCert.DataTableBing();
            }

            //促销为满赠返券--确认台数据是否正常
            if ("FG/FI".IndexOf(ruleNo) >= 0)
            {
                // FG and FI mirror the FT/FH block with gvSend and gvSendOther, using the special
                // send data for ranges W and O.
                gvSend.Visible = true;

                gvGiftCert.Visible = false;
                DataTable dtSend = null;
                if ("W/O".IndexOf(rangeFlag) >= 0)
                {
                    dtSend = this.GetSpecialSendData(planNo);//特殊的
                }
                else
                    dtSend = this.GetSendData(planNo);
                bool isSend = false;
                {
                    if (dtSend.Rows.Count > 0)
                    {
                        isSend = true;
                    }
                    // As above, gvSend must hold dtSend before GetDetailSendData runs, since that
                    // method copies the schema of gvSend.DtSource.
                    gvSend.DtSource = dtSend;
                    gvSendOther.DtSource = dtSend;
                }
                if (isSend)
                {
                    gvSend.DtSource = this.GetDetailSendData(dtSend, 1);
                }
                ((BoundFieldEx)gvSend.GetColumn("row_id")).ColVisible = false;
                gvSend.DataTableBing();
            }

            else
            {
                // For every other rule the send grid loses its data source. For FT and FH this
                // runs after the gift block, so gvSend ends up both hidden and unbound.
                gvSend.DtSource = null;
            }

            // DM also matches the broader block below, which rebuilds and rebinds gvSetBCls with
            // padding, so the binding made here is replaced by that one.
            if (ruleNo == "DM")
            {
                this.gvSetBCls.Visible = true;
                List<DataControlField> listSetBCls = GetGridViewColumsBCls(ruleNo, rangeFlag);
                if (listSetBCls.Count > 0)
                {
                    this.gvSetBCls.Columns.Clear();
                    foreach (var field in listSetBCls)
                    {
                        this.gvSetBCls.Columns.Add(field);
                    }
                    ColumnsSetting.SetGeneralColunms(gvSetBCls);
                    DataTable dt = GetBCLS(planNo, ruleNo, rangeFlag);
                    this.gvSetBCls.PageSize = 8;
                    this.gvSetBCls.DtSource = dt;
                    this.gvSetBCls.DataTableBing();
                }
            }

            if (ruleNo == "MP" && rangeFlag == "I")
            {
                this.gvSetBCls.Visible = true;
                List<DataControlField> listSetBCls = GetGridViewColumsBCls(ruleNo, rangeFlag);
                if (listSetBCls.Count > 0)
                {
                    this.gvSetBCls.Columns.Clear();
                    foreach (var field in listSetBCls)
                    {
                        this.gvSetBCls.Columns.Add(field);
                    }
                    ColumnsSetting.SetGeneralColunms(gvSetBCls);
                    DataTable dt = GetBCLS(planNo, ruleNo, rangeFlag);
                    this.gvSetBCls.PageSize = 8;
                    this.gvSetBCls.DtSource = dt;
                    this.gvSetBCls.DataTableBing();
                }
            }

            // This is the tier grid for MA, MQ and DM, and for MP or FV with range I. Any other
            // rule leaves gvSetBCls without a data source but does not change its visibility.
            if ("MA/MQ/DM".IndexOf(ruleNo) >= 0 || ((ruleNo == "MP" || ruleNo == "FV") && rangeFlag == "I"))
            {
                this.gvSetBCls.Visible = true;
                List<DataControlField> listSetBCls = GetGridViewColumsBCls(ruleNo, rangeFlag);
                if (listSetBCls.Count > 0)
                {
                    this.gvSetBCls.Columns.Clear();
                    foreach (var field in listSetBCls)
                    {
                        this.gvSetBCls.Columns.Add(field);
                    }
                    ColumnsSetting.SetGeneralColunms(gvSetBCls);
                    DataTable dt = GetBCLS(planNo, ruleNo, rangeFlag);
                    // DM, MP and FV use pages of 8 rows, while MA and MQ use pages of 13.
                    if (ruleNo == "DM" || ruleNo == "MP" || ruleNo == "FV")
                    {
                        this.gvSetBCls.PageSize = 8;
                    }
                    else
                    {
                        this.gvSetBCls.PageSize = 13;
                    }
                    // Blank rows are appended until the table fills one page; for example, 3 tiers
                    // with a page size of 13 add 10 empty rows. When there are already at least as
                    // many tiers as the page size, nothing is added. Setting exactly three cells
                    // relies on GetBCLS returning row_id plus two value columns for these rules.
                    int count = dt.Rows.Count;
                    for (int i = 0; i < (gvSetBCls.PageSize - count); i++)
                    {
                        DataRow dr = dt.NewRow();
                        dr[0] = "";
                        dr[1] = "";
                        dr[2] = "";
                        dt.Rows.Add(dr);
                    }
                    this.gvSetBCls.DtSource = dt;
                    this.gvSetBCls.DataTableBing();
                }
            }
            else
            {
                this.gvSetBCls.DtSource = null;
            }

            if (ruleNo == "MT" && "C/B/I".IndexOf(rangeFlag) >= 0)
            {
                this.GR1.Visible = true;
                List<DataControlField> listSetBCls = GetGridViewColumsBCls(ruleNo, rangeFlag);
                if (listSetBCls.Count > 0)
                {
                    GR1.Columns.Clear();
                    foreach (var field in listSetBCls)
                    {
                        GR1.Columns.Add(field);
                    }
                    ColumnsSetting.SetGeneralColunms(GR1);
                    DataTable dt = GetBCLS(planNo, ruleNo, rangeFlag);
                    // ruleNo is always MT inside this block, so GR1 always gets a page size of 8
                    // and is padded to 8 rows.
                    if (ruleNo == "DM" || ruleNo == "MP" || ruleNo == "MT")
                    {
                        this.GR1.PageSize = 8;
                    }
                    else
                    {
                        this.GR1.PageSize = 13;
                    }
                    int count = dt.Rows.Count;
                    for (int i = 0; i < (GR1.PageSize - count); i++)
                    {
                        DataRow dr = dt.NewRow();
                        dr[0] = "";
                        dr[1] = "";
                        dr[2] = "";
                        dt.Rows.Add(dr);
                    }
                    GR1.DtSource = dt;
                    GR1.DataTableBing();
                }
            }
            else
            {
                this.GR1.DtSource = null;
            }

            if ("MD".IndexOf(ruleNo) >= 0)
            {
                // For the brand grid, gvBrandOther keeps every brand row of the plan and gvBrand
                // shows only the rows of the first main grid row.
                gvBrand.Visible = true;
                List<DataControlField> listBrand = GetGridViewColumsBCls(ruleNo, rangeFlag);
                if (listBrand.Count > 0)
                {
                    gvBrand.Columns.Clear();
                    foreach (var field in listBrand)
                    {
                        gvBrand.Columns.Add(field);
                    }
                    ColumnsSetting.SetGeneralColunms(gvBrand);
                    //多品牌的GridView
                    DataTable dtBrand = GetBrandData(planNo, ruleNo, rangeFlag);
                    this.hidtxtSelectsGvlistRowID.Text = "";
                    this.hidtxtSelectsRowID.Text = "";
                    if (IsRightToUpdate && this.IsNew)
                    {
                        // With update rights, a new plan gets one extra blank row before the
                        // count, so isHav becomes true even when no brands are stored. The row
                        // added after the count is appended for any plan with update rights, so a
                        // new plan with update rights gets two added rows.
                        dtBrand.Rows.Add(this.SetColNumber(dtBrand.NewRow()));
                    }
                    bool isHav = false;
                    if (dtBrand.Rows.Count > 0)
                    {
                        isHav = true;
                    }
                    if (IsRightToUpdate)
                    {
                        dtBrand.Rows.Add(this.SetColNumber(dtBrand.NewRow()));
                    }
                    this.gvBrand.DtSource = dtBrand;
                    this.gvBrandOther.DtSource = dtBrand;
                    if (isHav)
                    {
                        // gvBrand's table must still be dtBrand at this point, because
                        // GetDetailBrandData clones its schema from gvBrand.DtSource.
                        this.gvBrand.DtSource = this.GetDetailBrandData(dtBrand, 1);
                    }
                    gvBrand.DataTableBing();
                    gvBrandOther.DataTableBing();
                }

            }
    }

    /// <summary>
    /// Builds a table of brand rows (row_id, brand_no, brand_name) from the plan's key/value
    /// parameters; rule MD also gets a discount column filled from the matching R key.
    /// </summary>
    public DataTable GetBrandData(string planNo, string ruleNo, string rangeFlag)
    {
        int j = 1;
        //是否要實際的取出明紺檔的brand_name有成網
        DataTable dtNew = new DataTable();
        dtNew.Columns.Add(new DataColumn("row_id"));
        dtNew.Columns.Add(new DataColumn("brand_no"));
        dtNew.Columns.Add(new DataColumn("brand_name"));
        if (ruleNo != "MD")
        {
            // For rules other than MD, row_ids from 1 up to the number of parameter rows are
            // scanned. Each pass selects the rows of that row_id whose rule_para is like brand%
            // and keeps those with a non-blank brand_name, taking brand_no from rule_val. For
            // example, 6 parameter rows give 6 passes even if only row_ids 1 and 2 exist.
            DataTable dt = _detailBll.GetbrandData(planNo, ruleNo, rangeFlag);
            if (dt.Rows.Count <= 0)
            {
                return dtNew;
            }
            while (j <= dt.Rows.Count)
            {
                // GetbrandData is called again on every pass rather than reusing dt, so N
                // parameter rows lead to N further calls.
                DataRow[] drs = _detailBll.GetbrandData(planNo, ruleNo, rangeFlag).Select("(rule_para like 'brand%' and row_id = '" + j + "')");
                if (drs.Length > 0)
                {
                    foreach (var field in drs)
                    {
                        if (field["brand_name"].ToString().Trim() != string.Empty)
                        {
                            DataRow drNew = dtNew.NewRow();
                            drNew["brand_no"] = field["rule_val"].ToString();
                            drNew["brand_name"] = field["brand_name"].ToString(); ;
                            drNew["row_id"] = field["row_id"].ToString();
                            dtNew.Rows.Add(drNew);
                        }
                    }
                }
                j++;
            }
        }
        else
        {
            dtNew.Columns.Add(new DataColumn("discount"));
            int rowId = 1;
            // For MD the parameters are read once and split by row_id, starting at 1 and stopping
            // at the first row_id with no rows. A gap such as row_ids 1 and 3 without 2 therefore
            // ends the scan after row_id 1.
            DataTable dtA = _detailBll.GetbrandData(planNo, ruleNo, rangeFlag);
            while (true)
            {
                // Each pass filters a copy of the parameter table through a DataView, leaving dtA
                // itself unchanged.
                DataTable dt = new DataView(dtA.Copy(), "row_id='" + rowId.ToString() + "'", "", DataViewRowState.CurrentRows).ToTable();
                if (dt.Rows.Count > 0)
                {
                    int j1 = 1;
                    // Within one row_id, BRANDn and Rn are paired for n = 1, 2, and so on until
                    // neither key exists, and a pair with only one of the two keys still produces
                    // a row. For example, BRAND1, R1 and BRAND2 give two rows, the second without
                    // a discount.
                    while (true)
                    {
                        DataRow drNew = dtNew.NewRow();
                        drNew["row_id"] = rowId.ToString();
                        DataTable dt1 = new DataView(dt.Copy(), "rule_para='BRAND" + j1.ToString() + "'", "", DataViewRowState.CurrentRows).ToTable();
                        if (dt1.Rows.Count > 0)
                        {
                            drNew["brand_no"] = dt1.Rows[0]["rule_val"].ToString();
                            drNew["brand_name"] = dt1.Rows[0]["brand_name"].ToString();
                        }
                        DataTable dt2 = new DataView(dt.Copy(), "rule_para='R" + j1.ToString() + "'", "", DataViewRowState.CurrentRows).ToTable();
                        if (dt2.Rows.Count > 0)
                        {
                            drNew["discount"] = dt2.Rows[0]["rule_val"].ToString();
                        }
                        // The check comes before the Add, so the empty row built for the first
                        // missing n is discarded.
                        if (dt1.Rows.Count == 0 && dt2.Rows.Count == 0)
                        {
                            break;//退出循环
                        }
                        j1++;
                        dtNew.Rows.Add(drNew);
                    }
                    rowId++;
                }
                else
                {
                    break; //退出循环
                }
            }
        }
        return dtNew;
    }

    /// <summary>
    /// Pivots the plan's T and R parameters into one tier row per index: Tn becomes the threshold
    /// column and Rn the value column, with column names chosen by the rule code.
    /// </summary>
    public DataTable GetBCLS(string planNo, string ruleNo, string rangeFlag)
    {
        // rangeFlag is not used here; the T and R rows come from GetDetail(planNo) with no row_id
        // filter.
        DataRow[] drsR = _detailBll.GetDetail(planNo).Select(" (rule_para like 'T%') or (rule_para like 'R%') ");

        DataTable dtNew = new DataTable();
        dtNew.Columns.Add(new DataColumn("row_id"));
        if ("MQ/DM".IndexOf(ruleNo) >= 0)
        {
            dtNew.Columns.Add(new DataColumn("full_qty"));
            dtNew.Columns.Add(new DataColumn("discount"));
        }
        else if (ruleNo == "MA")
        {
            dtNew.Columns.Add(new DataColumn("full_amt"));
            dtNew.Columns.Add(new DataColumn("discount"));
        }
        else if (ruleNo == "MP")
        {
            dtNew.Columns.Add(new DataColumn("full_qty"));
            dtNew.Columns.Add(new DataColumn("send_qty"));
        }
        else if (ruleNo == "MT")
        {
            dtNew.Columns.Add(new DataColumn("full_qty"));
            dtNew.Columns.Add(new DataColumn("spec_price"));
        }
        else if (ruleNo == "FV")
        {
            dtNew.Columns.Add(new DataColumn("full_amt"));
            dtNew.Columns.Add(new DataColumn("reduce_amt"));
        }
        int i = 1;
        // Indices are read from 1 upward and the loop stops at the first index missing either key.
        // For example, T1, R1, T2, R2, T4 and R4 give two rows, and T4/R4 are never reached. Only
        // the first match for each key is used.
        while (true)
        {
            string Tn = "T" + i.ToString();
            string T1 = "";
            string Rn = "R" + i.ToString();
            string R1 = "";
            bool isHas1 = false;
            bool isHas2 = false;
            foreach (var field in drsR)
            {
                if (field["rule_para"].ToString().Trim() == Tn)
                {
                    isHas1 = true;
                    T1 = field["rule_val"].ToString();
                    break;
                }
            }
            foreach (var field in drsR)
            {
                if (field["rule_para"].ToString().Trim() == Rn)
                {
                    isHas2 = true;
                    R1 = field["rule_val"].ToString();
                    break;
                }
            }
            if (isHas1 && isHas2)
            {
                DataRow drNew = dtNew.NewRow();
                // row_id is the tier index as text, so the rows are numbered 1, 2, 3 in order.
                drNew["row_id"] = SIString.TryStr(i);
                if ("MQ/DM".IndexOf(ruleNo) >= 0)
                {
                    drNew["full_qty"] = T1;
                    drNew["discount"] = R1;
                }
                else if (ruleNo == "MA")
                {
                    drNew["full_amt"] = T1;
                    drNew["discount"] = R1;
                }
                else if (ruleNo == "MP")
                {
                    drNew["full_qty"] = T1;
                    drNew["send_qty"] = R1;
                }
                else if (ruleNo == "MT")
                {
                    drNew["full_qty"] = T1;
                    drNew["spec_price"] = R1;
                }
                else if (ruleNo == "FV")
                {
                    drNew["full_amt"] = T1;
                    drNew["reduce_amt"] = R1;
                }
                dtNew.Rows.Add(drNew);
                i++;
            }
            else
            {
                break;
            }
        }

        return dtNew;
    }

    /// <summary>
    /// 不為特殊的活動獲取GvList的值
    /// </summary>
    /// <returns></returns>
    public DataTable GetWOGvListInfo(string planNo, string ruleNo, string rangeFlag)
    {
        DataRow[] drs = _detailBll.GetWOGvListInfo(planNo).Select(" (rule_para like 'T%') or (rule_para like 'R%') and row_id='1' ");
        DataTable dtNew = new DataTable();
        dtNew.Columns.Add(new DataColumn("row_id"));
        // For FI the Limit_qty and Limit_amt columns are created, but this method leaves them
        // empty; the FI special layout is the one that fills them.
        if ("FS/FR".IndexOf(ruleNo) >= 0)
        {
            dtNew.Columns.Add(new DataColumn("full_amt"));
            dtNew.Columns.Add(new DataColumn("send_amt"));
        }
        else if ("FI".IndexOf(ruleNo) >= 0)
        {
            dtNew.Columns.Add(new DataColumn("full_amt"));
            dtNew.Columns.Add(new DataColumn("add_amt"));
            dtNew.Columns.Add(new DataColumn("Limit_qty"));
            dtNew.Columns.Add(new DataColumn("Limit_amt"));
        }
        else if ("MS".IndexOf(ruleNo) >= 0)
        {
            dtNew.Columns.Add(new DataColumn("full_qty"));
            dtNew.Columns.Add(new DataColumn("pay_amt"));
        }
        else if ("MP".IndexOf(ruleNo) >= 0)
        {
            dtNew.Columns.Add(new DataColumn("full_qty"));
            dtNew.Columns.Add(new DataColumn("send_qty"));
        }

        // This is the same T/R pivot as GetBCLS, stopping at the first index missing either key.
        int i = 1;
        while (true)
        {
            string Tn = "T" + i.ToString();
            string T1 = "";
            string Rn = "R" + i.ToString();
            string R1 = "";
            bool isHas1 = false;
            bool isHas2 = false;
            foreach (var field in drs)
            {
                if (field["rule_para"].ToString().Trim() == Tn)
                {
                    isHas1 = true;
                    T1 = field["rule_val"].ToString();

                    break;
                }
            }
            foreach (var field in drs)
            {
                if (field["rule_para"].ToString().Trim() == Rn)
                {
                    isHas2 = true;
                    R1 = field["rule_val"].ToString();
                    break;
                }
            }

            if (isHas1 && isHas2)
            {
                DataRow drNew = dtNew.NewRow();
                // Every tier produced here gets row_id 1, whatever index it came from.
                drNew["row_id"] = '1';
                if ("FS/FR".IndexOf(ruleNo) >= 0)
                {
                    drNew["full_amt"] = T1;
                    drNew["send_amt"] = R1;
                }
                else if ("FI".IndexOf(ruleNo) >= 0)
                {
                    drNew["full_amt"] = T1;
                    drNew["add_amt"] = R1;
                }
                else if ("MS".IndexOf(ruleNo) >= 0)
                {
                    drNew["full_qty"] = T1;
                    drNew["pay_amt"] = R1;
                }
                else if ("MP".IndexOf(ruleNo) >= 0)
                {
                    drNew["full_qty"] = T1;
                    drNew["send_qty"] = R1;
                }
                dtNew.Rows.Add(drNew);
                i++;

            }
            else
            {
                break;
            }
        }

        return dtNew;
    }

    /// <summary>
    /// 为特殊的FI活动准备Gvlist的数据
    /// 注：row_id代表第几台指定券
    /// </summary>
    /// <returns></returns>
    public DataTable GetFISpecialGvListInfo(string planNo, string ruleNo, string rangeFlag)
    {
        // Reads FI parameters per row_id group. Each group holds pairs of T keys, and its L keys
        // give the quantity and amount limits for each pair.
        DataTable dtNew = new DataTable();
        int j = 1;//代表分类台数
        dtNew.Columns.Add(new DataColumn("row_id"));
        if ("FI".IndexOf(ruleNo) >= 0)
        {
            dtNew.Columns.Add(new DataColumn("full_amt"));
            dtNew.Columns.Add(new DataColumn("add_amt"));
            dtNew.Columns.Add(new DataColumn("Limit_qty"));
            dtNew.Columns.Add(new DataColumn("Limit_amt"));
        }
        DataRow[] drs;
        // For range W only row_id 1 is read. For other ranges row_ids 1, 2, and so on are read
        // until a row_id with no matching rows; for example, rows for row_ids 1 and 2 produce
        // their tiers, and an empty row_id 3 ends the loop.
        do
        {
            drs = _detailBll.GetWOGvListInfo(planNo).Select(" ((rule_para like 'T%') or (rule_para like 'R%') or (rule_para like 'L%')) and row_id='" + j + "' ");
            int i = 1;//指定券以组为单位。
            int count = 0;//L1，L2 L3 L4
            while (drs.Length > 0)
            {
                // Keys step in pairs. For i=1 the row reads T1 and T2; for i=2 it reads T3 and T4;
                // for i=3 it reads T5 and T6.
                string Tn = "T" + (2 * i - 1);
                string T1 = "";
                string Rn = "T" + (2 * i);
                string R1 = "";
                // count always equals i - 1, so the limit keys follow the pair: L1/L2 for the
                // first pair and L3/L4 for the second.
                string Ln = "L" + (count * 2 + 1);
                string L1 = "";
                string Lm = "L" + (count * 2 + 2);
                string L2 = "";
                bool isHas1 = false;
                bool isHas2 = false;
                // The even key T(2i) supplies full_amt and must match exactly. The odd key T(2i-1)
                // supplies add_amt and is compared on the text before any underscore, so a suffix
                // after an underscore is ignored.
                foreach (var field in drs)
                {
                    if (field["rule_para"].ToString().Trim() == Rn)
                    {
                        isHas1 = true;
                        R1 = field["rule_val"].ToString();
                        break;
                    }

                }
                foreach (var field in drs)
                {
                    if (field["rule_para"].ToString().Trim().Split('_')[0] == Tn)
                    {
                        isHas2 = true;
                        T1 = field["rule_val"].ToString();
                        break;
                    }
                }
                foreach (var field in drs)
                {
                    if (field["rule_para"].ToString().Trim() == Ln)
                    {
                        L1 = field["rule_val"].ToString();
                        break;
                    }
                }
                foreach (var field in drs)
                {
                    if (field["rule_para"].ToString().Trim() == Lm)
                    {
                        L2 = field["rule_val"].ToString();
                        break;
                    }
                }
                // A pair needs both T keys, while limit keys are optional and stay empty when
                // missing. The first incomplete pair ends the current row_id group.
                if (isHas1 && isHas2)
                {
                    DataRow drNew = dtNew.NewRow();
                    if (rangeFlag == "W")
                    {
                        // For range W, row_id follows the pair index: 1, 3, 5 for i = 1, 2, 3.
                        // Otherwise it is the row_id being read.
                        drNew["row_id"] = SIString.TryStr(2 * i - 1);
                    }
                    else
                    {
                        drNew["row_id"] = SIString.TryStr(j);
                    }
                    if ("FI".IndexOf(ruleNo) >= 0)
                    {
                        drNew["full_amt"] = R1;
                        drNew["add_amt"] = T1;
                        drNew["Limit_qty"] = L1;
                        drNew["Limit_amt"] = L2;
                    }
                    dtNew.Rows.Add(drNew);
                    i++;
                    count++;
                }
                else
                {
                    break;
                }
            }
            j++;
        }
        while (!(rangeFlag == "W") && drs.Length > 0);
        return dtNew;
    }


    /// <summary>
    /// 为特殊的FT/FH活动准备Gvlist的数据
    /// 注：row_id代表第几台指定券
    /// </summary>
    /// <returns></returns>
    public DataTable GetFTFHSpecialGvListInfo(string planNo, string ruleNo, string rangeFlag)
    {
        // For FT and FH, each T key in turn becomes one full_amt row. Keys are compared on the
        // text before any underscore and read from T1 until the first missing index.
        DataTable dtNew = new DataTable();
        int j = 1;//代表分类台数
        dtNew.Columns.Add(new DataColumn("row_id"));
        if ("FT/FH".IndexOf(ruleNo) >= 0)
        {
            dtNew.Columns.Add(new DataColumn("full_amt"));
        }
        DataRow[] drs;
        do
        {
            drs = _detailBll.GetWOGvListInfo(planNo).Select(" (rule_para like 'T%')  and row_id='" + j + "' ");
            int i = 1;//指定券以组为单位。
            while (drs.Length > 0)
            {
                string Tn = "T" + i;
                string T1 = "";

                bool isHas1 = false;
                foreach (var field in drs)
                {
                    if (field["rule_para"].ToString().Trim().Split('_')[0] == Tn)
                    {
                        isHas1 = true;
                        T1 = field["rule_val"].ToString();
                        break;
                    }
                }

                if (isHas1)
                {
                    DataRow drNew = dtNew.NewRow();
                    // For range W the row_id is the key index (T1 gives 1, T2 gives 2) and only
                    // row_id 1 is read. Otherwise it is the row_id group being read, so several T
                    // keys in one group share it.
                    if (rangeFlag == "W")
                    {
                        drNew["row_id"] = SIString.TryStr(i);
                    }
                    else
                    {
                        drNew["row_id"] = SIString.TryStr(j);
                    }
                    if ("FT/FH".IndexOf(ruleNo) >= 0)
                    {
                        drNew["full_amt"] = T1;
                    }
                    dtNew.Rows.Add(drNew);
                    i++;
                }
                else
                {
                    break;
                }
            }
            j++;
        }
        while (!(rangeFlag == "W") && drs.Length > 0);
        return dtNew;
    }



    /// <summary>
    /// 为特殊的FG活动准备Gvlist的数据
    /// 注：row_id代表第几台指定券
    /// </summary>
    /// <returns></returns>
    public DataTable GetFGSpecialGvListInfo(string planNo, string ruleNo, string rangeFlag)
    {
        // For FG, Tn gives full_qty and the limit pair L(2i-1)/L(2i) gives Limit_qty and
        // Limit_amt. Only the T key is required, and missing limits leave the fields empty.
        DataTable dtNew = new DataTable();
        int j = 1;//代表分类台数
        dtNew.Columns.Add(new DataColumn("row_id"));
        if ("FG".IndexOf(ruleNo) >= 0)
        {
            dtNew.Columns.Add(new DataColumn("full_qty"));
            dtNew.Columns.Add(new DataColumn("Limit_qty"));
            dtNew.Columns.Add(new DataColumn("Limit_amt"));
        }
        DataRow[] drs;
        do
        {
            drs = _detailBll.GetWOGvListInfo(planNo).Select(" ((rule_para like 'T%') or (rule_para like 'R%') or (rule_para like 'L%')) and row_id='" + j + "' ");
            int i = 1;//指定券以组为单位。
            while (drs.Length > 0)
            {
                string Tn = "T" + i;
                string T1 = "";
                // The limit keys shift with i. For i=1 they are L1 and L2; for i=2, L3 and L4; for
                // i=3, L5 and L6. Missing limits leave the fields empty.
                string Rn = "L" + (2 * i - 1);
                string R1 = "";
                string Ln = "L" + (2 * i);
                string L1 = "";
                bool isHas1 = false;
                foreach (var field in drs)
                {
                    if (field["rule_para"].ToString().Trim() == Tn)
                    {
                        isHas1 = true;
                        T1 = field["rule_val"].ToString();
                        break;
                    }

                }
                foreach (var field in drs)
                {
                    if (field["rule_para"].ToString().Trim() == Rn)
                    {
                        R1 = field["rule_val"].ToString();
                        break;
                    }
                }
                foreach (var field in drs)
                {
                    if (field["rule_para"].ToString().Trim() == Ln)
                    {
                        L1 = field["rule_val"].ToString();
                        break;
                    }
                }

                if (isHas1)
                {
                    DataRow drNew = dtNew.NewRow();
                    // The row_id follows the same rule as the FT/FH layout: the key index for
                    // range W, otherwise the row_id group.
                    if (rangeFlag == "W")
                    {
                        drNew["row_id"] = SIString.TryStr(i);
                    }
                    else
                    {
                        drNew["row_id"] = SIString.TryStr(j);
                    }
                    if ("FG".IndexOf(ruleNo) >= 0)
                    {
                        drNew["full_qty"] = T1;
                        drNew["Limit_qty"] = R1;
                        drNew["Limit_amt"] = L1;
                    }
                    dtNew.Rows.Add(drNew);
                    i++;
                }
                else
                {
                    break;
                }
            }
            j++;
        }
        while (!(rangeFlag == "W") && drs.Length > 0);
        return dtNew;
    }


    /// <summary>
    /// Reads the ordinary detail table. For DD with range A, an empty result gets one row prepared
    /// by SetColNumber, so the grid is never bound to an empty table in that case.
    /// </summary>
    public DataTable GetDetailData(string planNo, string ruleNo, string rangeFlag)
    {
        DataTable dtDetail = this._detailBll.GetDetail(planNo, ruleNo, rangeFlag);
        if (rangeFlag == "A" && ruleNo == "DD")
        {
            if (dtDetail.Rows.Count == 0)
            {
                dtDetail.Rows.Add(this.SetColNumber(dtDetail.NewRow()));
            }
        }
        return dtDetail;
    }

    /// <summary>
    /// Returns the certificate rows that belong to one main grid row. rowID is a 1-based position
    /// in gvList, mapped to that row's row_id, and rows with row_id 0 or that row_id are copied.
    /// The result has gvGiftCert's current schema and is empty when either table is empty or the
    /// mapped row_id is 0.
    /// </summary>
    public DataTable GetDetailSendCertData(DataTable dtsend, int rowID)
    {
        DataTable dt = this.gvGiftCert.DtSource.Clone();
        int gr_rowid = 0;
        int i_row_id = this.gvList.GetColIndex("row_id");
        if (gvList.DtSource.Rows.Count > 0 && dtsend.Rows.Count > 0)
        {

            gr_rowid = SIString.TryInt(GetGvlistRowID(rowID));
            if (gr_rowid == 0) return dt;
            // For example, with rowID 1 and a first gvList row whose row_id is 3, the rows with
            // row_id 0 or 3 are imported in their original order.
            DataRow[] drsend = dtsend.Select("(row_id = 0 or row_id = '" + gr_rowid + "')");
            if (drsend.Length > 0)
            {
                foreach (var field in drsend)
                {
                    dt.ImportRow(field);
                }

                return dt;
            }
        }
        return dt;
    }

    /// <summary>
    /// Makes the same selection as GetDetailSendCertData for the send grid, with the schema taken
    /// from gvSend.DtSource.
    /// </summary>
    public DataTable GetDetailSendData(DataTable dtsend, int rowID)
    {
        DataTable dt = this.gvSend.DtSource.Clone();
        int gr_rowid = 0;
        int i_row_id = this.gvList.GetColIndex("row_id");
        if (gvList.DtSource.Rows.Count > 0 && dtsend.Rows.Count > 0)
        {

            gr_rowid = SIString.TryInt(GetGvlistRowID(rowID));
            if (gr_rowid == 0) return dt;
            DataRow[] drsend = dtsend.Select("(row_id = 0 or row_id = '" + gr_rowid + "')");
            if (drsend.Length > 0)
            {
                foreach (var field in drsend)
                {
                    dt.ImportRow(field);
                }
                return dt;
            }
        }
        return dt;
    }

    /// <summary>
    /// This is the brand counterpart. Only rows whose row_id equals the mapped main row's row_id
    /// are copied, with no row_id 0 rows, and the schema comes from gvBrand.DtSource.
    /// </summary>
    public DataTable GetDetailBrandData(DataTable dtBrand, int rowID)
    {
        DataTable dt = gvBrand.DtSource.Clone();
        int gr_rowid = 0;
        int i_row_id = gvBrand.GetColIndex("row_id");
        if (gvList.DtSource.Rows.Count > 0 && dtBrand.Rows.Count > 0)
        {

            gr_rowid = SIString.TryInt(GetGvlistRowID(rowID));
            if (gr_rowid == 0) 
                return dt;
            DataRow[] drsend = dtBrand.Select("( row_id = '"+ gr_rowid + "')");

            if (drsend.Length > 0)
            {
                foreach (var field in drsend)
                {
                    dt.ImportRow(field);
                }
                return dt;
            }
        }
        return dt;
    }

    /// <summary>
    /// Maps a 1-based position in gvList to that row's row_id text, returning "0" for a position
    /// below 1, an empty grid or a blank row_id. Positions past the last row are not checked, so
    /// callers must stay within the row count.
    /// </summary>
    public string GetGvlistRowID(int rowID)
    {
        if (rowID <= 0) return "0";
        int i_row_id = this.gvList.GetColIndex("row_id");
        string gr_rowid = "0";
        if (gvList.DtSource.Rows.Count > 0)
        {
            gr_rowid = gvList.DtSource.Rows[rowID - 1]["row_id"].ToString();
            if (gr_rowid == "") return "0";
        }
        return gr_rowid;
    }

    /// <summary>
    /// Copies edits from gvBrand back into gvBrandOther. The row_id of gvBrand's first row names
    /// the group, all gvBrandOther rows of that group are removed, then every gvBrand row is
    /// imported and gvBrandOther is rebound.
    /// </summary>
    public void SetDetailBrandData()
    {
        if (gvBrand.DtSource.Rows.Count > 0)
        {
            DataRow dr = gvBrand.DtSource.Rows[0];
            int row_id;
            if (gvBrand.DtSource.Columns.Contains("row_id"))
            {
                row_id = SIString.TryInt(dr["row_id"]);
            }
            else
            {
                return;
            }
            // Removing before importing keeps the group from appearing twice, and when no rows of
            // the group exist yet the gvBrand rows are simply appended. Nothing happens if gvBrand
            // is empty or has no row_id column.
            DataRow[] drRows = gvBrandOther.DtSource.Select("(row_id = '" + row_id + "')");
            if (drRows.Length > 0)
            {
                foreach (var field in drRows)
                {
                    gvBrandOther.DtSource.Rows.Remove(field);
                }

                DataRow[] drsnew = gvBrand.DtSource.Select();
                foreach (var field in drsnew)
                {
                    gvBrandOther.DtSource.ImportRow(field);
                }
                gvBrandOther.DataTableBing();
            }
            else
            {
                DataRow[] drsnew = gvBrand.DtSource.Select();
                foreach (var field in drsnew)
                {
                    gvBrandOther.DtSource.ImportRow(field);
                }
                gvBrandOther.DataTableBing();
            }
        }


    }
}
