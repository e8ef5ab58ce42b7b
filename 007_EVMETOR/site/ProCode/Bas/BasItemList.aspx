<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Bas_BasItemList" MasterPageFile="~/MasterPage.master" Title="商品档案" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        // A click on a row of the list puts its item number into hidItemN0 (modify, copy and delete act on it); drawn
        // again, the list keeps that choice only while the row is shown.
        document.addEventListener('click', function (e) {
            var row = e.target.closest ? e.target.closest('tr') : null;
            var table = row ? row.closest('table') : null;
            if (!table || !/gvOrderList$/.test(table.id) || row.getElementsByTagName('td').length < 2) return;
            document.getElementById('<%= hidItemN0.ClientID %>').value = row.getElementsByTagName('td')[1].innerText.trim();
            var rows = table.getElementsByTagName('tr');
            for (var i = 0; i < rows.length; i++) rows[i].style.background = rows[i] == row ? '#cde' : '';
        });
        document.addEventListener('DOMContentLoaded', function () { KeepShownChoice('<%= hidItemN0.ClientID %>'); });
        function ItemChosen(hidId) {
            if (document.getElementById(hidId).value == '') {
                alert('请先选择商品！');
                return false;
            }
            return true;
        }
        function RunCheck(hidId) { return ItemChosen(hidId) && confirm('确定删除选中的商品吗？'); }
        function ModifyCheck(hidId) { return ItemChosen(hidId); }
        function CopyCheck(hidId) { return ItemChosen(hidId); }
        // The item form for a new item, with the class, brand or supplier chosen in the tree.
        function AddItem() {
            var url = 'BasItemImput.aspx?menuId=' + encodeURIComponent(document.getElementById('<%= hidMenuId.ClientID %>').value)
                + '&type=1&Refreshid=<%= btnRefresh.ClientID %>';
            var sel = document.getElementById('<%= hidClsPPSup.ClientID %>').value;
            if (sel != '') {
                var o = eval('(' + sel + ')');
                url += '&item_clsno=' + encodeURIComponent(o.clsno) + '&item_clsname=' + encodeURIComponent(o.clsname)
                    + '&item_brand=' + encodeURIComponent(o.ppno) + '&brand_name=' + encodeURIComponent(o.ppname)
                    + '&main_supcust=' + encodeURIComponent(o.supno) + '&supcust_name=' + encodeURIComponent(o.supname);
            }
            window.open(url, 'itemform', 'width=760,height=640,resizable=yes,scrollbars=yes');
        }
        function Print() {
            window.open('<%= ResolveUrl("~/RdlcDoc/ReportShow.aspx") %>?ReportName=BasItemList&menuId='
                + encodeURIComponent(document.getElementById('<%= hidMenuId.ClientID %>').value), 'newwindow', 'resizable=yes,scrollbars=yes');
        }
        function Export(url) { window.location.href = '<%= ResolveUrl("~/") %>' + url; }
    </script>
    <div id="divQuery">
        <asp:TextBox ID="txtItemNo" runat="server" Width="320px" Text="关键字可输入款号、品名、自编码、助记码进行查询"
            onfocus="if(this.value=='关键字可输入款号、品名、自编码、助记码进行查询'){this.value='';this.style.color='black';}" />
        <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
        <asp:CheckBox ID="chkItemOut" runat="server" Text="含淘汰商品" />
        <asp:CheckBox ID="chkPreciseMatch" runat="server" Text="品牌精确匹配" />
        <input type="button" value="新增" onclick="AddItem();" />
        <asp:Button ID="btnModify" runat="server" Text="修改" OnClick="btnModify_Click" />
        <asp:Button ID="btnCopy" runat="server" Text="复制新增" OnClick="btnCopy_Click" />
        <asp:Button ID="btnDelete" runat="server" Text="删除" OnClick="btnDelete_Click" />
        <asp:Button ID="btnFilter" runat="server" Text="过滤" OnClick="btnFilter_Click" />
        <asp:Button ID="btnSet" runat="server" Text="列设置" OnClick="btnSet_Click" />
        <asp:Button ID="btnPrint" runat="server" Text="打印" OnClick="btnPrint_Click" />
        <input id="btnExport" runat="server" type="submit" value="导出" onserverclick="btnExport_Click" />
        <input id="btnExportBarcode" runat="server" type="submit" value="导出多规格商品" onserverclick="btnExportBarcode_ServerClick" />
    </div>
    <table style="width: 100%">
        <tr>
            <td style="width: 220px; vertical-align: top">
                <asp:DropDownList ID="ddlTreeSelect" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlTreeSelect_SelectedIndexChanged">
                    <asp:ListItem Text="按类别" Value="0" />
                    <asp:ListItem Text="按品牌" Value="1" />
                    <asp:ListItem Text="按供应商" Value="2" />
                    <asp:ListItem Text="按自定义属性" Value="3" />
                    <asp:ListItem Text="按季节" Value="4" />
                    <asp:ListItem Text="按面料" Value="5" />
                    <asp:ListItem Text="按年龄段" Value="6" />
                    <asp:ListItem Text="按价格特性" Value="7" />
                </asp:DropDownList>
                <br />
                <asp:TextBox ID="txtKeys" runat="server" Width="130px" Text="关键字检索" OnTextChanged="txtKeys_TextChanged"
                    onfocus="if(this.value=='关键字检索'){this.value='';}" />
                <asp:Button ID="btnSrch" runat="server" Text="检索" OnClick="btnSrch_Click" />
                <div id="divTree">
                    <asp:TreeView ID="TVItemType" runat="server" PopulateNodesFromClient="false"
                        OnSelectedNodeChanged="TVItemType_SelectedNodeChanged" OnTreeNodePopulate="TVItemType_OnTreeNodePopulate" />
                </div>
            </td>
            <td style="vertical-align: top">
                <div id="div_RootHeader"></div>
                <div id="SheetDetailDiv">
                    <evm:GridViewEx ID="gvOrderList" runat="server" AllowPaging="true" PageSize="20" AllowSorting="true"
                        OnBindData="gvOrderList_Bind" OnRowDataBound="gvOrderList_RowDataBound">
                        <Columns>
                            <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="行号" />
                            <evm:HyperLinkFieldEx DataTextField="item_no" ColName="item_no" HeaderText="款号" SortExpression="item_no" />
                            <evm:BoundFieldEx DataField="item_subno" ColName="item_subno" HeaderText="自编码" SortExpression="item_subno" />
                            <evm:BoundFieldEx DataField="item_name" ColName="item_name" HeaderText="品名" SortExpression="item_name" />
                            <evm:BoundFieldEx DataField="item_subname" ColName="item_subname" HeaderText="简称" />
                            <evm:BoundFieldEx DataField="item_rem" ColName="item_rem" HeaderText="助记码" />
                            <evm:BoundFieldEx DataField="item_clsname" ColName="item_clsname" HeaderText="类别" SortExpression="item_clsno" />
                            <evm:BoundFieldEx DataField="brand_name" ColName="brand_name" HeaderText="品牌" SortExpression="item_brand" />
                            <evm:BoundFieldEx DataField="sup_name" ColName="sup_name" HeaderText="主供应商" SortExpression="main_supcust" />
                            <evm:BoundFieldEx DataField="unit_no" ColName="unit_no" HeaderText="单位" />
                            <evm:BoundFieldEx DataField="item_size" ColName="item_size" HeaderText="规格" />
                            <evm:BoundFieldEx DataField="price" ColName="price" HeaderText="进价" GlobalFormat="Price" PriceGrant="CostPrice" SortExpression="price" />
                            <evm:BoundFieldEx DataField="sale_price" ColName="sale_price" HeaderText="零售价" GlobalFormat="Price" SortExpression="sale_price" />
                            <evm:BoundFieldEx DataField="vip_price" ColName="vip_price" HeaderText="会员价" GlobalFormat="Price" />
                            <evm:BoundFieldEx DataField="base_price" ColName="base_price" HeaderText="批发价" GlobalFormat="Price" PriceGrant="TradePrice" />
                            <evm:BoundFieldEx DataField="ml_rate" ColName="ml_rate" HeaderText="毛利率" GlobalFormat="Rate" PriceGrant="CostPrice" />
                            <evm:BoundFieldEx DataField="sale_flag_name" ColName="sale_flag_name" HeaderText="状态" SortExpression="sale_flag" />
                            <evm:BoundFieldEx DataField="year_no" ColName="year_no" HeaderText="年份" />
                            <evm:BoundFieldEx DataField="season_name" ColName="season_name" HeaderText="季节" />
                            <evm:BoundFieldEx DataField="build_date" ColName="build_date" HeaderText="建档日期" GlobalFormat="Date" SortExpression="build_date" />
                            <evm:BoundFieldEx DataField="modify_date" ColName="modify_date" HeaderText="修改日期" GlobalFormat="Date" SortExpression="modify_date" />
                        </Columns>
                    </evm:GridViewEx>
                </div>
                <asp:Button ID="hidbtnOn" runat="server" Text="上一页" OnClick="hidbtnOn_Click" style="display: none" />
                <asp:Button ID="hidbtnNext" runat="server" Text="下一页" OnClick="hidbtnNext_Click" style="display: none" />
            </td>
        </tr>
    </table>
    <asp:HiddenField ID="hidMenuId" runat="server" />
    <asp:HiddenField ID="hidClsPPSup" runat="server" />
    <asp:TextBox ID="hidItemN0" runat="server" style="display: none" />
    <asp:TextBox ID="hidParentCls" runat="server" style="display: none" />
    <asp:TextBox ID="txtFiltrateOther" runat="server" style="display: none" />
    <asp:Button ID="btnfil" runat="server" OnClick="btnfil_Click" style="display: none" />
    <asp:Button ID="btnRefresh" runat="server" OnClick="btnRefresh_Click" style="display: none" />
</asp:Content>
