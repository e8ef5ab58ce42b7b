<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Vip_ScoreRule" MasterPageFile="~/MasterPage.master" Title="积分规则" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<%@ Register Src="~/Controls/UCBaseCode.ascx" TagName="UCBaseCode" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        function byId(id) { return document.getElementById(id); }
        // The earning type (1-9) chosen by the rd1..rd9 radios: hidRDSel holds it, and the grid of types 4, 5-8 and 9 shows.
        function ChangeUI(t) {
            byId('<%= hidRDSel.ClientID %>').value = t;
            byId('<%= mydiv1.ClientID %>').style.display = t == '4' ? '' : 'none';
            byId('<%= mydiv2.ClientID %>').style.display = (t >= '5' && t <= '8') ? '' : 'none';
            byId('<%= mydiv3.ClientID %>').style.display = t == '9' ? '' : 'none';
        }
        function setEnable(radio, on) {
            for (var i = 2; i < arguments.length; i++) {
                var box = byId(arguments[i]);
                if (!box) continue;
                box.disabled = !on;
                var inputs = box.getElementsByTagName('input');
                for (var j = 0; j < inputs.length; j++) inputs[j].disabled = !on;
            }
        }
        function setEnable2(radio, t) {
            var boxes = ['<%= tb5.ClientID %>', '<%= tb6.ClientID %>', '<%= tb7.ClientID %>', '<%= tb8.ClientID %>', '<%= tb9.ClientID %>'];
            for (var i = 0; i < boxes.length; i++) byId(boxes[i]).disabled = true;
            for (var k = 2; k < arguments.length; k++) byId(arguments[k]).disabled = false;
            ChangeUI(t);
        }
        function SetWeekDisabled() {
            var on = byId('<%= Radio9.ClientID %>').checked;
            for (var i = 1; i <= 7; i++) byId('<%= Week.ClientID %>').getElementsByTagName('input')[i - 1].disabled = !on;
        }
        // The ticked weekdays go to hidweek as "1,3,7".
        function WeekChanged() {
            var days = [], boxes = byId('<%= Week.ClientID %>').getElementsByTagName('input');
            for (var i = 0; i < boxes.length; i++) if (boxes[i].checked) days.push(i + 1);
            byId('<%= hidweek.ClientID %>').value = days.join(',');
        }
        // A click on a rule row picks it for delete: hidNO1/hidNO3 the category/brand code, hidNO2 the range row's number.
        document.addEventListener('click', function (e) {
            var row = e.target.closest ? e.target.closest('tr') : null;
            var table = row ? row.closest('table') : null;
            if (!table || row.getElementsByTagName('td').length < 2) return;
            var m = /gv([123])$/.exec(table.id);
            if (!m) return;
            var hid = { '1': '<%= hidNO1.ClientID %>', '2': '<%= hidNO2.ClientID %>', '3': '<%= hidNO3.ClientID %>' }[m[1]];
            byId(hid).value = row.getElementsByTagName('td')[0].innerText.trim();
        });
    </script>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <div id="divQuery">
                <asp:TextBox ID="hidRDSel" runat="server" style="display:none" />
                <asp:Button ID="btnBind" runat="server" Text="刷新" OnClick="btnBind_Click" style="display:none" />
                <input type="hidden" id="scroll" runat="server" />
                <%-- Each option group starts with its "off" option checked, so every group is posted back. --%>
                <table>
                    <tr>
                        <td>会员卡等级</td>
                        <td><asp:DropDownList ID="ddlviptype" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlviptype_SelectedIndexChanged" /></td>
                    </tr>
                    <tr>
                        <td>记录会员消费额与积分</td>
                        <td><asp:RadioButton ID="Radio1" runat="server" GroupName="g1" Text="启用" /><asp:RadioButton ID="Radio1_2" runat="server" Checked="true" GroupName="g1" Text="不启用" /></td>
                    </tr>
                    <tr>
                        <td>每单按整数累加积分</td>
                        <td><asp:RadioButton ID="Radio2" runat="server" GroupName="g2" Text="启用" /><asp:RadioButton ID="Radio2_2" runat="server" Checked="true" GroupName="g2" Text="不启用" /></td>
                    </tr>
                    <tr>
                        <td>消费特价商品记积分</td>
                        <td>
                            <asp:RadioButton ID="Radio3" runat="server" GroupName="g3" Text="启用" AutoPostBack="true" OnCheckedChanged="Radio3_CheckedChanged" />
                            <asp:RadioButton ID="Radio3_2" runat="server" GroupName="g3" Text="不启用" AutoPostBack="true" OnCheckedChanged="Radio3_2_CheckedChanged" />
                        </td>
                    </tr>
                    <tr>
                        <td>手工折扣特价商品记积分</td>
                        <td><asp:RadioButton ID="Radio4" runat="server" GroupName="g4" Text="启用" /><asp:RadioButton ID="Radio4_2" runat="server" GroupName="g4" Text="不启用" /></td>
                    </tr>
                    <tr>
                        <td>买赠商品不积分</td>
                        <td><asp:RadioButton ID="Radio5" runat="server" GroupName="g5" Text="启用" /><asp:RadioButton ID="Radio5_2" runat="server" Checked="true" GroupName="g5" Text="不启用" /></td>
                    </tr>
                    <tr>
                        <td>单品积分</td>
                        <td>
                            <asp:RadioButtonList ID="rdoItem" runat="server" RepeatDirection="Horizontal">
                                <asp:ListItem Text="按单品积分值" Value="1" />
                                <asp:ListItem Text="按积分规则" Value="0" />
                            </asp:RadioButtonList>
                        </td>
                    </tr>
                    <tr>
                        <td>设置商品是否积分</td>
                        <td>
                            <asp:RadioButton ID="rbItemY" runat="server" GroupName="gi" Text="启用" AutoPostBack="true" OnCheckedChanged="rbItemY_CheckedChanged" />
                            <asp:RadioButton ID="rbItemN" runat="server" Checked="true" GroupName="gi" Text="不启用" AutoPostBack="true" OnCheckedChanged="rbItemN_CheckedChanged" />
                            <asp:DropDownList ID="ddlItemtype" runat="server">
                                <asp:ListItem Text="折扣率" Value="0" />
                                <asp:ListItem Text="毛利率" Value="1" />
                            </asp:DropDownList>
                            <asp:TextBox ID="txtItemRate" runat="server" Width="60px" />%
                        </td>
                    </tr>
                    <tr>
                        <td>会员使用购物券时不积分</td>
                        <td>
                            <asp:RadioButton ID="rbGWQScoreY" runat="server" GroupName="gq" Text="启用" AutoPostBack="true" OnCheckedChanged="rbGWQScoreY_CheckedChanged" />
                            <asp:RadioButton ID="rbGWQScoreN" runat="server" Checked="true" GroupName="gq" Text="不启用" AutoPostBack="true" OnCheckedChanged="rbGWQScoreN_CheckedChanged" />
                            <asp:DropDownList ID="ddlGWQScore" runat="server">
                                <asp:ListItem Text="整单不积分" Value="0" />
                                <asp:ListItem Text="购物券支付部分不积分" Value="1" />
                            </asp:DropDownList>
                        </td>
                    </tr>
                    <tr>
                        <td>会员生日倍数积分</td>
                        <td><asp:RadioButton ID="Radio6" runat="server" GroupName="g6" Text="启用" /><asp:RadioButton ID="Radio6_2" runat="server" Checked="true" GroupName="g6" Text="不启用" /> 倍数 <asp:TextBox ID="tb1" runat="server" Width="50px" /></td>
                    </tr>
                    <tr>
                        <td>会员生日所在月倍数积分</td>
                        <td><asp:RadioButton ID="Radio7" runat="server" GroupName="g7" Text="启用" /><asp:RadioButton ID="Radio7_2" runat="server" Checked="true" GroupName="g7" Text="不启用" /> 倍数 <asp:TextBox ID="tb3" runat="server" Width="50px" /></td>
                    </tr>
                    <tr>
                        <td>每月第几天倍数积分</td>
                        <td><asp:RadioButton ID="Radio8" runat="server" GroupName="g8" Text="启用" /><asp:RadioButton ID="Radio8_2" runat="server" Checked="true" GroupName="g8" Text="不启用" />
                            天数 <asp:TextBox ID="tb2" runat="server" Width="80px" /> 倍数 <asp:TextBox ID="tbVip" runat="server" Width="50px" /></td>
                    </tr>
                    <tr>
                        <td>每星期几倍数积分</td>
                        <td><asp:RadioButton ID="Radio9" runat="server" GroupName="g9" Text="启用" /><asp:RadioButton ID="Radio9_2" runat="server" Checked="true" GroupName="g9" Text="不启用" />
                            <span id="Week" runat="server" onclick="WeekChanged()">
                                <input type="checkbox" id="week1" runat="server" />一 <input type="checkbox" id="week2" runat="server" />二
                                <input type="checkbox" id="week3" runat="server" />三 <input type="checkbox" id="week4" runat="server" />四
                                <input type="checkbox" id="week5" runat="server" />五 <input type="checkbox" id="week6" runat="server" />六
                                <input type="checkbox" id="week7" runat="server" />日
                            </span>
                            <input type="hidden" id="hidweek" runat="server" />
                            倍数 <asp:TextBox ID="tb4" runat="server" Width="50px" /></td>
                    </tr>
                    <tr>
                        <td>父卡积分比率（子卡积1分，父卡积分）</td>
                        <td><asp:TextBox ID="tbfk" runat="server" Width="60px" /></td>
                    </tr>
                    <tr>
                        <td>首单赠送积分</td>
                        <td>
                            <asp:RadioButton ID="radScoreY" runat="server" GroupName="gs" Text="启用" AutoPostBack="true" OnCheckedChanged="radScore_OnCheckedChaged" />
                            <asp:RadioButton ID="radScoreN" runat="server" Checked="true" GroupName="gs" Text="不启用" AutoPostBack="true" OnCheckedChanged="radScore_OnCheckedChaged" />
                            <asp:TextBox ID="txtScoreVal" runat="server" Width="60px" />
                        </td>
                    </tr>
                </table>
                <table>
                    <tr><td><input type="radio" id="rd1" runat="server" name="jfType" />固定积分，按消费 <asp:TextBox ID="tb5" runat="server" Width="60px" /> 元积1分</td></tr>
                    <tr><td><input type="radio" id="rd2" runat="server" name="jfType" />消费次数积分，每次消费满 <asp:TextBox ID="tb6" runat="server" Width="60px" /> 元积 <asp:TextBox ID="tb7" runat="server" Width="60px" /> 分</td></tr>
                    <tr><td><input type="radio" id="rd3" runat="server" name="jfType" onclick="setEnable2(this,'3')" />按商品档案中的单品积分值积分</td></tr>
                    <tr><td><input type="radio" id="rd4" runat="server" name="jfType" />按各类别消费金额积分，其余类别消费 <asp:TextBox ID="tb8" runat="server" Width="60px" /> 元积1分</td></tr>
                    <tr><td>
                        <input type="radio" id="rd5" runat="server" name="jfType" onclick="setEnable2(this,'5')" />单笔消费金额区间积分
                        <input type="radio" id="rd6" runat="server" name="jfType" onclick="setEnable2(this,'6')" />单笔消费金额区间倍数积分
                        <input type="radio" id="rd7" runat="server" name="jfType" onclick="setEnable2(this,'7')" />累计消费金额区间积分
                        <input type="radio" id="rd8" runat="server" name="jfType" onclick="setEnable2(this,'8')" />累计消费金额区间倍数积分
                    </td></tr>
                    <tr><td><input type="radio" id="rd9" runat="server" name="jfType" />按品牌消费金额积分，其余品牌消费 <asp:TextBox ID="tb9" runat="server" Width="60px" /> 元积1分</td></tr>
                </table>
                <div id="mydiv1" runat="server">
                    类别 <uc1:UCBaseCode ID="ProType" runat="server" UCBaseType="ItemClass" />
                    消费 <asp:TextBox ID="txtProMoney" runat="server" Width="60px" /> 元积 <asp:TextBox ID="txtVipNum" runat="server" Width="40px" /> 分
                    <asp:Button ID="btnAdd1" runat="server" Text="添加" OnClick="btnAdd_Click" />
                    <asp:Button ID="btnDel1" runat="server" Text="删除" OnClick="btnDel_Click" />
                    <asp:TextBox ID="hidNO1" runat="server" style="display:none" />
                    <evm:GridViewEx ID="gv1" runat="server">
                        <Columns>
                            <evm:BoundFieldEx DataField="vip_item_cls" ColName="vip_item_cls" HeaderText="类别编码" />
                            <evm:BoundFieldEx DataField="item_name" ColName="item_name" HeaderText="类别名称" />
                            <evm:BoundFieldEx DataField="vip_amt" ColName="vip_amt" HeaderText="消费金额" GlobalFormat="Amount" />
                            <evm:BoundFieldEx DataField="vip_num" ColName="vip_num" HeaderText="积分" />
                        </Columns>
                    </evm:GridViewEx>
                </div>
                <div id="mydiv2" runat="server">
                    金额从 <asp:TextBox ID="txtCostDown" runat="server" Width="60px" /> 到 <asp:TextBox ID="txtCostUp" runat="server" Width="60px" />
                    每满 <asp:TextBox ID="txtCostMoney" runat="server" Width="60px" /> 元积1分
                    <asp:Button ID="btnAdd2" runat="server" Text="添加" OnClick="btnAdd_Click" />
                    <asp:Button ID="btnDel2" runat="server" Text="删除" OnClick="btnDel_Click" />
                    <asp:TextBox ID="hidNO2" runat="server" style="display:none" />
                    <evm:GridViewEx ID="gv2" runat="server">
                        <Columns>
                            <evm:BoundFieldEx DataField="flow_id" ColName="flow_id" HeaderText="序号" />
                            <evm:BoundFieldEx DataField="low_amt" ColName="low_amt" HeaderText="起始金额" GlobalFormat="Amount" />
                            <evm:BoundFieldEx DataField="high_amt" ColName="high_amt" HeaderText="结束金额" GlobalFormat="Amount" />
                            <evm:BoundFieldEx DataField="vip_amt" ColName="vip_amt" HeaderText="消费金额" GlobalFormat="Amount" />
                        </Columns>
                    </evm:GridViewEx>
                </div>
                <div id="mydiv3" runat="server">
                    品牌 <uc1:UCBaseCode ID="txtPP" runat="server" UCBaseType="Brand" />
                    消费 <asp:TextBox ID="txtPPMoney" runat="server" Width="60px" /> 元积 <asp:TextBox ID="txtPPVipNum" runat="server" Width="40px" /> 分
                    <asp:Button ID="btnAdd3" runat="server" Text="添加" OnClick="btnAdd_Click" />
                    <asp:Button ID="btnDel3" runat="server" Text="删除" OnClick="btnDel_Click" />
                    <asp:TextBox ID="hidNO3" runat="server" style="display:none" />
                    <evm:GridViewEx ID="gv3" runat="server">
                        <Columns>
                            <evm:BoundFieldEx DataField="vip_item_cls" ColName="vip_item_cls" HeaderText="品牌编码" />
                            <evm:BoundFieldEx DataField="item_name" ColName="item_name" HeaderText="品牌名称" />
                            <evm:BoundFieldEx DataField="vip_amt" ColName="vip_amt" HeaderText="消费金额" GlobalFormat="Amount" />
                            <evm:BoundFieldEx DataField="vip_num" ColName="vip_num" HeaderText="积分" />
                        </Columns>
                    </evm:GridViewEx>
                </div>
                <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
                <asp:Button ID="Button2" runat="server" Text="关闭" OnClientClick="parent.close();return false;" />
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
