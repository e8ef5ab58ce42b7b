<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Stm_RptBranchStockQuery" %>
<%@ Register Src="~/Controls/UCBaseCode.ascx" TagName="UCBaseCode" TagPrefix="uc1" %>
<%@ Register Src="~/Controls/UCBranchNo.ascx" TagName="UCBranchNo" TagPrefix="uc1" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>门店库存分布</title>
</head>
<body>
    <script type="text/javascript">
        // The 自编码 picker hands back the clicked row (returnRowData): its sub-code goes into the 自编码 box, its name beside it.
        function SetValue(rows) {
            document.getElementById('<%= txtItemSubno.ClientID %>').value = rows[0].item_subno;
            document.getElementById('<%= txtItemSubName.ClientID %>').value = rows[0].item_name;
        }
    </script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
        <div class="toolbar">
            <button id="btnQuery" runat="server" type="button" onserverclick="btnQuery_Click">导出</button>
            <button id="btnReturn" runat="server" type="button" onclick="history.back();">返回</button>
            <asp:TextBox ID="ctl00_hidSheet_No" runat="server" style="display:none" />
        </div>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <asp:Image ID="Image3" runat="server" ImageUrl="data:," AlternateText="" />
                <table>
                    <tr>
                        <td>仓库</td>
                        <td><uc1:UCBranchNo ID="ucWarehouse" runat="server" /></td>
                        <td>区域</td>
                        <td><uc1:UCBaseCode ID="txtBranchArea" runat="server" UCBaseType="BranchArea" /></td>
                    </tr>
                    <tr>
                        <td>类别</td>
                        <td><uc1:UCBaseCode ID="ucItemCls" runat="server" UCBaseType="ItemClass" /></td>
                        <td>品牌</td>
                        <td><uc1:UCBaseCode ID="ucTrandMark" runat="server" UCBaseType="Brand" /></td>
                    </tr>
                    <tr>
                        <td>款号</td>
                        <td>
                            <asp:TextBox ID="txtShowItem" runat="server" style="display:none" />
                            <asp:Button ID="btnNO" runat="server" style="display:none" UseSubmitBehavior="false" />
                            <asp:TextBox ID="txtItemNo" runat="server" />
                            <asp:ImageButton ID="imgBtnItem" runat="server" ImageUrl="data:," AlternateText="..." OnClientClick="return OpenPicker('../../CommonPage/ItemSelect.aspx?mutilFlag=0&MasterSel=1', { txtNo: 'txtItemNo', txtName: 'txtItemName', txtShow: 'txtShowItem' });" />
                            <asp:TextBox ID="txtItemName" runat="server" ReadOnly="true" />
                        </td>
                        <td>自编码</td>
                        <td>
                            <asp:TextBox ID="txtShowItemSubNo" runat="server" style="display:none" />
                            <asp:Button ID="btnSubNO" runat="server" style="display:none" UseSubmitBehavior="false" />
                            <asp:TextBox ID="txtItemSubno" runat="server" />
                            <asp:ImageButton ID="ImageButton1" runat="server" ImageUrl="data:," AlternateText="..." OnClientClick="return OpenPicker('../../CommonPage/ItemSubcodeSelect.aspx?mutilFlag=0&returnRowData=1');" />
                            <asp:TextBox ID="txtItemSubName" runat="server" ReadOnly="true" />
                        </td>
                    </tr>
                    <tr>
                        <td>供应商</td>
                        <td><uc1:UCBaseCode ID="ucSupplier" runat="server" UCBaseType="Supplier" /></td>
                        <td>条码</td>
                        <td><asp:TextBox ID="txtBarcode" runat="server" /></td>
                    </tr>
                    <tr>
                        <td>年份</td>
                        <td><asp:TextBox ID="txtYear" runat="server" /></td>
                        <td>季节</td>
                        <td><asp:DropDownList ID="ddlSeason" runat="server" /></td>
                    </tr>
                </table>
                <div id="SheetDetailDiv"></div>
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
