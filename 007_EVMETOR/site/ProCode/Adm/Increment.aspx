<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Adm_Increment" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>增值功能注册</title>
</head>
<body>
    <script type="text/javascript">
        // The special registration row is where the special registration information is typed in.
        function showValidateCode() {
            var box = document.getElementById('<%= txtSpecialRegInfo.ClientID %>');
            if (box) box.focus();
        }
    </script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
        <asp:Label ID="lblTitle" runat="server" Text="增值功能注册" />
        <asp:TextBox ID="hidClsNo" runat="server" style="display:none" />
        <asp:TextBox ID="hidParentCls" runat="server" style="display:none" />
        <table class="setting">
            <tr><td>增值功能</td><td><asp:DropDownList ID="ddlItem" runat="server">
                <asp:ListItem Value="2" Text="支付宝" />
                <asp:ListItem Value="16" Text="翼支付" />
                <asp:ListItem Value="17" Text="银联商务" />
                <asp:ListItem Value="18" Text="支付宝双扫码" />
                <asp:ListItem Value="19" Text="员工获取模式" />
                <asp:ListItem Value="20" Text="众融" />
                <asp:ListItem Value="25" Text="积分楼层" />
                <asp:ListItem Value="26" Text="多层次分销" />
                <asp:ListItem Value="27" Text="运营指挥中心" />
                <asp:ListItem Value="31" Text="微商城模板" />
            </asp:DropDownList></td></tr>
            <tr><td>许可证号</td><td><asp:TextBox ID="txtValidateCode" runat="server" MaxLength="16" /></td></tr>
            <tr id="trSpecial" runat="server"><td>特殊注册信息</td><td><asp:TextBox ID="txtSpecialRegInfo" runat="server" /></td></tr>
        </table>
        <button id="btnValidate" runat="server" onserverclick="btnValidate_Click">注册</button>
    </form>
</body>
</html>
