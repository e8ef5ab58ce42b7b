<%@ Page Language="C#" AutoEventWireup="true" Inherits="RdlcDoc_ReportShow" EnableViewState="false" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>打印</title>
    <style type="text/css">
        body { font-size: 12px; }
        #gvReport { border-collapse: collapse; }
        #gvReport th, #gvReport td { border: 1px solid #000; padding: 2px 4px; }
        @media print { .noprint { display: none; } }
    </style>
</head>
<body>
    <form id="form1" runat="server">
        <div class="noprint"><input type="button" value="打印" onclick="window.print();" /></div>
        <h3><asp:Label ID="lblTitle" runat="server" /></h3>
        <div><asp:Label ID="lblInfo" runat="server" /></div>
        <asp:GridView ID="gvReport" runat="server" AutoGenerateColumns="true" ShowHeaderWhenEmpty="true" />
    </form>
</body>
</html>
