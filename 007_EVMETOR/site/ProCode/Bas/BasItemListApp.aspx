<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Bas_BasItemListApp" MasterPageFile="~/MasterPage.master" Title="新品申请" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        // A click on a row chooses its application (item_no into hidItemN0); Ctrl+click adds it to the chosen ones.
        document.addEventListener('click', function (e) {
            var row = e.target.closest ? e.target.closest('tr') : null;
            var table = row ? row.closest('table') : null;
            if (!table || !/gvOrderList$/.test(table.id) || row.getElementsByTagName('td').length < 2) return;
            var hid = document.getElementById('<%= hidItemN0.ClientID %>');
            var itemNo = row.getElementsByTagName('td')[1].innerText.trim();
            var chosen = e.ctrlKey && hid.value != '' ? hid.value.split(',') : [];
            var at = chosen.indexOf(itemNo);
            if (at >= 0) chosen.splice(at, 1); else chosen.push(itemNo);
            hid.value = chosen.join(',');
            var rows = table.getElementsByTagName('tr');
            for (var i = 0; i < rows.length; i++) {
                var cells = rows[i].getElementsByTagName('td');
                rows[i].style.background = cells.length > 1 && chosen.indexOf(cells[1].innerText.trim()) >= 0 ? '#cde' : '';
            }
        });
        function Chosen(hidId) {
            if (document.getElementById(hidId).value == '') {
                alert('请先选择新品申请！');
                return false;
            }
            return true;
        }
        function RunCheck(hidId) { return Chosen(hidId) && confirm('确定删除（拒绝）选中的新品申请吗？'); }
        function ModifyCheck(hidId) { return Chosen(hidId); }
        function AppCheck(hidId) { return Chosen(hidId) && confirm('确定审核选中的新品申请吗？审核后成为商品档案。'); }
        // New application: the class, brand or supplier chosen in the tree (hidClsPPSup) is preset on the form.
        function NewApp() {
            var skin = document.getElementById('<%= hidClsPPSup.ClientID %>').value;
            var s = skin ? eval('(' + skin + ')') : {};
            var q = function (v) { return encodeURIComponent(v || ''); };
            window.open('BasItemImputApp.aspx?menuId=' + q(document.getElementById('<%= hidMenuId.ClientID %>').value) + '&type=1&Refreshid=<%= btnRefresh.ClientID %>'
                + (s.clsno ? '&item_clsno=' + q(s.clsno) + '&item_clsname=' + q(s.clsname) : '')
                + (s.ppno ? '&item_brand=' + q(s.ppno) + '&brand_name=' + q(s.ppname) : '')
                + (s.supno ? '&main_supcust=' + q(s.supno) + '&supcust_name=' + q(s.supname) : ''), 'itemapp');
        }
        function Print() {
            window.open('../../RdlcDoc/ReportShow.aspx?ReportName=BasItemListApp&menuId=' + encodeURIComponent(document.getElementById('<%= hidMenuId.ClientID %>').value), 'print');
        }
        function refresh() { document.getElementById('<%= btnRefresh.ClientID %>').click(); }
    </script>
    <div id="divQuery">
        <asp:TextBox ID="txtItemNo" runat="server" Width="300px" placeholder="关键字可输入款号、品名、自编码、助记码进行查询" />
        <asp:CheckBox ID="chkPreciseMatch" runat="server" Text="精确匹配" />
        <asp:CheckBox ID="chkUnionItemInfo" runat="server" Text="含商品档案" />
        <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
        <input type="button" value="新增" onclick="NewApp();" />
        <button id="btnModify" runat="server" type="button" onserverclick="btnModify_Click">修改</button>
        <button id="btnApprove" runat="server" type="button" onserverclick="btnApprove_Click">审核</button>
        <button id="btnDelete" runat="server" type="button" onserverclick="btnDelete_Click">删除</button>
        <button id="btnPrint" runat="server" type="button" onserverclick="btnPrint_Click">打印</button>
        <button id="btnImport" runat="server" type="button">导入</button>
        <asp:Button ID="btnSet" runat="server" Text="列设置" OnClick="btnSet_Click" />
        <asp:Button ID="btnRefresh" runat="server" OnClick="btnRefresh_Click" style="display: none" />
        <asp:Button ID="hidbtnNext" runat="server" OnClick="hidbtnNext_Click" style="display: none" />
        <asp:Button ID="hidbtnOn" runat="server" OnClick="hidbtnOn_Click" style="display: none" />
        <asp:TextBox ID="hidItemN0" runat="server" style="display: none" />
        <asp:TextBox ID="hidParentCls" runat="server" style="display: none" />
        <asp:HiddenField ID="hidMenuId" runat="server" />
        <asp:HiddenField ID="hideBranch" runat="server" />
        <asp:HiddenField ID="hidClsPPSup" runat="server" />
        <asp:HiddenField ID="Hnew_item_app" runat="server" />
    </div>
    <table>
        <tr>
            <td style="vertical-align: top">
                <asp:DropDownList ID="ddlTreeSelect" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlTreeSelect_SelectedIndexChanged">
                    <asp:ListItem Text="按类别" Value="0" />
                    <asp:ListItem Text="按品牌" Value="1" />
                    <asp:ListItem Text="按供应商" Value="2" />
                </asp:DropDownList>
                <asp:TreeView ID="TVItemType" runat="server" PopulateNodesFromClient="false" OnSelectedNodeChanged="TVItemType_SelectedNodeChanged" OnTreeNodePopulate="TVItemType_OnTreeNodePopulate" />
            </td>
            <td style="vertical-align: top">
                <div id="div_RootHeader"></div>
                <evm:GridViewEx ID="gvOrderList" runat="server" OnBindData="gvOrderList_Bind" OnRowDataBound="gvOrderList_RowDataBound" AllowPaging="true" PageSize="20" AllowSorting="true">
                    <Columns>
                        <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="序号" />
                        <evm:HyperLinkFieldEx DataTextField="item_no" ColName="item_no" HeaderText="款号" SortExpression="item_no" />
                        <evm:BoundFieldEx DataField="item_subno" ColName="item_subno" HeaderText="自编码" SortExpression="item_subno" />
                        <evm:BoundFieldEx DataField="item_name" ColName="item_name" HeaderText="品名" SortExpression="item_name" />
                        <evm:BoundFieldEx DataField="item_clsname" ColName="item_clsname" HeaderText="类别" />
                        <evm:BoundFieldEx DataField="item_brandname" ColName="item_brandname" HeaderText="品牌" />
                        <evm:BoundFieldEx DataField="sup_name" ColName="sup_name" HeaderText="主供应商" />
                        <evm:BoundFieldEx DataField="unit_no" ColName="unit_no" HeaderText="单位" />
                        <evm:BoundFieldEx DataField="price" ColName="price" HeaderText="进价" GlobalFormat="Price" />
                        <evm:BoundFieldEx DataField="sale_price" ColName="sale_price" HeaderText="零售价" GlobalFormat="Price" />
                        <evm:BoundFieldEx DataField="app_branch_no" ColName="app_branch_no" HeaderText="申请机构" SortExpression="app_branch_no" />
                        <evm:BoundFieldEx DataField="oper_id" ColName="oper_id" HeaderText="申请人" />
                        <evm:BoundFieldEx DataField="build_date" ColName="build_date" HeaderText="建档日期" GlobalFormat="Date" SortExpression="build_date" />
                        <evm:BoundFieldEx DataField="isnews" ColName="isnews" HeaderText="待审核" />
                    </Columns>
                </evm:GridViewEx>
            </td>
        </tr>
    </table>
</asp:Content>
