<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Vip_VipGoodsInput" MasterPageFile="~/MasterPage.master" Title="积分礼品" %>
<%@ Register Src="~/Controls/UCBaseCode.ascx" TagName="UCBaseCode" TagPrefix="uc1" %>
<%@ Register Src="~/Controls/UCTime.ascx" TagName="UCTime" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <table>
        <tr>
            <td>礼品</td>
            <td><uc1:UCBaseCode ID="txtVg" runat="server" UCBaseType="ItemWholeSale" /></td>
        </tr>
        <tr>
            <td>门店</td>
            <td><uc1:UCBaseCode ID="txtBranch" runat="server" UCBaseType="Branch" /></td>
        </tr>
        <tr>
            <td>数量</td>
            <td><asp:TextBox ID="txtCount" runat="server" /></td>
        </tr>
        <tr>
            <td>兑换积分</td>
            <td><asp:TextBox ID="txtAcc" runat="server" /></td>
        </tr>
        <tr>
            <td>有效日期</td>
            <td><uc1:UCTime ID="txtDate" runat="server" /></td>
        </tr>
        <tr>
            <td colspan="2">
                <asp:Button ID="btnInsert" runat="server" Text="新增" OnClick="btnInsert_Click" />
                <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
                <asp:Button ID="btnClose" runat="server" Text="关闭" OnClick="btnClose_Click" />
            </td>
        </tr>
    </table>
</asp:Content>
