<%@ Page Language="C#" AutoEventWireup="true" Inherits="EVMETOR.ESHOP5.Web.ProCode.Weixin.WShopSetting" MasterPageFile="~/MasterPage.master" Title="微商城设置" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <table class="setting">
        <tr>
            <td>后台微订单支持跨店查询</td>
            <td>
                <asp:RadioButton ID="rdoWOrderCrossBranchQueryY" runat="server" GroupName="WOrderCrossBranchQuery" Text="启用" />
                <asp:RadioButton ID="rdoWOrderCrossBranchQueryN" runat="server" GroupName="WOrderCrossBranchQuery" Text="不启用" />
            </td>
        </tr>
    </table>
    <div class="buttons">
        <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
        <asp:Button ID="btnExit" runat="server" Text="关闭" OnClientClick="window.close(); return false;" />
    </div>
</asp:Content>
