<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Pur_SupplierInput" MasterPageFile="~/MasterPage.master" Title="往来单位" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<%@ Register Src="~/Controls/UCBaseCode.ascx" TagName="UCBaseCode" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        // Length in bytes as the old database counts it: a Chinese character takes two.
        String.prototype.lenB = function () { return this.replace(/[^\x00-\xff]/g, '**').length; };
        function selectText() { }
        function bindTxtKeyDown() { }
        function setDialogTitle() { }
        // The name gives the mnemonic code (ChineseCap) while that box is empty.
        function NameChanged(name) {
            var sub = document.getElementById('<%= txtSubNo.ClientID %>');
            if (sub.value == '' && name.value != '') {
                var res = ProCode_Pur_SupplierInput.ChineseCap(name.value);
                if (res && res.value) sub.value = res.value;
            }
        }
        // A supplier that has items asks whether their sale way changes with its own (hidChange, read by the save).
        function SaleWayChanged() {
            var supNo = document.getElementById('<%= hidItem.ClientID %>').value;
            if (supNo == '') return;
            var res = ProCode_Pur_SupplierInput.IsExsitItem(supNo);
            if (res && res.value == '1' && confirm('该供应商已有商品，是否同步修改所供商品的经营方式？')) {
                document.getElementById('<%= hidChange.ClientID %>').value = '1';
            }
        }
        // Items by their numbers, comma-separated (the list adds those it does not hold yet).
        function SelectGoods() {
            var nos = prompt('商品编码（以逗号分隔）：', '');
            if (!nos) return false;
            document.getElementById('<%= batchSelectGoods.ClientID %>').value = nos;
            document.getElementById('<%= btnBatchSelectGoods.ClientID %>').click();
            return false;
        }
        // Adjust the agreed prices of one class: purchase price x ratio + amount.
        function SelectAdjust() {
            var cls = prompt('商品类别（空为全部）：', '');
            if (cls == null) return;
            var ratio = prompt('进价倍率：', '1');
            if (ratio == null) return;
            var price = prompt('加价金额：', '0');
            if (price == null) return;
            document.getElementById('<%= classNo.ClientID %>').value = cls;
            document.getElementById('<%= ratio.ClientID %>').value = ratio;
            document.getElementById('<%= price.ClientID %>').value = price;
            document.getElementById('<%= btnRefreshItem.ClientID %>').click();
        }
        // The row of the items list that the delete button removes (hidCustomerCode: its number, from 1).
        document.addEventListener('click', function (e) {
            var row = e.target.closest ? e.target.closest('tr') : null;
            var table = row ? row.closest('table') : null;
            if (!table || !/gvItemList$/.test(table.id) || row.rowIndex < 1) return;
            document.getElementById('<%= hidCustomerCode.ClientID %>').value = row.getElementsByTagName('td')[0].innerText.trim();
        });
    </script>
    <div id="divTools">
        <asp:Label ID="lblTitle" runat="server" Font-Bold="true" />
        <asp:Button ID="btnInsert" runat="server" Text="新增" OnClick="btnInsert_Click" />
        <asp:Button ID="btnCopy" runat="server" Text="复制新增" OnClick="btnCopy_Click" />
        <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
        <asp:Button ID="btnClose" runat="server" Text="关闭" OnClick="btnClose_Click" />
        <asp:CheckBox ID="cbxAdd" runat="server" Text="连续新增" />
        <asp:Label ID="lblAutoSet" runat="server" Text="编码为空时自动生成" Visible="false" />
    </div>
    <div id="divTabs">
        <asp:Button ID="btnCustomerInfo" runat="server" Text="基本信息" UseSubmitBehavior="false" />
        <asp:Button ID="btnItemPrice" runat="server" Text="商品价格" UseSubmitBehavior="false" />
    </div>
    <div id="divBlock1">
        <table>
            <tr>
                <td>编码</td><td><asp:TextBox ID="txtSupcustNo" runat="server" MaxLength="20" /></td>
                <td>名称</td><td><asp:TextBox ID="txtSupName" runat="server" onchange="NameChanged(this)" /></td>
            </tr>
            <tr>
                <td>助记码</td><td><asp:TextBox ID="txtSubNo" runat="server" /></td>
                <td>区域</td><td><asp:DropDownList ID="ddlRegionNo" runat="server" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="lblSaleWay" runat="server" Text="经营方式" /></td>
                <td><asp:DropDownList ID="ddlSaleWay" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlSaleWay_SelectedIndexChanged" onchange="SaleWayChanged()" /></td>
                <td>单位类型</td>
                <td>
                    <asp:DropDownList ID="ddlSupType" runat="server" AppendDataBoundItems="true">
                        <asp:ListItem Text="" Value="" />
                    </asp:DropDownList>
                </td>
            </tr>
            <tr>
                <td><asp:Label ID="lblBackupAmt" runat="server" Text="保底定额：" Visible="false" /></td>
                <td><asp:TextBox ID="txtBackupAmt" runat="server" Visible="false" /></td>
                <td><asp:Label ID="lblDiscount" runat="server" Text="联营扣率：" Visible="false" /></td>
                <td><asp:TextBox ID="txtDiscount" runat="server" Visible="false" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="lblAccLevel" runat="server" Text="等级" /></td>
                <td><asp:TextBox ID="txtAccLevel" runat="server" /></td>
                <td>
                    <asp:Label ID="lblAccLevelS" runat="server" Text="账款级别" />
                    <asp:Label ID="lblAccLevelC" runat="server" Text="定价策略" Visible="false" />
                </td>
                <td>
                    <asp:DropDownList ID="ddlAccLevelS" runat="server">
                        <asp:ListItem Text="" Value="" />
                        <asp:ListItem Text="A级" Value="A" />
                        <asp:ListItem Text="B级" Value="B" />
                        <asp:ListItem Text="C级" Value="C" />
                    </asp:DropDownList>
                    <asp:DropDownList ID="ddlAccLevel" runat="server" Visible="false" AutoPostBack="true" OnSelectedIndexChanged="ddlAccLevel_Changed" />
                </td>
            </tr>
            <tr>
                <td><asp:Label ID="lblCreditAmt" runat="server" Text="信用额度" Visible="false" /></td>
                <td><asp:TextBox ID="txtCreditAmt" runat="server" Visible="false" /></td>
                <td><asp:Label ID="lblCombRate" runat="server" Text="合并率" Visible="false" /></td>
                <td><asp:TextBox ID="txtCombRate" runat="server" Visible="false" /></td>
            </tr>
            <tr>
                <td>结账方式</td>
                <td>
                    <asp:DropDownList ID="ddlCheckOutFlag" runat="server" AutoPostBack="true" OnSelectedIndexChanged="CheckOutFlag_Changed">
                        <asp:ListItem Text="现结" Value="0" />
                        <asp:ListItem Text="每月结" Value="1" />
                        <asp:ListItem Text="指定天数" Value="2" />
                        <asp:ListItem Text="指定日期" Value="3" />
                    </asp:DropDownList>
                </td>
                <td>结账周期（天）</td><td><asp:TextBox ID="txtCheckOutDay" runat="server" /></td>
            </tr>
            <tr>
                <td>结账日</td><td><asp:TextBox ID="txtCheckOutDate" runat="server" /></td>
                <td><asp:Label ID="lblpo_cycle" runat="server" Text="订货周期（天）" /></td><td><asp:TextBox ID="txtpo_cycle" runat="server" /></td>
            </tr>
            <tr>
                <td>订货方式</td>
                <td>
                    <asp:DropDownList ID="ddlOrderFlag" runat="server">
                        <asp:ListItem Text="" Value="" />
                        <asp:ListItem Text="不需订单" Value="0" />
                        <asp:ListItem Text="需要订单" Value="1" />
                    </asp:DropDownList>
                </td>
                <td>付款方式</td>
                <td>
                    <asp:DropDownList ID="ddlPayFlag" runat="server">
                        <asp:ListItem Text="" Value="" />
                        <asp:ListItem Text="现金" Value="0" />
                        <asp:ListItem Text="转账" Value="1" />
                        <asp:ListItem Text="支票" Value="2" />
                    </asp:DropDownList>
                </td>
            </tr>
            <tr>
                <td>联系人</td><td><asp:TextBox ID="txtSupMan" runat="server" /></td>
                <td>电话</td><td><asp:TextBox ID="txtSupTel" runat="server" /></td>
            </tr>
            <tr>
                <td>手机</td><td><asp:TextBox ID="txtOther1" runat="server" /></td>
                <td>传真</td><td><asp:TextBox ID="txtSupFax" runat="server" /></td>
            </tr>
            <tr>
                <td>电子邮箱</td><td><asp:TextBox ID="txtSupEmail" runat="server" /></td>
                <td>邮编</td><td><asp:TextBox ID="txtZip" runat="server" /></td>
            </tr>
            <tr>
                <td>地址</td><td colspan="3"><asp:TextBox ID="txtSupAddr" runat="server" Width="400px" /></td>
            </tr>
            <tr>
                <td>开户银行</td><td><asp:TextBox ID="txtSupAcctBack" runat="server" /></td>
                <td>账户名称</td><td><asp:TextBox ID="txtSupAcctName" runat="server" /></td>
            </tr>
            <tr>
                <td>银行账号</td><td><asp:TextBox ID="txtSupAcctNo" runat="server" /></td>
                <td>税号</td><td><asp:TextBox ID="txtSupTaxNo" runat="server" /></td>
            </tr>
            <tr>
                <td>营业执照号</td><td><asp:TextBox ID="txtShopCard" runat="server" /></td>
                <td>注册类型</td><td><asp:TextBox ID="txtRegType" runat="server" /></td>
            </tr>
            <tr>
                <td>业务员</td><td><uc1:UCBaseCode ID="txtOperID" runat="server" UCBaseType="User" /></td>
                <td><asp:Label ID="lblOther1" runat="server" Text="所属机构" Visible="false" /></td>
                <td><uc1:UCBaseCode ID="ucOther1" runat="server" UCBaseType="Branch" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="lblvip" runat="server" Text="会员卡号" Visible="false" /></td>
                <td colspan="3"><uc1:UCBaseCode ID="ucvip" runat="server" UCBaseType="Vip" Visible="false" /></td>
            </tr>
            <tr id="trItemCls" runat="server">
                <td>商品大类</td>
                <td colspan="3"><input type="text" id="txtItemClsID" runat="server" /><input type="text" id="txtItemClsName" runat="server" /></td>
            </tr>
            <tr id="trBranchNo" runat="server" visible="false">
                <td colspan="4"><asp:Label ID="lblBranchNo" runat="server" ForeColor="Red" /></td>
            </tr>
            <tr>
                <td>备注</td><td colspan="3"><asp:TextBox ID="txtOther3" runat="server" Width="400px" /></td>
            </tr>
        </table>
    </div>
    <div id="divBlock2" style="display: none">
        <div>
            <input type="button" value="选择商品" onclick="return SelectGoods();" />
            <asp:Button ID="btnBatchSelectGoods" runat="server" OnClick="btnBatchSelectGoods_Click" style="display: none" />
            <asp:FileUpload ID="fileUploadItemNo" runat="server"
                onchange="document.getElementById('<%= hideFileName.ClientID %>').value = this.value.replace(/^.*[\\\/]/, '');" />
            <asp:Button ID="btnUploadItemNo" runat="server" Text="导入" OnClick="btnUploadItemNo_Click" />
            <asp:Button ID="btDelCustomerPrice" runat="server" Text="删除行" OnClick="btDelCustomerPrice_Click" />
            <asp:Button ID="btnAdjust" runat="server" Text="调价" OnClick="btnAdjust_Click" />
            <asp:Button ID="btnRefreshItem" runat="server" OnClick="btnRefreshItem_Click" style="display: none" />
        </div>
        <evm:GridViewEx ID="gvItemList" runat="server" OnBindData="gvItemList_Bind" OnCellEdit="gvItemList_CellEdit">
            <Columns>
                <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="行号" />
                <evm:BoundFieldEx DataField="item_no" ColName="item_no" HeaderText="商品编码" />
                <evm:BoundFieldEx DataField="item_name" ColName="item_name" HeaderText="商品名称" />
                <evm:BoundFieldEx DataField="item_clsno" ColName="item_clsno" HeaderText="类别" />
                <evm:BoundFieldEx DataField="price" ColName="price" HeaderText="进价" GlobalFormat="Price" PriceGrant="CostPrice" />
                <evm:EditCellField DataField="appointed_price" ColName="appointed_price" HeaderText="约定价" GlobalFormat="Price" />
                <evm:BoundFieldEx DataField="profit_per" ColName="profit_per" HeaderText="毛利率" GlobalFormat="Rate" PriceGrant="CostPrice" />
                <evm:BoundFieldEx DataField="top_price" ColName="top_price" HeaderText="最高进价" GlobalFormat="Price" PriceGrant="CostPrice" />
                <evm:BoundFieldEx DataField="bottom_price" ColName="bottom_price" HeaderText="最低进价" GlobalFormat="Price" PriceGrant="CostPrice" />
                <evm:BoundFieldEx DataField="last_price" ColName="last_price" HeaderText="最近进价" GlobalFormat="Price" PriceGrant="CostPrice" />
            </Columns>
        </evm:GridViewEx>
    </div>
    <asp:TextBox ID="hidItem" runat="server" style="display: none" />
    <asp:TextBox ID="hidBtnState" runat="server" style="display: none" />
    <asp:TextBox ID="hidChange" runat="server" style="display: none" />
    <asp:TextBox ID="hidCustomerCode" runat="server" style="display: none" />
    <asp:TextBox ID="hidCustomerIsDeleteRow" runat="server" style="display: none" />
    <asp:TextBox ID="scrollVal" runat="server" style="display: none" />
    <asp:HiddenField ID="batchSelectGoods" runat="server" />
    <asp:HiddenField ID="hideFileName" runat="server" />
    <asp:HiddenField ID="classNo" runat="server" />
    <asp:HiddenField ID="ratio" runat="server" />
    <asp:HiddenField ID="price" runat="server" />
</asp:Content>
