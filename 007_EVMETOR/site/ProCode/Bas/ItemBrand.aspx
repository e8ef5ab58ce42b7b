<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Bas_ItemBrand" MasterPageFile="~/MasterPage.master" Title="商品品牌" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        function selectText() { }
        // The edit panel (pnlInsert) of a new or changed brand.
        function closeDiv(id) { document.getElementById(id).style.display = 'none'; }
        // Modify and delete act on the brand chosen in the list.
        function RunCheck(hidId) {
            if (document.getElementById(hidId).value == '') {
                alert('请先选择品牌！');
                return false;
            }
            return true;
        }
        function SaveCheckBrand() {
            if (document.getElementById('<%= txtCodeName.ClientID %>').value.replace(/\s/g, '') == '') {
                alert('品牌名称不能为空！');
                return false;
            }
            return true;
        }
        // The code box takes letters and digits, in upper case, up to the length of one level.
        function validateInputValue(box) { box.value = box.value.replace(/[^0-9A-Za-z]/g, ''); }
        function toUpperCase(box) { box.value = box.value.toUpperCase(); }
        // A click on a row of the list chooses its brand (modify and delete act on it).
        document.addEventListener('click', function (e) {
            var row = e.target.closest ? e.target.closest('tr') : null;
            var table = row ? row.closest('table') : null;
            if (!table || !/gvItemFabric$/.test(table.id) || row.getElementsByTagName('td').length < 2) return;
            document.getElementById('<%= hidClsNo.ClientID %>').value = row.getElementsByTagName('td')[1].innerText.trim();
            var rows = table.getElementsByTagName('tr');
            for (var i = 0; i < rows.length; i++) rows[i].style.background = rows[i] == row ? '#cde' : '';
        });
        function Print() {
            window.open('<%= ResolveUrl("~/RdlcDoc/ReportShow.aspx") %>?ReportName=ItemBrand&menuId='
                + encodeURIComponent('<%= HttpUtility.JavaScriptStringEncode(Request.QueryString["menuId"] ?? "") %>'), 'newwindow', 'resizable=yes,scrollbars=yes');
        }
        function Export(url) { window.location.href = '<%= ResolveUrl("~/") %>' + url; }
    </script>
    <div id="divQuery">
        <button id="btnInsert" runat="server" type="button" onserverclick="btnInsert_Click">新增</button>
        <button id="btnModify" runat="server" type="button" onserverclick="btnModify_Click">修改</button>
        <button id="btnDelete" runat="server" type="button" onserverclick="btnDelete_Click">删除</button>
        <button id="btnPrint" runat="server" type="button" onserverclick="btnPrint_Click">打印</button>
        <button id="btnExport" runat="server" type="button" onserverclick="btnExport_Click">导出</button>
        <button id="btnSet" runat="server" type="button" onserverclick="btnSet_Click">列设置</button>
        <button id="btnReturn" runat="server" type="button" onclick="window.close();">返回</button>
        <asp:TextBox ID="txtQuery" runat="server" Width="260px" Text="关键字可输入编码、名称进行查询"
            onfocus="if(this.value==this.defaultValue){this.value='';}" />
        <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
    </div>
    <table id="mainTB" runat="server" style="width: 100%">
        <tr>
            <td id="maintb_td0" runat="server" style="width: 220px; vertical-align: top">
                <asp:TreeView ID="TVItemType" runat="server" OnSelectedNodeChanged="TVItemType_SelectedNodeChanged1" />
            </td>
            <td style="vertical-align: top">
                <div id="div_RootHeader"></div>
                <div id="SheetDetailDiv">
                    <evm:GridViewEx ID="gvItemFabric" runat="server" AllowPaging="true" PageSize="20" AllowSorting="true"
                        OnBindData="gvItemFabric_Bind" OnRowDataBound="gvItemCls_gvItemFabric">
                        <Columns>
                            <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="行号" />
                            <evm:HyperLinkFieldEx DataTextField="item_brand" ColName="item_brand" HeaderText="品牌编码" SortExpression="item_brand" />
                            <evm:BoundFieldEx DataField="item_brandname" ColName="item_brandname" HeaderText="品牌名称" SortExpression="item_brandname" />
                            <evm:BoundFieldEx DataField="brand_parent" ColName="brand_parent" HeaderText="上级编码" SortExpression="brand_parent" />
                            <evm:BoundFieldEx DataField="parent_name" ColName="parent_name" HeaderText="上级品牌" />
                            <evm:BoundFieldEx DataField="comp_rate" ColName="comp_rate" HeaderText="提成比例" SortExpression="comp_rate" />
                        </Columns>
                    </evm:GridViewEx>
                </div>
            </td>
        </tr>
    </table>
    <asp:TextBox ID="hidClsNo" runat="server" style="display: none" />
    <asp:TextBox ID="hidParentCls" runat="server" style="display: none" />
    <asp:Panel ID="pnlInsert" runat="server" style="display: none">
        <table>
            <tr><td colspan="2"><asp:Label ID="lblClsTitle" runat="server" Text="品牌新增" /></td></tr>
            <tr><td>上级品牌</td><td><asp:TextBox ID="txtParentBrand" runat="server" Enabled="false" /></td></tr>
            <tr><td>品牌编码</td><td><asp:TextBox ID="txtCodeID" runat="server" /></td></tr>
            <tr><td>品牌名称</td><td><asp:TextBox ID="txtCodeName" runat="server" /></td></tr>
            <tr><td>提成比例</td><td><asp:TextBox ID="txtcomp_rate" runat="server" Text="0.00" /></td></tr>
            <tr><td colspan="2"><asp:CheckBox ID="chkInsert" runat="server" Text="连续新增" /><asp:Label ID="lbInfo" runat="server" /></td></tr>
            <tr>
                <td colspan="2">
                    <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
                    <asp:Button ID="btnBack" runat="server" Text="返回" OnClick="btnBack_Click" />
                </td>
            </tr>
        </table>
    </asp:Panel>
</asp:Content>
