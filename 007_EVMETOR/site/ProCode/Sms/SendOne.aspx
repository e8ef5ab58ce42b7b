<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Sms_SendOne" MasterPageFile="~/MasterPage.master" Title="发送短信" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <table>
                <tr><td>主题</td><td><asp:TextBox ID="txtMemo" runat="server" Width="300px" /></td></tr>
                <tr><td>手机号码</td><td><asp:TextBox ID="txtMobile" runat="server" Width="300px" /></td></tr>
                <tr><td>内容</td><td><asp:TextBox ID="txtContent" runat="server" TextMode="MultiLine" Rows="5" Width="300px" /></td></tr>
                <tr><td>签名</td><td><asp:TextBox ID="txtEnd" runat="server" Width="300px" /></td></tr>
            </table>
            <button id="btnSend" runat="server" type="button" onserverclick="btnSend_Click">发送</button>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
