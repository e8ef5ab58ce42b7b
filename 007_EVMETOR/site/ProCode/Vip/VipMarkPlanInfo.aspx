<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Vip_VipMarkPlanInfo" MasterPageFile="~/MasterPage.master" Title="会员营销方案" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<%@ Register Src="~/Controls/UCBaseCode.ascx" TagName="UCBaseCode" TagPrefix="uc1" %>
<%@ Register Src="~/Controls/UCTime.ascx" TagName="UCTime" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        function byId(id) { return document.getElementById(id); }
        function func_CheckedByVip() { }
        function func_NavigationStatus() { }
        function func_ckBirthDayFormat() { }
        function func_ckBabyBirthDayFormat() { }
        // The four tabs: plan, members, gifts, sending.
        function func_TabsSelect(i) {
            for (var k = 0; k < 4; k++) byId('tab' + k).style.display = k == i ? '' : 'none';
            byId('<%= tabsIndex.ClientID %>').value = i;
        }
        function func_ClosePage() {
            return byId('<%= pageSaveFlag.ClientID %>').value != 'True' || confirm('方案尚未保存，确定关闭吗？');
        }
        // Ticked rows of a list: their first column (card id or item number) joined by commas into a hidden field.
        function func_Pick(box, hidId) {
            var hid = byId(hidId), list = hid.value == '' ? [] : hid.value.split(','), code = box.value, at = list.indexOf(code);
            if (box.checked && at < 0) list.push(code);
            if (!box.checked && at >= 0) list.splice(at, 1);
            hid.value = list.join(',');
        }
        function func_PickAll(box) {
            byId('<%= pageCheckAllVip.ClientID %>').value = box.checked ? 'true' : 'false';
        }
    </script>
    <asp:UpdatePanel ID="up_nav" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <input type="button" value="方案" onclick="func_TabsSelect(0)" />
            <input type="button" value="会员" onclick="func_TabsSelect(1)" />
            <input type="button" value="赠品" onclick="func_TabsSelect(2)" />
            <input type="button" value="赠送" onclick="func_TabsSelect(3)" />
            <asp:Button ID="btnBack" runat="server" Text="上一步" OnClick="btnBack_Click" />
            <asp:Button ID="btnForward" runat="server" Text="下一步" OnClick="btnForward_Click" />
            <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
            <asp:Button ID="btnClose" runat="server" Text="关闭" OnClick="btnClose_Click" />
            <asp:HiddenField ID="tabsIndex" runat="server" Value="0" />
            <asp:HiddenField ID="pageTradeVersion" runat="server" />
            <asp:HiddenField ID="pagePlanNo" runat="server" />
            <asp:HiddenField ID="pagePlanFlag" runat="server" />
            <asp:HiddenField ID="pageSaveFlag" runat="server" />
            <asp:HiddenField ID="pageApproveFlag" runat="server" />
            <asp:HiddenField ID="pageCheckAllVip" runat="server" Value="false" />
            <asp:HiddenField ID="pageSelectVip" runat="server" />
            <asp:HiddenField ID="pageSelectItem" runat="server" />
            <asp:HiddenField ID="hidMkPlanInfo" runat="server" />
            <asp:HiddenField ID="hidGiftCertList" runat="server" />
            <asp:HiddenField ID="hidMkGroups" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <div id="tab0">
        <asp:UpdatePanel ID="upBaseInfo" runat="server" UpdateMode="Conditional">
            <ContentTemplate>
                <table>
                    <tr>
                        <td>方案号</td><td><asp:TextBox ID="plan_no" runat="server" ReadOnly="true" /></td>
                        <td>方案名称</td><td><asp:TextBox ID="plan_name" runat="server" /></td>
                    </tr>
                    <tr><td>备注</td><td colspan="3"><asp:TextBox ID="plan_memo" runat="server" Width="400px" /></td></tr>
                    <tr>
                        <td>制单人</td><td><asp:TextBox ID="oper_name" runat="server" ReadOnly="true" /></td>
                        <td>制单日期</td><td><asp:TextBox ID="oper_date" runat="server" ReadOnly="true" /></td>
                    </tr>
                    <tr>
                        <td>审核人</td><td><asp:TextBox ID="approve_oper" runat="server" ReadOnly="true" /></td>
                        <td>审核日期</td><td><asp:TextBox ID="approve_date" runat="server" ReadOnly="true" /></td>
                    </tr>
                    <tr>
                        <td>终止人</td><td><asp:TextBox ID="stop_man" runat="server" ReadOnly="true" /></td>
                        <td>终止日期</td><td><asp:TextBox ID="stop_date" runat="server" ReadOnly="true" /></td>
                    </tr>
                </table>
            </ContentTemplate>
        </asp:UpdatePanel>
        <asp:UpdatePanel ID="upMarkType" runat="server" UpdateMode="Conditional">
            <ContentTemplate>
                <input type="radio" id="market_new" runat="server" name="market" onserverchange="market_new_ServerChange" onclick="this.form.submit()" />新会员
                <input type="radio" id="market_life" runat="server" name="market" onserverchange="market_life_ServerChange" onclick="this.form.submit()" />生命周期
                <input type="radio" id="market_birthday" runat="server" name="market" onserverchange="market_birthday_ServerChange" onclick="this.form.submit()" />生日
                <input type="radio" id="market_dormant" runat="server" name="market" onserverchange="market_dormant_ServerChange" onclick="this.form.submit()" />沉睡会员
                <input type="radio" id="market_group" runat="server" name="market" onserverchange="market_group_ServerChange" onclick="this.form.submit()" />群
                <input type="radio" id="market_custom" runat="server" name="market" onserverchange="market_custom_ServerChange" onclick="this.form.submit()" />自定义
            </ContentTemplate>
        </asp:UpdatePanel>
    </div>
    <div id="tab1" style="display:none">
        <asp:UpdatePanel ID="upQuery" runat="server" UpdateMode="Conditional">
            <ContentTemplate>
                <table>
                        <tr><td>会员类型</td><td><uc1:UCBaseCode ID="txtCardType" runat="server" UCBaseType="VipClass" /> 会员 <uc1:UCBaseCode ID="txtCardId" runat="server" UCBaseType="Vip" /> 状态 <asp:DropDownList ID="txtCardStatus" runat="server"><asp:ListItem Text="全部" Value="" /><asp:ListItem Text="正常" Value="0" /><asp:ListItem Text="挂失" Value="2" /><asp:ListItem Text="作废" Value="3" /><asp:ListItem Text="黑名单" Value="4" /><asp:ListItem Text="未激活" Value="9" /></asp:DropDownList> 标签 <uc1:UCBaseCode ID="txtCardTag" runat="server" UCBaseType="MemberLabelInfo" /></td></tr>
                        <tr><td>发卡门店</td><td><uc1:UCBaseCode ID="txtBranchNo" runat="server" UCBaseType="Branch" /> 营业员 <uc1:UCBaseCode ID="txtSaleMan" runat="server" UCBaseType="SaleMan" /> 电话 <asp:TextBox ID="txtVipTel" runat="server" Width="120px" /></td></tr>
                        <tr><td><asp:CheckBox ID="ckSaleDay" runat="server" Text="消费日期" AutoPostBack="true" OnCheckedChanged="ckSaleDay_CheckedChanged" /></td><td><asp:DropDownList ID="dropSaleDayType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="dropSaleDayType_SelectedIndexChanged"><asp:ListItem Text="指定日期" Value="指定日期" /><asp:ListItem Text="指定天数" Value="指定天数" /></asp:DropDownList>  最近 <asp:TextBox ID="txtNumSaleDay" runat="server" Width="70px" /> 天 <uc1:UCTime ID="txtBeginAndEnd" runat="server" /></td></tr>
                        <tr><td></td><td>消费次数不少于 <asp:TextBox ID="txtNumSaleCnt" runat="server" Width="70px" /> <asp:CheckBox ID="ckSaleAmtLessOrEqualTo" runat="server" Text="消费金额小于等于" AutoPostBack="true" OnCheckedChanged="ckSaleAmtLessOrEqualTo_CheckedChanged" /> <asp:TextBox ID="txtSaleAmtLess" runat="server" Width="70px" /> <asp:CheckBox ID="ckSaleAmtGreatOrEqualTo" runat="server" Text="消费金额大于等于" AutoPostBack="true" OnCheckedChanged="ckSaleAmtGreatOrEqualTo_CheckedChanged" /> <asp:TextBox ID="txtSaleAmtGreat" runat="server" Width="70px" /></td></tr>
                        <tr><td></td><td><asp:CheckBox ID="ckSaleItem" runat="server" Text="购买" AutoPostBack="true" OnCheckedChanged="ckSaleItem_CheckedChanged" /> <asp:DropDownList ID="dropItemClass" runat="server" AutoPostBack="true" OnSelectedIndexChanged="dropItemClass_SelectedIndexChanged"><asp:ListItem Text="商品" Value="商品" /><asp:ListItem Text="类别" Value="类别" /><asp:ListItem Text="品牌" Value="品牌" /></asp:DropDownList> <span id="dv_ucItemInfo" runat="server"><uc1:UCBaseCode ID="ucItemInfo" runat="server" UCBaseType="ItemWholeSale" /></span><span id="dv_ucItemCls" runat="server"><uc1:UCBaseCode ID="ucItemCls" runat="server" UCBaseType="ItemClass" /></span><span id="dv_ucBrand" runat="server"><uc1:UCBaseCode ID="ucBrand" runat="server" UCBaseType="Brand" /></span> <asp:DropDownList ID="dropNotOrSaleItem" runat="server" AutoPostBack="true" OnSelectedIndexChanged="dropNotOrSaleItem_SelectedIndexChanged"><asp:ListItem Text="并且购买" Value="并且购买" /><asp:ListItem Text="并未购买" Value="并未购买" /></asp:DropDownList> <asp:DropDownList ID="dropItemClass_a" runat="server" AutoPostBack="true" OnSelectedIndexChanged="dropItemClass_a_SelectedIndexChanged"><asp:ListItem Text="商品" Value="商品" /><asp:ListItem Text="类别" Value="类别" /><asp:ListItem Text="品牌" Value="品牌" /></asp:DropDownList> <span id="dv_ucItemInfo_a" runat="server"><uc1:UCBaseCode ID="ucItemInfo_a" runat="server" UCBaseType="ItemWholeSale" /></span><span id="dv_ucItemCls_a" runat="server"><uc1:UCBaseCode ID="ucItemCls_a" runat="server" UCBaseType="ItemClass" /></span><span id="dv_ucBrand_a" runat="server"><uc1:UCBaseCode ID="ucBrand_a" runat="server" UCBaseType="Brand" /></span></td></tr>
                        <tr><td><asp:CheckBox ID="ckNotSaleDay" runat="server" Text="未消费日期" AutoPostBack="true" OnCheckedChanged="ckNotSaleDay_CheckedChanged" /></td><td><asp:DropDownList ID="dropNotSaleDayType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="dropNotSaleDayType_SelectedIndexChanged"><asp:ListItem Text="指定日期" Value="指定日期" /><asp:ListItem Text="指定天数" Value="指定天数" /></asp:DropDownList>  最近 <asp:TextBox ID="txtNumNotSaleDay" runat="server" Width="70px" /> 天 <uc1:UCTime ID="ucBeginAndEnd_NotSaleDay" runat="server" /></td></tr>
                        <tr><td><asp:CheckBox ID="ckFirstSaleDay" runat="server" Text="首次消费日期" AutoPostBack="true" OnCheckedChanged="ckFirstSaleDay_CheckedChanged" /></td><td><asp:DropDownList ID="dropFirstSaleDayType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="dropFirstSaleDayType_SelectedIndexChanged"><asp:ListItem Text="指定日期" Value="指定日期" /><asp:ListItem Text="指定天数" Value="指定天数" /></asp:DropDownList>  最近 <asp:TextBox ID="txtNumFirstSaleDay" runat="server" Width="70px" /> 天 <uc1:UCTime ID="ucBeginAndEnd_FirstSaleDay" runat="server" /> 门店 <uc1:UCBaseCode ID="ucbranchNo_FirstSaleDay" runat="server" UCBaseType="Branch" /></td></tr>
                        <tr><td><asp:CheckBox ID="ckLastSaleDay" runat="server" Text="最后消费日期" AutoPostBack="true" OnCheckedChanged="ckLastSaleDay_CheckedChanged" /></td><td><asp:DropDownList ID="dropLastSaleDayType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="dropLastSaleDayType_SelectedIndexChanged"><asp:ListItem Text="指定日期" Value="指定日期" /><asp:ListItem Text="指定天数" Value="指定天数" /></asp:DropDownList>  最近 <asp:TextBox ID="txtNumLastSaleDay" runat="server" Width="70px" /> 天 <uc1:UCTime ID="ucBeginAndEnd_LastSaleDay" runat="server" /> 门店 <uc1:UCBaseCode ID="ucbranchNo_LastSaleDay" runat="server" UCBaseType="Branch" /></td></tr>
                        <tr><td><asp:CheckBox ID="ckRegisterDay" runat="server" Text="注册日期" AutoPostBack="true" OnCheckedChanged="ckRegisterDay_CheckedChanged" /></td><td><asp:DropDownList ID="dropRegisterDayType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="dropRegisterDayType_SelectedIndexChanged"><asp:ListItem Text="指定日期" Value="指定日期" /><asp:ListItem Text="指定天数" Value="指定天数" /></asp:DropDownList>  最近 <asp:TextBox ID="txtNumRegisterDay" runat="server" Width="70px" /> 天 <uc1:UCTime ID="ucBeginAndEnd_RegisterDay" runat="server" /></td></tr>
                        <tr><td><asp:CheckBox ID="ckBirthDay" runat="server" Text="会员生日" AutoPostBack="true" OnCheckedChanged="ckBirthDay_CheckedChanged" /></td><td><asp:DropDownList ID="dropBirthDayType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="dropBirthDayType_SelectedIndexChanged"><asp:ListItem Text="指定月日" Value="指定月日" /><asp:ListItem Text="指定年月日" Value="指定年月日" /><asp:ListItem Text="指定天数" Value="指定天数" /></asp:DropDownList> 最近 <asp:TextBox ID="txtNumBirthDay" runat="server" Width="70px" /> 天 <uc1:UCTime ID="ucBeginAndEnd_BirthDay" runat="server" /></td></tr>
                        <tr><td><asp:CheckBox ID="ckBabyBirthDay" runat="server" Text="宝宝生日" AutoPostBack="true" OnCheckedChanged="ckBabyBirthDay_CheckedChanged" /></td><td><asp:DropDownList ID="dropSectionOrDay" runat="server" AutoPostBack="true" OnSelectedIndexChanged="dropSectionOrDay_SelectedIndexChanged"><asp:ListItem Text="指定日期" Value="指定日期" /><asp:ListItem Text="指定区间" Value="指定区间" /></asp:DropDownList> 性别 <asp:DropDownList ID="dropBabySexType" runat="server"><asp:ListItem Text="全部" Value="全部" /><asp:ListItem Text="男" Value="男" /><asp:ListItem Text="女" Value="女" /></asp:DropDownList> 孕期 <asp:DropDownList ID="dropPregType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="dropPregType_SelectedIndexChanged"><asp:ListItem Text="否" Value="0" /><asp:ListItem Text="是" Value="1" /></asp:DropDownList> <div id="dv_baby_sect_a" runat="server"><asp:DropDownList ID="dropBabyBirthDayType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="dropBabyBirthDayType_SelectedIndexChanged"><asp:ListItem Text="指定月日" Value="指定月日" /><asp:ListItem Text="指定年月日" Value="指定年月日" /><asp:ListItem Text="指定天数" Value="指定天数" /></asp:DropDownList> 最近 <asp:TextBox ID="txtNumBabyBirthDay" runat="server" Width="70px" /> 天 <uc1:UCTime ID="ucBeginAndEnd_BabyBirthDay" runat="server" /></div><div id="dv_baby_sect_b" runat="server">年龄段 <asp:DropDownList ID="dropSectionBe" runat="server" AutoPostBack="true" OnSelectedIndexChanged="dropSectionBe_SelectedIndexChanged" /> <asp:TextBox ID="txtSection_start" runat="server" Width="70px" /> 至 <asp:TextBox ID="txtSection_end" runat="server" Width="70px" /> <asp:TextBox ID="txtTimerType" runat="server" Width="70px" ReadOnly="true" /></div> <asp:CheckBox ID="ckBabyGreaterThan" runat="server" Text="排除" AutoPostBack="true" OnCheckedChanged="ckBabyGreaterThan_CheckedChanged" /> <asp:TextBox ID="txtBabyGreaterThan" runat="server" Width="70px" AutoPostBack="true" OnTextChanged="txtBabyGreaterThan_TextChanged" /> 岁以上宝宝除外</td></tr>
                        <tr><td>积分</td><td><asp:CheckBox ID="ckIntegralLess" runat="server" Text="积分小于等于" AutoPostBack="true" OnCheckedChanged="ckIntegralLess_CheckedChanged" /> <asp:TextBox ID="txtIntegralLess" runat="server" Width="70px" /> <asp:CheckBox ID="ckIntegralGreat" runat="server" Text="积分大于等于" AutoPostBack="true" OnCheckedChanged="ckIntegralGreat_CheckedChanged" /> <asp:TextBox ID="txtIntegralGreat" runat="server" Width="70px" /></td></tr>
                        <tr><td>累计消费金额</td><td><asp:TextBox ID="txtVipSumAmtBegin" runat="server" Width="70px" AutoPostBack="true" OnTextChanged="txtVipSumAmtBegin_TextChanged" /> 至 <asp:TextBox ID="txtVipSumAmtEnd" runat="server" Width="70px" AutoPostBack="true" OnTextChanged="txtVipSumAmtEnd_TextChanged" /> 累计消费次数 <asp:TextBox ID="txtVipSumCntBegin" runat="server" Width="70px" AutoPostBack="true" OnTextChanged="txtVipSumCntBegin_TextChanged" /> 至 <asp:TextBox ID="txtVipSumCntEnd" runat="server" Width="70px" AutoPostBack="true" OnTextChanged="txtVipSumCntEnd_TextChanged" /></td></tr>
                </table>
            </ContentTemplate>
        </asp:UpdatePanel>
        <asp:UpdatePanel ID="upSearch" runat="server" UpdateMode="Conditional">
            <ContentTemplate>
                <asp:Button ID="btnVipQuery" runat="server" Text="查询会员" OnClick="btnVipQuery_Click" />
                <input type="file" id="fileUploadItemNo" runat="server" onchange="this.nextElementSibling.value=this.value" />
                <asp:HiddenField ID="hideFileName" runat="server" />
                <asp:Button ID="btnImport" runat="server" Text="导入会员" OnClick="btnImport_Click" />
                <input type="checkbox" onclick="func_PickAll(this)" />全部会员
            </ContentTemplate>
            <Triggers><asp:PostBackTrigger ControlID="btnImport" /></Triggers>
        </asp:UpdatePanel>
        <asp:UpdatePanel ID="upVipInfo" runat="server" UpdateMode="Conditional">
            <ContentTemplate>
                <evm:GridViewEx ID="gvVipInfo" runat="server" OnBindData="gvVipInfo_Bind" AllowPaging="true" PageSize="50">
                    <Columns>
                        <evm:TemplateFieldEx ColName="sel" HeaderText="选择">
                            <ItemTemplate><input type="checkbox" value="<%# Eval("card_id") %>" onclick="func_Pick(this, '<%# pageSelectVip.ClientID %>')" /></ItemTemplate>
                        </evm:TemplateFieldEx>
                        <evm:BoundFieldEx DataField="card_id" ColName="card_id" HeaderText="会员卡号" />
                        <evm:BoundFieldEx DataField="card_no" ColName="card_no" HeaderText="卡面号" />
                        <evm:BoundFieldEx DataField="vip_name" ColName="vip_name" HeaderText="姓名" />
                        <evm:BoundFieldEx DataField="mobile" ColName="mobile" HeaderText="手机" />
                        <evm:BoundFieldEx DataField="type_name" ColName="type_name" HeaderText="会员类型" />
                        <evm:BoundFieldEx DataField="branch_no" ColName="branch_no" HeaderText="发卡门店" />
                        <evm:BoundFieldEx DataField="now_acc_num" ColName="now_acc_num" HeaderText="当前积分" GlobalFormat="Amount" />
                    </Columns>
                </evm:GridViewEx>
            </ContentTemplate>
        </asp:UpdatePanel>
    </div>
    <div id="tab2" style="display:none">
        <asp:UpdatePanel ID="upGift" runat="server" UpdateMode="Conditional">
            <ContentTemplate>
                <asp:CheckBox ID="rdo_gift_item" runat="server" Text="赠送商品" AutoPostBack="true" OnCheckedChanged="rdo_gift_item_CheckedChanged" />
                商品 <uc1:UCBaseCode ID="ucGiftItemNo" runat="server" UCBaseType="ItemWholeSale" />
                自编码 <asp:TextBox ID="txtItemSubNo" runat="server" Width="90px" />
                类别 <uc1:UCBaseCode ID="ucGiftItemCls" runat="server" UCBaseType="ItemClass" />
                品牌 <uc1:UCBaseCode ID="ucGiftBrand" runat="server" UCBaseType="Brand" />
                <asp:Button ID="btnItemQuery" runat="server" Text="查询商品" OnClick="btnItemQuery_Click" />
                <evm:GridViewEx ID="gvItemCls" runat="server" OnBindData="gvItemCls_Bind" AllowPaging="true" PageSize="10">
                    <Columns>
                        <evm:TemplateFieldEx ColName="sel" HeaderText="选择">
                            <ItemTemplate><input type="checkbox" value="<%# Eval("item_no") %>" onclick="func_Pick(this, '<%# pageSelectItem.ClientID %>')" /></ItemTemplate>
                        </evm:TemplateFieldEx>
                        <evm:BoundFieldEx DataField="item_no" ColName="item_no" HeaderText="商品编码" />
                        <evm:BoundFieldEx DataField="item_subno" ColName="item_subno" HeaderText="自编码" />
                        <evm:BoundFieldEx DataField="item_name" ColName="item_name" HeaderText="商品名称" />
                        <evm:BoundFieldEx DataField="item_clsno" ColName="item_clsno" HeaderText="类别" />
                        <evm:BoundFieldEx DataField="item_brand" ColName="item_brand" HeaderText="品牌" />
                        <evm:BoundFieldEx DataField="sale_price" ColName="sale_price" HeaderText="售价" GlobalFormat="Price" />
                    </Columns>
                </evm:GridViewEx>
                赠品数量 <asp:TextBox ID="txtNumGiftValidDay" runat="server" Width="60px" />
                有效日期 <asp:TextBox ID="txtGiftValidDayBegin" runat="server" Width="90px" /> 至 <asp:TextBox ID="txtGiftValidDayEnd" runat="server" Width="90px" />
            </ContentTemplate>
        </asp:UpdatePanel>
    </div>
    <div id="tab3" style="display:none">
        <asp:CheckBox ID="rdo_gift_cert" runat="server" Text="赠送礼券" AutoPostBack="true" OnCheckedChanged="rdo_gift_cert_CheckedChanged" />
        <asp:Button ID="btnGiftCert" runat="server" Text="选择礼券" UseSubmitBehavior="false" OnClientClick="return false;" />
        <br />
        <asp:CheckBox ID="rdo_gift_amt" runat="server" Text="赠送金额" AutoPostBack="true" OnCheckedChanged="rdo_gift_amt_CheckedChanged" />
        <asp:TextBox ID="txtGiftAmt" runat="server" Width="80px" />
        <br />
        <asp:CheckBox ID="rdo_gift_content" runat="server" Text="营销文本" AutoPostBack="true" OnCheckedChanged="rdo_gift_content_CheckedChanged" />
        <asp:TextBox ID="txtSendContent" runat="server" TextMode="MultiLine" Rows="4" Width="400px" AutoPostBack="true" OnTextChanged="txtSendContent_TextChanged" />
        <asp:Label ID="labContentCount" runat="server" />
    </div>
</asp:Content>
