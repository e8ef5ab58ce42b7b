<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Vip_VipGoods" MasterPageFile="~/MasterPage.master" Title="积分礼品" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <style type="text/css">.hideCol { display: none; }</style>
    <script type="text/javascript">
        // Modify and delete need a gift chosen in the list (a click on a row fills hidVgNo, hidBranchNo and the dates).
        function RunCheck(id) {
            if (document.getElementById(id).value == '') {
                alert('请先选择会员礼品！');
                return false;
            }
            return true;
        }
        function Print() {
            window.open('../../RdlcDoc/ReportShow.aspx?ReportName=VipGoods&menuId=' + encodeURIComponent('<%= MenuID %>'), 'newwindow');
        }
        document.addEventListener('click', function (e) {
            var row = e.target.closest ? e.target.closest('tr') : null;
            var table = row ? row.closest('table') : null;
            if (!table || !/gvItemGift$/.test(table.id) || row.getElementsByTagName('td').length < 9) return;
            var c = row.getElementsByTagName('td');
            document.getElementById('<%= hidVgNo.ClientID %>').value = c[1].innerText.trim();
            document.getElementById('<%= hidBranchNo.ClientID %>').value = c[6].innerText.trim();
            document.getElementById('<%= hidbdate.ClientID %>').value = c[7].innerText.trim();
            document.getElementById('<%= hidedate.ClientID %>').value = c[8].innerText.trim();
            var rows = table.getElementsByTagName('tr');
            for (var i = 0; i < rows.length; i++) rows[i].style.background = rows[i] == row ? '#cde' : '';
        });
    </script>
    <div id="divQuery">
        <asp:Button ID="btnInsert" runat="server" Text="新增" OnClick="btnInsert_Click" />
        <asp:Button ID="btnModify" runat="server" Text="修改" OnClick="btnModify_Click" />
        <asp:Button ID="btnDelete" runat="server" Text="删除" OnClick="btnDelete_Click" />
        <asp:Button ID="btnPrint" runat="server" Text="打印" OnClick="btnPrint_Click" />
        <asp:Button ID="btnSet" runat="server" Text="列设置" OnClick="btnSet_Click" />
        <asp:Button ID="btnRefresh" runat="server" Text="刷新" OnClick="btnRefresh_Click" style="display:none" />
        <asp:TextBox ID="hidVgNo" runat="server" style="display:none" />
        <asp:TextBox ID="hidBranchNo" runat="server" style="display:none" />
        <asp:TextBox ID="hidbdate" runat="server" style="display:none" />
        <asp:TextBox ID="hidedate" runat="server" style="display:none" />
    </div>
    <div id="div_RootHeader"></div>
    <evm:GridViewEx ID="gvItemGift" runat="server" OnBindData="gvItemGift_Bind" OnRowDataBound="gvItemGift_RowDataBound"
        AllowPaging="true" PageSize="20" AllowSorting="true">
        <Columns>
            <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="序号" />
            <evm:HyperLinkFieldEx DataTextField="item_no" ColName="item_no" HeaderText="礼品编码" SortExpression="item_no" />
            <evm:BoundFieldEx DataField="item_name" ColName="item_name" HeaderText="礼品名称" />
            <evm:BoundFieldEx DataField="vg_vip_num" ColName="vg_vip_num" HeaderText="兑换积分" GlobalFormat="Amount" SortExpression="vg_vip_num" />
            <evm:BoundFieldEx DataField="vg_num" ColName="vg_num" HeaderText="数量" />
            <evm:BoundFieldEx DataField="branch_name" ColName="branch_name" HeaderText="适用门店" />
            <evm:BoundFieldEx DataField="branch_no" ColName="branch_no" HeaderText="门店编码" HeaderStyle-CssClass="hideCol" ItemStyle-CssClass="hideCol" />
            <evm:BoundFieldEx DataField="vg_bdate" ColName="vg_bdate" HeaderText="开始日期" GlobalFormat="Date" SortExpression="vg_bdate" />
            <evm:BoundFieldEx DataField="vg_edate" ColName="vg_edate" HeaderText="结束日期" GlobalFormat="Date" />
        </Columns>
    </evm:GridViewEx>
</asp:Content>
