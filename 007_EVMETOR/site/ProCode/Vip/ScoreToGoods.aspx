<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Vip_ScoreToGoods" MasterPageFile="~/MasterPage.master" Title="积分冲减/兑换" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <style type="text/css">.hideCol { display: none; }</style>
    <script type="text/javascript">
        function byId(id) { return document.getElementById(id); }
        function showhidden_name(show, hide) { }
        function OpenSelectItemBarcode(itemNo, rowId, gridId) { }
        // The ticked gifts, one of each: SelItem "item_no,item_barcode,1,points|..." and their points in tbScore.
        function SumGoods() {
            var table = byId('<%= gvList.ClientID %>'), items = '', total = 0, any = false;
            if (table) {
                var rows = table.getElementsByTagName('tr');
                for (var i = 0; i < rows.length; i++) {
                    var c = rows[i].getElementsByTagName('td');
                    if (c.length < 6) continue;
                    var box = c[0].getElementsByTagName('input')[0];
                    if (!box || !box.checked) continue;
                    var points = Number(c[5].innerText.trim()) || 0;
                    items += c[1].innerText.trim() + ',' + c[3].innerText.trim() + ',1,' + points + '|';
                    total += points;
                    any = true;
                }
            }
            byId('<%= SelItem.ClientID %>').value = items;
            byId('<%= tbScore.ClientID %>').value = any ? total : '';
            byId('<%= cbGoods.ClientID %>').checked = any;
        }
        // Deduct the points typed in "score", or redeem the ticked gifts, through the page's DoScoreDec.
        function DoScore() {
            var goods = byId('<%= cbGoods.ClientID %>').checked;
            var prm = {
                VipNo: byId('<%= txtCondition.ClientID %>').value, VipPwd: byId('<%= txtPwd.ClientID %>').value,
                IsCbGood: goods ? 'true' : 'false', ItemStr: byId('<%= SelItem.ClientID %>').value,
                UseScore: goods ? byId('<%= tbScore.ClientID %>').value : byId('<%= score.ClientID %>').value,
                Memo: byId('<%= memo.ClientID %>').value
            };
            ProCode_Vip_ScoreToGoods.DoScoreDec(prm, function (res) {
                if (res.error) { alert(res.error.Message); return; }
                if (res.value.Statues == 1) {
                    alert('操作成功！');
                    byId('<%= btnQuery.ClientID %>').click();
                } else {
                    alert(res.value.Message);
                }
            });
        }
    </script>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <span id="sp_basic" runat="server">
                <asp:Image ID="Image8" runat="server" AlternateText="" Visible="false" />
                <asp:DropDownList ID="ddlCondition" runat="server">
                    <asp:ListItem Text="会员卡号" Value="card_id" />
                </asp:DropDownList>
                <asp:TextBox ID="txtCondition" runat="server" />
                <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
                <asp:Button ID="btnZero" runat="server" Text="" OnClick="btnZero_Click" style="display:none" />
                <asp:HiddenField ID="hidOpenZeroChange" runat="server" />
            </span>
            <table>
                <tr>
                    <td>卡号</td><td><asp:TextBox ID="card_id" runat="server" ReadOnly="true" /></td>
                    <td>卡面号</td><td><asp:TextBox ID="card_no" runat="server" ReadOnly="true" /></td>
                    <td>卡类型</td><td><asp:TextBox ID="cardtype" runat="server" ReadOnly="true" /></td>
                </tr>
                <tr>
                    <td>姓名</td>
                    <td><asp:TextBox ID="vip_name" runat="server" /><asp:TextBox ID="vip_name_hidden" runat="server" style="display:none" /></td>
                    <td>累计积分</td><td><asp:TextBox ID="acc_num" runat="server" ReadOnly="true" /></td>
                    <td>当前积分</td><td><asp:TextBox ID="now_acc_num" runat="server" ReadOnly="true" /><asp:TextBox ID="now_acc_num_2" runat="server" style="display:none" /></td>
                </tr>
                <tr>
                    <td>卡状态</td><td><asp:TextBox ID="card_status" runat="server" ReadOnly="true" /></td>
                    <td>会员密码</td><td><asp:TextBox ID="txtPwd" runat="server" TextMode="Password" /><asp:TextBox ID="card_pwd" runat="server" style="display:none" /></td>
                    <td>冲减积分</td><td><asp:TextBox ID="score" runat="server" /></td>
                </tr>
                <tr>
                    <td>备注</td><td colspan="3"><asp:TextBox ID="memo" runat="server" Width="300px" /></td>
                    <td><input type="checkbox" id="cbGoods" runat="server" />兑换礼品</td>
                    <td>兑换积分 <asp:TextBox ID="tbScore" runat="server" ReadOnly="true" Width="80px" /></td>
                </tr>
            </table>
            <input type="button" value="冲减/兑换" onclick="DoScore()" />
            <asp:TextBox ID="tbStatus" runat="server" style="display:none" />
            <asp:TextBox ID="tbParam" runat="server" style="display:none" />
            <asp:TextBox ID="hidNotCheckMod" runat="server" style="display:none" />
            <asp:TextBox ID="hidItemBatch" runat="server" style="display:none" />
            <asp:TextBox ID="SelID" runat="server" style="display:none" />
            <asp:TextBox ID="SelItem" runat="server" style="display:none" />
            <evm:GridViewEx ID="gvList" runat="server" OnRowDataBound="gvList_RowDataBound" OnCellEdit="gvList_CellEdit">
                <Columns>
                    <evm:TemplateFieldEx ColName="sel" HeaderText="选择">
                        <ItemTemplate><input type="checkbox" onclick="SumGoods()" /></ItemTemplate>
                    </evm:TemplateFieldEx>
                    <evm:BoundFieldEx DataField="item_no" ColName="item_no" HeaderText="礼品编码" />
                    <evm:BoundFieldEx DataField="item_name" ColName="item_name" HeaderText="礼品名称" />
                    <evm:BoundFieldEx DataField="item_barcode" ColName="item_barcode" HeaderText="条码" />
                    <evm:BoundFieldEx DataField="vg_num" ColName="vg_num" HeaderText="数量" />
                    <evm:BoundFieldEx DataField="vg_vip_num" ColName="vg_vip_num" HeaderText="兑换积分" />
                    <evm:TemplateFieldEx ColName="stock_type" HeaderText="计价方式">
                        <ItemTemplate><%# Eval("stock_type") %></ItemTemplate>
                    </evm:TemplateFieldEx>
                    <evm:EditCellField DataField="produce_date" ColName="produce_date" HeaderText="生产日期" />
                    <evm:EditCellField DataField="valid_date" ColName="valid_date" HeaderText="有效期" />
                </Columns>
            </evm:GridViewEx>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
