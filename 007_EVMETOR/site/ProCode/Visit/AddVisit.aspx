<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Visit_AddVisit" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<%@ Register Src="~/Controls/UCBaseCode.ascx" TagName="UCBaseCode" TagPrefix="uc1" %>
<%@ Register Src="~/Controls/UCCalendar.ascx" TagName="UCCalendar" TagPrefix="uc1" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>会员回访-会员选择</title>
    <script type="text/javascript">
        // The three ways to choose members, one tab each.
        function TabShowDiv(div, btn) {
            for (var i = 1; i <= 3; i++) document.getElementById('divBlock' + i).style.display = 'divBlock' + i == div ? '' : 'none';
        }
        function ShowIsDiv(n, btn) {
            TabShowDiv('divBlock' + n, btn);
            document.getElementById('hidSelectID').value = n;
            return false;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <asp:Button ID="btnAllVip" runat="server" Text="全部会员" />
                <asp:Button ID="btnSaleVip" runat="server" Text="消费会员" />
                <asp:Button ID="btnPreVip" runat="server" Text="预设条件" />
                <div id="divBlock1">
                    会员类型 <asp:DropDownList ID="ddlVipType" runat="server" />
                    性别 <asp:DropDownList ID="ddlSex" runat="server"><asp:ListItem Text="全部" Value="全部" /><asp:ListItem Text="男" Value="男" /><asp:ListItem Text="女" Value="女" /></asp:DropDownList>
                    卡号 <asp:TextBox ID="txtVipNo" runat="server" />
                    <asp:Button ID="btnSelectVip" runat="server" Text="查询" OnClick="btnSelectVip_Click" />
                    <evm:GridViewEx ID="gvVipInfo" runat="server" OnBindData="gvVipInfo_Bind" AllowPaging="true" PageSize="20">
                    <Columns>
                        <evm:TemplateFieldEx ColName="chk" HeaderText="选择">
                            <ItemTemplate><asp:CheckBox ID="chkColor" runat="server" /></ItemTemplate>
                        </evm:TemplateFieldEx>
                        <evm:BoundFieldEx DataField="card_id" ColName="card_id" HeaderText="会员卡号" />
                        <evm:BoundFieldEx DataField="card_no" ColName="card_no" HeaderText="卡面号" />
                        <evm:BoundFieldEx DataField="vip_name" ColName="vip_name" HeaderText="姓名" />
                        <evm:BoundFieldEx DataField="vip_sex" ColName="vip_sex" HeaderText="性别" />
                        <evm:BoundFieldEx DataField="vip_tel" ColName="vip_tel" HeaderText="电话" />
                        <evm:BoundFieldEx DataField="mobile" ColName="mobile" HeaderText="手机" />
                    </Columns>
                </evm:GridViewEx>
                </div>
                <div id="divBlock2" style="display:none">
                    会员类型 <asp:DropDownList ID="ddlVip2" runat="server" />
                    性别 <asp:DropDownList ID="ddlSex2" runat="server"><asp:ListItem Text="全部" Value="全部" /><asp:ListItem Text="男" Value="男" /><asp:ListItem Text="女" Value="女" /></asp:DropDownList>
                    类别 <uc1:UCBaseCode ID="txtItemCls" runat="server" UCBaseType="ItemClass" />
                    品牌 <uc1:UCBaseCode ID="txtBrand" runat="server" UCBaseType="Brand" />
                    <asp:TextBox ID="txtShowItem" runat="server" style="display:none" />
                    <asp:Button ID="btnNO" runat="server" Text="..." UseSubmitBehavior="false" OnClientClick="return false;" style="display:none" />
                    商品 <asp:TextBox ID="txtItemNo" runat="server" AutoPostBack="true" OnTextChanged="txtItemNo_TextChanged" />
                    <asp:ImageButton ID="imgBtnItem" runat="server" AlternateText="..." OnClientClick="return false;" />
                    <asp:TextBox ID="txtItemName" runat="server" ReadOnly="true" />
                    消费日期 <uc1:UCCalendar ID="txtSaleDate" runat="server" />
                    <asp:Button ID="btnSelectVip2" runat="server" Text="查询" OnClick="btnSelectVip2_Click" />
                    <evm:GridViewEx ID="gvVipInfo2" runat="server" OnBindData="gvVipInfo2_Bind" AllowPaging="true" PageSize="20">
                    <Columns>
                        <evm:TemplateFieldEx ColName="chk" HeaderText="选择">
                            <ItemTemplate><asp:CheckBox ID="chkColor" runat="server" /></ItemTemplate>
                        </evm:TemplateFieldEx>
                        <evm:BoundFieldEx DataField="card_id" ColName="card_id" HeaderText="会员卡号" />
                        <evm:BoundFieldEx DataField="card_no" ColName="card_no" HeaderText="卡面号" />
                        <evm:BoundFieldEx DataField="vip_name" ColName="vip_name" HeaderText="姓名" />
                        <evm:BoundFieldEx DataField="vip_sex" ColName="vip_sex" HeaderText="性别" />
                        <evm:BoundFieldEx DataField="vip_tel" ColName="vip_tel" HeaderText="电话" />
                        <evm:BoundFieldEx DataField="mobile" ColName="mobile" HeaderText="手机" />
                    </Columns>
                </evm:GridViewEx>
                </div>
                <div id="divBlock3" style="display:none">
                    会员类型 <asp:DropDownList ID="ddlVipType3" runat="server" />
                    性别 <asp:DropDownList ID="ddlSex3" runat="server"><asp:ListItem Text="全部" Value="全部" /><asp:ListItem Text="男" Value="男" /><asp:ListItem Text="女" Value="女" /></asp:DropDownList>
                    <br />
                    <%-- One option starts checked, so the group is always posted back. --%>
                    <asp:RadioButton ID="rdoVipBirth" runat="server" GroupName="pre" Checked="true" OnCheckedChanged="rdoVipBirth_CheckedChanged" />
                    <asp:Label ID="lblVipBirth" runat="server" Text="生日在以后天数内" /> <asp:TextBox ID="txtVipBirth" runat="server" Width="50px" />
                    <asp:RadioButton ID="rdoVipSale" runat="server" GroupName="pre" OnCheckedChanged="rdoVipSale_CheckedChanged" />
                    <asp:Label ID="lblVipSale" runat="server" Text="未消费天数" /> <asp:TextBox ID="txtVipSale" runat="server" Width="50px" />
                    <asp:RadioButton ID="rdoVipMoney" runat="server" GroupName="pre" OnCheckedChanged="rdoVipMoney_CheckedChanged" />
                    <asp:Label ID="lblVipMoney" runat="server" Text="累计消费金额不少于" /> <asp:TextBox ID="txtVipMoney" runat="server" Width="70px" />
                    <asp:RadioButton ID="rdoVipScore" runat="server" GroupName="pre" OnCheckedChanged="rdoVipScore_CheckedChanged" />
                    <asp:Label ID="lblVipScore" runat="server" Text="积分不少于" /> <asp:TextBox ID="txtVipScore" runat="server" Width="70px" />
                    <asp:RadioButton ID="rdoVipNew" runat="server" GroupName="pre" />
                    <asp:Label ID="lblVipNew" runat="server" Text="新会员天数" /> <asp:TextBox ID="txtVipNew" runat="server" Width="50px" />
                    未消费天数 <asp:TextBox ID="txtVipLast" runat="server" Width="50px" />
                    <asp:Button ID="btnVipPre" runat="server" Text="查询" OnClick="btnVipPre_Click" />
                    <evm:GridViewEx ID="gvVipInfo3" runat="server" OnBindData="gvVipInfo3_Bind" AllowPaging="true" PageSize="20">
                    <Columns>
                        <evm:TemplateFieldEx ColName="chk" HeaderText="选择">
                            <ItemTemplate><asp:CheckBox ID="chkColor" runat="server" /></ItemTemplate>
                        </evm:TemplateFieldEx>
                        <evm:BoundFieldEx DataField="card_id" ColName="card_id" HeaderText="会员卡号" />
                        <evm:BoundFieldEx DataField="card_no" ColName="card_no" HeaderText="卡面号" />
                        <evm:BoundFieldEx DataField="vip_name" ColName="vip_name" HeaderText="姓名" />
                        <evm:BoundFieldEx DataField="vip_sex" ColName="vip_sex" HeaderText="性别" />
                        <evm:BoundFieldEx DataField="vip_tel" ColName="vip_tel" HeaderText="电话" />
                        <evm:BoundFieldEx DataField="mobile" ColName="mobile" HeaderText="手机" />
                    </Columns>
                </evm:GridViewEx>
                </div>
                <span id="spanDiv" runat="server"></span>
                <asp:Button ID="btnSelectOK" runat="server" Text="确定" OnClick="btnSelectOK_Click" />
                <asp:Button ID="btnClose" runat="server" Text="关闭" OnClick="btnClose_Click" />
                <asp:TextBox ID="hidBtnState" runat="server" style="display:none" />
                <asp:TextBox ID="hidCardID" runat="server" style="display:none" />
                <asp:TextBox ID="hidOPSTATE" runat="server" style="display:none" />
                <asp:TextBox ID="hidSocialIdIsChanged" runat="server" style="display:none" />
                <asp:TextBox ID="hidChkRow" runat="server" style="display:none" />
                <asp:TextBox ID="hidSelectID" runat="server" style="display:none" />
                <asp:TextBox ID="SelItem" runat="server" style="display:none" />
                <asp:HiddenField ID="hidNO" runat="server" />
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
