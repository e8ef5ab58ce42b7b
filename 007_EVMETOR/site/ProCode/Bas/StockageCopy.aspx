<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Bas_StockageCopy" MasterPageFile="~/MasterPage.master" Title="存量指标复制" %>
<%@ Register Src="~/Controls/UCItemPlace.ascx" TagName="UCItemPlace" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <table class="setting">
                <tr><td>原库位</td><td><uc1:UCItemPlace ID="txtBaseItemPlace" runat="server" /></td></tr>
                <tr><td>目标库位</td><td><uc1:UCItemPlace ID="txtTargetItemPlace" runat="server" /></td></tr>
            </table>
            <asp:Button ID="btnSave" runat="server" Text="复制" OnClick="btnSave_Click" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
