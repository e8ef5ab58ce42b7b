<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Wsm_WholesaleSetting" MasterPageFile="~/ProCode/SettingPage.Master" Title="批发设置" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CPHSettingDetail" runat="server">
<div id="divQuery">
<table class="setting">
    <tr><td>自动生成客户编码（编码位数/顺序号步长/前缀）</td><td><asp:RadioButton ID="rdoSupNoY" runat="server" GroupName="rdoSupNo" Text="启用" AutoPostBack="true" OnCheckedChanged="rdoSupNoY_CheckedChanged" /> <asp:RadioButton ID="rdoSupNoN" runat="server" GroupName="rdoSupNo" Text="不启用" AutoPostBack="true" OnCheckedChanged="rdoSupNoN_CheckedChanged" /> <asp:TextBox ID="txtSubNo" runat="server" /> <asp:TextBox ID="txtSubNum" runat="server" /> <asp:DropDownList ID="ddlPris" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPris_SelectedIndexChanged"><asp:ListItem Value="0" Text="固定编码" /><asp:ListItem Value="1" Text="区域编码" /></asp:DropDownList> <div id="divSub1" runat="server"><asp:TextBox ID="txtPreNum1" runat="server" /></div> <div id="divSub2" runat="server"><asp:TextBox ID="txtPreNum2" runat="server" /></div></td></tr>
    <tr><td>客户名称不能重复</td><td><asp:RadioButton ID="rdoCustNameY" runat="server" GroupName="rdoCustName" Text="启用" /> <asp:RadioButton ID="rdoCustNameN" runat="server" GroupName="rdoCustName" Text="不启用" /></td></tr>
    <tr><td>批发订单有效天数</td><td><asp:TextBox ID="txtSheetDate" runat="server" /></td></tr>
    <tr><td>按批发销售单退货</td><td><asp:RadioButton ID="rdoSheetExitY" runat="server" GroupName="rdoSheetExit" Text="启用" /> <asp:RadioButton ID="rdoSheetExitN" runat="server" GroupName="rdoSheetExit" Text="不启用" /></td></tr>
    <tr><td>按批发订单销售</td><td><asp:RadioButton ID="rdoSheetPurY" runat="server" GroupName="rdoSheetPur" Text="启用" /> <asp:RadioButton ID="rdoSheetPurN" runat="server" GroupName="rdoSheetPur" Text="不启用" /></td></tr>
    <tr><td>销售价低于成本价时提示</td><td><asp:RadioButton ID="rdoPrice2Y" runat="server" GroupName="rdoPrice2" Text="启用" /> <asp:RadioButton ID="rdoPrice2N" runat="server" GroupName="rdoPrice2" Text="不启用" /></td></tr>
    <tr><td>允许营业执号重复</td><td><asp:RadioButton ID="rdoShopCard2Y" runat="server" GroupName="rdoShopCard2" Text="启用" /> <asp:RadioButton ID="rdoShopCard2N" runat="server" GroupName="rdoShopCard2" Text="不启用" /></td></tr>
    <tr><td>批发销售按金额计算售价</td><td><asp:RadioButton ID="rdoNum1Y" runat="server" GroupName="rdoNum1" Text="启用" /> <asp:RadioButton ID="rdoNum1N" runat="server" GroupName="rdoNum1" Text="不启用" /></td></tr>
    <tr><td>批发销售库存不足时不允许审核</td><td><asp:RadioButton ID="rdoStockNumY" runat="server" GroupName="rdoStockNum" Text="启用" /> <asp:RadioButton ID="rdoStockNumN" runat="server" GroupName="rdoStockNum" Text="不启用" /></td></tr>
    <tr><td>批发销售是否显示[预售数量]</td><td><asp:RadioButton ID="rdopresellqtyY" runat="server" GroupName="rdopresellqty" Text="启用" /> <asp:RadioButton ID="rdopresellqtyN" runat="server" GroupName="rdopresellqty" Text="不启用" /></td></tr>
    <tr><td>连锁客户管理方式</td><td><asp:RadioButton ID="rdoAdmCustomer1" runat="server" GroupName="rdoAdmCustomer" Text="共享所有客户信息" /> <asp:RadioButton ID="rdoAdmCustomer2" runat="server" GroupName="rdoAdmCustomer" Text="独立管理客户信息" /> <asp:RadioButton ID="rdoAdmCustomer3" runat="server" GroupName="rdoAdmCustomer" Text="共享总部客户信息" /></td></tr>
    <tr><td>总部可直接为门店批发出库或退货</td><td><asp:RadioButton ID="rdoHeadquartersY" runat="server" GroupName="rdoHeadquarters" Text="启用" /> <asp:RadioButton ID="rdoHeadquartersN" runat="server" GroupName="rdoHeadquarters" Text="不启用" /></td></tr>
    <tr><td>批发业务可使用会员卡积分</td><td><asp:RadioButton ID="rdoWMusevipY" runat="server" GroupName="rdoWMusevip" Text="启用" /> <asp:RadioButton ID="rdoWMusevipN" runat="server" GroupName="rdoWMusevip" Text="不启用" /></td></tr>
</table>
<div class="buttons">
    <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
    <asp:Button ID="btnDefault" runat="server" Text="还原默认" OnClick="btnDefault_Click" />
    <asp:Button ID="Button2" runat="server" Text="关闭" OnClientClick="window.close();return false;" />
</div>
</div>
</asp:Content>
