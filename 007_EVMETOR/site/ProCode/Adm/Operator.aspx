<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Adm_Operator" MasterPageFile="~/MasterPage.master" Title="操作员" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        // A click on a row of the list chooses that operator (its code is the second cell).
        document.addEventListener('click', function (e) {
            var row = e.target.closest ? e.target.closest('tr') : null;
            var table = row ? row.closest('table') : null;
            if (!table || !/gvOperorList$/.test(table.id) || row.getElementsByTagName('td').length < 2) return;
            document.getElementById('<%= hidOperatorID.ClientID %>').value = row.getElementsByTagName('td')[1].innerText.trim();
            var rows = table.getElementsByTagName('tr');
            for (var i = 0; i < rows.length; i++) rows[i].style.background = rows[i] == row ? '#cde' : '';
        });
        // Copying needs a chosen operator and at least one checked target; the targets go to hidCheckedOper.
        function CopySaveCheck(ids) {
            var src = document.getElementById(ids.split(',')[0]).value, list = [];
            var boxes = document.getElementsByName('chkOper');
            for (var i = 0; i < boxes.length; i++) if (boxes[i].checked) list.push(boxes[i].value);
            if (src == '' || list.length == 0) { alert('请选择要复制到的操作员！'); return false; }
            document.getElementById('<%= hidCheckedOper.ClientID %>').value = list.join(',');
            return true;
        }
        function Print() {
            window.open('../../RdlcDoc/ReportShow.aspx?ReportName=Operator&menuId=<%= HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(Request.QueryString["menuId"] ?? "")) %>', 'newwindow');
        }
    </script>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <div id="divQuery">
                <asp:Button ID="btnInsert" runat="server" Text="新增" OnClick="btnInsert_Click" />
                <asp:Button ID="btnModify" runat="server" Text="修改" OnClick="btnModify_Click" />
                <asp:Button ID="btnDelete" runat="server" Text="删除" OnClick="btnDelect_Click" OnClientClick="return confirm('确定删除选中的操作员吗？');" />
                <asp:Button ID="btnCopy" runat="server" Text="复制新增" OnClick="btnCopy_Click" />
                <asp:Button ID="btnGrintCoty" runat="server" Text="复制权限" OnClick="btnGrintCoty_Click" />
                <asp:Button ID="btnColomnSetCopy" runat="server" Text="复制列设置" OnClick="btnColomnSetCopy_Click" />
                <asp:Button ID="btnPrint" runat="server" Text="打印" OnClick="btnPrint_Click" />
                <asp:Button ID="btnSet" runat="server" Text="列设置" OnClick="btnSet_Click" />
                <asp:Button ID="btnReturn" runat="server" Text="返回" OnClientClick="window.history.back();return false;" />
                <asp:TextBox ID="txtOperorId" runat="server" Width="260" />
                <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
                <asp:Button ID="btnRefresh" runat="server" Text="刷新" OnClick="btnRefresh_Click" />
                <span style="display:none">
                    <asp:TextBox ID="hidIsSetClick" runat="server" /><asp:TextBox ID="hidRolesNo" runat="server" /><asp:TextBox ID="hidParentRole" runat="server" />
                    <asp:TextBox ID="hidTic" runat="server" /><asp:TextBox ID="hidSelectRoleId" runat="server" /><asp:TextBox ID="hidBtnState" runat="server" />
                    <asp:TextBox ID="hidOperatorID" runat="server" /><asp:TextBox ID="hidOperatorsID" runat="server" /><asp:TextBox ID="hidPar" runat="server" />
                </span>
            </div>
            <table width="100%">
                <tr>
                    <td valign="top" style="width:220px">
                        <asp:DropDownList ID="ddlTreeSelect" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlTreeSelect_SelectedIndexChanged">
                            <asp:ListItem Value="0" Text="按角色" />
                            <asp:ListItem Value="1" Text="按区域" />
                            <asp:ListItem Value="2" Text="按机构" />
                        </asp:DropDownList>
                        <asp:TreeView ID="TVOpertor" runat="server" OnSelectedNodeChanged="TVOpertor_SelectedNodeChanged" />
                    </td>
                    <td valign="top" id="SheetDetailDiv">
                        <div id="div_RootHeader"></div>
                        <evm:GridViewEx ID="gvOperorList" runat="server" OnBindData="gvOperorList_Bind" OnRowDataBound="gvOperorList_RowDataBound" AllowPaging="true" PageSize="20" AllowSorting="true">
                            <Columns>
                                <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="序号" />
                                <evm:HyperLinkFieldEx DataTextField="oper_id" ColName="oper_id" HeaderText="编码" SortExpression="oper_id" />
                                <evm:BoundFieldEx DataField="oper_name" ColName="oper_name" HeaderText="名称" SortExpression="oper_name" />
                                <evm:BoundFieldEx DataField="role_name" ColName="role_name" HeaderText="角色" />
                                <evm:BoundFieldEx DataField="branch_no" ColName="branch_no" HeaderText="机构" SortExpression="branch_no" />
                                <evm:BoundFieldEx DataField="branch_name" ColName="branch_name" HeaderText="机构名称" />
                                <evm:BoundFieldEx DataField="area_no" ColName="area_no" HeaderText="区域" />
                                <evm:BoundFieldEx DataField="branch_clsname" ColName="branch_clsname" HeaderText="区域名称" />
                                <evm:BoundFieldEx DataField="oper_status" ColName="oper_status" HeaderText="状态" />
                                <evm:BoundFieldEx DataField="last_time" ColName="last_time" HeaderText="最后修改时间" GlobalFormat="DateTime" />
                            </Columns>
                        </evm:GridViewEx>
                    </td>
                </tr>
            </table>
            <asp:Panel ID="pnlCopy" runat="server" style="display: none">
                <asp:Label ID="lblPnlTitle" runat="server" Text="复制到操作员" />
                <asp:TextBox ID="keyWord" runat="server" />
                <asp:Button ID="select" runat="server" Text="查找" OnClick="select_OnClick" />
                <span style="display:none"><asp:TextBox ID="hidCheckedOper" runat="server" /><asp:TextBox ID="hidCopyType" runat="server" /></span>
                <evm:GridViewEx ID="gvOperaters" runat="server">
                    <Columns>
                        <evm:TemplateFieldEx HeaderText="选择">
                            <ItemTemplate><input type="checkbox" name="chkOper" value='<%# Eval("oper_id") %>' /></ItemTemplate>
                        </evm:TemplateFieldEx>
                        <evm:BoundFieldEx DataField="oper_id" HeaderText="编码" />
                        <evm:BoundFieldEx DataField="oper_name" HeaderText="名称" />
                    </Columns>
                </evm:GridViewEx>
                <asp:Button ID="btnCopySave" runat="server" Text="保存" OnClick="btnCopySave_Click" />
                <asp:Button ID="btnCopyClose" runat="server" Text="关闭" OnClick="btnCopyClose_Click" />
            </asp:Panel>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
