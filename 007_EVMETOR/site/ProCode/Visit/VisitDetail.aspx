<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Visit_VisitDetail" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>会员回访登记</title>
    <script type="text/javascript">
        // Two tabs: the visit result and the member's purchases.
        function TabShowDiv(div, btn) {
            for (var i = 1; i <= 2; i++) document.getElementById('divBlock' + i).style.display = 'divBlock' + i == div ? '' : 'none';
        }
        function ShowIsDiv(n, btn) {
            TabShowDiv('divBlock' + n, btn);
            document.getElementById('hidSelectID').value = n;
            return false;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
        <asp:Button ID="btnVisitReg" runat="server" Text="回访登记" OnClick="btnVisitReg_Click" />
        <asp:Button ID="btnVipSale" runat="server" Text="会员消费" OnClick="btnVipSale_Click" />
        <div id="divBlock1">
            <span id="txtShow" runat="server"></span>
            <table>
                <tr>
                    <td>回访状态</td>
                    <td>
                        <asp:RadioButtonList ID="rdoStatus" runat="server" RepeatDirection="Horizontal">
                            <asp:ListItem Text="已回访" Value="1" />
                            <asp:ListItem Text="联系不上" Value="2" />
                            <asp:ListItem Text="拒绝回访" Value="3" />
                        </asp:RadioButtonList>
                    </td>
                </tr>
                <tr><td id="tddetail1" runat="server"><asp:Label ID="lblDeatil1" runat="server" /></td><td><asp:RadioButtonList ID="rdoAdvice1" runat="server" RepeatDirection="Horizontal"><asp:ListItem Text="很满意" Value="1" /><asp:ListItem Text="满意" Value="2" /><asp:ListItem Text="一般" Value="3" /><asp:ListItem Text="不满意" Value="4" /></asp:RadioButtonList></td></tr>
                <tr><td id="tddetail2" runat="server"><asp:Label ID="lblDeatil2" runat="server" /></td><td><asp:RadioButtonList ID="rdoAdvice2" runat="server" RepeatDirection="Horizontal"><asp:ListItem Text="很满意" Value="1" /><asp:ListItem Text="满意" Value="2" /><asp:ListItem Text="一般" Value="3" /><asp:ListItem Text="不满意" Value="4" /></asp:RadioButtonList></td></tr>
                <tr><td id="tddetail3" runat="server"><asp:Label ID="lblDeatil3" runat="server" /></td><td><asp:RadioButtonList ID="rdoAdvice3" runat="server" RepeatDirection="Horizontal"><asp:ListItem Text="很满意" Value="1" /><asp:ListItem Text="满意" Value="2" /><asp:ListItem Text="一般" Value="3" /><asp:ListItem Text="不满意" Value="4" /></asp:RadioButtonList></td></tr>
                <tr><td id="tddetail4" runat="server"><asp:Label ID="lblDeatil4" runat="server" /></td><td><asp:RadioButtonList ID="rdoAdvice4" runat="server" RepeatDirection="Horizontal"><asp:ListItem Text="很满意" Value="1" /><asp:ListItem Text="满意" Value="2" /><asp:ListItem Text="一般" Value="3" /><asp:ListItem Text="不满意" Value="4" /></asp:RadioButtonList></td></tr>
                <tr><td id="tddetail5" runat="server"><asp:Label ID="lblDeatil5" runat="server" /></td><td><asp:RadioButtonList ID="rdoAdvice5" runat="server" RepeatDirection="Horizontal"><asp:ListItem Text="很满意" Value="1" /><asp:ListItem Text="满意" Value="2" /><asp:ListItem Text="一般" Value="3" /><asp:ListItem Text="不满意" Value="4" /></asp:RadioButtonList></td></tr>
                <tr><td id="tddetail6" runat="server"><asp:Label ID="lblDeatil6" runat="server" /></td><td><asp:RadioButtonList ID="rdoAdvice6" runat="server" RepeatDirection="Horizontal"><asp:ListItem Text="很满意" Value="1" /><asp:ListItem Text="满意" Value="2" /><asp:ListItem Text="一般" Value="3" /><asp:ListItem Text="不满意" Value="4" /></asp:RadioButtonList></td></tr>
                <tr><td><asp:Label ID="lblDeatil7" runat="server" /></td><td><asp:RadioButtonList ID="rdoAdvice7" runat="server" RepeatDirection="Horizontal"><asp:ListItem Text="很满意" Value="1" /><asp:ListItem Text="满意" Value="2" /><asp:ListItem Text="一般" Value="3" /><asp:ListItem Text="不满意" Value="4" /></asp:RadioButtonList></td></tr>
                <tr><td>回访内容</td><td><asp:TextBox ID="txtConent" runat="server" TextMode="MultiLine" Rows="4" Width="400px" /></td></tr>
            </table>
            <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
            <asp:Button ID="btnClose" runat="server" Text="关闭" OnClick="btnClose_Click" />
        </div>
        <div id="divBlock2" style="display:none">
            <asp:Button ID="btnSelectSale" runat="server" Text="查询" OnClick="btnSelectSale_Click" />
            <evm:GridViewEx ID="gvVisitSale" runat="server" OnBindData="gvVisitSale_Bind" AllowPaging="true" PageSize="20">
                <Columns>
                    <evm:BoundFieldEx DataField="flow_no" ColName="flow_no" HeaderText="小票号" />
                    <evm:BoundFieldEx DataField="oper_date" ColName="oper_date" HeaderText="日期" GlobalFormat="DateTime" />
                    <evm:BoundFieldEx DataField="branch_name" ColName="branch_name" HeaderText="门店" />
                    <evm:BoundFieldEx DataField="item_no" ColName="item_no" HeaderText="商品编码" />
                    <evm:BoundFieldEx DataField="item_name" ColName="item_name" HeaderText="商品名称" />
                    <evm:BoundFieldEx DataField="sale_qnty" ColName="sale_qnty" HeaderText="数量" GlobalFormat="Quantity" />
                    <evm:BoundFieldEx DataField="sale_price" ColName="sale_price" HeaderText="售价" GlobalFormat="Price" />
                    <evm:BoundFieldEx DataField="sale_money" ColName="sale_money" HeaderText="金额" GlobalFormat="Amount" />
                </Columns>
            </evm:GridViewEx>
        </div>
        <asp:HiddenField ID="hidRefreshid" runat="server" />
        <asp:TextBox ID="hidSelectID" runat="server" style="display:none" />
        <asp:TextBox ID="hidSubNo" runat="server" style="display:none" />
    </form>
</body>
</html>
