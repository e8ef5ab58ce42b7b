<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Bas_ItemNoUpdate" MasterPageFile="~/MasterPage.master" Title="商品更号" %>
<%@ Register Src="~/Controls/UCBaseCode.ascx" TagName="UCBaseCode" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        // The item picker writes the chosen item's number, name and [number]name into the boxes (MasterSel=1).
        function SelectItem() {
            window.open('<%= ResolveUrl("~/CommonPage/ItemSelect.aspx") %>?mutilFlag=0&MasterSel=1&txtNo=<%= txtItemNo.ClientID %>&txtName=<%= txtItemName.ClientID %>&txtShow=<%= txtShowItem.ClientID %>', 'itemselect',
                'width=780,height=520,resizable=yes,scrollbars=yes');
        }
    </script>
    <div id="divQuery">
        <table class="setting">
            <tr>
                <td>更号类型</td>
                <td>
                    <asp:RadioButtonList ID="rblUpdType" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true"
                        OnSelectedIndexChanged="rblUpdType_SelectedIndexChanged">
                        <asp:ListItem Text="款号" Value="1" Selected="True" />
                        <asp:ListItem Text="供应商/客户编码" Value="2" />
                        <asp:ListItem Text="子码" Value="3" />
                    </asp:RadioButtonList>
                </td>
            </tr>
            <tr>
                <td>原编号</td>
                <td>
                    <asp:TextBox ID="txtItemNo" runat="server" AutoPostBack="true" OnTextChanged="txtItemNo_TextChanged" />
                    <img id="imgBtnItem" runat="server" alt="选择商品" src="data:," onclick="SelectItem();" style="cursor: pointer" />
                    <asp:TextBox ID="txtShowItem" runat="server" AutoPostBack="true" OnTextChanged="txtShowItem_TextChanged" />
                    <asp:Button ID="btnNO" runat="server" Text="..." OnClientClick="SelectItem();return false;" />
                    <uc1:UCBaseCode ID="txtSupcustNo" runat="server" UCBaseType="SupcustCustom" Visible="false" />
                    <asp:TextBox ID="txtItemBarCode" runat="server" AutoPostBack="true" OnTextChanged="txtItemBarCode_TextChanged" Visible="false" />
                </td>
            </tr>
            <tr>
                <td>名称</td>
                <td><asp:TextBox ID="txtItemName" runat="server" ReadOnly="true" /></td>
            </tr>
            <tr>
                <td>新编号</td>
                <td><asp:TextBox ID="txtItemNew" runat="server" /></td>
            </tr>
            <tr>
                <td>备注</td>
                <td><asp:TextBox ID="txtMemo" runat="server" Width="300px" /></td>
            </tr>
        </table>
        <asp:Button ID="btnModify" runat="server" Text="更改" OnClick="btnModify_Click" />
    </div>
</asp:Content>
