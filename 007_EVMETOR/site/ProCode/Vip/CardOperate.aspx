<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Vip_CardOperate" MasterPageFile="~/MasterPage.master" Title="卡操作" %>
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
            <td>
                <asp:DropDownList ID="ddlCondition" runat="server">
                    <asp:ListItem Text="卡号" Value="card_id" />
                    <asp:ListItem Text="卡面号" Value="card_no" />
                    <asp:ListItem Text="手机" Value="mobile" />
                    <asp:ListItem Text="姓名" Value="vip_name" />
                </asp:DropDownList>
            </td>
            <td><uc1:UCBaseCode ID="txtVipInfoNO" runat="server" UCBaseType="Vip" /></td>
            <td>
                <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
                <asp:Button ID="btnZero" runat="server" Text="清空" OnClick="btnZero_Click" style="display:none" />
            </td>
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
            <td>电话</td>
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
            <td>储值金额</td><td><asp:TextBox ID="save_amt" runat="server" ReadOnly="true" /></td>
            <td>发卡日期</td><td><asp:TextBox ID="oper_date" runat="server" ReadOnly="true" /></td>
        </tr>
        <tr>
            <td>卡密码</td><td><asp:TextBox ID="pass" runat="server" TextMode="Password" ReadOnly="true" /></td>
            <td></td><td></td>
        </tr>
    </table>
    <div>
        <asp:Button ID="btnGS" runat="server" Text="挂失" OnClick="btnGS_Click" OnClientClick="return confirm('确定挂失此卡吗？');" />
        <asp:Button ID="btnHF" runat="server" Text="恢复" OnClick="btnHF_Click" OnClientClick="return confirm('确定恢复此卡吗？');" />
        <asp:Button ID="btnTK" runat="server" Text="退卡" OnClick="btnTK_Click" OnClientClick="return confirm('确定退卡吗？');" />
        <asp:Button ID="btnZF" runat="server" Text="作废" OnClick="btnZF_Click" OnClientClick="return confirm('确定作废此卡吗？');" />
    </div>
</asp:Content>
