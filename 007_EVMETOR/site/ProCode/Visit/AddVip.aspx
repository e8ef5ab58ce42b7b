<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Visit_AddVip" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<%@ Register Src="~/Controls/UCBaseCode.ascx" TagName="UCBaseCode" TagPrefix="uc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>会员回访</title>
    <script type="text/javascript">
        // Delete needs a member chosen in the list (a click on a row fills hidCardId and its 1-based row number).
        function CheckDeleteVip() {
            if (document.getElementById('hidCardId').value == '') {
                alert('请先选择要删除的会员！');
                return false;
            }
            return true;
        }
        document.addEventListener('click', function (e) {
            var row = e.target.closest ? e.target.closest('tr') : null;
            var table = row ? row.closest('table') : null;
            if (!table || table.id != 'gvVipInfo3' || row.getElementsByTagName('td').length < 2) return;
            var rows = table.getElementsByTagName('tr'), n = 0;
            for (var i = 0; i < rows.length; i++) {
                if (rows[i].getElementsByTagName('td').length > 0) n++;
                rows[i].style.background = rows[i] == row ? '#cde' : '';
                if (rows[i] == row) break;
            }
            document.getElementById('hidCardId').value = row.getElementsByTagName('td')[0].innerText.trim();
            document.getElementById('hidSelectedRowId').value = n;
        });
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
        <table>
            <tr>
                <td>回访主题</td><td><uc1:UCBaseCode ID="ucVisitSubject" runat="server" UCBaseType="VipBackVisitSubject" /></td>
                <td>回访时间</td><td><asp:TextBox ID="txtVisitDate" runat="server" /></td>
            </tr>
        </table>
        <asp:Button ID="btnInsertVip" runat="server" Text="选择会员" OnClick="btnInsertVip_Click" />
        <asp:Button ID="btnDelete" runat="server" Text="删除会员" OnClick="btnDelete_Click" />
        <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
        <asp:Button ID="btnClose" runat="server" Text="关闭" OnClick="btnClose_Click" />
        <asp:Button ID="btnRefresh" runat="server" Text="刷新" OnClick="btnRefresh_Click" style="display:none" />
        <asp:Button ID="hidBtn" runat="server" OnClick="hidBtn_Click" style="display:none" />
        <asp:TextBox ID="hidCardId" runat="server" style="display:none" />
        <asp:TextBox ID="hidSelectedRowId" runat="server" style="display:none" />
        <div id="div_RootHeader"></div>
        <evm:GridViewEx ID="gvVipInfo3" runat="server">
            <Columns>
                <evm:BoundFieldEx DataField="card_id" ColName="card_id" HeaderText="会员卡号" />
                <evm:BoundFieldEx DataField="card_no" ColName="card_no" HeaderText="卡面号" />
                <evm:BoundFieldEx DataField="vip_name" ColName="vip_name" HeaderText="姓名" />
                <evm:BoundFieldEx DataField="vip_sex" ColName="vip_sex" HeaderText="性别" />
                <evm:BoundFieldEx DataField="vip_tel" ColName="vip_tel" HeaderText="电话" />
                <evm:BoundFieldEx DataField="mobile" ColName="mobile" HeaderText="手机" />
            </Columns>
        </evm:GridViewEx>
    </form>
</body>
</html>
