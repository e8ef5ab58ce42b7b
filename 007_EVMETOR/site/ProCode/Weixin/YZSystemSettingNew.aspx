<%@ Page Language="C#" AutoEventWireup="true" Inherits="EVMETOR.ESHOP5.Web.ProCode_Weixin_YZSystemSettingNew" MasterPageFile="~/MasterPage.master" Title="有赞设置" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <div id="divQuery">
        <table class="setting">
            <tr><td>有赞APP应用ID</td><td><asp:TextBox ID="txtAppID" runat="server" Width="300" /></td></tr>
            <tr><td>有赞APP应用密钥</td><td><asp:TextBox ID="txtAppSecert" runat="server" Width="300" /></td></tr>
            <tr><td>有赞店铺ID</td><td><asp:TextBox ID="txtBranchNo" runat="server" Width="300" /></td></tr>
            <tr>
                <td>Token</td>
                <td><asp:TextBox ID="txtToken" runat="server" Width="300" /> <asp:Button ID="btnToken" runat="server" Text="获取Token" OnClick="btnToken_Click" /></td>
            </tr>
        </table>
        <div class="buttons">
            <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
            <asp:Button ID="btnDefault" runat="server" Text="还原默认" OnClick="btnDefault_Click" />
            <asp:Button ID="Button2" runat="server" Text="关闭" OnClientClick="window.close(); return false;" />
        </div>
    </div>
</asp:Content>
