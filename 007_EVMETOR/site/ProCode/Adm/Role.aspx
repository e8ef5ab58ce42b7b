<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Adm_Role" MasterPageFile="~/MasterPage.master" Title="角色权限" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        function byAttr(name, value) {
            var list = [], boxes = document.getElementsByTagName('input');
            for (var i = 0; i < boxes.length; i++) if (boxes[i].type == 'checkbox' && boxes[i].getAttribute(name) == value) list.push(boxes[i]);
            return list;
        }
        function RunCheck(id) { if (document.getElementById(id).value == '') { alert('请先选择角色！'); return false; } return true; }
        function RunCheckDelect(id) { return RunCheck(id) && confirm('确定删除选中的角色吗？'); }
        function SaveCheck() {
            if (document.getElementById('<%= txtRoleNO.ClientID %>').value == '') { alert('角色编码不能为空！'); return false; }
            if (document.getElementById('<%= txtRoleName.ClientID %>').value == '') { alert('角色名称不能为空！'); return false; }
            return true;
        }
        function CopySaveCheck(ids) {
            var box = document.querySelector('input[name=rdoRole]:checked');
            if (!box) { alert('请选择要复制权限的角色！'); return false; }
            document.getElementById(ids.split(',')[1]).value = box.value;
            return true;
        }
        // The grant check boxes (attribute rid "menu_grantN"): checked ones go to IDS, the others to IDSNO.
        function CollectRights() {
            var yes = [], no = [], boxes = document.getElementsByTagName('input');
            for (var i = 0; i < boxes.length; i++) {
                var rid = boxes[i].getAttribute('rid');
                if (rid) (boxes[i].checked ? yes : no).push(rid);
            }
            document.getElementById('<%= IDS.ClientID %>').value = yes.join(',');
            document.getElementById('<%= IDSNO.ClientID %>').value = no.join(',');
            return true;
        }
        function CloseDiv() {
            document.getElementById('<%= pnlInsert.ClientID %>').style.display = 'none';
            document.getElementById('<%= pnlCopy.ClientID %>').style.display = 'none';
        }
        // The tree shows the chosen role (getSel, after a click on it) or the one just saved (SelectLastRole) in bold.
        function markRole(id) {
            var links = document.querySelectorAll('#<%= TVRoles.ClientID %> a');
            for (var i = 0; i < links.length; i++) links[i].style.fontWeight = id != '' && links[i].innerText.indexOf('[' + id + ']') == 0 ? 'bold' : '';
        }
        function getSel() { markRole(document.getElementById('<%= hidRolesNo.ClientID %>').value); }
        function SelectLastRole() { CloseDiv(); markRole(document.getElementById('<%= hidLastRoleId.ClientID %>').value); }
        function checkOpen(box) { return true; }
        function ShowMoudle(row, menu) {
            var rows = document.getElementsByName(menu);
            for (var i = 0; i < rows.length; i++) rows[i].style.display = rows[i].style.display == 'none' ? '' : 'none';
        }
        function CheckMoudle(box) { var l = byAttr('groupM', box.getAttribute('groupM')); for (var i = 0; i < l.length; i++) if (!l[i].disabled) l[i].checked = box.checked; }
        function CheckItems(box) { var l = byAttr('groupI', box.getAttribute('groupI')); for (var i = 0; i < l.length; i++) if (!l[i].disabled) l[i].checked = box.checked; }
        function grantGroupClick(box) {
            var l = byAttr('groupM', box.getAttribute('groupM'));
            for (var i = 0; i < l.length; i++) { var rid = l[i].getAttribute('rid') || ''; if (!l[i].disabled && /_grant(\d)$/.exec(rid) && RegExp.$1 == box.getAttribute('grantGroup')) l[i].checked = box.checked; }
        }
    </script>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <div>
                <button id="btnInsert" runat="server" type="button" onserverclick="btnInsert_Click">新增</button>
                <button id="btnModify" runat="server" type="button" onserverclick="btnModify_Click">修改</button>
                <button id="btnDelete" runat="server" type="button" onserverclick="btnDelect_Click">删除</button>
                <button id="btnCopy" runat="server" type="button" onserverclick="btnCopy_Click">复制新增</button>
                <button id="btnGrintCoty" runat="server" type="button" onserverclick="btnGrintCoty_Click">复制权限</button>
                <button id="btnSaves" runat="server" type="button" onclick="CollectRights();" onserverclick="btnSaves_Click">保存权限</button>
                <button id="btnReturn" runat="server" type="button" onclick="window.history.back();">返回</button>
                <span style="display:none">
                    <asp:TextBox ID="hidRolesNo" runat="server" /><asp:TextBox ID="hidParentRole" runat="server" /><asp:TextBox ID="hidTic" runat="server" />
                    <asp:TextBox ID="hidSelectRoleId" runat="server" /><asp:TextBox ID="hidBtnState" runat="server" /><asp:TextBox ID="hidIsSave" runat="server" />
                    <asp:TextBox ID="IDS" runat="server" /><asp:TextBox ID="IDSNO" runat="server" />
                    <input type="hidden" id="hidLastRoleId" runat="server" />
                </span>
            </div>
            <table width="100%">
                <tr>
                    <td valign="top" style="width:220px">
                        <asp:TreeView ID="TVRoles" runat="server" OnSelectedNodeChanged="TVRoles_SelectedNodeChanged" />
                    </td>
                    <td valign="top">
                        模块 <asp:DropDownList ID="ddlMoudle" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlMoudle_SelectedIndexChanged" />
                        <asp:CheckBox ID="cbAll" runat="server" Text="全选" onclick="var l=document.querySelectorAll('input[rid]');for(var i=0;i<l.length;i++)if(!l[i].disabled)l[i].checked=this.checked;" />
                        <div id="divRight1">
                            <div id="divHead" runat="server" enableviewstate="false"></div>
                            <div id="divRight" runat="server" enableviewstate="false"></div>
                        </div>
                    </td>
                </tr>
            </table>
            <asp:Panel ID="pnlInsert" runat="server" style="display: none">
                <h4><asp:Label ID="lblRolesTitle" runat="server" Text="角色新增" /></h4>
                <table>
                    <tr><td>编码</td><td><asp:TextBox ID="txtRoleNO" runat="server" /></td></tr>
                    <tr><td>名称</td><td><asp:TextBox ID="txtRoleName" runat="server" /></td></tr>
                    <tr><td>机构类型</td><td>
                        <asp:RadioButtonList ID="radioBranch" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
                            <asp:ListItem Value="1" Text="总部" Selected="true" />
                            <asp:ListItem Value="2" Text="区域" />
                            <asp:ListItem Value="3" Text="自营店" />
                            <asp:ListItem Value="4" Text="加盟店" />
                            <asp:ListItem Value="5" Text="商场专柜" />
                            <asp:ListItem Value="6" Text="配送中心" />
                            <asp:ListItem Value="7" Text="加盟商总部" />
                        </asp:RadioButtonList></td></tr>
                    <tr id="trRole" runat="server"><td>项目角色</td><td><asp:CheckBox ID="chkIsProjectRole" runat="server" /></td></tr>
                    <tr><td>备注</td><td><asp:TextBox ID="txtMemo" runat="server" /></td></tr>
                </table>
                <asp:CheckBox ID="chkInsert" runat="server" Text="保存后继续新增" />
                <asp:Label ID="lbInfo" runat="server" />
                <asp:Button ID="btnSave1" runat="server" Text="保存" OnClick="btnSave_Click" />
                <asp:Button ID="btnBack" runat="server" Text="关闭" OnClick="btnBack_Click" />
            </asp:Panel>
            <asp:Panel ID="pnlCopy" runat="server" style="display: none">
                <asp:Label ID="Label1" runat="server" Text="从以下角色复制权限" />
                <evm:GridViewEx ID="gvRoleGrant" runat="server">
                    <Columns>
                        <evm:TemplateFieldEx HeaderText="选择">
                            <ItemTemplate><input type="radio" name="rdoRole" value='<%# Eval("role_id") %>' /></ItemTemplate>
                        </evm:TemplateFieldEx>
                        <evm:BoundFieldEx DataField="role_id" HeaderText="编码" />
                        <evm:BoundFieldEx DataField="role_name" HeaderText="名称" />
                    </Columns>
                </evm:GridViewEx>
                <asp:Button ID="btnCopySave" runat="server" Text="保存" OnClick="btnCopySave_Click" />
                <asp:Button ID="btnCopyClose" runat="server" Text="关闭" OnClick="btnCopyClose_Click" />
            </asp:Panel>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
