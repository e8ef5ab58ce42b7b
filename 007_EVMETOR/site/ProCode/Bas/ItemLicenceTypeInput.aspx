<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Bas_ItemLicenceTypeInput" MasterPageFile="~/MasterPage.master" Title="证照类型" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        // After a save or a new entry the code refreshes the list of licence types through parent.Refresh(); the form
        // here is a page of its own (there is no such list to refresh), so parent is this page.
        function Refresh() { }
    </script>
    <div id="divTools">
        <asp:Button ID="btnInsert" runat="server" Text="新增" OnClick="btnInsert_Click" />
        <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
        <asp:Button ID="btnClose" runat="server" Text="关闭" OnClick="btnClose_Click" />
    </div>
    <table>
        <tr><td>类型编号</td><td><asp:TextBox ID="txtTypeNo" runat="server" MaxLength="20" /></td></tr>
        <tr><td>证照名称</td><td><asp:TextBox ID="txtTypeName" runat="server" /></td></tr>
        <tr><td>备注</td><td><asp:TextBox ID="txtMemo" runat="server" TextMode="MultiLine" /></td></tr>
    </table>
</asp:Content>
