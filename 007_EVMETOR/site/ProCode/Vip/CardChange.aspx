<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Vip_CardChange" MasterPageFile="~/MasterPage.master" Title="换卡" %>
<%@ Register Src="~/Controls/UCBaseCode.ascx" TagName="UCBaseCode" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        // Name and phone show in full or with characters hidden; a click on one box shows the other.
        function showhidden_name(showId, hideId) {
            document.getElementById(showId).style.display = '';
            document.getElementById(hideId).style.display = 'none';
        }
    </script>
    <table>
        <tr>
            <td>原卡</td>
            <td><uc1:UCBaseCode ID="txtVipInfoNO" runat="server" UCBaseType="Vip" /></td>
            <td><asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" /></td>
        </tr>
    </table>
    <table>
        <tr>
            <td>卡号</td><td><asp:TextBox ID="card_id" runat="server" ReadOnly="true" /></td>
            <td>卡面号</td><td><asp:TextBox ID="card_no" runat="server" ReadOnly="true" /></td>
        </tr>
        <tr>
            <td>姓名</td>
            <td>
                <span id="vip_name_show"><asp:TextBox ID="vip_name" runat="server" ReadOnly="true" /></span>
                <span id="vip_name_hiddenshow" style="display:none"><asp:TextBox ID="vip_name_hidden" runat="server" ReadOnly="true" /></span>
            </td>
            <td>手机</td>
            <td>
                <span id="vip_tel_show"><asp:TextBox ID="vip_tel" runat="server" ReadOnly="true" /></span>
                <span id="vip_tel_hiddenshow" style="display:none"><asp:TextBox ID="vip_tel_hidden" runat="server" ReadOnly="true" /></span>
            </td>
        </tr>
        <tr>
            <td>卡状态</td><td><asp:TextBox ID="card_status" runat="server" ReadOnly="true" /></td>
            <td>余额</td><td><asp:TextBox ID="residual_amt" runat="server" ReadOnly="true" /></td>
        </tr>
        <tr>
            <td>当前积分</td><td><asp:TextBox ID="acc_num" runat="server" ReadOnly="true" /></td>
            <td></td><td></td>
        </tr>
    </table>
    <table>
        <tr>
            <td>新卡</td>
            <td><asp:TextBox ID="txtCondition2" runat="server" /></td>
            <td><asp:Button ID="btnGetNewCard" runat="server" Text="换卡" OnClick="btnGetNewCard_Click" OnClientClick="return confirm('确定把原卡的余额与积分转入新卡吗？');" /></td>
        </tr>
    </table>
</asp:Content>
