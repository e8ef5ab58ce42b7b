<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Stm_DynamicSelect" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title></title>
    <script type="text/javascript">
        // A double click hands the row's code and name to the stock-count page and closes.
        function ShowSelectValue(value, type) {
            var rows = eval(value);
            if (window.opener && window.opener.SetClsBrand && rows.length > 0) window.opener.SetClsBrand(rows[0].code_no, rows[0].code_name);
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
        <h3><asp:Literal ID="ltlTitle" runat="server" /></h3>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <div>
                    <asp:Literal ID="ltlTitle1" runat="server" />
                    <asp:TextBox ID="txtQuery" runat="server" Text="关键字可输入编码、名称进行查询" Width="260px"
                        onfocus="if(this.value==this.defaultValue){this.value='';this.style.color='black';}" />
                    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
                </div>
                <evm:GridViewEx ID="gvList" runat="server" OnBindData="gvList_Bind" OnRowDataBound="gvList_OnRowDataBound" AllowPaging="true" PageSize="15">
                    <Columns>
                        <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="序号" />
                        <evm:BoundFieldEx DataField="code_no" ColName="code_no" HeaderText="编码" />
                        <evm:BoundFieldEx DataField="code_name" ColName="code_name" HeaderText="名称" />
                    </Columns>
                </evm:GridViewEx>
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
