/*
 * Lists promotion plan sheets and runs delete, approve, stop, delay, copy and print actions on
 * them. The form controls are turned into a filter dictionary by GetConditions, which
 * gvSheetQuery_Bind passes with the grid's paging state to _planMasterBll.GetList. Delete, approve
 * and stop act on the sheet number held in ctl00_hidSheet_No. Each checks the approve flag and the
 * branch permissions before calling the BLL, then reloads the grid through SetData. DelayPromotion
 * is called from client script through AjaxPro; it copies an approved plan into a new sheet with
 * new dates and an accumulated day count, saves the copy and approves it. Printing puts a
 * CommReport and a JSON copy of its rows in session, and GetPrintObj reads that copy back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EVMETOR.Common;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.WebControl;
using RM.Common;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Security.Policy;
using System.Web.UI;
using System.Web.UI.WebControls;
using AjaxPro;
using System.Web.Services;
using Microsoft.Reporting.WebForms;


public partial class ProCode_Prc_PromotionProject : BasePage
{
    /// <summary>
    /// Both BLL objects are created with each page instance. The master BLL serves the list, the
    /// flag and permission checks and the state changes; the detail BLL is used only to copy detail
    /// rows when delaying.
    /// </summary>
    RMPlanMasterBll _planMasterBll = new RMPlanMasterBll();
    RMPlanDetailBll _planDetailBll = new RMPlanDetailBll();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Registering the page type lets client script call the [AjaxMethod] DelayPromotion. It
        // runs on every request, postbacks included.
        AjaxPro.Utility.RegisterTypeForAjax(typeof(ProCode_Prc_PromotionProject), this.Page);

        if (!IsPostBack)
        {
            //初始显示
            btnInsert.Attributes.Add("onclick", "OpenPromotionGuide('" + ScriptText(Request.QueryString["menuId"].ToString()) + "');");
            // The start date defaults to one month back and is overwritten when the system value
            // Query_Day is non-blank, e.g. Query_Day "7" gives today minus 7 days. int.Parse needs
            // that value to be an integer.
            txtOperDate.Text = PubClass.FormatDate(DateTime.Now.AddMonths(-1));

            if (PubClass.GetSystemValue("Query_Day").Trim() != "")
            {
                txtOperDate.Text = PubClass.FormatDate(DateTime.Now.AddDays(-int.Parse(PubClass.GetSystemValue("Query_Day").Trim())));
            }
            txtOperDate.Text2 = PubClass.FormatDate(DateTime.Now);

            try
            {
                // When the page is opened with reqtype=news and a non-blank reqdate, the start
                // date becomes that date in yyyy-MM-dd. A missing query key, which makes ToString
                // throw on null, or an unparsable date is swallowed by the empty catch, so the
                // defaults stay.
                if (Request.QueryString["reqtype"].ToString() == "news" && Request.QueryString["reqdate"].ToString().Trim() != "")
                {
                    object BeginData = Request.QueryString["reqdate"];
                    if (Convert.Equals(BeginData, System.DBNull.Value) || BeginData == null || Convert.Equals(BeginData, String.Empty))
                    {
                        txtOperDate.Text = System.DateTime.Now.ToString("yyyy-MM-dd");
                    }
                    else
                    {
                        txtOperDate.Text = System.Convert.ToDateTime(Request.QueryString["reqdate"]).ToString("yyyy-MM-dd");
                    }

                }
            }
            catch (Exception)
            {

            }

            //初始化显示列
            ColumnsSetting.DefaultSettings(Request["menuId"].Trim(), 1, GVar.OperId, gvSheetQuery); //显示列保存默认
            // The default column settings are saved first and then loaded into gvSheetQuery under
            // table id 1, before the first DataTableBing call.
            ColumnsSetting.GetSettings(Request["menuId"].Trim(), 1, GVar.OperId, gvSheetQuery);
            gvSheetQuery.DataTableBing();

        }

        // These layout scripts are registered on every request, postbacks included, not only on
        // the first load.
        RegisterJs("SetDivHegith(7, '', 'SheetDetailDiv');", Page);
        RegisterJs2("", "SetHeader('div_RootHeader','gvSheetQuery', 'SheetDetailDiv')", Page);
        RegisterJs2("aa1", "resizeAllGoodsHeight()", Page);

        //如果是由其他单据生成
        string sheetNo = Request.QueryString["sheetNo"];
        // When opened from another sheet, its number fills the sheet filter and the approve filter
        // is cleared to all. The query then runs at once through btnQuery_Click, so the date
        // checks still apply.
        if (!IsPostBack && !string.IsNullOrEmpty(sheetNo))
        {
            txtSheetNo.Text = sheetNo;
            rblApproveFlag.SelectedValue = "";//全部
            btnQuery_Click(sender, e);
        }
    }



    #region 主单查询按钮

    /// <summary>
    /// Reloads the column settings, takes the grid's paging and sort state into a PagingBase,
    /// queries with the current filter and writes the paged result back with SetPagingModel. The
    /// return value of GetList is not used here because the result is read back from pagingBase.
    /// </summary>
    protected void gvSheetQuery_Bind()
    {
        ColumnsSetting.GetSettings(Request["menuId"].Trim(), 1, GVar.OperId, gvSheetQuery);
        var pagingBase = ColumnsSetting.GetPagingModel(gvSheetQuery);

        var conditions = GetConditions();
        _planMasterBll.GetList(pagingBase, conditions);
        ColumnsSetting.SetPagingModel(pagingBase, gvSheetQuery);
    }

    protected void gvSheetQuery_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Builds the script for an 800x450 modal PromotionGuide dialog with operType=3. The
            // tick count in filter makes each URL distinct. menuId and plan_no go through
            // ScriptText so that their characters cannot end the JavaScript string.
            string script = " var iWidth=800;var iHeight=450;var iTop = (window.screen.availHeight-30-iHeight)/2;var iLeft = (window.screen.availWidth-10-iWidth)/2;\r\n                        window.showModalDialog('PromotionGuide.aspx?operType=3&filter=" + DateTime.Now.Ticks.ToString() +
                         "&menuId=" + ScriptText(Request.QueryString["menuId"].ToString()) + "&plan_no=" + ScriptText((e.Row.DataItem as DataRowView)["plan_no"].ToString().Trim()) + "',window, 'dialogHeight='+iHeight+'px; " +
                                        "dialogWidth='+iWidth+'px; " +
                                        "title=促销方案维护;center=yes; scroll=no; resizable=no; status=no');";


            // When the plan_no column is not found among the shown columns, the index is negative
            // and the link setup is skipped. The link text is formatted by
            // SIFunctions.FormatSheetNo, while the URL carries the raw trimmed plan_no.
            int colSingleNo = gvSheetQuery.GetColIndex("plan_no");
            if (colSingleNo >= 0)
            {
                ((HyperLink)e.Row.Cells[colSingleNo].Controls[0]).NavigateUrl = "javascript:" + script;
                ((HyperLink)e.Row.Cells[colSingleNo].Controls[0]).Text = SIFunctions.FormatSheetNo((e.Row.DataItem as DataRowView)["plan_no"].ToString().Trim());

                ((HyperLink)e.Row.Cells[colSingleNo].Controls[0]).Style.Add("text-decoration", "underline");
                ((HyperLink)e.Row.Cells[colSingleNo].Controls[0]).Attributes.Add("onmouseover", "this.style.color='red';");
                ((HyperLink)e.Row.Cells[colSingleNo].Controls[0]).Attributes.Add("onmouseout", "this.style.color='black';");
            }

        }
    }


    /// <summary>
    /// 功   能:获取查询条件
    /// </summary>
    /// <returns></returns>
    private Dictionary<string, string> GetConditions()
    {
        // A blank input adds no entry, so the BLL sees the key as absent. valid_period is always
        // added as Y or N, and the data-grant conditions are appended last.
        Dictionary<string, string> conditionsData = new Dictionary<string, string>();
        if (!string.IsNullOrEmpty(txtOperDate.Text.Trim()))
        {
            conditionsData.Add("oper_date_start", txtOperDate.Text.Trim());
        }

        if (!string.IsNullOrEmpty(txtOperDate.Text2.Trim()))
        {
            conditionsData.Add("oper_date_end", txtOperDate.Text2.Trim());
        }

        // query_date_end is added only when the box is checked, so its value is always "1".
        if (chkEndDate.Checked)
        {
            conditionsData.Add("query_date_end", chkEndDate.Checked ? "1" : "0");
        }

        // Hyphens are removed and "%" is appended, so "PS-0001" becomes "PS0001%", a prefix
        // pattern.
        if (!string.IsNullOrEmpty(txtSheetNo.Text.Trim().Replace("-", string.Empty)))
        {
            conditionsData.Add("plan_no", txtSheetNo.Text.Trim().Replace("-", string.Empty) + "%");
        }

        if (!string.IsNullOrEmpty(txtOperID.objNo.Text.Trim()))
        {
            conditionsData.Add("oper_man", txtOperID.objNo.Text.Trim());
        }

        if (!string.IsNullOrEmpty(txtBranch.objNo.Text.Trim()))
        {
            conditionsData.Add("branch_no", txtBranch.objNo.Text.Trim());
        }

        if (!string.IsNullOrEmpty(rblApproveFlag.SelectedValue))
        {
            conditionsData.Add("approve_flag", rblApproveFlag.SelectedValue);
        }

        if (!string.IsNullOrEmpty(txtVipType.objNo.Text.Trim()))
        {
            conditionsData.Add("vip_type", txtVipType.objNo.Text.Trim());
        }

        if (!string.IsNullOrEmpty(txtPlanName.Text.Trim()))
        {
            conditionsData.Add("plan_name", txtPlanName.Text.Trim());
        }

        conditionsData.Add("valid_period", IsValidPeriod.Checked ? "Y" : "N");

        GetDataGrantConditions(ref conditionsData);
        return conditionsData;
    }

    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // Both dates must parse and the begin date must not be after the end date; otherwise an
        // alert is shown and the grid is left as it was.
        DateTime dtBeginDate = DateTime.Now;
        DateTime dtEndDate = DateTime.Now;
        if (!DateTime.TryParse(txtOperDate.Text, out dtBeginDate))
        {
            Alert("操作开始日期有误,请重新输入！", Page);
            return;
        }
        if (!DateTime.TryParse(txtOperDate.Text2, out dtEndDate))
        {
            Alert("操作结束日期有误,请重新输入！", Page);
            return;
        }
        if (dtBeginDate > dtEndDate)
        {
            Alert("促销开始日期不能大于结束日期,请重新输入！", Page);
            return;
        }
        // Clears the selected sheet number, returns to page 0 and drops the sort attributes before
        // the reload.
        ctl00_hidSheet_No.Text = "";
        gvSheetQuery.CurrentPageIndex = 0;
        gvSheetQuery.Attributes["SortExpression"] = null; //清除排序
        gvSheetQuery.Attributes["SortDirection"] = null; //清除排序
        gvSheetQuery.DataTableBing();
    }

    #endregion

    #region 按钮

    /// <summary>
    /// Opens PromotionGuide with operType=2 for the selected sheet with hyphens removed, and passes
    /// btnQuery's client id as Refreshid. The dialog is emitted as a startup script, so it opens
    /// after the postback renders.
    /// </summary>
    protected void btnCopy_Click(object sender, EventArgs e)
    {
        string strwindow = "var iWidth=800;var iHeight=450;var iTop = (window.screen.availHeight-30-iHeight)/2;var iLeft = (window.screen.availWidth-10-iWidth)/2;";
        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOW", "<script> " + strwindow + "window.showModalDialog('PromotionGuide.aspx?operType=2&filter=" + DateTime.Now.Ticks.ToString() +
                                    "&menuId=" + ScriptText(Request.QueryString["menuId"].ToString()) + "&plan_no=" + ScriptText(ctl00_hidSheet_No.Text.Trim().Replace("-", "")) + "&Refreshid=" + btnQuery.ClientID + "',window, 'dialogHeight='+iHeight+'px; " +
                                        "dialogWidth='+iWidth+'px; " +
                                        "title=促销方案维护;center=yes; scroll=no; resizable=no; status=no');</script>", false);
    }

    /// <summary>
    /// The checks run in this order: approve flag "1" or "2" is rejected, then the area-operator
    /// branch coverage, then branch ownership when the login branch is not "0000". Each failing
    /// check alerts and returns before DeleteSheet is called.
    /// </summary>
    protected void btnDelete_Click(object sender, EventArgs e)
    {

        string flag = _planMasterBll.GetApproveFlag(ctl00_hidSheet_No.Text.Trim());
        if (flag == "1")
        {
            Alert("已审核的促销不能删除！", Page);
            return;
        }
        else if (flag == "2")
        {
            Alert("已终止的促销不能删除！", Page);
            return;
        }

        if (GVar.IsAreaOper)
        {
            // A count above zero from GetContainBranchList rejects the action; approve, stop and
            // delay use the same check.
            if (_planMasterBll.GetContainBranchList(GVar.OperId.ToString().Trim(), ctl00_hidSheet_No.Text.Trim(), GVar.CBranchAearNo) > 0)
            {
                Alert("操作失败，当前区域经理不能管理该促销单作用的所有门店！", Page);
                return;
            }
        }

        if (!GVar.LoginBranchNo.Equals("0000"))
        {
            // For TradeType "1", ownership is checked by IsOperBranch_jiamengzongbu with true as
            // the third argument; approve, stop and delay pass false. Other trade types need
            // IsOperBranch and at most one branch from IsBranchList.
            if (GVar.TradeType == "1")
            {
                if (!_planMasterBll.IsOperBranch_jiamengzongbu(ctl00_hidSheet_No.Text.Trim(), GVar.LoginBranchNo, true))
                {
                    Alert("操作失败，本促销并非本机构或所属机构创建，只能由最高总部进行删除！", Page);
                    return;
                }
            }
            else
            {
                if (!_planMasterBll.IsOperBranch(ctl00_hidSheet_No.Text.Trim(), GVar.LoginBranchNo))
                {
                    Alert("操作失败，本促销不是在本门店创建，不允许在此门店删除！", Page);
                    return;
                }

                if (_planMasterBll.IsBranchList(ctl00_hidSheet_No.Text.Trim()) > 1)
                {
                    Alert("操作失败，本促销涉及多个门店，只能由总部进行删除！", Page);
                    return;
                }
            }
        }

        // On success SetData reloads the grid from page 0. A false result gets a message covering
        // a sheet already deleted, approved or stopped.
        if (_planMasterBll.DeleteSheet(ctl00_hidSheet_No.Text.Trim()))
        {
            SetData();
            Alert("删除成功！", Page);
        }
        else
        {
            Alert("删除失败，促销可能已被删除、已审核或已终止！", Page);
        }
    }

    /// <summary>
    /// Follows the same guard sequence as delete. Flag "1" is rejected here as already approved,
    /// and false is the third argument for trade type "1".
    /// </summary>
    protected void btnApprove_Click(object sender, EventArgs e)
    {
        string flag = _planMasterBll.GetApproveFlag(ctl00_hidSheet_No.Text.Trim());
        if (flag == "1")
        {
            Alert("该促销已审核！", Page);
            return;
        }
        else if (flag == "2")
        {
            Alert("已终止的促销不能审核!", Page);
            return;
        }
        if (GVar.IsAreaOper)
        {
            if (_planMasterBll.GetContainBranchList(GVar.OperId.ToString().Trim(), ctl00_hidSheet_No.Text.Trim(), GVar.CBranchAearNo) > 0)
            {
                Alert("操作失败，当前区域经理不能管理该促销单作用的所有门店！", Page);
                return;
            }
        }

        if (!GVar.LoginBranchNo.Equals("0000"))
        {
            if (GVar.TradeType == "1")
            {
                if (!_planMasterBll.IsOperBranch_jiamengzongbu(ctl00_hidSheet_No.Text.Trim(), GVar.LoginBranchNo, false))
                {
                    Alert("操作失败，本促销并非本机构或所属机构创建，只能由最高总部进行审核！", Page);
                    return;
                }
            }
            else
            {
                if (!_planMasterBll.IsOperBranch(ctl00_hidSheet_No.Text.Trim(), GVar.LoginBranchNo))
                {
                    Alert("操作失败，本促销不是在本门店创建，不允许在此门店审核！", Page);
                    return;
                }

                if (_planMasterBll.IsBranchList(ctl00_hidSheet_No.Text.Trim()) > 1)
                {
                    Alert("操作失败，本促销涉及多个门店，只能由总部进行审核！", Page);
                    return;
                }
            }
        }

        // ApproveSheet is passed GVar.OperId along with the sheet number.
        if (_planMasterBll.ApproveSheet(ctl00_hidSheet_No.Text.Trim(), GVar.OperId))
        {
            SetData();
            Alert("审核成功！", Page);
        }
        else
        {
            Alert("审核失败，促销可能已被删除、已审核或已终止！", Page);
        }
    }

    /// <summary>
    /// Repeats btnQuery_Click's date checks and its paging and sort reset, but leaves
    /// ctl00_hidSheet_No unchanged; callers that need it cleared do so themselves.
    /// </summary>
    private void SetData()
    {
        DateTime dtBeginDate = DateTime.Now;
        DateTime dtEndDate = DateTime.Now;
        if (!DateTime.TryParse(txtOperDate.Text, out dtBeginDate))
        {
            Alert("促销开始日期有误,请重新输入！", Page);
            return;
        }
        if (!DateTime.TryParse(txtOperDate.Text2, out dtEndDate))
        {
            Alert("促销结束日期有误,请重新输入！", Page);
            return;
        }
        if (dtBeginDate > dtEndDate)
        {
            Alert("促销开始日期不能大于结束日期,请重新输入！", Page);
            return;
        }
        gvSheetQuery.CurrentPageIndex = 0;
        gvSheetQuery.Attributes["SortExpression"] = null; //清除排序
        gvSheetQuery.Attributes["SortDirection"] = null; //清除排序
        gvSheetQuery.DataTableBing();
    }

    /// <summary>
    /// Only flag "1" may be stopped. For trade types other than "1" the only ownership check is the
    /// IsBranchList count; IsOperBranch is not called. Trade type "1" uses
    /// IsOperBranch_jiamengzongbu with false.
    /// </summary>
    protected void btnStop_Click(object sender, EventArgs e)
    {
        string flag = _planMasterBll.GetApproveFlag(ctl00_hidSheet_No.Text.Trim());
        if (flag == "1")
        {
            if (GVar.IsAreaOper)
            {
                if (_planMasterBll.GetContainBranchList(GVar.OperId.ToString().Trim(), ctl00_hidSheet_No.Text.Trim(), GVar.CBranchAearNo) > 0)
                {
                    Alert("操作失败，当前区域经理不能管理该促销单作用的所有门店！", Page);
                    return;
                }
            }

            if (!GVar.LoginBranchNo.Equals("0000"))
            {
                if (GVar.TradeType != "1")
                {
                    if (_planMasterBll.IsBranchList(ctl00_hidSheet_No.Text.Trim()) > 1)
                    {
                        Alert("操作失败，本促销涉及多个门店，只能由总部进行终止！", Page);
                        return;
                    }
                }
                else
                {
                    if (!_planMasterBll.IsOperBranch_jiamengzongbu(ctl00_hidSheet_No.Text.Trim(), GVar.LoginBranchNo, false))
                    {
                        Alert("操作失败，本促销并非本机构或所属机构创建，只能由最高总部进行终止！", Page);
                        return;
                    }
                }
            }

            if (_planMasterBll.StopSheet(ctl00_hidSheet_No.Text.Trim(), GVar.OperId))
            {
                SetData();
                // The selection is cleared after the reload, so later button clicks do not target
                // the stopped sheet.
                ctl00_hidSheet_No.Text = string.Empty; //清空选中的行
                Alert("终止成功！", Page);
            }
            else
            {
                Alert("终止失败，促销可能已被删除或已终止！", Page);
            }
        }
        else
        {
            if (flag == "2")
            {
                Alert("该促销已终止!", Page);
            }
            else
            {
                Alert("只有已审核的促销才可以终止!", Page);
            }
        }
    }

    /// <summary>
    /// Returns a message string to the client script instead of raising alerts, and any exception
    /// becomes "操作失败，" plus its message. The inputs are checked in this order: begin date, end
    /// date, sheet_no, the date and time strings joined by a space, then begin not after end.
    /// </summary>
    [AjaxMethod]
    public string DelayPromotion(string bDate, string eDate, string bTime, string eTime, string sheet_no)
    {
        // 累计天数
        string m_sum_day = null;
        try
        {
            if (string.IsNullOrEmpty(bDate))
            {
                return "操作失败，请录入促销开始时间！";
            }

            if (string.IsNullOrEmpty(eDate))
            {
                return "操作失败，请录入促销结束时间！";
            }

            if (string.IsNullOrEmpty(sheet_no))
            {
                return "操作失败，请提供营销方案编号！";
            }

            DateTime dtBeginDate = DateTime.Now;
            DateTime dtEndDate = DateTime.Now;
            if (!DateTime.TryParse(bDate + " " + bTime, out dtBeginDate) || !DateTime.TryParse(eDate + " " + eTime, out dtEndDate))
            {
                return "操作失败，促销日期或促销时段有误！";
            }

            if (dtBeginDate > dtEndDate)
            {
                return "操作失败，促销开始日期不能大于促销结束日期！";
            }

            // 判断累计天数
            m_sum_day = _planMasterBll.getsum_day(sheet_no.Trim());
            // A stored total of "0" becomes "1". Otherwise update_total_day fills days, times and
            // m_sum_day by ref. If m_sum_day is then 1, the new total is days+times; otherwise it
            // is m_sum_day+days+times, e.g. 3+5+0 gives "8". Convert.ToInt16 limits these to the
            // Int16 range.
            if (m_sum_day == "0")
            {
                m_sum_day = "1"; // 累加
            }
            else
            {
                int days = 0;
                int times = 0;
                _planMasterBll.update_total_day(bDate, bTime, eDate, eTime, ref days, ref times, ref m_sum_day);

                if (Convert.ToInt16(m_sum_day) == 1)
                {
                    m_sum_day = Convert.ToString(days + times);
                }
                else
                {
                    m_sum_day = Convert.ToString(Convert.ToInt16(m_sum_day) + days + times);
                }
            }
            //优化缓存机制
            CacheHelper.ClearCache("rm_plan_master");

            // The day total and the cache clearing happen before this flag check, so they also run
            // for a plan that is then rejected. Only flag "1" continues, with the same permission
            // checks as stop.
            string flag = _planMasterBll.GetApproveFlag(sheet_no);
            if (flag == "1")
            {
                if (GVar.IsAreaOper)
                {
                    if (_planMasterBll.GetContainBranchList(GVar.OperId.ToString().Trim(), sheet_no, GVar.CBranchAearNo) > 0)
                    {
                        return "操作失败，当前区域经理不能管理该促销单作用的所有门店！";
                    }
                }
                if (!GVar.LoginBranchNo.Equals("0000"))
                {
                    if (GVar.TradeType != "1")
                    {
                        if (_planMasterBll.IsBranchList(sheet_no.Trim()) > 1)
                        {
                            return "操作失败，本促销涉及多个门店，只能由总部进行延期！";
                        }
                    }
                    else
                    {
                        if (!_planMasterBll.IsOperBranch_jiamengzongbu(sheet_no.Trim(), GVar.LoginBranchNo, false))
                        {
                            return "操作失败，本促销并非本机构或所属机构创建，只能由最高总部进行延期！";
                        }
                    }
                }

                string oldSheetNo = sheet_no.Trim();
                // The new sheet takes a "PS" number. The old master is loaded and given the new
                // number, dates, approve_flag "0", the current operator and branch, and the new
                // SUM_DAY. Its detail rows are copied unchanged, and the old sheet is not modified
                // here.
                string newSheetNo = PubClass.GetSheetNo("PS");

                #region 获取延期的单据

                t_rm_plan_master newMaster = _planMasterBll.GetMaster(oldSheetNo);
                newMaster.plan_no = newSheetNo;

                newMaster.begin_date = dtBeginDate;
                newMaster.end_date = dtEndDate;
                newMaster.approve_flag = "0";
                newMaster.oper_branch = GVar.LoginBranchNo;
                newMaster.oper_date = DateTime.Now;
                newMaster.oper_man = GVar.OperId;
                newMaster.oper_name = GVar.OperName;
                newMaster.SUM_DAY = m_sum_day;

                DataTable dtNewDetail = _planDetailBll.GetDetail(oldSheetNo);
                string errInfo = string.Empty;

                #endregion
                // The copy is saved first and then approved. If approval fails, the message is
                // returned but the saved copy keeps approve_flag "0".
                if (_planMasterBll.SavaData(newMaster, dtNewDetail, ref errInfo))
                {
                    //优化缓存机制
                    CacheHelper.ClearCache("rm_plan_master");

                    if (_planMasterBll.ApproveSheet(newSheetNo, GVar.OperId))
                    {
                        return "延期成功！";
                    }
                    else
                    {
                        return "操作失败，审核异常！";
                    }
                }
                else
                {
                    return "延期失败，保存异常！";
                }
            }
            else
            {
                if (flag == "2")
                {
                    return "延期失败，该促销已终止，不允许延期!";
                }
                else
                {
                    return "延期失败，只有已审核的促销才可以延期!";
                }
            }
        }
        catch (Exception ex)
        {
            return "操作失败，" + ex.Message;
        }
    }

    /// <summary>
    /// 功    能:设置自定义列
    /// </summary>
    protected void btnSet_Click(object sender, EventArgs e)
    {
        // Table id 1 matches the id that Page_Load and gvSheetQuery_Bind pass to ColumnsSetting.
        string menuId = Request.QueryString["menuId"].ToString();
        int tableId = 1; //主表为1
        OpenColumnsSettingWindow(menuId, tableId, GVar.OperId, gvSheetQuery, Page, btnQuery.ClientID, null);
    }


    /// <summary>
    /// An empty grid is refused. In demo or IsNoneDog mode, printing goes ahead only when
    /// print_demo_use is "1".
    /// </summary>
    protected void btnPrint_Click(object sender, EventArgs e)
    {
        if (gvSheetQuery.RowCount == 0)
        {
            Alert("当前列表无数据，不能打印！", Page);
            return;
        }

        if (GVar.IsDemo || GVar.IsNoneDog)
        {
            if (PubClass.GetSystemValue("print_demo_use") != "1")
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "commprint", "<script>alert('演示版或者无锁状态下,不支持打印功能！');</script>", false);
                return;
            }
        }

        CommReport report = new CommReport();
        string menuId = Request.QueryString["MenuId"].ToString();
        string PrintRdl = "BasicCode";
        ReportParameter rpt = new ReportParameter("inoper_id", GVar.OperName);
        ReportParameter rptPrintTitle = new ReportParameter("print_title", EVMETOR.ISHOP4.BLL.CommonBLL.GetMenuName(menuId).Trim());
        ReportParameter rptime = new ReportParameter("searchTime", "");

        ReportParameter[] rptParams = new ReportParameter[] { 
            rpt, 
            rptPrintTitle, rptime
        };

        // GeAllData asks for every matching row rather than one page, using the same conditions as
        // the grid.
        var pagingBase = new PagingBase();
        pagingBase.GeAllData = true;

        report.menuId = menuId;
        report.listDf = gvSheetQuery.Columns;
        report.rptParam = rptParams;
        report.dtdata = _planMasterBll.GetList(pagingBase, GetConditions()).ResultDt;
        // The report object and its rows as JSON are both kept in session before ReportShow.aspx
        // opens with report name BasicCode.
        Session["pintQryData"] = report;
        Session["PromotionProjectPrintObj"] = report.dtdata.ToJson();
        ScriptManager.RegisterStartupScript(Page, Page.GetType(), "onrptprint", "<script>var win=window.open('../../RdlcDoc/ReportShow.aspx?ReportName=" + PrintRdl + "&menuId=" + ScriptText(menuId) + "','newwindow','top=0,left=0,menubar=no, scrollbars=no,location=no,resizable=yes');var h = screen.availHeight;var w = screen.availWidth;win.resizeTo(w,h);window.opener=null;window.open('','_self');  </script>", false);
    }


    /// <summary>
    /// Returns the JSON stored by btnPrint_Click. It returns null when there is no context or
    /// session, or when nothing was printed in this session.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static object GetPrintObj()
    {
        if (HttpContext.Current == null || HttpContext.Current.Session == null)
        {
            return null;
        }
        return HttpContext.Current.Session["PromotionProjectPrintObj"];
    }

    private static string ScriptText(string value)
    {
        return HttpUtility.JavaScriptStringEncode(value).Replace("%", "\\u0025");
    }

    #endregion
}
