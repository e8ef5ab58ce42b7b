<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Prc_GiftCertificateBatch" MasterPageFile="~/MasterPage.master" Title="礼券批量生成" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<%@ Register Src="~/Controls/UCBaseCode.ascx" TagName="UCBaseCode" TagPrefix="uc1" %>
<%@ Register Src="~/Controls/UCBranchNo.ascx" TagName="UCBranchNo" TagPrefix="uc1" %>
<%@ Register Src="~/Controls/UCCalendar.ascx" TagName="UCCalendar" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        function BtnTabClick(id) { }
        // Discount certificates (type 2) take a rate instead of an amount.
        function TypeChangEven() {
            var type = document.getElementById('<%= ddlCertTypeAll.ClientID %>');
            document.getElementById('lblCertValAll').innerHTML = type && type.value == '2' ? '折扣' : '券金额';
        }
        // The import: the chosen file's name goes to hideFileName, then the hidden Button1 posts the file.
        function SetFileName(box) { document.getElementById('<%= hideFileName.ClientID %>').value = box.value; }
        function ImportVips() { document.getElementById('<%= Button1.ClientID %>').click(); return false; }
        function val(id) { var e = document.getElementById(id); return e ? e.value : ''; }
        // The members ticked in the list, comma separated.
        function SelectedVips() {
            var ids = [], boxes = document.getElementsByName('chkVip');
            for (var i = 0; i < boxes.length; i++) if (boxes[i].checked) ids.push(boxes[i].value);
            return ids.join(',');
        }
        var createMessages = { '1': '起始号码不能为空！', '2': '递增量不能为零！', '3': '生成数量不能为零！', '4': '券号长度不能超过20位！',
            '5': '要生成的券号已存在，请重新设置！', '6': '券金额必须大于零！', '7': '请输入每个会员发券张数！',
            '8': '要生成的券号已存在，请重新设置！', '9': '生成数量须等于所选会员数乘以每个会员发券张数！' };
        // Creates the certificates through the page's CreateData (AjaxPro) and shows its answer.
        function CreateGift() {
            var branch = val('<%= txtUcBranchNo.objTextShow.ClientID %>') || val('<%= txtBranchAll.ClientID %>');
            var res = ProCode_Prc_GiftCertificateBatch.CreateData(val('<%= txtCertCodeAll.ClientID %>'), val('<%= txtCertValAll.ClientID %>'),
                val('<%= txtDescribleAll.ClientID %>'), val('<%= txtPreAll.ClientID %>'), val('<%= txtGiftBeginNoAll.ClientID %>'), SelectedVips(),
                val('<%= txtStepAll.ClientID %>'), val('<%= txtQtyAll.ClientID %>'), val('<%= txtRandomAll.ClientID %>'),
                val('<%= txtValidDateAll.ClientID %>_txtBeginTime'), val('<%= txtValidDateAll.ClientID %>_txtEndTime'),
                val('<%= ddlStatusAll.ClientID %>'), '', val('<%= txtVipNums.ClientID %>'), branch);
            if (res.error) { alert(res.error.Message); return false; }
            alert(createMessages[res.value] || res.value);
            return false;
        }
        // The page issues certificates of the type its giftType names (the type list that hands it on is not in the code):
        // opened for no known type, it asks for the type code and opens again for it; without one it issues nothing.
        window.addEventListener('load', function () {
            if (val('<%= txtCertCodeAll.ClientID %>')) return;
            var code = prompt(/[?&]giftType=[^&]/.test(location.search) ? '没有此券套编码，请重新输入：' : '请输入券套编码：', '');
            if (code) location.search = '?menuId=3203&giftType=' + encodeURIComponent(code.trim());
            else document.getElementById('<%= btnSaveCreate.ClientID %>').disabled = true;
        });
    </script>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <asp:TextBox ID="hidGiftType" runat="server" style="display:none" />
            <asp:TextBox ID="hidSelVip" runat="server" style="display:none" />
            <table>
                <tr>
                    <td>券套编码</td>
                    <td><asp:TextBox ID="txtCertCodeAll" runat="server" ReadOnly="true" /></td>
                    <td>券类型</td>
                    <td>
                        <asp:DropDownList ID="ddlCertTypeAll" runat="server" Enabled="false">
                            <asp:ListItem Text="金额券" Value="1" />
                            <asp:ListItem Text="折扣券" Value="2" />
                        </asp:DropDownList>
                    </td>
                    <td id="lblCertValAll">券金额</td>
                    <td><asp:TextBox ID="txtCertValAll" runat="server" /></td>
                </tr>
                <tr>
                    <td>说明</td>
                    <td><asp:TextBox ID="txtDescribleAll" runat="server" /></td>
                    <td>前缀</td>
                    <td><asp:TextBox ID="txtPreAll" runat="server" /></td>
                    <td>起始号码</td>
                    <td><asp:TextBox ID="txtGiftBeginNoAll" runat="server" /></td>
                </tr>
                <tr>
                    <td>生成数量</td>
                    <td><asp:TextBox ID="txtQtyAll" runat="server" /></td>
                    <td>递增量</td>
                    <td><asp:TextBox ID="txtStepAll" runat="server" Text="1" /></td>
                    <td>随机尾数位数</td>
                    <td><asp:TextBox ID="txtRandomAll" runat="server" Text="0" /></td>
                </tr>
                <tr>
                    <td>每个会员张数</td>
                    <td><asp:TextBox ID="txtVipNums" runat="server" /></td>
                    <td>发放门店</td>
                    <td><asp:TextBox ID="txtBranchAll" runat="server" ReadOnly="true" /><uc1:UCBranchNo ID="txtUcBranchNo" runat="server" /></td>
                    <td>状态</td>
                    <td>
                        <asp:DropDownList ID="ddlStatusAll" runat="server">
                            <asp:ListItem Text="已发布" Value="0" Selected="True" />
                        </asp:DropDownList>
                    </td>
                </tr>
                <tr>
                    <td>操作员</td>
                    <td><asp:TextBox ID="txtOperIdAll" runat="server" ReadOnly="true" /></td>
                    <td>操作时间</td>
                    <td><asp:TextBox ID="txtOperDateAll" runat="server" ReadOnly="true" /></td>
                    <td>有效期</td>
                    <td><uc1:UCCalendar ID="txtValidDateAll" runat="server" TwoDate="true" /></td>
                </tr>
            </table>
            <div id="divVipInfo">
                <asp:TextBox ID="txtVipSearch" runat="server" Text="关键字可输入会员ID、姓名、手机进行查询" Width="260px"
                    onfocus="if(this.value==this.defaultValue){this.value='';}" />
                卡类型 <uc1:UCBaseCode ID="txtCardType" runat="server" UCBaseType="MemberTypeNo" />
                <asp:Button ID="btnVipSearch" runat="server" Text="查询" OnClick="btnVipSearch_Click" />
                <input type="text" id="hideFileName" runat="server" style="display:none" />
                <asp:FileUpload ID="fileUploadItemNo" runat="server" onchange="SetFileName(this)" />
                <asp:Button ID="btnImport" runat="server" Text="导入会员" OnClientClick="return ImportVips();" />
                <asp:Button ID="Button1" runat="server" OnClick="Button1_Click" style="display:none" />
                <evm:GridViewEx ID="gvVipInfo" runat="server" OnBindData="gvVipInfo_Bind" AllowPaging="false">
                    <Columns>
                        <evm:TemplateFieldEx ColName="chk_select" HeaderText="选择">
                            <ItemTemplate><input type="checkbox" name="chkVip" value='<%# Eval("card_id") %>' /></ItemTemplate>
                        </evm:TemplateFieldEx>
                        <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="序号" />
                        <evm:BoundFieldEx DataField="card_id" ColName="card_id" HeaderText="会员ID" />
                        <evm:BoundFieldEx DataField="card_no" ColName="card_no" HeaderText="卡号" />
                        <evm:BoundFieldEx DataField="vip_name" ColName="vip_name" HeaderText="姓名" />
                        <evm:BoundFieldEx DataField="mobile" ColName="mobile" HeaderText="手机" />
                        <evm:BoundFieldEx DataField="type_name" ColName="type_name" HeaderText="卡类型" />
                        <evm:BoundFieldEx DataField="branch_name" ColName="branch_name" HeaderText="所属门店" />
                    </Columns>
                </evm:GridViewEx>
            </div>
            <asp:Button ID="btnSaveCreate" runat="server" Text="生成" OnClientClick="return CreateGift();" />
            <asp:Button ID="btnBackAll" runat="server" Text="返回" OnClientClick="history.back();return false;" />
        </ContentTemplate>
        <Triggers>
            <asp:PostBackTrigger ControlID="Button1" />
        </Triggers>
    </asp:UpdatePanel>
</asp:Content>
