<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Rpt_MonthBalance" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>月结</title>
    <script type="text/javascript">
        // A period is yyyyMM.
        function checkYearMonth(value) { return /^\d{4}(0[1-9]|1[0-2])$/.test(value); }
        function byId(id) { return document.getElementById(id); }
        // The month close through the page's AjaxPro methods: BeforeCheck tells whether the period is already closed for the
        // branch (then the operator confirms closing it again), MonthSum closes it and answers the next period's dates.
        function MonthClose(monthId, branchId, beginId, endId, dayId) {
            var month = byId(monthId).value, branch = byId(branchId).value;
            var begin = byId(beginId).value, end = byId(endId).value;
            var closed = ProCode_Rpt_MonthBalance.BeforeCheck(month, branch);
            if (closed.error) { alert(closed.error.Message); return false; }
            if (closed.value && !confirm('期间[' + month + ']已月结，确定重新月结吗？')) return false;
            byId('divview').style.display = 'block';
            var res = ProCode_Rpt_MonthBalance.MonthSum(month, begin, end, branch);
            byId('divview').style.display = 'none';
            if (res.error) { alert(res.error.Message); return false; }
            var text = res.value || '', ok = /typevalue:1/.test(text), msg = /success:'([^']*)'/.exec(text);
            alert(msg ? msg[1] : text);
            if (ok) {
                var b = /begin:([\d-]+)/.exec(text), e = /end:([\d-]+)/.exec(text), d = /lblmonth:(\d+)/.exec(text);
                if (b) byId(beginId).options[0].text = byId(beginId).options[0].value = b[1];
                if (e) byId(endId).options[0].text = byId(endId).options[0].value = e[1];
                if (d) byId(dayId).innerHTML = d[1];
            }
            return false;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <div>
                    <asp:Image ID="Image8" runat="server" AlternateText="" Visible="false" />
                    <span id="Span1" runat="server">月结</span>
                </div>
                <table>
                    <tr>
                        <td>机构</td>
                        <td><asp:DropDownList ID="ddrbranch_no" runat="server" /></td>
                    </tr>
                    <tr>
                        <td>月结期间</td>
                        <td>
                            <asp:TextBox ID="txtmonth" runat="server" MaxLength="6" /><asp:Label ID="lblError" runat="server" />
                            <asp:Button ID="btnmonthCount" runat="server" OnClick="btnmonthCount_Click" style="display:none" />
                        </td>
                    </tr>
                    <tr>
                        <td>期间日期</td>
                        <td><asp:DropDownList ID="ddrbegin" runat="server" /> 至 <asp:DropDownList ID="ddrend" runat="server" /></td>
                    </tr>
                    <tr>
                        <td>月结日</td>
                        <td>每月 <asp:Label ID="lblmonth" runat="server" /> 日</td>
                    </tr>
                </table>
                <asp:Button ID="btnMonth" runat="server" Text="月结" OnClick="btnMonth_Click"
                    OnClientClick="return MonthClose('txtmonth', 'ddrbranch_no', 'ddrbegin', 'ddrend', 'lblmonth');" />
                <div id="divview" style="display:none">正在月结，请稍候……</div>
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
