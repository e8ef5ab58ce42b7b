<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Adm_OperatorDetail" Title="操作员" %>
<%@ Register Src="~/Controls/UCBaseCode.ascx" TagName="UCBaseCode" TagPrefix="uc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>操作员</title>
</head>
<body>
    <script type="text/javascript">
        // After a post-back the basic data tab shows, unless the button that posted shows another one after it.
        function activeThisTab() { TabShowDiv('divBlock1', 'btnOperatorInfo'); }
        // "Save and go on adding": the next operator starts with the flags cleared; keepStatusType 1 keeps the cashier flag.
        function SetCheckedStatus(opt) {
            var boxes = document.querySelectorAll('#divBlock1 input[type=checkbox]');
            for (var i = 0; i < boxes.length; i++)
                if (!(opt && opt.keepStatusType == 1 && boxes[i].id == '<%= cbCashierFlag.ClientID %>')) boxes[i].checked = false;
        }
    </script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
        <h3><asp:Label ID="lblTitle" runat="server" Text="新增操作员" /></h3>
        <div>
            <asp:Button ID="btnOperatorInfo" runat="server" Text="基本信息" OnClick="btnOperatorInfo_Click" />
            <asp:Button ID="btnPriceGrant" runat="server" Text="价格权限" OnClick="btnPriceGrant_Click" />
            <asp:Button ID="btnDataGrant" runat="server" Text="数据权限" OnClick="btnDataGrant_Click" />
            <asp:Button ID="btnPosGrant" runat="server" Text="POS权限" OnClick="btnPosGrant_Click" />
            <asp:Button ID="btnMacGrant" runat="server" Text="计算机标识" OnClick="btnMacGrant_Click" />
            <asp:Button ID="btnMobileGrant" runat="server" Text="手机权限" OnClick="btnMobileGrant_Click" />
        </div>
        <div id="divBlock1">
            <table>
                <tr><td>编码</td><td><asp:TextBox ID="txtOperatorID" runat="server" MaxLength="4" /></td>
                    <td>名称</td><td><asp:TextBox ID="txtOperatorName" runat="server" /></td></tr>
                <tr><td>密码</td><td><asp:TextBox ID="txtOperatorPwd" runat="server" TextMode="Password" /></td>
                    <td><asp:Label ID="lblConfirmPwd" runat="server" Text="二级密码" /></td><td><asp:TextBox ID="txtConfirmPwd" runat="server" /></td></tr>
                <tr><td>角色</td><td><uc1:UCBaseCode ID="txtRole" runat="server" UCBaseType="SYS_Role" HidButtonID="btnHid" /></td>
                    <td>区域</td><td><uc1:UCBaseCode ID="txtBranchArea" runat="server" UCBaseType="BranchArea" /></td></tr>
                <tr><td>机构</td><td><uc1:UCBaseCode ID="txtBranchNo" runat="server" UCBaseType="Branch" HidButtonID="hidGetArea" /></td>
                    <td>状态</td><td><asp:DropDownList ID="ddlOperStatus" runat="server"><asp:ListItem Value="正常" Text="正常" /><asp:ListItem Value="停用" Text="停用" /></asp:DropDownList></td></tr>
                <tr><td>整单折扣</td><td><asp:TextBox ID="txtDiscount" runat="server" /></td>
                    <td>最后修改</td><td><asp:TextBox ID="txtLastTime" runat="server" ReadOnly="true" /></td></tr>
                <tr><td>单品折让</td><td><asp:TextBox ID="txtCashierDctOne" runat="server" /></td>
                    <td>整单折让</td><td><asp:TextBox ID="txtCashierDctAll" runat="server" /></td></tr>
                <tr><td>手机</td><td><asp:TextBox ID="txtOperatorMobile" runat="server" /></td>
                    <td>OpenId</td><td><asp:TextBox ID="txtOpenId" runat="server" /></td></tr>
                <tr><td>列设置来源</td><td><uc1:UCBaseCode ID="srcOperId" runat="server" UCBaseType="User" /></td>
                    <td><asp:CheckBox ID="ckSaleman" runat="server" Text="关联营销员" AutoPostBack="true" OnCheckedChanged="ckSaleman_CheckedChanged" /></td>
                    <td><uc1:UCBaseCode ID="ucSaleman" runat="server" UCBaseType="SaleMan" /></td></tr>
                <tr><td colspan="4">
                    <asp:CheckBox ID="cbCashierFlag" runat="server" Text="收银员" AutoPostBack="true" OnCheckedChanged="cbCashierFlag_CheckedChanged" />
                    <asp:CheckBox ID="cbMacApprovalFlag" runat="server" Text="限定计算机登录" AutoPostBack="true" OnCheckedChanged="cbMacApprovalFlag_CheckedChanged" />
                    <asp:CheckBox ID="cbStockFlag" runat="server" Text="收银员护照" />
                    <asp:CheckBox ID="cbOtherStockFlag" runat="server" Text="超权限护照" />
                    <asp:CheckBox ID="chkAudit" runat="server" Text="审核" />
                    <asp:CheckBox ID="cbWxSaoMa" runat="server" Text="微信扫码登录" />
                    <asp:CheckBox ID="chkapplogin" runat="server" Text="APP登录" />
                    <asp:CheckBox ID="ckbDecFlag" runat="server" Text="决策" />
                    <asp:CheckBox ID="ckbHomeDr" runat="server" Text="首页数据" />
                    <asp:CheckBox ID="ckbAlterMemberSalesperson" runat="server" Text="修改会员营业员" />
                    <asp:CheckBox ID="ckSuperFlag" runat="server" Text="超级用户" Visible="false" AutoPostBack="true" OnCheckedChanged="ckSuperFlag_CheckedChanged" />
                    <asp:Button ID="releaseWxBindBtn" runat="server" Text="解除绑定" OnClick="btn_ReleaseWxBinding_Click" />
                </td></tr>
            </table>
        </div>
        <div id="divBlock2">
            <asp:CheckBox ID="r1" runat="server" Text="进价" /><asp:CheckBox ID="r2" runat="server" Text="售价" /><asp:CheckBox ID="r3" runat="server" Text="批发价" />
            <asp:CheckBox ID="r4" runat="server" Text="会员价" /><asp:CheckBox ID="r5" runat="server" Text="配送价" /><asp:CheckBox ID="r6" runat="server" Text="最低售价" />
        </div>
        <div id="divBlock3">
            <asp:CheckBox ID="chkUseDataGrant" runat="server" Text="启用数据权限" />
            <asp:DropDownList ID="ddlDataGrantType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlDataGrantType_SelectedIndexChanged">
                <asp:ListItem Value="0" Text="按类别" />
                <asp:ListItem Value="1" Text="按品牌" />
            </asp:DropDownList>
            <asp:GridView ID="gvDataGrantType" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvDataGrantType_OnRowDataBound">
                <Columns>
                    <asp:TemplateField HeaderText="选择">
                        <ItemTemplate>
                            <input type="checkbox" id="chkDataGrant" runat="server" value='<%# Eval("nos") %>' />
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="nos" HeaderText="编码" />
                    <asp:BoundField DataField="names" HeaderText="名称" />
                </Columns>
            </asp:GridView>
        </div>
        <div id="divBlock4">
            <table>
                <tr><td><input type="checkbox" id="cb1" runat="server" />权限1</td><td><input type="checkbox" id="cb2" runat="server" />权限2</td><td><input type="checkbox" id="cb3" runat="server" />权限3</td><td><input type="checkbox" id="cb4" runat="server" />权限4</td><td><input type="checkbox" id="cb5" runat="server" />权限5</td><td><input type="checkbox" id="cb6" runat="server" />权限6</td></tr>
                <tr><td><input type="checkbox" id="cb7" runat="server" />权限7</td><td><input type="checkbox" id="cb8" runat="server" />权限8</td><td><input type="checkbox" id="cb9" runat="server" />权限9</td><td><input type="checkbox" id="cb10" runat="server" />权限10</td><td><input type="checkbox" id="cb11" runat="server" />权限11</td><td><input type="checkbox" id="cb12" runat="server" />权限12</td></tr>
                <tr><td><input type="checkbox" id="cb13" runat="server" />权限13</td><td><input type="checkbox" id="cb14" runat="server" />权限14</td><td><input type="checkbox" id="cb15" runat="server" />权限15</td><td><input type="checkbox" id="cb16" runat="server" />权限16</td><td><input type="checkbox" id="cb17" runat="server" />权限17</td><td><input type="checkbox" id="cb18" runat="server" />权限18</td></tr>
                <tr><td><input type="checkbox" id="cb19" runat="server" />权限19</td><td><input type="checkbox" id="cb20" runat="server" />权限20</td><td><input type="checkbox" id="cb21" runat="server" />权限21</td><td><input type="checkbox" id="cb22" runat="server" />权限22</td><td><input type="checkbox" id="cb23" runat="server" />权限23</td><td><input type="checkbox" id="cb24" runat="server" />权限24</td></tr>
                <tr><td><input type="checkbox" id="cb25" runat="server" />权限25</td><td><input type="checkbox" id="cb26" runat="server" />权限26</td><td><input type="checkbox" id="cb27" runat="server" />权限27</td><td><input type="checkbox" id="cb28" runat="server" />权限28</td><td><input type="checkbox" id="cb29" runat="server" />权限29</td><td><input type="checkbox" id="cb30" runat="server" />权限30</td></tr>
                <tr><td><input type="checkbox" id="cb32" runat="server" />权限32</td><td><input type="checkbox" id="cb33" runat="server" />权限33</td><td><input type="checkbox" id="cb34" runat="server" />权限34</td><td><input type="checkbox" id="cb35" runat="server" />权限35</td><td><input type="checkbox" id="cb36" runat="server" />权限36</td><td><input type="checkbox" id="cb37" runat="server" />权限37</td></tr>
                <tr><td><input type="checkbox" id="cb38" runat="server" />权限38</td><td id="td39" runat="server"><input type="checkbox" id="cb39" runat="server" />权限39</td><td><input type="checkbox" id="cb40" runat="server" />权限40</td><td><input type="checkbox" id="cb41" runat="server" />权限41</td><td><input type="checkbox" id="cb42" runat="server" />权限42</td><td><input type="checkbox" id="cb43" runat="server" />权限43</td></tr>
                <tr><td><input type="checkbox" id="cb44" runat="server" />权限44</td><td><input type="checkbox" id="cb45" runat="server" />权限45</td><td><input type="checkbox" id="cb46" runat="server" />权限46</td><td><input type="checkbox" id="cb50" runat="server" />权限50</td></tr>
            </table>
        </div>
        <div id="divBlock5">
            <asp:GridView ID="gvMacGrant" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvMacGrant_OnRowDataBound">
                <Columns>
                    <asp:TemplateField HeaderText="选择">
                        <ItemTemplate>
                            <input type="checkbox" id="chkMacGrant" runat="server" value='<%# Eval("mac_addr") %>' />
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="mac_name" HeaderText="计算机名" />
                    <asp:BoundField DataField="mac_addr" HeaderText="计算机标识" />
                </Columns>
            </asp:GridView>
        </div>
        <div id="divBlock6">
            <asp:CheckBox ID="cbsale" runat="server" Text="当日销售" /><asp:CheckBox ID="cbsumguest" runat="server" Text="销售汇总" />
            <asp:CheckBox ID="cbavgguest" runat="server" Text="客单平均" /><asp:CheckBox ID="cbvipguest" runat="server" Text="新增客户" />
            <asp:CheckBox ID="cbgross" runat="server" Text="当月毛利" /><asp:CheckBox ID="cbguossamount" runat="server" Text="门店毛利" />
            <asp:CheckBox ID="cbguossma" runat="server" Text="年累计销售" /><asp:CheckBox ID="cbsalezoushi" runat="server" Text="销售趋势" />
        </div>
        <div>
            <asp:CheckBox ID="cbxAdd" runat="server" Text="保存后继续新增" />
            <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
            <asp:Button ID="btnClose" runat="server" Text="关闭" OnClick="btnClose_Click" />
            <span style="display:none">
                <asp:Button ID="btnHid" runat="server" OnClick="btnHid_Click" />
                <asp:Button ID="hidGetArea" runat="server" OnClick="hidGetArea_Click" />
                <asp:HiddenField ID="hidRefreshid" runat="server" /><asp:HiddenField ID="HisSave" runat="server" />
                <asp:TextBox ID="OPSTATE" runat="server" /><asp:TextBox ID="hidoperId" runat="server" /><asp:TextBox ID="hidbranchtype" runat="server" />
            </span>
        </div>
    </form>
</body>
</html>
