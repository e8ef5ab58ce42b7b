<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Vip_VipCumalativeFullGiftSet" MasterPageFile="~/MasterPage.master" Title="会员累积买满赠" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<%@ Register Src="~/Controls/UCBaseCode.ascx" TagName="UCBaseCode" TagPrefix="uc1" %>
<%@ Register Src="~/Controls/UCTime.ascx" TagName="UCTime" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        function byId(id) { return document.getElementById(id); }
        function initFileds() { }
        function initControls() { }
        function focusBack() { }
        // The two tabs: the plan's base information and its range and gift details.
        function ShowMainDivByRadio(tab) {
            byId('divBaseInfo').style.display = tab == 'btnBaseInfo' ? '' : 'none';
            byId('divPromoteDetail').style.display = tab == 'btnPromoteDetail' ? '' : 'none';
            byId('<%= hidCurrentPage.ClientID %>').value = tab == 'btnPromoteDetail' ? '2' : '1';
        }
        // A new range type rebuilds the range grid (after asking, when rows were already entered).
        function RangeChanged() {
            if (byId('<%= hidDetailDataExist.ClientID %>').value == '1' && !confirm('更换范围类型将清空累积买满范围明细，确定吗？')) return false;
            byId('<%= hidbtnResetDetail.ClientID %>').click();
            return true;
        }
        // A click on a detail row picks it for delete: hidIsDeleteRow (range) or hidSelectItemOrSend (gifts), 1-based.
        document.addEventListener('click', function (e) {
            var row = e.target.closest ? e.target.closest('tr') : null;
            var table = row ? row.closest('table') : null;
            if (!table || row.getElementsByTagName('td').length < 2) return;
            var n = row.getElementsByTagName('td')[0].innerText.trim();
            if (/gvList$/.test(table.id)) byId('<%= hidIsDeleteRow.ClientID %>').value = n;
            if (/gvListSend$/.test(table.id)) byId('<%= hidSelectItemOrSend.ClientID %>').value = n;
        });
    </script>
    <asp:Label ID="lbInfo" runat="server" ForeColor="Red" />
    <div>
        <input type="button" value="基本信息" onclick="ShowMainDivByRadio('btnBaseInfo')" />
        <input type="button" value="明细" onclick="ShowMainDivByRadio('btnPromoteDetail')" />
        <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
    </div>
    <div id="divBaseInfo">
        <table>
            <tr>
                <td>单号</td><td><asp:TextBox ID="txtPlanNo" runat="server" ReadOnly="true" /></td>
                <td>有效期</td><td><uc1:UCTime ID="txtBeginAndEnd" runat="server" /></td>
            </tr>
            <tr>
                <td>会员等级</td><td><uc1:UCBaseCode ID="txtVipType" runat="server" UCBaseType="VipClass" /></td>
                <td>门店</td>
                <td>
                    <asp:TextBox ID="txtBranchList" runat="server" Width="240px" />
                    <asp:Button ID="btnNO" runat="server" Text="..." UseSubmitBehavior="false"
                        OnClientClick="window.open('../../CommonPage/TreeBranchSelected.aspx?txtShow=' + encodeURIComponent(this.previousElementSibling.id), '_blank');return false;" />
                </td>
            </tr>
            <tr>
                <td>买满数量</td><td><asp:TextBox ID="txtBuyQty" runat="server" /></td>
                <td>赠送数量</td><td><asp:TextBox ID="txtGiftQty" runat="server" /></td>
            </tr>
            <tr>
                <td>范围类型</td>
                <td colspan="3">
                    <asp:RadioButton ID="rdoItem" runat="server" GroupName="range" Text="商品" onclick="RangeChanged()" />
                    <asp:RadioButton ID="rdoBrand" runat="server" GroupName="range" Text="品牌" onclick="RangeChanged()" />
                    <asp:RadioButton ID="rdoCls" runat="server" GroupName="range" Text="类别" onclick="RangeChanged()" />
                </td>
            </tr>
            <tr><td>备注</td><td colspan="3"><asp:TextBox ID="txtMemo" runat="server" Width="400px" /></td></tr>
            <tr>
                <td>制单人</td><td><asp:TextBox ID="txtOperName" runat="server" ReadOnly="true" /></td>
                <td>制单日期</td><td><asp:TextBox ID="txtOperDate" runat="server" ReadOnly="true" /></td>
            </tr>
            <tr>
                <td>审核人</td><td><asp:TextBox ID="txtConfirmName" runat="server" ReadOnly="true" /></td>
                <td>审核日期</td><td><asp:TextBox ID="txtConfirmDate" runat="server" ReadOnly="true" /></td>
            </tr>
            <tr>
                <td>终止人</td><td><asp:TextBox ID="txtStopName" runat="server" ReadOnly="true" /></td>
                <td>终止日期</td><td><asp:TextBox ID="txtStopDate" runat="server" ReadOnly="true" /></td>
            </tr>
        </table>
    </div>
    <div id="divPromoteDetail">
        <div>累积买满范围
            <asp:Button ID="ImgGridMore" runat="server" Text="选择" UseSubmitBehavior="false" OnClientClick="return false;" />
            <asp:Button ID="ImgGridInsert" runat="server" Text="加行" CommandName="gvList" OnClick="btnRowAdd_Click" />
            <asp:Button ID="ImgGridDelete" runat="server" Text="删行" CommandName="gvList" OnClick="btnRowDelete_Click" />
        </div>
        <evm:GridViewEx ID="gvList" runat="server" OnCellEdit="gvList_CellEdit" />
        <div>赠送商品范围
            <asp:Button ID="ImageButton1" runat="server" Text="选择" UseSubmitBehavior="false" OnClientClick="return false;" />
            <asp:Button ID="ImgGridInsertSend" runat="server" Text="加行" CommandName="gvListSend" OnClick="btnRowAdd_Click" />
            <asp:Button ID="btnDeleteSend" runat="server" Text="删行" CommandName="gvListSend" OnClick="btnRowDelete_Click" />
        </div>
        <evm:GridViewEx ID="gvListSend" runat="server" OnCellEdit="gvListSend_CellEdit" />
    </div>
    <asp:Button ID="hidbtnResetDetail" runat="server" OnClick="hidbtnResetDetail_Click" style="display:none" />
    <asp:Button ID="hidbtnSelects" runat="server" OnClick="hidbtnSelects_Click" style="display:none" />
    <asp:HiddenField ID="hfEnableEdit" runat="server" />
    <asp:HiddenField ID="HIsClose" runat="server" />
    <asp:TextBox ID="hidCurrentPage" runat="server" style="display:none" />
    <asp:TextBox ID="hidDetailDataChange" runat="server" style="display:none" />
    <asp:TextBox ID="hidDetailDataExist" runat="server" style="display:none" />
    <asp:TextBox ID="hidRightToUpdate" runat="server" style="display:none" />
    <asp:TextBox ID="hidIsDeleteRow" runat="server" style="display:none" />
    <asp:TextBox ID="hidSelectItemOrSend" runat="server" style="display:none" />
    <asp:TextBox ID="hidSelectBrandOrCls" runat="server" style="display:none" />
    <asp:TextBox ID="hidtxtRangeFlag" runat="server" style="display:none" />
    <asp:TextBox ID="hidtxtSelects" runat="server" style="display:none" />
    <asp:TextBox ID="hidIsSave" runat="server" style="display:none" />
</asp:Content>
