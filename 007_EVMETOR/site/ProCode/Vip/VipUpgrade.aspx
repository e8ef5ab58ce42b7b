<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Vip_VipUpgrade" MasterPageFile="~/MasterPage.master" Title="会员升级规则" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        // A click on a member type row fills the type, its area and its current thresholds.
        document.addEventListener('click', function (e) {
            var row = e.target.closest ? e.target.closest('tr') : null;
            var table = row ? row.closest('table') : null;
            if (!table || !/gvList$/.test(table.id) || row.getElementsByTagName('td').length < 6) return;
            var c = row.getElementsByTagName('td');
            function t(i) { return c[i].innerText.trim(); }
            document.getElementById('<%= txtTypeID.ClientID %>').value = t(0);
            document.getElementById('<%= hidBranchClsNo.ClientID %>').value = t(2);
            var num = ['<%= txtjifen.ClientID %>', '<%= txtNowacc.ClientID %>', '<%= txtCharge.ClientID %>', '<%= txtChargeAll.ClientID %>'];
            var amt = ['<%= txtxiaofei.ClientID %>', '<%= txtRemainAmt.ClientID %>'];
            for (var i = 0; i < num.length; i++) document.getElementById(num[i]).value = t(4);
            for (var j = 0; j < amt.length; j++) document.getElementById(amt[j]).value = t(5);
        });
    </script>
    <table>
        <tr>
            <td>升级方式</td>
            <td colspan="3">
                <asp:RadioButtonList ID="rdoUpgrade" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="rdoUpgrade_SelectedChanged">
                    <asp:ListItem Text="按累计积分" Value="0" />
                    <asp:ListItem Text="按消费额" Value="1" />
                    <asp:ListItem Text="按剩余积分" Value="2" />
                    <asp:ListItem Text="按剩余金额" Value="3" />
                    <asp:ListItem Text="按单次充值金额" Value="4" />
                    <asp:ListItem Text="按累计充值金额" Value="5" />
                </asp:RadioButtonList>
                <asp:Label ID="lbShowTip" runat="server" />
            </td>
        </tr>
        <tr>
            <td>会员类型</td>
            <td><asp:TextBox ID="txtTypeID" runat="server" ReadOnly="true" /><asp:TextBox ID="hidBranchClsNo" runat="server" style="display:none" /></td>
            <td colspan="2"><asp:CheckBox ID="chkUpdate" runat="server" Text="允许会员自动降级" /></td>
        </tr>
        <tr>
            <td>累计积分</td>
            <td><asp:TextBox ID="txtjifen" runat="server" /></td>
            <td>消费额</td>
            <td><asp:TextBox ID="txtxiaofei" runat="server" /></td>
        </tr>
        <tr>
            <td>剩余积分</td>
            <td><asp:TextBox ID="txtNowacc" runat="server" /></td>
            <td>剩余金额</td>
            <td><asp:TextBox ID="txtRemainAmt" runat="server" /></td>
        </tr>
        <tr>
            <td>单次充值金额</td>
            <td><asp:TextBox ID="txtCharge" runat="server" /></td>
            <td>累计充值金额</td>
            <td><asp:TextBox ID="txtChargeAll" runat="server" /></td>
        </tr>
        <tr>
            <td colspan="4">
                <asp:Button ID="btnOK" runat="server" Text="保存" OnClick="btnOK_Click" />
                <asp:TextBox ID="OPState" runat="server" style="display:none" />
            </td>
        </tr>
    </table>
    <div id="div_RootHeader"></div>
    <evm:GridViewEx ID="gvList" runat="server" OnBindData="gvList_Bind" AllowPaging="true" PageSize="20">
        <Columns>
            <evm:BoundFieldEx DataField="type_id" ColName="type_id" HeaderText="类型编码" />
            <evm:BoundFieldEx DataField="type_name" ColName="type_name" HeaderText="类型名称" />
            <evm:BoundFieldEx DataField="branch_clsno" ColName="branch_clsno" HeaderText="区域编码" />
            <evm:BoundFieldEx DataField="branch_clsname" ColName="branch_clsname" HeaderText="区域名称" />
            <evm:BoundFieldEx DataField="up_num" ColName="up_num" HeaderText="升级积分（充值）" GlobalFormat="Amount" />
            <evm:BoundFieldEx DataField="up_amt" ColName="up_amt" HeaderText="升级金额" GlobalFormat="Amount" />
        </Columns>
    </evm:GridViewEx>
</asp:Content>
