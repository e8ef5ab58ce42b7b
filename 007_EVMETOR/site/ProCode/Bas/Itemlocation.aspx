<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Bas_Itemlocation" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title></title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
        <h4><asp:Label ID="lblTitle" runat="server" /></h4>
        <div id="divBlock1">
            <asp:RadioButtonList ID="rblLocation" runat="server">
                <asp:ListItem Text="期间销售数量不足的商品" Value="0" Selected="True" />
                <asp:ListItem Text="（未用）" Value="1" Enabled="false" />
                <asp:ListItem Text="（未用）" Value="2" Enabled="false" />
                <asp:ListItem Text="长期未进货的商品" Value="3" />
                <asp:ListItem Text="已淘汰的商品" Value="4" />
                <asp:ListItem Text="状态正常的商品" Value="5" />
            </asp:RadioButtonList>
            <asp:Button ID="btnNext" runat="server" Text="下一步" OnClick="btnNext_Click" />
        </div>
        <div id="divBlock2" style="display: none">
            日期 <input id="txtBegin_DATE" runat="server" type="text" /> 至 <input id="txtEnd_DATE" runat="server" type="text" /><br />
            销售数量小于 <asp:TextBox ID="txttotal" runat="server" Text="1" /><br />
            <asp:Button ID="btnUp" runat="server" Text="上一步" OnClick="btnUp_Click" />
            <asp:Button ID="btnNext1" runat="server" Text="确定" OnClick="btnNext1_Click" />
        </div>
        <div id="divBlock4" style="display: none">
            未进货天数 <asp:TextBox ID="txtDay" runat="server" Text="30" /><br />
            <asp:Button ID="btnUp2" runat="server" Text="上一步" OnClick="btnUp_Click" />
            <asp:Button ID="btnPur" runat="server" Text="确定" OnClick="btnPur_Click" />
        </div>
    </form>
</body>
</html>
