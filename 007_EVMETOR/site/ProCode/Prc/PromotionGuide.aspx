<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Prc_PromotionGuide" MasterPageFile="~/MasterPage.master" Title="促销方案维护" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<%@ Register Src="~/Controls/UCBaseCode.ascx" TagName="UCBaseCode" TagPrefix="uc1" %>
<%@ Register Src="~/Controls/UCCalendar.ascx" TagName="UCCalendar" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        // The four panels of the wizard: base information (0), rule and range (1), detail (2), classes and brands (3).
        var panels = { btnBaseInfo: '0', btnPromoteMode: '1', btnPromoteDetail: '2', btnCLSBrand: '3' };
        function byId(id) { return document.getElementById(id); }
        function ShowMainDivByRadio(name) {
            for (var p in panels) { var div = byId('div_' + p); if (div) div.style.display = p == name ? '' : 'none'; }
            byId('<%= hidCurrentPage.ClientID %>').value = panels[name];
        }
        // Checks the radio buttons of the plan's rule (by id) and range (by its code in the title).
        function ShowModeByRule(ruleId, range) {
            if (byId(ruleId)) byId(ruleId).checked = true;
            var spans = document.querySelectorAll('span[data-group="RANGE"]');
            for (var i = 0; i < spans.length; i++) {
                var input = spans[i].getElementsByTagName('input')[0];
                if (input) input.checked = spans[i].title == range;
            }
        }
        // A new rule or range rebuilds the detail grids on the server.
        function ResetDetail() {
            if (window.approveStatus == 1) return;
            byId('<%= hidbtnResetDetail.ClientID %>').click();
        }
        function SaveAndClose() { byId('<%= HIsClose.ClientID %>').value = '1'; return true; }
        // The import reads the chosen file's name from hideFileName.
        function SetFileName(box) { byId('<%= hideFileName.ClientID %>').value = box.value; }
        // Clicking a detail row chooses it (its row number) for the gift, brand and class grids, which btnSelectRow shows for it
        // (not while a cell's change is being posted back).
        function SelectDetailRow(e) {
            if (byId('__EVENTTARGET') && byId('__EVENTTARGET').value) return;
            var row = e.target.closest ? e.target.closest('tr') : null;
            var no = row && row.cells.length ? trim(row.cells[0].innerText) : '';
            var hid = byId('<%= hidtxtSelectsGvlistRowID.ClientID %>');
            if (!/^\d+$/.test(no) || hid.value == no) return;
            hid.value = no;
            byId('<%= btnSelectRow.ClientID %>').click();
        }
        // The branch picker (of the type the code sets in _BranchDis) puts the branches chosen, separated by "|", into the box named txtShow.
        function SelectBranches() {
            showModalDialog('../../CommonPage/BrandSelect.aspx?type_no=<%= _BranchDis %>&txtShow=<%= txtBranchList.ClientID %>', window, 'dialogWidth=600px;dialogHeight=480px');
        }
        function initFileds() { }
        function PreRender() { }
        function focusBack() { }
    </script>
    <div>
        <input type="button" value="基本信息" onclick="ShowMainDivByRadio('btnBaseInfo')" />
        <input type="button" value="促销方式" onclick="ShowMainDivByRadio('btnPromoteMode')" />
        <input type="button" value="促销明细" onclick="ShowMainDivByRadio('btnPromoteDetail')" />
        <input type="button" value="类别品牌" onclick="ShowMainDivByRadio('btnCLSBrand')" />
        <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
        <asp:Button ID="btnCloseSave" runat="server" Text="保存并关闭" OnClick="btnSave_Click" OnClientClick="return SaveAndClose();" />
        <asp:Label ID="lbInfo" runat="server" ForeColor="Red" />
    </div>
    <div style="display:none">
        <asp:HiddenField ID="HIsClose" runat="server" />
        <asp:Button ID="btnSelectRow" runat="server" OnClick="btnSelectRow_Click" />
        <asp:Button ID="hidbtnSelects" runat="server" OnClick="hidbtnSelects_Click" />
        <asp:Button ID="hidbtnResetDetail" runat="server" OnClick="hidbtnResetDetail_Click" />
        <asp:Button ID="hidBtnPubCLSBrand" runat="server" OnClick="hidBtnPubCLSBrand_Click" />
        <asp:TextBox ID="hidtxtSelects" runat="server" />
        <asp:TextBox ID="hidtxtSelectsRowID" runat="server" />
        <asp:TextBox ID="hidtxtSelectsGvlistRowID" runat="server" />
        <asp:TextBox ID="hidtxtRuleNo" runat="server" />
        <asp:TextBox ID="hidtxtRangeFlag" runat="server" />
        <asp:TextBox ID="hidCurrentPage" runat="server" Text="0" />
        <asp:TextBox ID="hidRightToUpdate" runat="server" />
        <asp:TextBox ID="hidDetailDataChange" runat="server" />
        <asp:TextBox ID="hidDetailDataExist" runat="server" />
        <asp:TextBox ID="hidPubDataExist" runat="server" />
        <asp:TextBox ID="hidIsDeleteRow" runat="server" />
        <asp:TextBox ID="hidSelectItemOrSend" runat="server" />
        <asp:TextBox ID="hidSelectBrandOrCls" runat="server" />
        <asp:TextBox ID="hidIsSave" runat="server" />
        <asp:TextBox ID="hidPubtxtRuleNo" runat="server" />
        <asp:TextBox ID="hidPubtxtRangeFlag" runat="server" />
        <asp:TextBox ID="txtYearSeaonJalvonor" runat="server" />
        <input type="text" id="hideFileName" runat="server" />
        <input type="hidden" id="hidUserRole" runat="server" />
    </div>

    <div id="div_btnBaseInfo">
        <table>
            <tr>
                <td>方案编号</td><td><asp:TextBox ID="txtPlanNo" runat="server" ReadOnly="true" /></td>
                <td>方案名称</td><td><asp:TextBox ID="txtPlanName" runat="server" /></td>
            </tr>
            <tr>
                <td>促销日期</td><td><uc1:UCCalendar ID="txtBeginAndEnd" runat="server" TwoDate="true" /></td>
                <td>每日时段</td><td><asp:TextBox ID="txtStart" runat="server" Width="70px" /> 至 <asp:TextBox ID="txtEnd" runat="server" Width="70px" /></td>
            </tr>
            <tr>
                <td>促销星期</td>
                <td colspan="3">
                    <asp:CheckBoxList ID="cblWeek" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
                        <asp:ListItem Text="星期一" Value="1" />
                        <asp:ListItem Text="星期二" Value="2" />
                        <asp:ListItem Text="星期三" Value="3" />
                        <asp:ListItem Text="星期四" Value="4" />
                        <asp:ListItem Text="星期五" Value="5" />
                        <asp:ListItem Text="星期六" Value="6" />
                        <asp:ListItem Text="星期日" Value="7" />
                    </asp:CheckBoxList>
                </td>
            </tr>
            <tr>
                <td>会员类型</td><td><uc1:UCBaseCode ID="txtVipType" runat="server" UCBaseType="VipClass" /></td>
                <td>年份/季节</td><td><asp:TextBox ID="txtYear" runat="server" Width="60px" /> <asp:DropDownList ID="ddlSeason" runat="server" /></td>
            </tr>
            <tr>
                <td>促销门店</td><td colspan="3"><asp:TextBox ID="txtBranchList" runat="server" Width="500px" /> <input type="button" value="选择门店" onclick="SelectBranches()" /></td>
            </tr>
            <tr>
                <td>备注</td><td colspan="3"><asp:TextBox ID="txtPlanMemo" runat="server" Width="500px" /></td>
            </tr>
            <tr>
                <td>操作员</td><td><asp:TextBox ID="txtOperName" runat="server" ReadOnly="true" /> <asp:TextBox ID="txtOperDate" runat="server" ReadOnly="true" /></td>
                <td>审核人</td><td><asp:TextBox ID="txtConfirmName" runat="server" ReadOnly="true" /> <asp:TextBox ID="txtConfirmDate" runat="server" ReadOnly="true" /></td>
            </tr>
            <tr>
                <td>终止人</td><td><asp:TextBox ID="txtStopName" runat="server" ReadOnly="true" /> <asp:TextBox ID="txtStopDate" runat="server" ReadOnly="true" /></td>
                <td></td><td></td>
            </tr>
        </table>
    </div>

    <%-- Each radio group starts with one button checked (the new plan's rule DD and range A): Mono validates every radio
         button of a group on post-back, and a group with none checked fails that check. --%>
    <div id="div_btnPromoteMode" style="display:none">
        <div>
            <asp:RadioButton ID="rdoD" runat="server" GroupName="TYPE" Text="折扣" Checked="true" />
            <asp:RadioButton ID="rdoP" runat="server" GroupName="TYPE" Text="特价" />
            <asp:RadioButton ID="rdoF" runat="server" GroupName="TYPE" Text="满额" />
            <asp:CheckBox ID="chkM" runat="server" Text="按类别品牌档次" />
        </div>
        <div>
            <asp:RadioButton ID="rdoDD" runat="server" Checked="true" GroupName="PROMOTE" ToolTip="DD" Text="单件折扣" onclick="ResetDetail()" />
            <asp:RadioButton ID="rdoDA" runat="server" GroupName="PROMOTE" ToolTip="DA" Text="累计金额折扣" onclick="ResetDetail()" />
            <asp:RadioButton ID="rdoDQ" runat="server" GroupName="PROMOTE" ToolTip="DQ" Text="累计数量折扣" onclick="ResetDetail()" />
            <asp:RadioButton ID="rdoDM" runat="server" GroupName="PROMOTE" ToolTip="DM" Text="DM" onclick="ResetDetail()" />
            <asp:RadioButton ID="rdoMD" runat="server" GroupName="PROMOTE" ToolTip="MD" Text="买品牌累计享折扣" onclick="ResetDetail()" />
            <asp:RadioButton ID="rdoMA" runat="server" GroupName="PROMOTE" ToolTip="MA" Text="买满金额特惠" onclick="ResetDetail()" />
            <asp:RadioButton ID="rdoMQ" runat="server" GroupName="PROMOTE" ToolTip="MQ" Text="买满数量特惠" onclick="ResetDetail()" />
            <asp:RadioButton ID="rdoPS" runat="server" GroupName="PROMOTE" ToolTip="PS" Text="PS" onclick="ResetDetail()" />
            <asp:CheckBox ID="chkSubcode" runat="server" Text="按子码" AutoPostBack="true" OnCheckedChanged="chkSubcode_CheckedChanged" />
            <asp:RadioButton ID="rdoPQ" runat="server" GroupName="PROMOTE" ToolTip="PQ" Text="PQ" onclick="ResetDetail()" />
            <asp:RadioButton ID="rdoPE" runat="server" GroupName="PROMOTE" ToolTip="PE" Text="PE" onclick="ResetDetail()" />
            <asp:RadioButton ID="rdoPG" runat="server" GroupName="PROMOTE" ToolTip="PG" Text="PG" onclick="ResetDetail()" />
            <asp:RadioButton ID="rdoMS" runat="server" GroupName="PROMOTE" ToolTip="MS" Text="MS" onclick="ResetDetail()" />
            <asp:RadioButton ID="rdoMSWO" runat="server" GroupName="PROMOTE" ToolTip="MS" Text="MS" onclick="ResetDetail()" />
            <asp:RadioButton ID="rdoMTWO" runat="server" GroupName="PROMOTE" ToolTip="MT" Text="MT" onclick="ResetDetail()" />
            <asp:RadioButton ID="rdoPV" runat="server" GroupName="PROMOTE" ToolTip="PV" Text="PV" onclick="ResetDetail()" />
            <asp:Label ID="PVText" runat="server" Text="积分抵扣" />
        </div>
        <div>
            <asp:RadioButton ID="rdoFS" runat="server" GroupName="PROMOTE" ToolTip="FS" Text="FS" onclick="ResetDetail()" />
            <asp:RadioButton ID="rdoFR" runat="server" GroupName="PROMOTE" ToolTip="FR" Text="FR" onclick="ResetDetail()" />
            <asp:RadioButton ID="rdoFI" runat="server" GroupName="PROMOTE" ToolTip="FI" Text="FI" onclick="ResetDetail()" />
            <asp:RadioButton ID="rdoFG" runat="server" GroupName="PROMOTE" ToolTip="FG" Text="FG" onclick="ResetDetail()" />
            <asp:CheckBox ID="cbxDouble" runat="server" />
            <asp:Label ID="lblMms" runat="server" Text="双倍赠送" />
            <asp:RadioButton ID="rdoMP" runat="server" GroupName="PROMOTE" ToolTip="MP" Text="MP" onclick="ResetDetail()" />
            <asp:RadioButton ID="rdoFT" runat="server" GroupName="PROMOTE" ToolTip="FT" Text="FT" onclick="ResetDetail()" />
            <asp:RadioButton ID="rdoFH" runat="server" GroupName="PROMOTE" ToolTip="FH" Text="FH" onclick="ResetDetail()" />
        </div>
        <div>
            <asp:RadioButton ID="rdoFSWO" runat="server" GroupName="PROMOTE" ToolTip="FS" Text="FS" onclick="ResetDetail()" />
            <asp:RadioButton ID="rdoFRWO" runat="server" GroupName="PROMOTE" ToolTip="FR" Text="FR" onclick="ResetDetail()" />
            <asp:RadioButton ID="rdoFIWO" runat="server" GroupName="PROMOTE" ToolTip="FI" Text="FI" onclick="ResetDetail()" />
            <asp:RadioButton ID="rdoFGWO" runat="server" GroupName="PROMOTE" ToolTip="FG" Text="FG" onclick="ResetDetail()" />
            <asp:CheckBox ID="cbxDoubleWO" runat="server" />
            <asp:Label ID="lblMmsWO" runat="server" Text="双倍赠送" />
            <asp:RadioButton ID="rdoMPWO" runat="server" GroupName="PROMOTE" ToolTip="MP" Text="MP" onclick="ResetDetail()" />
            <asp:RadioButton ID="rdoFVWO" runat="server" GroupName="PROMOTE" ToolTip="FV" Text="FV" onclick="ResetDetail()" />
            <asp:RadioButton ID="rdoFTWO" runat="server" GroupName="PROMOTE" ToolTip="FT" Text="FT" onclick="ResetDetail()" />
            <asp:RadioButton ID="rdoFHWO" runat="server" GroupName="PROMOTE" ToolTip="FH" Text="FH" onclick="ResetDetail()" />
        </div>
        <div>
            范围：
            <asp:RadioButton ID="rdoALL" runat="server" Checked="true" GroupName="RANGE" ToolTip="A" Text="全部" data-group="RANGE" onclick="ResetDetail()" />
            <asp:RadioButton ID="rdoCLS" runat="server" GroupName="RANGE" ToolTip="C" Text="类别" data-group="RANGE" onclick="ResetDetail()" />
            <asp:RadioButton ID="rdoBRAND" runat="server" GroupName="RANGE" ToolTip="B" Text="品牌" data-group="RANGE" onclick="ResetDetail()" />
            <asp:RadioButton ID="rdoITEM" runat="server" GroupName="RANGE" ToolTip="I" Text="商品" data-group="RANGE" onclick="ResetDetail()" />
            <asp:RadioButton ID="rdoAnd" runat="server" GroupName="RANGE" ToolTip="W" Text="类别与品牌" data-group="RANGE" onclick="ResetDetail()" />
            <asp:RadioButton ID="rdoOr" runat="server" GroupName="RANGE" ToolTip="O" Text="类别" data-group="RANGE" onclick="ResetDetail()" />
        </div>
        <div>
            价格：
            <asp:RadioButton ID="rdoSalePrice" runat="server" GroupName="PRICE" Text="零售价" />
            <asp:RadioButton ID="rdoTagsPrice" runat="server" GroupName="PRICE" Text="吊牌价" />
        </div>
    </div>

    <div id="div_btnPromoteDetail" style="display:none">
        <div>
            <asp:Button ID="ImgGridInsert" runat="server" Text="增行" CommandName="gvList" OnClick="btnRowAdd_Click" />
            <asp:Button ID="ImgGridDelete" runat="server" Text="删行" CommandName="gvList" OnClick="btnRowDelete_Click" />
            <input type="file" id="fileUploadItemNo" runat="server" onchange="SetFileName(this)" />
            <asp:Button ID="btnUploadItemNo" runat="server" Text="导入商品" OnClick="btnUploadItemNo_Click" />
        </div>
        <div onclick="SelectDetailRow(event)">
        <evm:GridViewEx ID="gvList" runat="server" OnBindData="gvList_Bind" OnCellEdit="gvList_CellEdit" OnRowDataBound="gvList_RowDataBound"
            AllowPaging="true" PageSize="13" />
        </div>
        <div>
            <asp:Button ID="ImgGridBrandInsert" runat="server" Text="增行" CommandName="gvBrand" OnClick="btnRowAdd_Click" />
            <asp:Button ID="ImgGridBrandDelete" runat="server" Text="删行" CommandName="gvBrand" OnClick="btnRowDelete_Click" />
        </div>
        <evm:GridViewEx ID="gvBrand" runat="server" OnCellEdit="gvList_CellEditBrand" AllowPaging="true" PageSize="8" />
        <evm:GridViewEx ID="gvBrandOther" runat="server" Visible="false" />
        <div>
            <asp:Button ID="ImgSetInsert" runat="server" Text="增行" CommandName="gvSetBCls" OnClick="btnRowAdd_Click" />
            <asp:Button ID="ImgSetDelete" runat="server" Text="删行" CommandName="gvSetBCls" OnClick="btnRowDelete_Click" />
        </div>
        <evm:GridViewEx ID="gvSetBCls" runat="server" OnCellEdit="gvsetBCls_CellEdit" AllowPaging="true" PageSize="8" />
        <div>
            <asp:Button ID="Button6" runat="server" Text="增行" CommandName="GR1" OnClick="btnRowAdd_Click" />
            <asp:Button ID="Button7" runat="server" Text="删行" CommandName="GR1" OnClick="btnRowDelete_Click" />
        </div>
        <evm:GridViewEx ID="GR1" runat="server" OnCellEdit="gvsetGr1_CellEdit" AllowPaging="true" PageSize="8" />
        <div>
            <asp:Button ID="ImgSendInsert" runat="server" Text="增行" CommandName="gvSend" OnClick="btnRowAdd_Click" />
            <asp:Button ID="ImgSendDelete" runat="server" Text="删行" CommandName="gvSend" OnClick="btnRowDelete_Click" />
            <input type="file" id="fileUploadSendItemNo" runat="server" onchange="SetFileName(this)" />
            <asp:Button ID="btnUploadSendItemNo" runat="server" Text="导入赠品" OnClick="btnUploadSendItemNo_Click" />
        </div>
        <evm:GridViewEx ID="gvSend" runat="server" OnBindData="gvSend_Bind" OnCellEdit="gvSend_CellEdit" OnRowDataBound="gvSend_RowDataBound"
            AllowPaging="true" PageSize="8">
            <Columns>
                <evm:TemplateFieldEx ColName="row_number" ColFlag="1" HeaderText="行号" />
                <evm:EditCellField DataField="item_no" ColName="item_no" HeaderText="赠品款号" />
                <evm:BoundFieldEx DataField="item_name" ColName="item_name" HeaderText="品名" />
                <evm:BoundFieldEx DataField="unit_no" ColName="unit_no" HeaderText="单位" />
                <evm:BoundFieldEx DataField="sale_price" ColName="sale_price" HeaderText="零售价" GlobalFormat="Price" PriceGrant="SalePrice" />
                <evm:BoundFieldEx DataField="in_price" ColName="in_price" HeaderText="进价" GlobalFormat="Price" PriceGrant="inPrice" />
                <evm:EditCellField DataField="qty" ColName="qty" HeaderText="赠送数量" GlobalFormat="Quantity" />
                <evm:BoundFieldEx DataField="row_id" ColName="row_id" HeaderText="row_id" />
            </Columns>
        </evm:GridViewEx>
        <evm:GridViewEx ID="gvSendOther" runat="server" Visible="false" />
        <evm:GridViewEx ID="gvGiftCert" runat="server" OnBindData="gvGiftCert_Bind" OnCellEdit="gvGiftCert_CellEdit" AllowPaging="true" PageSize="8">
            <Columns>
                <evm:TemplateFieldEx ColName="row_number" ColFlag="1" HeaderText="行号" />
                <evm:EditCellField DataField="cert_code" ColName="cert_code" HeaderText="券类型" />
                <evm:BoundFieldEx DataField="memo" ColName="memo" HeaderText="说明" />
                <evm:BoundFieldEx DataField="cert_amt" ColName="cert_amt" HeaderText="面额" GlobalFormat="Amount" />
                <evm:EditCellField DataField="qty" ColName="qty" HeaderText="赠送数量" GlobalFormat="Quantity" />
                <evm:BoundFieldEx DataField="row_id" ColName="row_id" HeaderText="row_id" />
            </Columns>
        </evm:GridViewEx>
        <evm:GridViewEx ID="gvGiftCertOther" runat="server" Visible="false" />
        <div>
            <asp:RadioButton ID="rboCheckSale" runat="server" Checked="true" GroupName="BATCH" Text="零售价" /> <input type="text" id="proSale" runat="server" />
            <asp:RadioButton ID="rboCheckJH" runat="server" GroupName="BATCH" Text="进价" /> <input type="text" id="proJH" runat="server" />
            <asp:RadioButton ID="rboCheckJXC" runat="server" GroupName="BATCH" Text="进销存" /> <input type="text" id="proJXC" runat="server" />
            <asp:RadioButton ID="rboCheckVip" runat="server" GroupName="BATCH" Text="会员价" /> <asp:DropDownList ID="ddlVip" runat="server" /> <input type="text" id="proVip" runat="server" />
            <asp:RadioButton ID="rboCheckZJTJ" runat="server" GroupName="BATCH" Text="直接特价" /> <input type="text" id="proZJTJ" runat="server" />
            小数位 <asp:TextBox ID="proNumLen" runat="server" Width="30px" />
            <asp:Button ID="btnGetData" runat="server" Text="批量取价" OnClick="btnGetData_Click" />
        </div>
        <div>
            批量折扣 <input type="text" id="txtDis" runat="server" /> <asp:Button ID="btnDisOK" runat="server" Text="确定" OnClick="btnPatchDis_Click" />
            批量数量 <input type="text" id="txtNum" runat="server" /> <asp:Button ID="btnBatchNumOK" runat="server" Text="确定" OnClick="btnPatchNum_Click" />
        </div>
    </div>

    <div id="div_btnCLSBrand" style="display:none">
        <div>
            <asp:Button ID="Button3" runat="server" Text="增行" CommandName="gvPubCLS" OnClick="btnRowAdd_Click" />
            <asp:Button ID="Button4" runat="server" Text="删行" CommandName="gvPubCLS" OnClick="btnRowDelete_Click" />
        </div>
        <evm:GridViewEx ID="gvPubCLS" runat="server" OnCellEdit="gvList_CellEdit" AllowPaging="true" PageSize="8" />
        <div>
            <asp:Button ID="Button1" runat="server" Text="增行" CommandName="gvPubBrand" OnClick="btnRowAdd_Click" />
            <asp:Button ID="Button2" runat="server" Text="删行" CommandName="gvPubBrand" OnClick="btnRowDelete_Click" />
        </div>
        <evm:GridViewEx ID="gvPubBrand" runat="server" OnCellEdit="gvList_CellEditBrand" AllowPaging="true" PageSize="8" />
        <evm:GridViewEx ID="gvPubBrandOther" runat="server" Visible="false" />
    </div>
</asp:Content>
