/*
 * Shows one micro-order, chosen by the "sheet_no" query string, read-only: header fields and
 * totals, detail lines in a grid, and a receipt print. On first load InitPage hides the master
 * page's toolbar controls, fills the text boxes and amount labels, and registers a script that
 * clicks the master page's query button to load the detail. gvRpt_Bind and PrintSheet both build
 * their filter with GetConditions and fetch every row through GetOrderList. btnPosTypePrint_Click
 * builds either an HTML receipt previewed through LODOP or a plain-text receipt written to a port,
 * depending on the login branch's POS print settings.
 */
using EVMETOR.Common;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.WebControl;
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

/// <summary>
/// 微订货后台订单查看
/// </summary>
public partial class ProCode_Weixin_WOrderBillDetail : BasePage, ICommPrint
{
    protected TextBox txtDate;
    protected TextBox txtSheetNo;
    protected TextBox txtBranch;
    protected TextBox txtStatus;
    protected TextBox txtOrderMan;
    protected TextBox txtOrderTel;
    protected TextBox txtPayState;
    protected TextBox txtAddress;
    protected Label lblTotalAmt;
    protected Label lblTltalDav;
    protected Label lblAmt;
    protected EVMETOR.WebControl.GridViewEx gvRpt;
    protected Button btnPosTypePrint;

