<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Amd_SystemJalvonorInput" Title="系统公告" %>
<%@ Register Src="~/Controls/UCBaseCode.ascx" TagName="UCBaseCode" TagPrefix="uc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>系统公告</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
        <h3>系统公告 - <asp:Label ID="lblTitle" runat="server" Text="新增" /></h3>
        <table>
            <tr><td>发布人</td><td><asp:TextBox ID="oper_name" runat="server" /></td>
                <td>日期</td><td><asp:TextBox ID="oper_date" runat="server" /></td></tr>
            <tr><td>收件门店</td><td colspan="3"><uc1:UCBaseCode ID="txtTo" runat="server" UCBaseType="Branch" /> （多个门店以逗号分隔，ALL 为全部门店）</td></tr>
            <tr><td>公告标题</td><td colspan="3"><asp:TextBox ID="jalvonor_subject" runat="server" Width="400" /></td></tr>
            <tr><td>公告内容</td><td colspan="3"><asp:TextBox ID="jalvonor_detail" runat="server" TextMode="MultiLine" Rows="8" Width="400" /></td></tr>
        </table>
        <asp:Button ID="btnInsert" runat="server" Text="新增" OnClick="btnInsert_Click" />
        <asp:Button ID="btnCopy" runat="server" Text="复制" OnClick="btnCopy_Click" />
        <asp:Button ID="btnSave" runat="server" Text="发布" OnClick="btnSave_Click" />
        <asp:Button ID="btnClose" runat="server" Text="关闭" OnClick="btnClose_Click" />
        <asp:TextBox ID="hidItem" runat="server" style="display:none" />
        <%-- Closing clicks the list's refresh button through parent, which in a dialog window is this page: this one passes the click on to the list that opened it. --%>
        <input type="button" id="ctl00_MPContent_btnRefresh" style="display:none" onclick="Doc.parentModalDialog().document.getElementById(this.id).click();" />
    </form>
</body>
</html>
