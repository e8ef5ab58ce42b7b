<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Adm_BranchZfb" MasterPageFile="~/MasterPage.master" Title="门店支付宝账号" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <div class="buttons">
        <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
    </div>
    <div id="div_RootHeader"></div>
    <div id="Div1">
        <evm:GridViewEx ID="gvTendItemList" runat="server" OnBindData="gvTendItemList_Bind" OnCellEdit="gvTendItemList_CellEdit" IsEidt="true">
            <Columns>
                <evm:TemplateFieldEx ColName="row_number" ColFlag="1" HeaderText="行号" />
                <evm:BoundFieldEx DataField="branch_no" ColName="branch_no" HeaderText="机构编码" />
                <evm:BoundFieldEx DataField="branch_name" ColName="branch_name" HeaderText="机构名称" />
                <evm:EditCellField DataField="branch_zno" ColName="branch_zno" HeaderText="支付宝账号" ByteCount="60" />
            </Columns>
        </evm:GridViewEx>
    </div>
</asp:Content>
