<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Stm_CheckNoApply" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>盘点批号申请</title>
    <script type="text/javascript">
        // The class or brand picker (DynamicSelect.aspx, type 2 classes / 3 brands) hands back the chosen code and name.
        function OpenClsBrand() {
            var range = document.getElementById('<%= ddlOperRange.ClientID %>').value;
            window.open('DynamicSelect.aspx?type=' + range, 'clsbrand', 'width=520,height=480,resizable=yes,scrollbars=yes');
            return false;
        }
        function SetClsBrand(codeNo, codeName) {
            var no = document.getElementById('<%= txtClsBrandNo.ClientID %>'), name = document.getElementById('<%= txtClsBrandName.ClientID %>');
            no.value = no.value == '' ? codeNo : no.value + ',' + codeNo;
            name.value = name.value == '' ? codeName : name.value + ',' + codeName;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <div class="toolbar">
                    <button id="btnNew" runat="server" type="button" onserverclick="btnNew_onClick">新增</button>
                    <button id="btnSave" runat="server" type="button" onserverclick="btnSave_onClick">保存</button>
                    <button id="btnReturn" runat="server" type="button" onclick="history.back();">返回</button>
                </div>
                <table>
                    <tr>
                        <td>盘点批号</td>
                        <td><asp:TextBox ID="txtSheetNo" runat="server" ReadOnly="true" /></td>
                        <td>状态</td>
                        <td><asp:TextBox ID="txtStatus" runat="server" ReadOnly="true" /></td>
                    </tr>
                    <tr>
                        <td>盘点范围</td>
                        <td><asp:DropDownList ID="ddlOperRange" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlOperRange_OnSelectedIndexChanged" /></td>
                        <td>盘点仓库</td>
                        <td><asp:DropDownList ID="ddlWareHouse" runat="server" /></td>
                    </tr>
                    <tr>
                        <td>类别/品牌</td>
                        <td colspan="3">
                            <asp:TextBox ID="txtClsBrandNo" runat="server" Width="240px" ToolTip="编码，以逗号分隔" />
                            <asp:Button ID="imgBtnClsBrandNo" runat="server" Text="..." OnClientClick="return OpenClsBrand();" UseSubmitBehavior="false" />
                            <asp:TextBox ID="txtClsBrandName" runat="server" Width="240px" />
                        </td>
                    </tr>
                    <tr>
                        <td>备注</td>
                        <td colspan="3"><asp:TextBox ID="txtRemark" runat="server" Width="480px" /></td>
                    </tr>
                </table>
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
