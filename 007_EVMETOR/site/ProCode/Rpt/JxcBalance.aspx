<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Rpt_JxcBalance" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>进销存重算</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <div>
                    <asp:Image ID="Image8" runat="server" AlternateText="" Visible="false" />
                    <span id="Span1" runat="server">进销存重算</span>
                </div>
                <table>
                    <tr>
                        <td>机构</td>
                        <td><asp:DropDownList ID="ddrbranch_no" runat="server" /></td>
                    </tr>
                    <tr>
                        <td>重算开始日期</td>
                        <td><input type="text" id="txtRERUN_DATE" runat="server" placeholder="yyyy-MM-dd" /></td>
                    </tr>
                </table>
                <asp:Button ID="btnJxc" runat="server" Text="重算" OnClick="btnJxc_Click" />
                <asp:TextBox ID="hidNOCode" runat="server" style="display:none" />
                <div id="divview" style="display:none">正在重算，请稍候……</div>
                <div>
                    <asp:Label ID="lblToop" runat="server" Text="以下机构上次重算失败：" Visible="false" /><br />
                    <asp:Label ID="lblJalvonor" runat="server" />
                </div>
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
