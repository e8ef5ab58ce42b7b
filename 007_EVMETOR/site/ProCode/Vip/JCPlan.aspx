<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Vip_JCPlan" MasterPageFile="~/MasterPage.master" Title="计次方案" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        function tree_cilck() { }
        // Modify and delete need a plan chosen in the list (a click on a row puts "server_no|branch_no" into hidClsNo).
        function RunCheck(id) {
            if (document.getElementById(id).value == '') {
                alert('请先选择计次方案！');
                return false;
            }
            return true;
        }
        // The rows to print come from the page method GetPrintObj; they are shown in a new window and printed.
        function Print() {
            var xhr = new XMLHttpRequest();
            xhr.open('POST', location.pathname + '/GetPrintObj', true);
            xhr.setRequestHeader('Content-Type', 'application/json; charset=utf-8');
            xhr.onreadystatechange = function () {
                if (xhr.readyState != 4 || xhr.status != 200) return;
                var rows = JSON.parse(xhr.responseText).d || [], html = '<table border="1">';
                for (var i = 0; i < rows.length; i++) {
                    html += '<tr>';
                    for (var k in rows[i]) html += '<td>' + (rows[i][k] == null ? '' : String(rows[i][k]).replace(/</g, '&lt;')) + '</td>';
                    html += '</tr>';
                }
                var win = window.open('', '_blank');
                win.document.write(html + '</table>');
                win.document.close();
                win.print();
            };
            xhr.send('{}');
        }
        document.addEventListener('click', function (e) {
            var row = e.target.closest ? e.target.closest('tr') : null;
            var table = row ? row.closest('table') : null;
            if (!table || !/gvItemFabric$/.test(table.id) || row.getElementsByTagName('td').length < 5) return;
            var cells = row.getElementsByTagName('td');
            document.getElementById('<%= hidClsNo.ClientID %>').value = cells[1].innerText.trim() + '|' + cells[4].innerText.trim();
            var rows = table.getElementsByTagName('tr');
            for (var i = 0; i < rows.length; i++) rows[i].style.background = rows[i] == row ? '#cde' : '';
        });
    </script>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <table id="mainTB" runat="server" style="width:100%">
                <tr>
                    <td colspan="2">
                        <button id="btnInsert" runat="server" type="button" onserverclick="btnInsert_Click">新增</button>
                        <button id="btnModify" runat="server" type="button" onserverclick="btnModify_Click">修改</button>
                        <button id="btnDelete" runat="server" type="button" onserverclick="btnDelete_Click">删除</button>
                        <button id="btnPrint" runat="server" type="button" onserverclick="btnPrint_Click">打印</button>
                        <button id="btnSet" runat="server" type="button" onserverclick="btnSet_Click">列设置</button>
                        <asp:TextBox ID="txtQuery" runat="server" Text="关键字可输入编号、名称进行查询" Width="220px"
                            onfocus="if(this.value=='关键字可输入编号、名称进行查询'){this.value='';this.style.color='black';}" />
                        <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
                        <asp:Button ID="hidBtn" runat="server" Text="刷新" OnClick="hidBtn_Click" style="display:none" />
                        <asp:Button ID="btnRefresh" runat="server" Text="刷新" OnClick="btnRefresh_Click" style="display:none" />
                        <asp:TextBox ID="hidClsNo" runat="server" style="display:none" />
                        <asp:TextBox ID="hidParent" runat="server" style="display:none" />
                        <asp:HiddenField ID="hidMenuId" runat="server" />
                        <asp:HiddenField ID="hidTreeSelectedValue" runat="server" />
                    </td>
                </tr>
                <tr>
                    <td style="width:180px;vertical-align:top">
                        <asp:TreeView ID="TVItemType" runat="server" OnSelectedNodeChanged="TVItemType_SelectedNodeChanged" />
                    </td>
                    <td style="vertical-align:top">
                        <div id="div_RootHeader"></div>
                        <evm:GridViewEx ID="gvItemFabric" runat="server" OnBindData="gvItemFabric_Bind" OnRowDataBound="gvItemFabric_RowDataBound"
                            AllowPaging="true" PageSize="20" AllowSorting="true">
                            <Columns>
                                <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="序号" />
                                <evm:HyperLinkFieldEx DataTextField="server_no" ColName="server_no" HeaderText="方案编号" SortExpression="server_no" />
                                <evm:BoundFieldEx DataField="server_name" ColName="server_name" HeaderText="方案名称" SortExpression="server_name" />
                                <evm:BoundFieldEx DataField="server_type" ColName="server_type" HeaderText="计次类型" />
                                <evm:BoundFieldEx DataField="branch_no" ColName="branch_no" HeaderText="适用门店" SortExpression="branch_no" />
                                <evm:BoundFieldEx DataField="stored_name" ColName="stored_name" HeaderText="卡类型" />
                                <evm:BoundFieldEx DataField="consum_amt" ColName="consum_amt" HeaderText="消费金额" GlobalFormat="Amount" />
                                <evm:BoundFieldEx DataField="consum_count" ColName="consum_count" HeaderText="消费次数" />
                                <evm:BoundFieldEx DataField="valid_days" ColName="valid_days" HeaderText="有效天数" />
                                <evm:BoundFieldEx DataField="stop_name" ColName="stop_name" HeaderText="状态" />
                                <evm:BoundFieldEx DataField="memo" ColName="memo" HeaderText="备注" />
                            </Columns>
                        </evm:GridViewEx>
                    </td>
                </tr>
            </table>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
