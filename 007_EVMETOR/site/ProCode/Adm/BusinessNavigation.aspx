<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Adm_BusinessNavigation" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>业务导航</title>
    <style type="text/css">
        .nav_flow a { display: inline-block; margin: 6px; padding: 8px 14px; border: 1px solid #789; color: #234; text-decoration: none; }
        .nav_flow a.off { color: #aaa; border-color: #ccc; pointer-events: none; }
    </style>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Literal ID="literContent" runat="server" />
        <asp:HiddenField ID="hidMenu" runat="server" />
        <asp:HiddenField ID="hidIsShowRpt" runat="server" />
    </form>
    <script type="text/javascript">
        // The steps of the flow link to their menus (attribute menuid); a menu the operator cannot open (not in hidMenu)
        // is shown greyed out.
        (function () {
            var menus = '|' + document.getElementById('<%= hidMenu.ClientID %>').value + '|';
            var links = document.getElementsByTagName('a');
            for (var i = 0; i < links.length; i++) {
                var id = links[i].getAttribute('menuid');
                if (id && menus.indexOf('|' + id + '|') < 0) links[i].className = 'off';
            }
        })();
    </script>
</body>
</html>
