<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Prc_GiftCertificateSetDetail" MasterPageFile="~/MasterPage.master" Title="礼券设置" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<%@ Register Src="~/Controls/UCTime.ascx" TagName="UCTime" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        // The four tabs (base info, branches, goods, numbering); hidDivIndex remembers the open one for the save.
        var tabs = ['divBaseInfo', 'divBranchSet', 'divGoodsSet', 'divSet'];
        function BtnTabClick(id) {
            if (id == 'divBaseInfoSet') id = 'divBaseInfo';
            for (var i = 0; i < tabs.length; i++) {
                var div = document.getElementById(tabs[i]);
                if (div) div.style.display = tabs[i] == id ? 'block' : 'none';
                if (tabs[i] == id) document.getElementById('<%= hidDivIndex.ClientID %>').value = i + 1;
            }
        }
        function focusBack() { }
        // Discount certificates (type 2) take a rate instead of an amount.
        function TypeChangEven() {
            var type = document.getElementById('<%= ddlCertType.ClientID %>');
            document.getElementById('lblCertVal').innerHTML = type && type.value == '2' ? '折扣' : '券金额';
        }
        // A custom prefix (R2) needs the prefix box.
        function PrefixClick() {
            var custom = document.getElementById('<%= R2.ClientID %>');
            document.getElementById('<%= txtPrefix.ClientID %>').disabled = !(custom && custom.checked);
        }
        // Clicking a row of a list chooses it for the delete button: the row's client id ("..._ctl02"), from its code box.
        function ChooseRow(hidId, e) {
            var row = e.target.closest ? e.target.closest('tr') : null;
            var box = row ? row.getElementsByTagName('input')[0] : null;
            if (box) document.getElementById(hidId).value = box.id.replace(/_txt.*$/, '');
        }
        // A picker hands its choice back here: codes and names separated by "|", then the list's hidden button.
        function SetSelected(codeId, nameId, codes, names, btnId) {
            document.getElementById(codeId).value = codes;
            if (nameId) document.getElementById(nameId).value = names;
            document.getElementById(btnId).click();
        }
        // The item picker hands the clicked item to PickGoods, which adds it to the goods grid.
        function PickGoods(args, code) {
            document.getElementById('<%= hidNewGoodsNo.ClientID %>').value = code;
            document.getElementById('<%= hidGoodsBtnSelectNew.ClientID %>').click();
        }
    </script>
    <div class="toolbar">
        <input type="submit" id="btnInsert" runat="server" value="新增" onserverclick="btnInsert_ServerClick" />
        <input type="submit" id="btnSave" runat="server" value="保存" onserverclick="btnSave_ServerClick" />
        <input type="submit" id="btnReturn" runat="server" value="返回" onserverclick="btnReturn_ServerClick" />
        <a href="javascript:BtnTabClick('divBaseInfo')">基本信息</a>
        <a href="javascript:BtnTabClick('divBranchSet')">门店设置</a>
        <a href="javascript:BtnTabClick('divGoodsSet')">商品范围</a>
        <a href="javascript:BtnTabClick('divSet')">券号设置</a>
    </div>
    <asp:HiddenField ID="hidCertCode" runat="server" />
    <asp:HiddenField ID="hidCertCodeOther" runat="server" />
    <asp:HiddenField ID="HisSave" runat="server" />
    <asp:HiddenField ID="hidDivIndex" runat="server" Value="1" />
    <asp:HiddenField ID="hidNewSelBranchNo" runat="server" />
    <asp:HiddenField ID="hidNewSelBranchName" runat="server" />
    <asp:HiddenField ID="hidNewGoodsNo" runat="server" />
    <asp:HiddenField ID="hidNewSelClsBrandNo" runat="server" />
    <asp:HiddenField ID="hidNewSelClsBrandName" runat="server" />
    <div id="divBaseInfo">
        <table>
            <tr>
                <td>编码</td>
                <td><asp:TextBox ID="txtCertCode" runat="server" MaxLength="4" /></td>
                <td>卡券类别</td>
                <td><asp:DropDownList ID="ddlCertClass" runat="server" /></td>
            </tr>
            <tr>
                <td>描述</td>
                <td><asp:TextBox ID="txtDescrible" runat="server" /></td>
                <td>发放状态</td>
                <td>
                    <asp:DropDownList ID="ddlSendStatus" runat="server">
                        <asp:ListItem Text="允许发放" Value="1" />
                        <asp:ListItem Text="停止发放" Value="0" />
                    </asp:DropDownList>
                </td>
            </tr>
            <tr>
                <td>券类型</td>
                <td>
                    <asp:DropDownList ID="ddlCertType" runat="server" onchange="TypeChangEven()">
                        <asp:ListItem Text="金额券" Value="1" />
                        <asp:ListItem Text="折扣券" Value="2" />
                    </asp:DropDownList>
                </td>
                <td id="lblCertVal">券金额</td>
                <td><asp:TextBox ID="txtCertVal" runat="server" /></td>
            </tr>
            <tr>
                <td>预发数量</td>
                <td><asp:TextBox ID="txtPreNums" runat="server" /></td>
                <td>满额可用</td>
                <td><asp:TextBox ID="txtUseAmt" runat="server" /></td>
            </tr>
            <tr>
                <td><asp:RadioButton ID="radDate" runat="server" GroupName="validity" Text="有效期" /></td>
                <td colspan="3"><uc1:UCTime ID="txtBeginAndEnd" runat="server" /></td>
            </tr>
            <tr>
                <td><asp:RadioButton ID="radDay" runat="server" GroupName="validity" Text="领券后" /></td>
                <td colspan="3">第<asp:TextBox ID="txtStartDay" runat="server" Width="40px" />日起，<asp:TextBox ID="txtValidity" runat="server" Width="40px" />日内有效</td>
            </tr>
            <tr>
                <td>使用日</td>
                <td colspan="3">
                    <asp:CheckBox ID="chkMonday" runat="server" Text="一" />
                    <asp:CheckBox ID="chkTuesday" runat="server" Text="二" />
                    <asp:CheckBox ID="chkWednesday" runat="server" Text="三" />
                    <asp:CheckBox ID="chkThursday" runat="server" Text="四" />
                    <asp:CheckBox ID="chkFriday" runat="server" Text="五" />
                    <asp:CheckBox ID="chkSaturday" runat="server" Text="六" />
                    <asp:CheckBox ID="chkSunday" runat="server" Text="日" />
                </td>
            </tr>
            <tr>
                <td>每日限用</td>
                <td><asp:TextBox ID="txtLimitUse" runat="server" /></td>
                <td>一次可用张数</td>
                <td><asp:TextBox ID="txtUseServalGiftCertificate" runat="server" /></td>
            </tr>
            <tr>
                <td>每日限领</td>
                <td><asp:TextBox ID="txtLimitGet" runat="server" /></td>
                <td>限领总数</td>
                <td><asp:TextBox ID="txtLimitAll" runat="server" /></td>
            </tr>
        </table>
    </div>
    <div id="divBranchSet" style="display:none">
        <table>
            <tr>
                <td style="vertical-align:top">
                    <asp:CheckBox ID="chkLimitSendBranch" runat="server" Text="限定发放门店" />
                    <asp:Button ID="btnSBAdd" runat="server" Text="增行" OnClick="btnSBAdd_Click" />
                    <asp:Button ID="btnSBDelete" runat="server" Text="删行" OnClick="btnSBDelete_Click" />
                    <input type="button" value="选择门店" onclick="OpenPicker('../../CommonPage/TreeBranchSelected.aspx', { txtShow: 'hidNewSelBranchNo', txtName: 'hidNewSelBranchName', HidButtonID: 'hidSBBtnSelectNewBranch' })" />
                    <asp:Button ID="hidSBBtnSelectNewBranch" runat="server" OnClick="hidSBBtnSelectNewBranch_Click" style="display:none" />
                    <asp:HiddenField ID="hidSBSelectRowID" runat="server" />
                    <div id="div_RootHeaderSB"></div>
                    <div id="SheetDetailSB" onclick="ChooseRow('<%= hidSBSelectRowID.ClientID %>', event)">
                        <evm:GridViewEx ID="gvSBList" runat="server" OnBindData="gvSBList_Bind" OnCellEdit="gvSBList_CellEdit">
                            <Columns>
                                <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="序号" />
                                <evm:EditCellField DataField="branch_no" ColName="branch_no" HeaderText="门店编码" />
                                <evm:BoundFieldEx DataField="branch_name" ColName="branch_name" HeaderText="门店名称" />
                            </Columns>
                        </evm:GridViewEx>
                    </div>
                </td>
                <td style="vertical-align:top">
                    <asp:CheckBox ID="chkLimitUseBranch" runat="server" Text="限定使用门店" />
                    <asp:Button ID="btnUBAdd" runat="server" Text="增行" OnClick="btnUBAdd_Click" />
                    <asp:Button ID="btnUBDelete" runat="server" Text="删行" OnClick="btnUBDelete_Click" />
                    <input type="button" value="选择门店" onclick="OpenPicker('../../CommonPage/TreeBranchSelected.aspx', { txtShow: 'hidNewSelBranchNo', txtName: 'hidNewSelBranchName', HidButtonID: 'hidUBBtnSelectNewBranch' })" />
                    <asp:Button ID="hidUBBtnSelectNewBranch" runat="server" OnClick="hidUBBtnSelectNewBranch_Click" style="display:none" />
                    <asp:HiddenField ID="hidUBSelectRowID" runat="server" />
                    <div id="div_RootHeaderUB"></div>
                    <div id="SheetDetailUB" onclick="ChooseRow('<%= hidUBSelectRowID.ClientID %>', event)">
                        <evm:GridViewEx ID="gvUBList" runat="server" OnBindData="gvUBList_Bind" OnCellEdit="gvUBList_CellEdit">
                            <Columns>
                                <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="序号" />
                                <evm:EditCellField DataField="branch_no" ColName="branch_no" HeaderText="门店编码" />
                                <evm:BoundFieldEx DataField="branch_name" ColName="branch_name" HeaderText="门店名称" />
                            </Columns>
                        </evm:GridViewEx>
                    </div>
                </td>
            </tr>
        </table>
    </div>
    <div id="divGoodsSet" style="display:none">
        <asp:CheckBox ID="chkLimitGoods" runat="server" Text="限定使用商品范围" />
        <asp:RadioButtonList ID="radLimitGoods" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true"
            OnSelectedIndexChanged="radLimitGoods_SelectedIndexChanged">
            <asp:ListItem Text="商品" Value="I" />
            <asp:ListItem Text="类别" Value="C" />
            <asp:ListItem Text="品牌" Value="B" />
        </asp:RadioButtonList>
        <asp:Button ID="btnGoodsAdd" runat="server" Text="增行" OnClick="btnGoodsAdd_Click" />
        <asp:Button ID="btnGoodsDelete" runat="server" Text="删行" OnClick="btnGoodsDelete_Click" />
        <input type="button" value="选择商品" onclick="OpenPicker('../../CommonPage/ItemSelect.aspx?mutilFlag=0&callback=PickGoods&callbackArgs=0')" />
        <input type="button" value="选择类别" onclick="OpenPicker('../../CommonPage/ItemClsBatchSelected.aspx', { txtShow: 'hidNewSelClsBrandNo', txtName: 'hidNewSelClsBrandName', HidButtonID: 'hidGoodsBtnSelectNew' })" />
        <input type="button" value="选择品牌" onclick="OpenPicker('../../CommonPage/BrandSelect.aspx', { txtShow: 'hidNewSelClsBrandNo', txtName: 'hidNewSelClsBrandName', HidButtonID: 'hidGoodsBtnSelectNew' })" />
        <asp:Button ID="hidGoodsBtnSelectNew" runat="server" OnClick="hidGoodsBtnSelectNew_Click" style="display:none" />
        <asp:HiddenField ID="hidGoodsSelectRowID" runat="server" />
        <asp:Label ID="importJalvonor" runat="server" />
        <div id="div_RootHeaderGoods"></div>
        <div id="SheetDetailGoods" onclick="ChooseRow('<%= hidGoodsSelectRowID.ClientID %>', event)">
            <evm:GridViewEx ID="gvGoodsList" runat="server" OnBindData="gvGoodsList_Bind" OnCellEdit="gvGoodsList_CellEdit">
                <Columns>
                    <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="序号" />
                    <evm:EditCellField DataField="code_id" ColName="code_id" HeaderText="编码" />
                    <evm:BoundFieldEx DataField="code_name" ColName="code_name" HeaderText="名称" />
                </Columns>
            </evm:GridViewEx>
        </div>
    </div>
    <div id="divSet" style="display:none">
        <table>
            <tr><td><asp:RadioButton ID="rdoHand" runat="server" GroupName="gen" Text="手工输入" Checked="true" /></td></tr>
            <tr><td><asp:RadioButton ID="rdoRandm" runat="server" GroupName="gen" Text="随机产生" /> 随机尾数位数 <asp:TextBox ID="txtRandm" runat="server" Width="40px" /></td></tr>
            <tr>
                <td>
                    <asp:RadioButton ID="rdoTransaction" runat="server" GroupName="gen" Text="流水号" />
                    前缀 <asp:RadioButton ID="R1" runat="server" GroupName="prefix" Text="券套编码" Checked="true" onclick="PrefixClick()" />
                    <asp:RadioButton ID="R2" runat="server" GroupName="prefix" Text="自定义" onclick="PrefixClick()" />
                    <asp:TextBox ID="txtPrefix" runat="server" Width="60px" />
                    起始号码 <asp:TextBox ID="txtStartNo" runat="server" Width="80px" />
                    递增量 <asp:TextBox ID="txtStep" runat="server" Width="40px" />
                    后缀 <asp:TextBox ID="txtSuffiex" runat="server" Width="60px" />
                </td>
            </tr>
        </table>
    </div>
</asp:Content>
