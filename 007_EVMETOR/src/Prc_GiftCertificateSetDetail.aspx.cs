/*
 * Runs a web form for creating or editing one gift certificate definition. It covers base fields,
 * validity rules, weekday flags, the branches allowed to issue or redeem it, the goods, categories
 * or brands it applies to, and how certificate numbers are generated. On first load it takes the
 * code from the parCertCode query value and stores it in hidCertCode, which carries it across
 * postbacks; a blank code means a new certificate and a filled one means an edit. The three grids
 * keep their rows in each control's DtSource table between postbacks, and the add, delete, picker
 * and cell-edit handlers change those tables in place. Saving validates every input, copies the
 * controls into new base and generation models, and passes them with the three code lists to one
 * business-layer save call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using System.Data;
using EVMETOR.WebControl;
using EVMETOR.Common;
using System.Web.UI.WebControls;
public partial class ProCode_Prc_GiftCertificateSetDetail : BasePage
    {
        /// <summary>
        /// Business-layer object used for every lookup and for the final save; a new one is built
        /// with each page instance.
        /// </summary>
        RMGiftCertificateBll _giftBll = new RMGiftCertificateBll();
        /// <summary>
        /// Holds the record loaded by InitInfo for the current request only; the page instance is
        /// rebuilt on each postback, so btnSave_ServerClick builds its own model rather than
        /// reading this one.
        /// </summary>
        t_rm_giftcert_baseinfo _model = new t_rm_giftcert_baseinfo();

        #region 功能事件

        /// <summary>
        /// Loads data only on the first request; on postbacks it only re-registers the client
        /// scripts, so the grids and fields keep their posted state.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Everything in this block would overwrite user edits and grid rows if it ran on a
            // postback.
            if (!IsPostBack)
            {
                //读出传递的参数值
                string certCode = "";
                // With no parCertCode in the query string the indexer returns null and ToString
                // throws, so the catch turns a missing value into an empty code, which makes the
                // page a blank new-certificate form.
                try
                {
                    certCode = Request.QueryString["parCertCode"].ToString();
                }
                catch (Exception)
                {
                    certCode = "";
                }
                // The hidden field keeps the code across postbacks; the save handler reads it to
                // choose insert (blank) or update (filled).
                hidCertCode.Value = certCode;
                // Must run before InitInfo, because InitInfo sets ddlCertClass.SelectedValue and
                // that value has to be among the items added here.
                InitCertClsNo();
                InitInfo();
                // The two branch grids are bound through their own control method, while the goods
                // grid is filled by setGoodsList below.
                gvSBList.DataTableBing();
                gvUBList.DataTableBing();
                setGoodsList();
            }

            // 将事件注册在client脚本中，使Grid的Header和记录行在滚动时一起滚动。
            RegisterJs2(@"SB", @"SetHeader('div_RootHeaderSB','ctl00_MPContent_gvSBList', 'SheetDetailSB')", Page);
            RegisterJs2(@"UB", @"SetHeader('div_RootHeaderUB','ctl00_MPContent_gvUBList', 'SheetDetailUB')", Page);
            RegisterJs2(@"GD", @"SetHeader('div_RootHeaderGoods','ctl00_MPContent_gvGoodsList', 'SheetDetailGoods')", Page);
            // These scripts are registered on every request, first load and postback alike, so the
            // client behaviour is set up again after each round trip.
            RegisterJs2(@"COB", "TypeChangEven()", Page);
            RegisterJs("PrefixClick()", Page);
        }
        /// <summary>
        /// 新增事件
        /// </summary>
        protected void btnInsert_ServerClick(object sender, EventArgs e)
        {
            // The empty parCertCode makes the target open with no certificate code, that is, as a
            // new entry.
            Response.Redirect("GiftCertificateSetDetail.aspx?menuId=3201&parCertCode=");
        }

        /// <summary>
        /// 返回事件
        /// </summary>
        protected void btnReturn_ServerClick(object sender, EventArgs e)
        {
            Response.Redirect("GiftCertificateSet.aspx?menuId=3201");
        }

        /// <summary>
        /// 根据页面信息更改条件信息数据
        /// </summary>
        /// <returns></returns>
        private Dictionary<string,string> GetConditions()
        {
            // Both the branch and goods list queries take these two values: the certificate code
            // being edited and the goods-limit kind currently selected.
            return new Dictionary<string, string>
            {
                {"cert_code",hidCertCode.Value.ToString()},
                {"Limit_GoodsType",radLimitGoods.SelectedValue.ToString()}
            };
        }

        /// <summary>
        /// 绑定后台对应的卡类别，卡券与卡类别挂钩
        /// </summary>
        public void InitCertClsNo()
        {
            // Cleared first so that calling this more than once does not duplicate the items.
            ddlCertClass.Items.Clear();
            RMGiftCertClsBll _certClsBll = new RMGiftCertClsBll();
            DataTable dtCertCls = _certClsBll.Select();
            // Each row becomes one item, with the trimmed cert_clsno as its value and the trimmed
            // cert_clsname as its text.
            if (dtCertCls != null && dtCertCls.Rows.Count > 0)
            {
                for (int i = 0; i < dtCertCls.Rows.Count; i++)
                {
                    ListItem item = new ListItem();
                    item.Value = dtCertCls.Rows[i]["cert_clsno"].ToString().Trim();
                    item.Text = dtCertCls.Rows[i]["cert_clsname"].ToString().Trim();
                    // The class with value 00 is preselected; InitInfo may then replace the
                    // selection with the certificate's own class.
                    if (item.Value == "00")
                    {
                        item.Selected = true;
                    }
                    ddlCertClass.Items.Add(item);
                }
            }
            else
            {
                // With no classes returned, a single fallback item with value 00 is added so the
                // dropdown is never empty and 00 can still be saved.
                ddlCertClass.Items.Add(new ListItem("默认类别", "00"));
            }
        }

        /// <summary>
        /// 初始信息
        /// </summary>
        public void InitInfo()
        {
            // Loads the record for the code in hidCertCode; on a new form that code is blank.
            _model = _giftBll.GetGiftCertModel(hidCertCode.Value);

            txtCertCode.Text = _model.cert_code;
            hidCertCodeOther.Value = _model.cert_code;
            ddlSendStatus.SelectedValue = _model.send_status;
            txtDescrible.Text = _model.memo;
            ddlCertType.SelectedValue = _model.cert_type;
            txtCertVal.Text = PubClass.FormatAmount(_model.cert_amt.ToString());
            txtPreNums.Text = _model.pre_nums.ToString();
            // begin_date and end_date can be null (the save handler assigns null), and a null
            // nullable date gives an empty string here, so the date box stays empty instead of
            // failing.
            if (_model.begin_date.ToString() != "")
            {
                // Only the first ten characters of the formatted value are kept, which drops any
                // time part.
                txtBeginAndEnd.Text = PubClass.FormatDate(_model.begin_date.ToString()).Substring(0, 10);
            }
            if (_model.end_date.ToString() != "")
            {
                txtBeginAndEnd.Text2 = PubClass.FormatDate(_model.end_date.ToString()).Substring(0, 10);
            }
            txtStartDay.Text = _model.start_day.ToString();
            txtValidity.Text = _model.validity_day.ToString();
            // validity_type 1 selects the fixed date range; any other value selects the day-count
            // mode, matching the 1 and 2 that the save handler writes.
            if (_model.validity_type == "1")
            {
                radDate.Checked = true;
            }
            else
            {
                radDay.Checked = true;
            }
            // week is read as seven 0/1 flags from Monday to Sunday, so it must hold at least
            // seven characters; for example 1010100 checks Monday, Wednesday and Friday.
            chkMonday.Checked = _model.week.Substring(0, 1).ToString() == "1" ? true : false;
            chkTuesday.Checked = _model.week.Substring(1, 1).ToString() == "1" ? true : false;
            chkWednesday.Checked = _model.week.Substring(2, 1).ToString() == "1" ? true : false;
            chkThursday.Checked = _model.week.Substring(3, 1).ToString() == "1" ? true : false;
            chkFriday.Checked = _model.week.Substring(4, 1).ToString() == "1" ? true : false;
            chkSaturday.Checked = _model.week.Substring(5, 1).ToString() == "1" ? true : false;
            chkSunday.Checked = _model.week.Substring(6, 1).ToString() == "1" ? true : false;
            // The three limit flags are stored as 1 for on; any other value leaves the box
            // unchecked.
            chkLimitSendBranch.Checked = _model.limit_sendbranch == "1" ? true : false;
            chkLimitUseBranch.Checked = _model.limit_usebranch == "1" ? true : false;
            chkLimitGoods.Checked = _model.limit_goods == "1" ? true : false;
            // Loading the stored kind here lets the goods grid and its validation use the same I,
            // C or B kind the saved codes were entered under.
            radLimitGoods.SelectedValue = _model.limit_goodstype;
            txtLimitUse.Text = _model.limituse_day.ToString();
            txtLimitGet.Text = _model.limitget_day.ToString();
            txtLimitAll.Text = _model.limitget_all.ToString();
            txtUseAmt.Text = PubClass.FormatAmount(_model.consume_amt.ToString());
            txtUseServalGiftCertificate.Text = _model.limit_use_num.ToString();
            // Relies on InitCertClsNo having added this class value to the list first.
            ddlCertClass.SelectedValue = _model.cert_clsno.ToString();
            // When editing, the code is locked because it identifies the record being updated; a
            // new form leaves it editable.
            if (hidCertCode.Value != "")
            {
                txtCertCode.Enabled = false;
                // Checked only in edit mode, so on a new form the type and amount boxes keep
                // whatever enabled state the markup gives them.
                bool isexsit = _giftBll.ExistCert(hidCertCode.Value);
                if (isexsit)
                {
                    ddlCertType.Enabled = false;//如果已存在该优惠券则不允许修改优惠券类型和优惠券金额
                    txtCertVal.Enabled = false;
                }
                else
                {
                    ddlCertType.Enabled = true;
                    txtCertVal.Enabled = true;
                }
            }
            else
            {
                txtCertCode.Enabled = true;
            }
            // Number-generation settings are stored in a separate record under the same
            // certificate code; if none exists, the radio buttons keep their markup defaults.
            t_rm_giftcert_genset genModel = _giftBll.GetGiftCertGenSetModel(_model.cert_code);
            if (genModel != null)
            {
                // gen_type 0 and 1 select their own radio buttons; any other value, including the
                // 3 that the save handler writes, falls through to the last branch.
                if (genModel.gen_type == "0")
                {
                    rdoHand.Checked = true;
                }
                else if (genModel.gen_type == "1")
                {
                    rdoRandm.Checked = true;
                    txtRandm.Text = genModel.random_num.ToString();
                }
                else
                {
                    rdoTransaction.Checked = true;
                    // prefix_type 0 checks R2 and restores the saved prefix text; any other
                    // prefix_type checks R1 and loads no prefix.
                    if (genModel.prefix_type == "0")
                    {
                        R2.Checked = true;
                        txtPrefix.Text = genModel.prefix;
                    }
                    else
                    {
                        R1.Checked = true;
                    }
                    txtSuffiex.Text = genModel.suffiex;
                    txtStartNo.Text = genModel.start_no;
                    txtStep.Text = genModel.step.ToString();
                }
            }
        }

        #region 限定发放门店

        /// <summary>
        /// 绑定限定发放门店表数据
        /// </summary>
        protected void gvSBList_Bind()
        {
            // Fetches from the database only on first load; after that the grid's DtSource table
            // is the working copy that the handlers below edit.
            if (!IsPostBack)
            {
                DataTable dt = _giftBll.GetLimitSendBranchList(GetConditions());
                gvSBList.DtSource = dt;
                gvSBList.DataBind();
            }
        }

        /// <summary>
        /// 单元格编辑时所执行的事件
        /// </summary>
        protected void gvSBList_CellEdit(object sender, GridViewCellEventArgs e)
        {
            // The code is read from the row just edited, trimmed so that blanks-only input counts
            // as empty.
            string strBranchNo = SIString.TryStr(e.CurrentRow["branch_no"]).Trim();
            // Clearing a cell is allowed: the row is left blank instead of rejected, and blank
            // rows are skipped when the page saves.
            if (strBranchNo == string.Empty)
            {
                e.CurrentRow["branch_no"] = "";
                e.CurrentRow["branch_name"] = "";
                RegisterJs2("", "BtnTabClick('divBranchSet')", Page);
                return;
            }

            //连锁门店类型且非店管账号登录时，只能选择自己门店
            bool isExist = GVar.TradeType == "1" ? _giftBll.ExistBranch(strBranchNo, GVar.LoginBranchNo) : _giftBll.ExistBranch(strBranchNo);
            // On an unknown or invalid branch the edit is cancelled and a delayed alert is sent to
            // the client, so the typed value is not kept.
            if (!isExist)
            {
                RegisterJs2("focubk1", "setTimeout(function(){alert('该门店不存在或无效！');focusBack();},200);", Page);
                RegisterJs2("", "BtnTabClick('divBranchSet')", Page);
                e.Cancel = true;
                return;
            }

            DataTable dt = _giftBll.GetBranchInfo(strBranchNo);
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                // A branch whose trade_type is 2 is refused, as the alert text says no limit is
                // needed for it.
                if (dr["trade_type"].ToString() == "2")
                {
                    RegisterJs2("focubk2", "setTimeout(function(){alert('配送中心不需要限定！');focusBack();},200);", Page);
                    RegisterJs2("", "BtnTabClick('divBranchSet')", Page);
                    e.Cancel = true;
                    return;
                }

                // IsClose 1 marks the branch as closed, and it is refused.
                string isClose = SIString.TryStr(dr["IsClose"], "0");
                if ("1".Equals(isClose))
                {
                    Alert("门店[" + strBranchNo.Trim() + "]已关闭，请重新输入！", Page);
                    RegisterJs2("", "BtnTabClick('divBranchSet')", Page);
                    e.Cancel = true;
                    return;
                }

                // The branch_no from the database replaces what was typed, so the grid stores the
                // value as the database holds it.
                strBranchNo = SIString.TryStr(dr["branch_no"]);
                // The edited row already holds the typed code, so one match is expected; more than
                // one means another row repeats the branch.
                DataRow[] dra = gvSBList.DtSource.Select("branch_no = '" + strBranchNo.Trim() + "'");
                if (dra.Length > 1)
                {
                    Alert("页面已经存在[" + strBranchNo.Trim() + "]门店信息，请重新输入！", Page);
                    RegisterJs2("", "BtnTabClick('divBranchSet')", Page);
                    e.Cancel = true;
                    return;
                }

                // Only reached after every check passes; a non-empty code that GetBranchInfo does
                // not find leaves the row as typed.
                e.CurrentRow["branch_no"] = strBranchNo;
                e.CurrentRow["branch_name"] = SIString.TryStr(dt.Rows[0]["branch_name"]);
            }
            // Every successful path ends by passing the branch panel id to BtnTabClick on the
            // client.
            RegisterJs2("", "BtnTabClick('divBranchSet')", Page);
        }        

		/// <summary>
        /// 限定发放门店行新增信息
        /// </summary>
        protected void btnSBAdd_Click(object sender, EventArgs e)
        {
            // Appends an empty row for the user to fill through cell editing; empty rows are left
            // out on save.
            gvSBList.DtSource.Rows.Add(gvSBList.DtSource.NewRow());
            gvSBList.DataTableBing();
            RegisterJs2("", "BtnTabClick('divBranchSet')", Page);
        }

        /// <summary>
        /// 限定发放门店行删除信息
        /// </summary>
        protected void btnSBDelete_Click(object sender, EventArgs e)
        {
            // The hidden field holds the client id of the row the user selected; when it is empty
            // there is nothing to delete.
            if (hidSBSelectRowID.Value == "")
            {
                Alert("请先选择需删除的对应行！", Page);
            }
            else if (hidSBSelectRowID.Value != "")
            {
                string[] str = hidSBSelectRowID.Value.Split('_');
                // The last underscore part of the client id, for example ctl03, has ctl removed
                // and is parsed to 3, then 2 is subtracted, so ctl02 maps to table row 0 and ctl03
                // to row 1.
                int index = SIString.TryInt(str[str.Length - 1].Replace("ctl", "")) - 2;
                // Removes by position, so the grid rows must be in the same order as the DtSource
                // rows.
                gvSBList.DtSource.Rows.RemoveAt(index);
                gvSBList.DataTableBing();
                // Cleared after deleting so the next click cannot remove a second row through the
                // same stale id.
                hidSBSelectRowID.Value = "";
            }
            RegisterJs2("", "BtnTabClick('divBranchSet')", Page);
        }

        /// <summary>
        /// 返回选择门店连接地址
        /// </summary>  
        protected void hidSBBtnSelectNewBranch_Click(object sender, EventArgs e)
        {
            // The picker returns codes and names as two pipe-separated strings matched by
            // position, so the names string needs at least as many parts as the codes string.
            string[] newCode = hidNewSelBranchNo.Value.ToString().Split('|');
            string[] newName = hidNewSelBranchName.Value.ToString().Split('|');

            // Codes already in the grid are skipped, so picking 001|002 when 001 is present adds
            // only 002.
            for (int i = 0; i < newCode.Length; i++)
            {
                // An empty picker value splits into one empty code, which can add a blank row; the
                // filter below removes it again.
                if (gvSBList.DtSource.Select("branch_no='" + newCode[i] + "'").Length <= 0)
                {
                    DataRow dr = gvSBList.DtSource.NewRow();
                    dr["branch_no"] = newCode[i].ToString();
                    dr["branch_name"] = newName[i].ToString();
                    gvSBList.DtSource.Rows.Add(dr);
                }
            }

            //筛选不为空的数据并显示到界面上
            DataTable gvDt = new DataView(gvSBList.DtSource.Copy(), "branch_no<>''", "branch_no", DataViewRowState.CurrentRows).ToTable();
            // The rebuilt table keeps only rows with a branch_no, sorted by branch_no, which also
            // drops blank rows left by the add button.
            gvSBList.DtSource = gvDt;
            gvSBList.DataTableBing();
            RegisterJs2("", "BtnTabClick('divBranchSet')", Page);
        }

        #endregion

        #region 限定使用门店

        /// <summary>
        /// 绑定限定使用门店表数据
        /// </summary>
        protected void gvUBList_Bind()
        {
            // Same pattern as the issuing grid: the database is read only on first load, and later
            // the DtSource table is edited in place.
            if (!IsPostBack)
            {
                DataTable dt = _giftBll.GetLimitUseBranchList(GetConditions());
                gvUBList.DtSource = dt;
                gvUBList.DataBind();
            }
        }

        /// <summary>
        /// 单元格编辑时所执行的事件
        /// </summary>
        protected void gvUBList_CellEdit(object sender, GridViewCellEventArgs e)
        {
            // This handler repeats the issuing-branch checks against the redeeming-branch grid:
            // blank clears the row, then the code must exist, must not have trade_type 2, must not
            // be closed and must not be repeated.
            string strBranchNo = SIString.TryStr(e.CurrentRow["branch_no"]).Trim();
            if (strBranchNo == string.Empty)
            {
                e.CurrentRow["branch_no"] = "";
                e.CurrentRow["branch_name"] = "";
                RegisterJs2("", "BtnTabClick('divBranchSet')", Page);
                return;
            }

            //连锁门店类型且非店管账号登录时，只能选择自己门店
            bool isExist = GVar.TradeType == "1" ? _giftBll.ExistBranch(strBranchNo, GVar.LoginBranchNo) : _giftBll.ExistBranch(strBranchNo);
            // A failed check cancels the edit so the typed value is not kept.
            if (!isExist)
            {
                RegisterJs2("focubk2", "setTimeout(function(){alert('该门店不存在或无效！');focusBack();},200);", Page);
                RegisterJs2("", "BtnTabClick('divBranchSet')", Page);
                e.Cancel = true;
                return;
            }

            // Branch details are looked up again to read trade_type, IsClose and the stored
            // branch_no.
            DataTable dt = _giftBll.GetBranchInfo(strBranchNo);
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                if (dr["trade_type"].ToString() == "2")
                {
                    RegisterJs2("focubk2", "setTimeout(function(){alert('配送中心不需要限定！');focusBack();},200);", Page);
                    RegisterJs2("", "BtnTabClick('divBranchSet')", Page);
                    e.Cancel = true;
                    return;
                }

                string isClose = SIString.TryStr(dr["IsClose"], "0");
                if ("1".Equals(isClose))
                {
                    Alert("门店[" + strBranchNo.Trim() + "]已关闭，请重新输入！", Page);
                    RegisterJs2("", "BtnTabClick('divBranchSet')", Page);
                    e.Cancel = true;
                    return;
                }

                // The stored code replaces the typed one before the duplicate check.
                strBranchNo = SIString.TryStr(dr["branch_no"]);
                // The edited row is one expected match, so only a count above one counts as a
                // repeat.
                DataRow[] dra = gvUBList.DtSource.Select("branch_no = '" + strBranchNo.Trim() + "'");
                if (dra.Length > 1)
                {
                    Alert("页面已经存在[" + strBranchNo.Trim() + "]门店信息，请重新输入！", Page);
                    RegisterJs2("", "BtnTabClick('divBranchSet')", Page);
                    e.Cancel = true;
                    return;
                }

                e.CurrentRow["branch_no"] = strBranchNo;
                e.CurrentRow["branch_name"] = SIString.TryStr(dt.Rows[0]["branch_name"]);
            }
            RegisterJs2("", "BtnTabClick('divBranchSet')", Page);
        }

		/// <summary>
        /// 限定使用门店行新增信息
        /// </summary>
        protected void btnUBAdd_Click(object sender, EventArgs e)
        {
            // Appends an empty row; blank rows are ignored when saving.
            gvUBList.DtSource.Rows.Add(gvUBList.DtSource.NewRow());
            gvUBList.DataTableBing();
            RegisterJs2("", "BtnTabClick('divBranchSet')", Page);
        }

        /// <summary>
        /// 限定使用门店行删除信息
        /// </summary>
        protected void btnUBDelete_Click(object sender, EventArgs e)
        {
            if (hidUBSelectRowID.Value == "")
            {
                Alert("请先选择需删除的对应行！", Page);
            }
            else if (hidUBSelectRowID.Value != "")
            {
                // The row position comes from the selected client id in the same way as the
                // issuing grid, ctl suffix minus 2.
                string[] str = hidUBSelectRowID.Value.Split('_');
                // For example ctl05 becomes index 3.
                int index = SIString.TryInt(str[str.Length - 1].Replace("ctl", "")) - 2;
                gvUBList.DtSource.Rows.RemoveAt(index);
                gvUBList.DataTableBing();
                hidUBSelectRowID.Value = "";
            }
            RegisterJs2("", "BtnTabClick('divBranchSet')", Page);
        }

        /// <summary>
        /// 返回选择门店连接地址
        /// </summary>  
        protected void hidUBBtnSelectNewBranch_Click(object sender, EventArgs e)
        {
            // Shares the same picker hidden fields as the issuing-branch handler; only the target
            // grid differs.
            string[] newCode = hidNewSelBranchNo.Value.ToString().Split('|');
            string[] newName = hidNewSelBranchName.Value.ToString().Split('|');

            // Codes already present are skipped, so picking a branch twice does not add it twice.
            for (int i = 0; i < newCode.Length; i++)
            {
                if (gvUBList.DtSource.Select("branch_no='" + newCode[i] + "'").Length <= 0)
                {
                    DataRow dr = gvUBList.DtSource.NewRow();
                    dr["branch_no"] = newCode[i].ToString();
                    dr["branch_name"] = newName[i].ToString();
                    gvUBList.DtSource.Rows.Add(dr);
                }
            }

            //筛选不为空的数据并显示到界面上
            DataTable gvDt = new DataView(gvUBList.DtSource.Copy(), "branch_no<>''", "branch_no", DataViewRowState.CurrentRows).ToTable();
            // Keeps only non-empty branch codes, sorted by branch_no.
            gvUBList.DtSource = gvDt;
            gvUBList.DataTableBing();
            RegisterJs2("", "BtnTabClick('divBranchSet')", Page);
        }

        #endregion

        #region 限定使用商品范围

        /// <summary>
        /// Has an empty body; the goods grid is filled by setGoodsList instead.
        /// </summary>
        protected void gvGoodsList_Bind()
        {
            
        }

        /// <summary>
        /// 绑定限定使用商品表数据
        /// </summary>
        private void setGoodsList()
        {
            // Reads from the database only on first load so later postbacks keep the rows the user
            // edited.
            if (!IsPostBack)
            {
                // The query uses the current goods-limit kind from GetConditions, so it is read
                // after InitInfo has set radLimitGoods.
                DataTable dt = _giftBll.GetLimitGoodsList(GetConditions());
                gvGoodsList.DtSource = dt;
                gvGoodsList.DataTableBing();
            }
        }

        /// <summary>
        /// 单元格编辑时所执行的事件
        /// </summary>
        protected void gvGoodsList_CellEdit(object sender, GridViewCellEventArgs e)
        {
            string strCodeId = SIString.TryStr(e.CurrentRow["code_id"]).Trim();
            if (strCodeId == string.Empty)
            {
                e.CurrentRow["code_id"] = "";
                e.CurrentRow["code_name"] = "";
                RegisterJs2("", "BtnTabClick('divGoodsSet')", Page);
                return;
            }

            // The existence check takes the kind as well, so the same code can be valid as a
            // category and invalid as a product.
            if (!_giftBll.ExistGoods(strCodeId, radLimitGoods.SelectedValue))
            {
                // The alert names the failed kind; an unknown kind value cancels the edit with no
                // alert.
                if (radLimitGoods.SelectedValue == "I")
                {
                    RegisterJs2("focubk3", "setTimeout(function(){alert('该商品不存在或状态为停售、淘汰！');focusBack();},200);", Page);
                }
                else if(radLimitGoods.SelectedValue == "C")
                {
                    RegisterJs2("focubk4", "setTimeout(function(){alert('该类别不存在或不是最大类类别！');focusBack();},200);", Page);
                }
                else if (radLimitGoods.SelectedValue == "B")
                {
                    RegisterJs2("focubk5", "setTimeout(function(){alert('该品牌不存在或不是最大类品牌！');focusBack();},200);", Page);
                }
                RegisterJs2("", "BtnTabClick('divGoodsSet')", Page);
                e.Cancel = true;
                return;
            }

            // The lookup also passes the login's category and brand data-grant values, and an
            // empty result blanks the row rather than rejecting it.
            DataTable dt = _giftBll.GetGoodsClsBrandInfo(strCodeId, radLimitGoods.SelectedValue, GVar.ItemClsDataGrant, GVar.ItemBrandDataGrant);
            if (dt != null && dt.Rows.Count > 0)
            {
                strCodeId = SIString.TryStr(dt.Rows[0]["code_id"]);
                // The edited row already holds the code, so more than one match means it repeats
                // an existing row.
                DataRow[] dra = gvGoodsList.DtSource.Select("code_id = '" + strCodeId.Trim() + "'");
                if (dra.Length > 1)
                {
                    if (radLimitGoods.SelectedValue == "I")
                    {
                        Alert("页面已经存在[" + strCodeId.Trim() + "]对应商品信息，请重新输入！", Page);
                    }
                    else if (radLimitGoods.SelectedValue == "C")
                    {
                        Alert("页面已经存在[" + strCodeId.Trim() + "]对应类别信息，请重新输入！", Page);
                    }
                    else if (radLimitGoods.SelectedValue == "B")
                    {
                        Alert("页面已经存在[" + strCodeId.Trim() + "]对应品牌信息，请重新输入！", Page);
                    }
                    RegisterJs2("", "BtnTabClick('divGoodsSet')", Page);
                    e.Cancel = true;
                    return;
                }

                e.CurrentRow["code_id"] = strCodeId;
                e.CurrentRow["code_name"] = SIString.TryStr(dt.Rows[0]["code_name"]);
            }
            else
            {
                // Reached when ExistGoods passed but the detailed lookup returned nothing, so the
                // row is cleared instead of keeping an unresolved code.
                e.CurrentRow["code_id"] = "";
                e.CurrentRow["code_name"] = "";
            }

            RegisterJs2("", "BtnTabClick('divGoodsSet')", Page);
        }

		/// <summary>
        /// 限定使用商品行新增信息
        /// </summary>
        protected void btnGoodsAdd_Click(object sender, EventArgs e)
        {
            // Appends an empty row for cell editing; rows with an empty code_id are ignored on
            // save.
            DataRow dr = gvGoodsList.DtSource.NewRow();
            gvGoodsList.DtSource.Rows.Add(dr);
            gvGoodsList.DataTableBing();
            RegisterJs2("", "BtnTabClick('divGoodsSet')", Page);
        }

        /// <summary>
        /// 限定使用商品行删除信息
        /// </summary>
        protected void btnGoodsDelete_Click(object sender, EventArgs e)
        {
            if (hidGoodsSelectRowID.Value == "")
            {
                Alert("请先选择需删除的对应行！", Page);
            }
            else if (hidGoodsSelectRowID.Value != "")
            {
                // The selected row's client id suffix gives its position, ctl suffix minus 2, for
                // example ctl02 becomes index 0.
                string[] str = hidGoodsSelectRowID.Value.Split('_');
                // The row is removed by position, so grid order must match table order.
                int index = SIString.TryInt(str[str.Length - 1].Replace("ctl", "")) - 2;
                gvGoodsList.DtSource.Rows.RemoveAt(index);
                gvGoodsList.DataTableBing();
                hidGoodsSelectRowID.Value = "";
            }
            RegisterJs2("", "BtnTabClick('divGoodsSet')", Page);
        }

        /// <summary>
        /// 批量添加限定商品类别或品牌范围连接地址
        /// </summary>
        protected void hidGoodsBtnSelectNew_Click(object sender, EventArgs e)
        {
            // Products arrive through a different hidden field and are resolved by a database
            // lookup; categories and brands arrive as pipe-separated code and name pairs.
            if (radLimitGoods.SelectedValue == "I")
            {
                //选择商品
                string newGoodsCode = hidNewGoodsNo.Value.ToString();
                // Each returned row supplies item_no and item_name for the grid.
                DataTable dt = _giftBll.GetGoodsInfo(newGoodsCode);
                if (dt == null || dt.Rows.Count == 0)
                {
                    importJalvonor.Text = "有效数据为空，请检查数据！";
                }
                else if (dt.Rows.Count > 200)
                {
                    // More than 200 products rejects the whole selection and nothing is added.
                    importJalvonor.Text = "最多只允许选择200个商品。";
                }
                else
                {
                    // Products already in the grid are skipped, so only new codes are appended.
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (gvGoodsList.DtSource.Select("code_id='" + dr["item_no"].ToString() + "'").Length <= 0)
                        {
                            DataRow newdr = gvGoodsList.DtSource.NewRow();
                            newdr["code_id"] = dr["item_no"].ToString();
                            newdr["code_name"] = dr["item_name"].ToString();
                            gvGoodsList.DtSource.Rows.Add(newdr);
                        }
                    }
                    // The count reported is every product returned by the lookup, including ones
                    // that were already in the grid.
                    importJalvonor.Text = string.Format("成功选择{0}个商品", dt.Rows.Count);
                }
            }
            else
            {
                //选择品牌或类别
                string[] newCode = hidNewSelClsBrandNo.Value.ToString().Split('|');
                // Names are matched to codes by position, so both strings must split into the same
                // number of parts.
                string[] newName = hidNewSelClsBrandName.Value.ToString().Split('|');

                // Already-present codes are skipped, so repeated picks do not create duplicates.
                for (int i = 0; i < newCode.Length; i++)
                {
                    if (gvGoodsList.DtSource.Select("code_id='" + newCode[i] + "'").Length <= 0)
                    {
                        DataRow dr = gvGoodsList.DtSource.NewRow();
                        dr["code_id"] = newCode[i].ToString();
                        dr["code_name"] = newName[i].ToString();
                        gvGoodsList.DtSource.Rows.Add(dr);
                    }
                }
            }

            //筛选不为空的数据并显示到界面上
            DataTable gvDt = new DataView(gvGoodsList.DtSource.Copy(), "code_id<>''", "code_id", DataViewRowState.CurrentRows).ToTable();
            // Rebuilds the grid from rows with a non-empty code_id, sorted by code_id, which drops
            // blank rows in both branches.
            gvGoodsList.DtSource = gvDt;
            gvGoodsList.DataTableBing();
            RegisterJs2("", "BtnTabClick('divGoodsSet')", Page);
        }

        /// <summary>
        /// 限定使用商品类别按钮改变事件
        /// </summary>
        protected void radLimitGoods_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Existing rows are cleared because codes entered for one kind (product, category or
            // brand) do not apply to another.
            gvGoodsList.DtSource.Clear();
            gvGoodsList.DataTableBing();
            RegisterJs2("New", "BtnTabClick('divGoodsSet')", Page);
        }

        #endregion

        #endregion

        #region 保存数据

        /// <summary>
        /// 保存事件
        /// </summary>
        protected void btnSave_ServerClick(object sender, EventArgs e)
        {
            // HisSave is set at the start and only reset to 0 after a successful save, so any
            // early return or failure leaves it at 1.
            HisSave.Value = "1";
            if (txtCertCode.Text.ToString().Trim() == "")
            {
                Alert("编码不能为空！", Page);
                txtCertCode.Focus();
                return;
            }
            // The length is checked on the untrimmed text, so only an exactly four-character entry
            // passes.
            if (txtCertCode.Text.ToString().Length != 4)
            {
                Alert("编码需为四位编码！", Page);
                txtCertCode.Focus();
                return;
            }
            if (txtDescrible.Text.ToString().Trim()=="")
            {
                Alert("描述不能为空！", Page);
                txtDescrible.Focus();
                return;
            }
            if (txtCertVal.Text.ToString().Trim()=="")
            {
                Alert("券金额不能为空！", Page);
                txtCertVal.Focus();
                return;
            }
            // The amount must parse to a positive number; zero, negatives and text that TryDec
            // cannot read as a positive value are all rejected here.
            if (SIString.TryDec(txtCertVal.Text.ToString().Trim()) <= 0)
            {
                Alert("券金额不能为0！", Page);
                txtCertVal.Focus();
                return;
            }
            // The duplicate-code check runs only for a new certificate; when editing, the code is
            // locked and belongs to the record itself.
            if (hidCertCode.Value.ToString().Trim() == "")
            {
                if (_giftBll.IsExsistCertCode(txtCertCode.Text.ToString().Trim()))
                {
                    Alert("已存在对应的编码，请重新输入！", Page);
                    txtCertCode.Focus();
                    return;
                }
            }
            // In date-range mode both dates are required and the start may not be before today.
            if (radDate.Checked)
            {
                if (txtBeginAndEnd.Text.ToString().Trim() == "" || txtBeginAndEnd.Text2.ToString().Trim() == "")
                {
                    Alert("当前有效期日期不能为空！", Page);
                    return;
                }
                if (txtBeginAndEnd.Text.ToString().Trim() != "")
                {
                    // Today is turned into a date with no time, so a start date equal to today
                    // passes.
                    if (SIString.TryDateTime(txtBeginAndEnd.Text.ToString().Trim()) < SIString.TryDateTime(DateTime.Now.ToString("yyyy-MM-dd")))
                    {
                        Alert("当前有效期的开始日期不能小于当前日期！", Page);
                        return;
                    }
                }
            }
            else if (radDay.Checked)
            {
                // In day-count mode both day fields must be filled and the validity length may not
                // be 0.
                if (txtStartDay.Text.ToString().Trim() == "")
                {
                    Alert("有效期中第N日起项不能为空！", Page);
                    txtStartDay.Focus();
                    return;
                }
                if (txtValidity.Text.ToString().Trim() == "")
                {
                    Alert("有效期中N内有效项不能为空！", Page);
                    txtValidity.Focus();
                    return;
                }
                if (txtValidity.Text.ToString().Trim() == "0")
                {
                    Alert("有效期中N内有效项不能为零！", Page);
                    txtValidity.Focus();
                    return;
                }
            }
            //设置有效期时判断日期
            if (txtBeginAndEnd.Text.ToString().Trim() != "" && txtBeginAndEnd.Text2.ToString().Trim() != "")
            {
                // This check runs whenever both dates are filled, whatever the validity mode; the
                // start must not be after the end, and the end counts as lasting until 23:59:59 of
                // that day, so an end date of today passes until midnight.
                if (SIString.TryDateTime(txtBeginAndEnd.Text.ToString().Trim()) > SIString.TryDateTime(txtBeginAndEnd.Text2.ToString().Trim()))
                {
                    Alert("有效期中开始日期不能大于结束日期！", Page);
                    return;
                }
                //被赋予的结束时间的界限为结束日期的23：59：59
                if (DateTime.Now > SIString.TryDateTime(txtBeginAndEnd.Text2.Substring(0, 10) + " 23:59:59"))
                {
                    Alert("有效期中结束日期不能小于当前日期！", Page);
                    return;
                }
            }

            // Turning on a branch or goods limit requires at least one row with a code in the
            // matching grid.
            if (chkLimitSendBranch.Checked && gvSBList.DtSource.Select("branch_no<>''").Length <= 0)
            {
                Alert("限定发放门店需选择相应门店！", Page);
                RegisterJs2("", "BtnTabClick('divBranchSet')", Page);
                return;
            }

            if (chkLimitUseBranch.Checked && gvUBList.DtSource.Select("branch_no<>''").Length <= 0)
            {
                Alert("限定使用门店需选择相应门店！", Page);
                RegisterJs2("", "BtnTabClick('divBranchSet')", Page);
                return;
            }

            if (chkLimitGoods.Checked && gvGoodsList.DtSource.Select("code_id<>''").Length <= 0)
            {
                Alert("限定使用商品范围需选择相应商品范围！", Page);
                RegisterJs2("", "BtnTabClick('divGoodsSet')", Page);
                return;
            }
            // For cert type 2 the entered value may not exceed 1; together with the earlier
            // positive check it must be greater than 0 and at most 1.
            if (ddlCertType.SelectedValue == "2")
            {
                decimal cmount = 0;
                cmount = SIString.TryDec(txtCertVal.Text.Trim());

                if (cmount > 1)
                {
                    Alert("折扣不能大于1！", Page);
                    RegisterJs2("", "BtnTabClick('divBaseInfoSet')", Page);
                    return;
                }
            }

            if (rdoRandm.Checked)
            {
                // Random generation needs a tail length from 1 to 14 digits; text that does not
                // parse is rejected too.
                int iLen = SIString.TryInt(txtRandm.Text);
                if (iLen < 1 || iLen > 14)
                {
                    Alert("随机尾数必须为1~14！", Page);
                    RegisterJs2("", "BtnTabClick('divSet')", Page);
                    return;
                }
            }
            if (rdoTransaction.Checked)
            {
                if (txtStartNo.Text.ToString().Trim() == "")
                {
                    Alert("起始号码不能为空！", Page);
                    RegisterJs2("", "BtnTabClick('divSet')", Page);
                    txtStartNo.Focus();
                    return;
                }
                // The prefix length counts as the prefix text's length when R2 is checked, and as
                // 4 otherwise.
                int iLen = 0;
                if (R2.Checked)
                {
                    iLen = txtPrefix.Text.Trim().Length;
                }
                else
                {
                    iLen = 4;
                }
                // The start number and suffix lengths are added to the prefix length; for example
                // prefix AB, start 0001 and suffix X give 2+4+1 = 7.
                iLen += txtStartNo.Text.Trim().Length;
                iLen += txtSuffiex.Text.Trim().Length;

                // The total must be 1 to 20; with R2 unchecked, a 16-character start number and a
                // 1-character suffix give 4+16+1 = 21, which is rejected.
                if (iLen < 1 || iLen > 20)
                {
                    Alert("前缀位数+起始号码位数+后缀位数 <= 20！", Page);
                    RegisterJs2("", "BtnTabClick('divSet')", Page);
                    return;
                }
            }
            HisSave.Value = "1";
            ArrayList alSBList = new ArrayList();
            ArrayList alUBList = new ArrayList();
            ArrayList alGoodsList = new ArrayList();
            t_rm_giftcert_baseinfo model = new t_rm_giftcert_baseinfo();
            model.cert_code = txtCertCode.Text;
            model.send_status = ddlSendStatus.SelectedValue;
            model.memo = txtDescrible.Text;
            model.cert_type = ddlCertType.SelectedValue;
            // Every Convert call in this block throws FormatException on bad text, and the catch
            // below turns that into a single message and stops the save.
            try
            {
            model.cert_amt = Convert.ToDecimal(txtCertVal.Text);
            if (ddlCertType.SelectedValue == "2" && model.cert_amt == 0)
            {
                model.cert_amt = 1;
            }
            // Empty optional number fields are stored as 0 rather than failing conversion.
            model.pre_nums = Convert.ToInt32(txtPreNums.Text.ToString().Trim() == "" ? "0" : txtPreNums.Text);
            if (txtBeginAndEnd.Text.ToString().Trim() != "")
            {
                // Dates are saved whenever the boxes are filled, even in day-count mode; empty
                // boxes store null.
                model.begin_date = Convert.ToDateTime(txtBeginAndEnd.Text);
            }
            else
            {
                model.begin_date = null;
            }
            if (txtBeginAndEnd.Text2.ToString().Trim() != "")
            {
                model.end_date = Convert.ToDateTime(txtBeginAndEnd.Text2);
            }
            else
            {
                model.end_date = null;
            }
            // Writes 1 for the date-range mode and 2 for day-count, the pair InitInfo reads back.
            if (radDate.Checked)
            {
                model.validity_type = "1";
            }
            else
            {
                model.validity_type = "2";
            }
            // Empty day fields become 0, which the day-count validation above already refuses in
            // that mode.
            model.start_day = Convert.ToInt32(txtStartDay.Text.Trim() == "" ? "0" : txtStartDay.Text);
            model.validity_day = Convert.ToInt32(txtValidity.Text.Trim() == "" ? "0" : txtValidity.Text);

            // Builds the seven-character weekday mask Monday to Sunday, in the same order InitInfo
            // reads it back; for example Monday and Sunday only gives 1000001.
            string week = "";
            if (chkMonday.Checked)
            {
                week += "1";
            }
            else
            {
                week += "0";
            }
            if (chkTuesday.Checked)
            {
                week += "1";
            }
            else
            {
                week += "0";
            }
            if (chkWednesday.Checked)
            {
                week += "1";
            }
            else
            {
                week += "0";
            }
            if (chkThursday.Checked)
            {
                week += "1";
            }
            else
            {
                week += "0";
            }
            if (chkFriday.Checked)
            {
                week += "1";
            }
            else
            {
                week += "0";
            }
            if (chkSaturday.Checked)
            {
                week += "1";
            }
            else
            {
                week += "0";
            }
            if (chkSunday.Checked)
            {
                week += "1";
            }
            else
            {
                week += "0";
            }
            model.week = week;
            // At least one weekday must be chosen; the check sits after the mask is built because
            // it tests the finished string.
            if (week == "0000000")
            {
                Alert("使用日至少选择其中之一！", Page);
                RegisterJs2("", "BtnTabClick('divBaseInfo')", Page);
                return;
            }
            // The daily and total limits and the consumption threshold also default to 0 when
            // empty.
            model.limituse_day = Convert.ToInt32(txtLimitUse.Text.ToString().Trim() == "" ? "0" : txtLimitUse.Text.ToString().Trim());
            model.limitget_day = Convert.ToInt32(txtLimitGet.Text.ToString().Trim() == "" ? "0" : txtLimitGet.Text.ToString().Trim());
            model.limitget_all = Convert.ToInt32(txtLimitAll.Text.ToString().Trim() == "" ? "0" : txtLimitAll.Text.ToString().Trim());
            model.consume_amt = Convert.ToDecimal(txtUseAmt.Text.ToString().Trim() == "" ? "0" : txtUseAmt.Text.ToString().Trim());
            // Limit flags are stored as 1 or 0, the values InitInfo compares against.
            model.limit_sendbranch = chkLimitSendBranch.Checked ? "1" : "0";
            model.limit_usebranch = chkLimitUseBranch.Checked ? "1" : "0";
            model.limit_goods = chkLimitGoods.Checked ? "1" : "0";
            model.limit_goodstype = radLimitGoods.SelectedValue.ToString();
            // The current operator id is recorded on the saved record.
            model.oper_id = GVar.OperId;
            model.limit_use_num = Convert.ToInt32(txtUseServalGiftCertificate.Text.ToString().Trim() == "" ? "0" : txtUseServalGiftCertificate.Text.ToString().Trim());
            }
            catch (FormatException)
            {
                // The save stops here, so nothing reaches the database when any number or date
                // fails to parse.
                Alert("输入的数值或日期格式不正确，请重新输入！", Page);
                return;
            }
            // Set outside the try block because it only copies the dropdown value and needs no
            // conversion.
            model.cert_clsno = ddlCertClass.SelectedValue;  //对应卡类别

            #region 限定发放门店

            // Only trimmed, non-empty branch codes are sent; blank grid rows are dropped here.
            foreach (DataRow dr in gvSBList.DtSource.Rows)
            {
                if (dr["branch_no"].ToString().Trim() != "")
                {
                    alSBList.Add(dr["branch_no"].ToString().Trim());
                }
            }

            #endregion

            #region 限定使用门店

            foreach (DataRow dr in gvUBList.DtSource.Rows)
            {
                if (dr["branch_no"].ToString().Trim() != "")
                {
                    alUBList.Add(dr["branch_no"].ToString().Trim());
                }
            }

            #endregion

            #region 限定使用商品范围

            foreach (DataRow dr in gvGoodsList.DtSource.Rows)
            {
                if (dr["code_id"].ToString().Trim() != "")
                {
                    alGoodsList.Add(dr["code_id"].ToString().Trim());
                }
            }

            #endregion

            // The generation record shares the certificate code so it can be loaded again with
            // GetGiftCertGenSetModel.
            t_rm_giftcert_genset genModel = new t_rm_giftcert_genset();
            genModel.cert_code = model.cert_code;
            // Writes 0 for manual and 1 for random, and 3 for the remaining option; InitInfo
            // treats any value other than 0 or 1 as that remaining option.
            if (rdoHand.Checked)
            {
                genModel.gen_type = "0";
            }
            else if (rdoRandm.Checked)
            {
                genModel.gen_type = "1";
                genModel.random_num = SIString.TryInt(txtRandm.Text);
            }
            else 
            {
                // Prefix text is stored only when R2 is checked; otherwise prefix_type 1 is saved
                // with no prefix.
                genModel.gen_type = "3";
                if (R2.Checked)
                {
                    genModel.prefix_type = "0";
                    genModel.prefix = txtPrefix.Text.Trim();
                }
                else
                {
                    genModel.prefix_type = "1";
                }
                genModel.suffiex = txtSuffiex.Text.Trim();
                genModel.start_no = txtStartNo.Text.Trim();
                genModel.step = SIString.TryInt(txtStep.Text.Trim());
            }

            // A blank hidden code means the form was opened without a certificate, so the record
            // is inserted; otherwise it is updated.
            bool isInsert = true;
            if (hidCertCode.Value.ToString().Trim() != "")
            {
                isInsert = false;
            }
            try
            {
                // The base record, generation settings and the three code lists go to the business
                // layer in one call.
                bool issuccess = _giftBll.SaveCertBaseInfo(model, genModel, alSBList, alUBList, alGoodsList, isInsert);
                if (issuccess)
                {
                    Alert("保存成功！", Page);
                    // Storing the code makes later saves on this page updates instead of inserts,
                    // and the code box is locked to match.
                    hidCertCode.Value = model.cert_code;
                    txtCertCode.Enabled = false;
                    // Reset only here, so HisSave stays 1 after any failed or rejected save.
                    HisSave.Value = "0";
                }
                else
                {
                    Alert("保存失败！", Page);
                }
            }
            catch (Exception er)
            {
                // Exceptions from the save are shown to the user with their message instead of
                // being rethrown.
                Alert("保存失败！原因：" + er.Message.ToString(), Page);
            }
            finally
            {
                // Whatever the outcome, the panel recorded in hidDivIndex (1 to 4) is sent to
                // BtnTabClick again; other values send nothing.
                if (hidDivIndex.Value == "1")
                {
                    RegisterJs2("", "BtnTabClick('divBaseInfo')", Page);
                }
                else if (hidDivIndex.Value == "2")
                {
                    RegisterJs2("", "BtnTabClick('divBranchSet')", Page);
                }
                else if (hidDivIndex.Value == "3")
                {
                    RegisterJs2("", "BtnTabClick('divGoodsSet')", Page);
                }
                else if (hidDivIndex.Value == "4")
                {
                    RegisterJs2("", "BtnTabClick('divSet')", Page);
                }
            }
        }

        #endregion
        
    }