    /// <summary>
    /// Order reads for the header, amounts, grid and receipt all go through this one instance.
    /// </summary>
    EVMETOR.ISHOP4.BLL.t_order_bill_weixin bll = new EVMETOR.ISHOP4.BLL.t_order_bill_weixin();
    /// <summary>
    /// Used here only to read the login branch's POS print settings.
    /// </summary>
    private EVMETOR.ISHOP4.BLL.SheetManageBLL _sheetbll = new EVMETOR.ISHOP4.BLL.SheetManageBLL();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            InitPage();
        }

        // Registered on every request, postbacks included, so the detail div height is set each
        // time the page renders.
        BasePage.RegisterJs("SetDivHegith(4, '', 'SheetDetailDiv');", Page);
    }

    /// <summary>
    /// 页面初始化，首次载入时，绑定本页查询内容
    /// </summary>
    private void InitPage()
    {
        // Each of these controls must exist on the master page; if one is missing, the cast yields
        // null and setting Visible throws.
        HtmlButton btnQurey = (HtmlButton)Master.FindControl("btnFiltrate");
        btnQurey.Visible = false;

        HtmlButton btnSet = (HtmlButton)Master.FindControl("btnSet");
        btnSet.Visible = false;

        HtmlButton btnRet = (HtmlButton)Master.FindControl("btnReturn");
        btnRet.Visible = false;

        Label lblDate = (Label)Master.FindControl("lblTime");
        lblDate.Visible = false;

        HtmlButton btnPosPrint = (HtmlButton)Master.FindControl("btnPosPrint");
        btnPosPrint.Visible = false;

        HtmlButton btnPrint = (HtmlButton)Master.FindControl("btnPrint");
        btnPrint.Visible = false;

        //获取单号
        string sheet_no = string.IsNullOrEmpty(Request.QueryString["sheet_no"]) ? "" : Request.QueryString["sheet_no"].ToString();

        //主单数据
        DataTable dtOrder = bll.GetSingleOrder(sheet_no);
        // When no order row exists, the header boxes stay empty; an absent sheet_no is passed on
        // as "".
        if (dtOrder != null && dtOrder.Rows.Count > 0)
        {
            txtDate.Text = dtOrder.Rows[0]["oper_date"].ToString();
            txtBranch.Text = PubClass.GetBaseName(dtOrder.Rows[0]["branch_no"].ToString(), BaseType.Branch);
            txtSheetNo.Text = sheet_no;
            txtStatus.Text = dtOrder.Rows[0]["status"].ToString();
            txtOrderMan.Text = dtOrder.Rows[0]["orderman"].ToString();
            txtOrderTel.Text = dtOrder.Rows[0]["ordertel"].ToString();
            txtPayState.Text = dtOrder.Rows[0]["pay_type"].ToString();
            txtAddress.Text = dtOrder.Rows[0]["send_address"].ToString();
        }

        //金额
        DataTable dtAmt = bll.GetOrderAmt(sheet_no);
        if (dtAmt != null && dtAmt.Rows.Count > 0)
        {
            // Each amount is shown with two decimals, e.g. 12.5 becomes "12.50"; without a row the
            // labels show a plain "0".
            lblTotalAmt.Text = Convert.ToDecimal(dtAmt.Rows[0]["tot_amt"]).ToString("F2");
            lblTltalDav.Text = Convert.ToDecimal(dtAmt.Rows[0]["total_dav"]).ToString("F2");
            lblAmt.Text = Convert.ToDecimal(dtAmt.Rows[0]["total"]).ToString("F2");
        }
        else
        {
            lblTotalAmt.Text = "0";
            lblTltalDav.Text = "0";
            lblAmt.Text = "0";
        }

        //加载订单详情
        BasePage.RegisterJs2("Bandgrid", "document.all.ctl00_btnQuery.click();", this.Page);
    }

    protected void gvRpt_Bind()
    {
        // The column settings for grid "G103" and the current operator are applied to gvRpt before
        // its paging model is read.
        ColumnsSetting.GetSettings("G103", 2, GVar.OperId, gvRpt);

        PagingBase pModel = ColumnsSetting.GetPagingModel(gvRpt);
        // GeAllData asks GetOrderList for every detail line rather than a single page.
        pModel.GeAllData = true;
        pModel.IsNoPrintAllData = true;
        Dictionary<string, string> CondStr = GetConditions();
        bll.GetOrderList(pModel, CondStr);
        // GetOrderList fills pModel (its ResultDt is used by PrintSheet), and SetPagingModel
        // writes the filled model back to the grid.
        ColumnsSetting.SetPagingModel(pModel, gvRpt);
    }

    /// <summary>
    /// 构造查询条件
    /// </summary>
    /// <returns>返回包含查询条件的哈希表</returns>
    private Dictionary<string, string> GetConditions()
    {
        Dictionary<string, string> CondStr = new Dictionary<string, string>();
        // Requires sheet_no in the query string; a missing value throws on Trim, unlike InitPage,
        // which falls back to "".
        CondStr.Add("sheet_no", Request.QueryString["sheet_no"].Trim());
        // The base page's data grant conditions are added to the same dictionary through ref.
        GetDataGrantConditions(ref CondStr);
        return CondStr;
    }

    #region ICommPrint 成员

    public void PrintSheet(object printModel)
    {
        ((HiddenField)Master.FindControl("hdTableID")).Value = "";
        PagingBase pModel = ColumnsSetting.GetPagingModel(gvRpt);
        pModel.GeAllData = true;
        Dictionary<string, string> CondStr = GetConditions();
        bll.GetOrderList(pModel, CondStr);
        (printModel as CommReport).dtdata = pModel.ResultDt;
        (printModel as CommReport).rptParam[1].Values[0] = "微订单明细";
        gvRpt.DataTableBing();
    }

    #endregion

    /// <summary>
    /// pos小票打印功能
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnPosTypePrint_Click(object sender, EventArgs e)
    {
        // Defaults are a 180px receipt, font size 12 and 15px for the title row; the ini file and
        // the POS settings below may replace them.
        string width = "180px";
        string font_size = "12";
        string heigth = "15px";
        Boolean isSimplePrint = true;
        string comNo = "";
        string logcCode = "";
        string printJavascript = "";
        string deletPrintLeft = "0";
        // The left offset for the HTML print comes from the system value pos_printleftpad, which
        // defaults to "0".
        if (PubClass.GetSystemValue("pos_printleftpad", "0") != "0")
        {
            deletPrintLeft = PubClass.GetSystemValue("pos_printleftpad", "0");
        }
        // print_fontsize is read from section "pos" of eShop4POS.ini in the site root, up to 255
        // characters; an empty result keeps the defaults.
        string iniFilePath = Server.MapPath("~/eShop4POS.ini");
        StringBuilder vString = new StringBuilder(255);

        GetPrivateProfileString("pos", "print_fontsize", "", vString, 255, iniFilePath);
        if (vString.ToString() != "")
        {
            // For example, a font size of 10 gives font_size "12" and width "150px" (10 × 15); a
            // non-numeric value throws a FormatException.
            font_size = (Convert.ToInt32(vString.ToString()) + 2).ToString();
            width = Convert.ToSingle(Convert.ToInt32(vString.ToString()) * 15) + "px";
        }

        DataTable dt = _sheetbll.GetPosPrintInfo(GVar.LoginBranchNo.ToString());
        // print_type "2" selects plain-text port printing and any other value keeps the HTML
        // print; com_no names the port used for that text.
        if (dt.Rows.Count > 0)
        {
            if (dt.Rows[0]["print_type"].ToString().Trim() == "2")
            {
                isSimplePrint = false;
            }
            comNo = dt.Rows[0]["com_no"].ToString().Trim();
            //这里写自动切纸代码
            string ascList = dt.Rows[0]["cutpaper_order"].ToString().Trim();
            foreach (string voc in ascList.Split(','))
            {
                logcCode = logcCode + "+String.fromCharCode(" + voc + ")";
            }
        }

        // Sum of every detail line's real_qty, rounded to two decimals, printed as the receipt
        // total.
        decimal totalamt = 0;

        StringBuilder str = new StringBuilder();

        string sheet_no = Request.QueryString["sheet_no"].ToString();

        //获取主单信息
        DataTable dt_Master = bll.GetSingleOrder(sheet_no);
        // Only the header is checked here; with no header row nothing is printed.
        if (dt_Master == null || dt_Master.Rows.Count == 0)
        {
            BasePage.Alert("无可打印数据！", this.Page);
            return;
        }

        //获取详单信息
        DataTable dtOrderDetail = bll.GetOrderDetail(sheet_no);

        //打印调用jsw控件
        if (isSimplePrint)
        {
            // Field values are HTML-encoded into the markup, and the whole markup is then
            // JavaScript-encoded into the single-quoted literal passed to ADD_PRINT_HTML.
            str.Append("<table border=\"0\"  style=\"width:" + width + ";font-size:" + font_size + ";\" cellpadding=\"0\" cellspacing=\"0\">");

            str.Append("<tr style=\"height:" + heigth + ";\"><td align=\"center\"  colspan=\"2\">微订单明细</td></tr>");
            str.Append("<tr><td  colspan=\"2\" style=\"white-space: nowrap;\">---------------------------------------------</td></tr>");

            str.Append("<tr><td  colspan=\"2\">No:" + HttpUtility.HtmlEncode(sheet_no) + "</td></tr>");
            str.Append("<tr><td  colspan=\"2\">下单日期:" + HttpUtility.HtmlEncode(dt_Master.Rows[0]["oper_date"].ToString()) + "</td></tr>");
            str.Append("<tr><td  colspan=\"2\">处理人：" + HttpUtility.HtmlEncode(dt_Master.Rows[0]["modify_oper"].ToString()) + "</td></tr>");
            str.Append("<tr><td  colspan=\"2\">下单人：" + HttpUtility.HtmlEncode(dt_Master.Rows[0]["orderman"].ToString()) + "</td></tr>");

            str.Append("<tr><td  colspan=\"2\" style=\"white-space: nowrap;\">---------------------------------------------</td></tr>");
            str.Append("<tr><td  colspan=\"2\">");
            str.Append("<table border=\"0\"  style=\"width:97%;font-size:" + font_size + ";\" cellpadding=\"0\" cellspacing=\"0\">");
            str.Append("<tr><td style=\"width:70%\">款号/品名</td><td  style=\"width:30%\" align=\"right\">数量</td></tr>");
            foreach (DataRow row in dtOrderDetail.Rows)
            {
                // Quantities are rounded to two decimals, e.g. 3.456 prints as 3.46, and the total
                // adds the rounded values.
                str.Append("<tr><td>" + HttpUtility.HtmlEncode(row["item_no"].ToString().Trim()) + "/" + HttpUtility.HtmlEncode(row["item_name"].ToString().Trim()) + "</td><td align=\"right\">" + Math.Round(Convert.ToDecimal(row["real_qty"]), 2).ToString().Trim() + "</td></tr>");
                totalamt = totalamt + Math.Round(Convert.ToDecimal(row["real_qty"]), 2);
            }
            str.Append("</table>");
            str.Append("</td></tr>");
            str.Append("<tr><td  colspan=\"2\" style=\"white-space: nowrap;\">---------------------------------------------</td></tr>");
            str.Append("<tr><td>合计:</td><td align=\"right\">" + totalamt.ToString() + "&nbsp;</td></tr>");
            str.Append("<tr><td  colspan=\"2\">备注：" + HttpUtility.HtmlEncode(dt_Master.Rows[0]["memo"].ToString()) + "</td></tr>");
            str.Append("</table>");
            printJavascript = "var LODOP;LODOP = getLodop(document.getElementById('LODOP_OB'), document.getElementById('LODOP_EM'));" +
                              "LODOP.PRINT_INIT('微订单明细');" +
                              "LODOP.ADD_PRINT_HTML(0," + deletPrintLeft + ",'" + width + "','100%','" + HttpUtility.JavaScriptStringEncode(str.ToString()) + "');" +
                              "LODOP.PREVIEW();";
        }
        else//打印调用收银机的打印功能
        {
            // The doubled backslashes put the escape \r\n into the script text, which JavaScript
            // turns into CR LF inside strData; fields are JavaScript-encoded because strData is a
            // single-quoted literal.
            str.Append("         微订单明细\\r\\n");
            str.Append("--------------------------------\\r\\n");
            str.Append("No:" + HttpUtility.JavaScriptStringEncode(sheet_no) + "\\r\\n");
            str.Append("下单日期:" + HttpUtility.JavaScriptStringEncode(dt_Master.Rows[0]["oper_date"].ToString()) + "\\r\\n");
            str.Append("处理人：" + HttpUtility.JavaScriptStringEncode(dt_Master.Rows[0]["modify_oper"].ToString()) + "\\r\\n");
            str.Append("下单人：" + HttpUtility.JavaScriptStringEncode(dt_Master.Rows[0]["orderman"].ToString()) + "\\r\\n");
            str.Append("--------------------------------\\r\\n");
            str.Append("款号/品名                 数量\\r\\n");
            string strLine = "--------------------------------";
            // Line width is measured in bytes of Encoding.Default, 32 for the dash line, so a wide
            // character can take two bytes under a double-byte code page.
            int lineLength = System.Text.Encoding.Default.GetBytes(strLine).Length;
            foreach (DataRow row in dtOrderDetail.Rows)
            {
                int num = 1;
                string strTemp = row["item_no"].ToString().Trim() + "/" + row["item_name"].ToString().Trim() + Math.Round(Convert.ToDecimal(row["real_qty"]), 2).ToString().Trim();
                // The spaces fill the line so the quantity ends at the line width; e.g. "A1" + "/"
                // + "Pen" + "5" is 7 bytes, leaving 25 spaces, for a 32-byte line.
                num = lineLength - System.Text.Encoding.Default.GetBytes(strTemp).Length;
                Boolean LinBool = false;

                // A line too long for the width is split: item_no and "/" go on one line, name and
                // quantity on the next, with the padding worked out from name and quantity only; a
                // negative num adds no spaces.
                if (System.Text.Encoding.Default.GetBytes(strTemp).Length > lineLength)
                {
                    LinBool = true;
                    num = lineLength - System.Text.Encoding.Default.GetBytes(row["item_name"].ToString().Trim() + Math.Round(Convert.ToDecimal(row["real_qty"]), 2).ToString().Trim()).Length;
                }
                if (LinBool)
                {
                    str.Append(HttpUtility.JavaScriptStringEncode(row["item_no"].ToString().Trim()) + "/\\r\\n" + HttpUtility.JavaScriptStringEncode(row["item_name"].ToString().Trim()));
                }
                else
                {
                    str.Append(HttpUtility.JavaScriptStringEncode(row["item_no"].ToString().Trim()) + "/" + HttpUtility.JavaScriptStringEncode(row["item_name"].ToString().Trim()));
                }
                for (int i = 0; i < num; i++)
                {
                    str.Append(" ");
                }
                str.Append(Math.Round(Convert.ToDecimal(row["real_qty"]), 2).ToString().Trim() + "\\r\\n");
                totalamt = totalamt + Math.Round(Convert.ToDecimal(row["real_qty"]), 2);
            }

            str.Append("--------------------------------\\r\\n");
            // The total is right-aligned the same way, counting "合计:" and the total together.
            int totalLength = lineLength - System.Text.Encoding.Default.GetBytes("合计:" + totalamt.ToString()).Length;
            str.Append("合计:");
            for (int i = 0; i < totalLength; i++)
            {
                str.Append(" ");
            }
            str.Append(totalamt.ToString() + "\\r\\n");
            str.Append("备注：" + HttpUtility.JavaScriptStringEncode(dt_Master.Rows[0]["memo"].ToString()) + "\\r\\n");
            str.Append("\\r\\n\\r\\n\\r\\n");//打印小票末尾自动走纸几行

            // strData, followed by the cut-paper characters, is written to port comNo, and the
            // alert reports whether WRITE_PORT_DATA succeeded.
            printJavascript = "LODOP=getLodop(document.getElementById('LODOP_OB'),document.getElementById('LODOP_EM')); " +
                              "var strData='" + str.ToString() + "';" +
                              "LODOP.PRINT_INIT('微订单明细');" +
                              "if (LODOP.WRITE_PORT_DATA('" + comNo + "',strData" + logcCode + ")) alert('打印成功！'); else alert('打印失败!'); ";
        }
        // The current millisecond is used as the script key.
        BasePage.RegisterJs2(DateTime.Now.Millisecond.ToString(), printJavascript, this.Page);
    }
    /// <summary>
    /// Win32 call used to read eShop4POS.ini; it copies at most size characters into retVal and
    /// uses def when the key is absent.
    /// </summary>
    [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
    private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
}
