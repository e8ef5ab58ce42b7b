<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Bas_UpdateItemList" MasterPageFile="~/MasterPage.master" Title="批改商品列表" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        // A click on a row of the list puts its item number into hidItemN0 (delete acts on it).
        document.addEventListener('click', function (e) {
            if (e.target.type == 'checkbox') return;
            var row = e.target.closest ? e.target.closest('tr') : null;
            var table = row ? row.closest('table') : null;
            if (!table || !/gvOrderList$/.test(table.id) || row.getElementsByTagName('td').length < 3) return;
            document.getElementById('<%= hidItemN0.ClientID %>').value = row.getElementsByTagName('td')[2].innerText.trim();
            var rows = table.getElementsByTagName('tr');
            for (var i = 0; i < rows.length; i++) rows[i].style.background = rows[i] == row ? '#cde' : '';
        });
        function DeleteCheck() {
            if (document.getElementById('<%= hidItemN0.ClientID %>').value == '') { alert('请先选择商品！'); return false; }
            return confirm('确定删除选中的商品吗？');
        }
        // The checked items go to the batch update page (ItemAllUpdateOther.aspx, menu 1310).
        function UpdateChecked() {
            var boxes = document.getElementsByName('chkItem'), items = [];
            for (var i = 0; i < boxes.length; i++) if (boxes[i].checked) items.push(boxes[i].value);
            if (items.length == 0) { alert('请先勾选要批量修改的商品！'); return false; }
            window.open('ItemAllUpdateOther.aspx?menuId=1310&items=' + encodeURIComponent(items.join(',')), 'itemallupdateother',
                'width=760,height=640,resizable=yes,scrollbars=yes');
            return false;
        }
        function CheckAll(box) {
            var boxes = document.getElementsByName('chkItem');
            for (var i = 0; i < boxes.length; i++) boxes[i].checked = box.checked;
        }
    </script>
    <div id="divQuery">
        <asp:TextBox ID="txtItemNo" runat="server" Width="320px" Text="关键字可输入款号、品名、自编码、助记码、附加条码进行查询"
            onfocus="if(this.value==this.defaultValue){this.value='';this.style.color='black';}" />
        <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
        <asp:CheckBox ID="chkItemOut" runat="server" Text="含淘汰商品" />
        <input type="button" value="批量修改" onclick="UpdateChecked();" />
        <asp:Button ID="btnDelete" runat="server" Text="删除" OnClick="btnDelete_Click" OnClientClick="return DeleteCheck();" />
        <asp:Button ID="btnSet" runat="server" Text="列设置" OnClick="btnSet_Click" />
        <asp:Button ID="btnPrint" runat="server" Text="打印" OnClick="btnPrint_Click" />
    </div>
    <table style="width: 100%">
        <tr>
            <td style="width: 220px; vertical-align: top">
                <asp:DropDownList ID="ddlTreeSelect" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlTreeSelect_SelectedIndexChanged">
                    <asp:ListItem Text="按类别" Value="0" />
                    <asp:ListItem Text="按品牌" Value="1" />
                    <asp:ListItem Text="按供应商" Value="2" />
                </asp:DropDownList>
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
                            <evm:TemplateFieldEx ColName="chk">
                                <HeaderTemplate><input type="checkbox" onclick="CheckAll(this);" /></HeaderTemplate>
                                <ItemTemplate><input type="checkbox" name="chkItem" value='<%# Eval("item_no") %>' /></ItemTemplate>
                            </evm:TemplateFieldEx>
                            <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="行号" />
                            <evm:BoundFieldEx DataField="item_no" ColName="item_no" HeaderText="款号" SortExpression="item_no" />
                            <evm:BoundFieldEx DataField="item_subno" ColName="item_subno" HeaderText="自编码" SortExpression="item_subno" />
                            <evm:BoundFieldEx DataField="item_name" ColName="item_name" HeaderText="品名" SortExpression="item_name" />
                            <evm:BoundFieldEx DataField="item_clsname" ColName="item_clsname" HeaderText="类别" SortExpression="item_clsno" />
                            <evm:BoundFieldEx DataField="brand_name" ColName="brand_name" HeaderText="品牌" SortExpression="item_brand" />
                            <evm:BoundFieldEx DataField="sup_name" ColName="sup_name" HeaderText="主供应商" SortExpression="main_supcust" />
                            <evm:BoundFieldEx DataField="unit_no" ColName="unit_no" HeaderText="单位" />
                            <evm:BoundFieldEx DataField="item_size" ColName="item_size" HeaderText="规格" />
                            <evm:BoundFieldEx DataField="price" ColName="price" HeaderText="进价" GlobalFormat="Price" PriceGrant="CostPrice" SortExpression="price" />
                            <evm:BoundFieldEx DataField="sale_price" ColName="sale_price" HeaderText="零售价" GlobalFormat="Price" SortExpression="sale_price" />
                            <evm:BoundFieldEx DataField="vip_price" ColName="vip_price" HeaderText="会员价" GlobalFormat="Price" />
                            <evm:BoundFieldEx DataField="purchase_tax" ColName="purchase_tax" HeaderText="进项税" GlobalFormat="Rate" />
                            <evm:BoundFieldEx DataField="sale_tax" ColName="sale_tax" HeaderText="销项税" GlobalFormat="Rate" />
                            <evm:BoundFieldEx DataField="sale_flag_name" ColName="sale_flag_name" HeaderText="状态" SortExpression="sale_flag" />
                            <evm:BoundFieldEx DataField="year_no" ColName="year_no" HeaderText="年份" />
                            <evm:BoundFieldEx DataField="season_name" ColName="season_name" HeaderText="季节" />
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
    <asp:TextBox ID="hidItemSheet_No" runat="server" style="display: none" />
    <asp:Button ID="btnRefresh" runat="server" OnClick="btnRefresh_Click" style="display: none" />
</asp:Content>
