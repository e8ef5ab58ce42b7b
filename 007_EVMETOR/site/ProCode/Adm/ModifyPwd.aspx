<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Adm_ModifyPwd" MasterPageFile="~/MasterPage.master" Title="修改密码" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <div id="divFlow" runat="server">
        <table>
            <tr><td>操作员</td><td><asp:TextBox ID="txtOperatorName" runat="server" ReadOnly="true" /></td></tr>
            <tr><td>原密码</td><td><asp:TextBox ID="txtOperatorPwd" runat="server" TextMode="Password" /></td></tr>
            <tr><td>新密码</td><td><asp:TextBox ID="txtNewPwd" runat="server" TextMode="Password" /></td></tr>
            <tr><td>重复新密码</td><td><asp:TextBox ID="txtNewPwd2" runat="server" TextMode="Password" /></td></tr>
        </table>
        <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
    </div>
</asp:Content>
