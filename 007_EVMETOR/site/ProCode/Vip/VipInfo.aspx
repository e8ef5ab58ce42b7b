<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Vip_VipInfo" MasterPageFile="~/MasterPage.master" Title="会员档案" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        // Layout helpers the page's code calls after each answer: the list and the tree fill the window.
        function SetDivHegith(n, x, divId) { var d = document.getElementById(divId); if (d) d.style.maxHeight = (window.innerHeight - 40) + 'px'; }
        function SetDivTreeHeightIn5() { var t = document.getElementById('divTree'); if (t) t.style.height = (window.innerHeight - 60) + 'px'; }
        // The buttons' checks read the chosen card with $('#id').val().
        if (typeof $ == 'undefined') {
            var $ = function (selector) { var e = document.querySelector(selector); return { val: function () { return e ? e.value : ''; } }; };
        }
        // Modify and delete need a member chosen in the list (a click on a row puts its card id into hidCardID).
        function ModifyCheck(cardId) {
            if (cardId == '') { alert('请先选择会员！'); return false; }
            return true;
        }
        function RunCheck(cardId) {
            if (cardId == '') { alert('请先选择要删除的会员！'); return false; }
            return confirm('确定删除会员[' + cardId + ']吗？');
        }
        // Print opens the print page with the rows the code put into the session; export downloads the file it wrote.
        function Print() { window.open('../../RdlcDoc/ReportShow.aspx?ReportName=VipInfo&menuId=<%= MenuID %>', 'vipprint'); }
        function Export(path) { window.open('../../' + path, 'vipexport'); }
        document.addEventListener('click', function (e) {
            var row = e.target.closest ? e.target.closest('tr') : null;
            var table = row ? row.closest('table') : null;
            if (!table || !/gvVipInfoList$/.test(table.id) || row.getElementsByTagName('td').length < 2) return;
            document.getElementById('<%= hidCardID.ClientID %>').value = row.getElementsByTagName('td')[1].innerText.trim();
            var rows = table.getElementsByTagName('tr');
            for (var i = 0; i < rows.length; i++) rows[i].style.background = rows[i] == row ? '#cde' : '';
        });
        // The list is filled after the page has opened.
        window.addEventListener('load', function () {
            if (!document.getElementById('<%= hidPageIndex.ClientID %>').value) {
                document.getElementById('<%= hidPageIndex.ClientID %>').value = '0';
                __doPostBack('<%= UpdatePanel1.UniqueID %>', 'Load');
            }
        });
    </script>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <div id="divQuery">
                <button id="btnInsert" runat="server" type="button" onserverclick="btnInsert_Click">新增</button>
                <button id="btnModify" runat="server" type="button" onserverclick="btnModify_Click">修改</button>
                <button id="btnDelete" runat="server" type="button" onserverclick="btnDelete_Click">删除</button>
                <button id="btnPrint" runat="server" type="button" onserverclick="btnPrint_Click">打印</button>
                <button id="btnExport" runat="server" type="button" onserverclick="btnExport_Click">导出</button>
                <button id="btnSet" runat="server" type="button" onserverclick="btnSet_Click">列设置</button>
                <button id="btnReturn" runat="server" type="button" onclick="window.history.back();">返回</button>
                <asp:TextBox ID="txtCardID" runat="server" Width="420px" Text="关键字可输入会员ID、会员卡号、姓名、身份证号、联系电话、发卡门店进行查询"
                    onfocus="if(this.value==this.defaultValue){this.value='';this.style.color='black';}" />
                <asp:CheckBox ID="chkCardType" runat="server" Text="限所选等级" />
                <asp:CheckBox ID="chkPreciseMatch" runat="server" Text="精确查询" />
                <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
                <asp:TextBox ID="hidCardID" runat="server" style="display:none" />
                <asp:TextBox ID="hidVipType" runat="server" style="display:none" />
                <asp:TextBox ID="hidPageIndex" runat="server" style="display:none" />
                <asp:Button ID="btnRefresh" runat="server" OnClick="btnRefresh_Click" style="display:none" />
                <asp:Button ID="hidbtnNext" runat="server" OnClick="hidbtnNext_Click" style="display:none" />
                <asp:Button ID="hidbtnOn" runat="server" OnClick="hidbtnOn_Click" style="display:none" />
            </div>
            <table style="width:100%">
                <tr>
                    <td style="width:180px;vertical-align:top">
                        <div id="divTree"><asp:TreeView ID="TVVipType" runat="server" OnSelectedNodeChanged="TVVip_Type_SelectedNodeChanged" /></div>
                    </td>
                    <td style="vertical-align:top">
                        <div id="div_RootHeader"></div>
                        <div id="SheetDetailDiv">
                            <evm:GridViewEx ID="gvVipInfoList" runat="server" OnBindData="gvVipInfoList_Bind" OnRowDataBound="gvVipInfoList_RowDataBound"
                                AllowPaging="true" PageSize="20" AllowSorting="true">
                                <Columns>
                                    <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="序号" />
                                    <evm:HyperLinkFieldEx DataTextField="card_id" ColName="card_id" HeaderText="会员ID" SortExpression="card_id" />
                                    <evm:HyperLinkFieldEx DataTextField="card_no" ColName="card_no" HeaderText="会员卡号" SortExpression="card_no" />
                                    <evm:BoundFieldEx DataField="vip_name" ColName="vip_name" HeaderText="姓名" SortExpression="vip_name" />
                                    <evm:BoundFieldEx DataField="type_name" ColName="type_name" HeaderText="会员等级" SortExpression="type_name" />
                                    <evm:BoundFieldEx DataField="mobile" ColName="mobile" HeaderText="手机" SortExpression="mobile" />
                                    <evm:BoundFieldEx DataField="vip_tel" ColName="vip_tel" HeaderText="联系电话" SortExpression="vip_tel" />
                                    <evm:BoundFieldEx DataField="id_card" ColName="id_card" HeaderText="身份证号" SortExpression="id_card" />
                                    <evm:BoundFieldEx DataField="card_status_name" ColName="card_status_name" HeaderText="卡状态" SortExpression="card_status_name" />
                                    <evm:BoundFieldEx DataField="residual_amt" ColName="residual_amt" HeaderText="储值余额" GlobalFormat="Amount" SortExpression="residual_amt" />
                                    <evm:BoundFieldEx DataField="acc_num" ColName="acc_num" HeaderText="累计积分" GlobalFormat="Amount" SortExpression="acc_num" />
                                    <evm:BoundFieldEx DataField="now_acc_num" ColName="now_acc_num" HeaderText="当前积分" GlobalFormat="Amount" SortExpression="now_acc_num" />
                                    <evm:BoundFieldEx DataField="branch_name" ColName="branch_name" HeaderText="发卡门店" SortExpression="branch_name" />
                                    <evm:BoundFieldEx DataField="vip_start_date" ColName="vip_start_date" HeaderText="生效日期" GlobalFormat="Date" SortExpression="vip_start_date" />
                                    <evm:BoundFieldEx DataField="vip_end_date" ColName="vip_end_date" HeaderText="到期日期" GlobalFormat="Date" SortExpression="vip_end_date" />
                                    <evm:BoundFieldEx DataField="oper_date" ColName="oper_date" HeaderText="发卡日期" GlobalFormat="Date" SortExpression="oper_date" />
                                    <evm:BoundFieldEx DataField="memo" ColName="memo" HeaderText="备注" SortExpression="memo" />
                                </Columns>
                            </evm:GridViewEx>
                        </div>
                    </td>
                </tr>
            </table>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
