<%@ Page Language="C#" AutoEventWireup="true" Inherits="CommonPage_UCBaseCode" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<%@ Register Src="~/Controls/UCBranchNo.ascx" TagName="UCBranchNo" TagPrefix="uc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>请选择</title>
    <style type="text/css">
        body { font-size: 12px; }
        #gvBaseCode tr { cursor: pointer; }
    </style>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
        <div id="divDetail" runat="server">
            <div>
                <asp:Label ID="lblQuery" runat="server" Text="查询：" />
                <asp:TextBox ID="txtQuery" runat="server" Width="200px" />
                <asp:Label ID="lblbranch" runat="server" Text="机构：" Visible="false" />
                <uc1:UCBranchNo ID="txtBranchNo" runat="server" Visible="false" />
                <asp:Label ID="lblDate" runat="server" Text="日期：" Visible="false" />
                <input type="text" id="txtBeginDate" runat="server" visible="false" placeholder="yyyy-MM-dd" />
                <asp:Label ID="lblZhi" runat="server" Text="至" Visible="false" />
                <input type="text" id="txtEndDate" runat="server" visible="false" placeholder="yyyy-MM-dd" />
                <asp:Button ID="hidQuery" runat="server" Text="查询" OnClick="hidQuery_Click" />
                <asp:Button ID="btnInsert" runat="server" Text="新增" Visible="false" UseSubmitBehavior="false" />
                <asp:Button ID="btnOK" runat="server" Text="确定" Visible="false" OnClick="btnOK_Click" />
                <asp:Button ID="btnClear" runat="server" Text="清除" Visible="false" OnClick="btnClear_Click" />
                <asp:Button ID="btnClose" runat="server" Text="关闭" OnClientClick="window.close(); return false;" UseSubmitBehavior="false" />
            </div>
            <div><asp:Label ID="lblTitel" runat="server" Text="提示：请输入编码/名称进行查询" /></div>
            <evm:GridViewEx ID="gvBaseCode" runat="server" AutoGenerateColumns="true" AllowPaging="true" PageSize="10"
                OnBindData="gvBaseCode_Bing" OnRowDataBound="gvBaseCode_RowDataBound"
                OnPageIndexChanging="gvBaseCode_PageIndexChanging" OnSorting="gvBaseCode_Sorting" />
        </div>
        <div style="display:none">
            <asp:TextBox ID="txtPageName" runat="server" />
            <asp:TextBox ID="txtUCType" runat="server" />
            <asp:TextBox ID="txtItemNO" runat="server" />
            <asp:TextBox ID="hidflg" runat="server" />
            <asp:TextBox ID="hidCondition" runat="server" />
            <asp:TextBox ID="txtNO" runat="server" />
            <asp:TextBox ID="txtName" runat="server" />
            <input type="hidden" id="HidNO" runat="server" />
            <input type="hidden" id="HidName" runat="server" />
        </div>
    </form>
</body>
</html>
