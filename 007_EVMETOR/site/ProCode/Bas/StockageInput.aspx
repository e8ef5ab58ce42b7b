<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Bas_StockageInput" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControlNew" TagPrefix="evmn" %>
<%@ Register Src="~/Controls/UCBranchNo.ascx" TagName="UCBranchNo" TagPrefix="uc1" %>
<%@ Register Src="~/Controls/UCItemPlace.ascx" TagName="UCItemPlace" TagPrefix="uc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>存量指标</title>
</head>
<body>
    <script type="text/javascript">
        // The picker of an editable cell (EditClickCellField): a row click hands the item number to SetCellItem, which
        // writes it into the cell's box and posts the change as typing it would.
        function PopWindow(url, features, txtId) {
            window.open(url + (url.indexOf('?') < 0 ? '?' : '&') + 'callback=SetCellItem&callbackArgs=' + encodeURIComponent("'" + txtId + "'"), 'stockagepop',
                'width=780,height=520,resizable=yes,scrollbars=yes');
        }
        function SetCellItem(txtId, code) { var box = document.getElementById(txtId); box.value = code; box.onchange(); }
        function Print() {
            window.open('<%= ResolveUrl("~/RdlcDoc/ReportShow.aspx") %>?ReportName=StockageInput&menuId=<%= HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(Request.QueryString["menuId"] ?? "")) %>',
                'newwindow', 'resizable=yes,scrollbars=yes');
        }
        function GoBack() { window.location.href = document.getElementById('hidReturnUrl').value; }
        // A click on a row chooses it for the delete-row button (HSelectID is its row number).
        document.addEventListener('click', function (e) {
            var row = e.target.closest ? e.target.closest('tr') : null;
            var table = row ? row.closest('table') : null;
            if (!table || table.id != 'gvStandard' || row.getElementsByTagName('td').length < 2) return;
            document.getElementById('HSelectID').value = row.getElementsByTagName('td')[0].innerText.trim();
            var rows = table.getElementsByTagName('tr');
            for (var i = 0; i < rows.length; i++) rows[i].style.background = rows[i] == row ? '#cde' : '';
        });
        // Calculates the upper (stockFlag 0) or lower (1) limit of every item in the list on the server
        // (GetItemQty: by sales, by deliveries, or a fixed number) and puts the results into the cells; hidDetailData
        // holds the latest result of each cell, which the next post-back writes into the grid's data.
        function CalcQty() {
            var grid = document.getElementById('gvStandard'), boxes = [], items = [];
            var rows = grid.getElementsByTagName('tr');
            for (var i = 1; i < rows.length; i++) {
                var inputs = rows[i].querySelectorAll('input[type=text]');
                if (inputs.length > 0 && inputs[0].value != '') { boxes.push({ row: i - 1, item: inputs[0].value, inputs: inputs }); items.push(inputs[0].value); }
            }
            var type = '1', radios = document.getElementsByName('rdoCheck');
            for (var r = 0; r < radios.length; r++) if (radios[r].checked) type = radios[r].value;
            var flag = document.getElementById('stockFlag').value;
            // A box that the chosen way leaves off the page counts 0.
            var num = function (id) { var box = document.getElementById(id); return box ? parseFloat(box.value) || 0 : 0; };
            var res = ProCode_Bas_StockageInput.GetItemQty(items.join('/'), document.getElementById('txtBranchNo_txtNO').value,
                num('saleDay'), num('probDay'), num('txtNum'), flag, type);
            if (res.error) { alert(res.error.Message); return; }
            var answer = eval('(' + res.value + ')');
            if (answer.jalvonor) { alert(answer.jalvonor); return; }
            var detail = document.getElementById('hidDetailData').value ? eval(document.getElementById('hidDetailData').value) : [];
            var col = flag == '1' ? 'min_qty' : 'max_qty';
            for (var k = 0; k < answer.data.length; k++) {
                for (var b = 0; b < boxes.length; b++) {
                    if (boxes[b].item != answer.data[k].item_no) continue;
                    var box = boxes[b].inputs[flag == '1' ? 1 : 2];
                    if (box) box.value = answer.data[k].qty;
                    detail = detail.filter(function (d) { return d.rowIndex != boxes[b].row || d.colName != col; });
                    detail.push({ rowIndex: boxes[b].row, colName: col, value: String(answer.data[k].qty) });
                }
            }
            document.getElementById('hidDetailData').value = JSON.stringify(detail);
        }
    </script>
    <form id="fmSheetMaster" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <div id="SheetBasic">
                    <button id="btnSave" runat="server" type="button" onserverclick="btnSave_Click">保存</button>
                    <button id="btnLeft" runat="server" type="button" onserverclick="btnLeft_Click">新增行</button>
                    <button id="btnDeleteRow" runat="server" type="button" onserverclick="btnDeleteRow_Click">删除行</button>
                    <button id="btnPrint" runat="server" type="button" onserverclick="btnPrint_Click">打印</button>
                    <button id="btnReturn" runat="server" type="button" onclick="GoBack();">返回</button>
                    导入 <input id="fileUploadItemNo" runat="server" type="file" onchange="document.getElementById('hideFileName').value = this.value;" />
                    <input id="hideFileName" runat="server" type="text" style="display: none" />
                    <button id="btnImport" runat="server" type="button" onserverclick="Button1_Click">导入</button>
                    <table>
                        <tr>
                            <td>仓库</td><td><uc1:UCBranchNo ID="txtBranchNo" runat="server" /></td>
                            <td>库位</td><td><uc1:UCItemPlace ID="txtItemPlace" runat="server" HidButtonID="btnHid" /></td>
                            <td>子码（逗号分隔）</td><td><asp:TextBox ID="hidItems" runat="server" /></td>
                            <td><asp:Button ID="btnSelectAll" runat="server" Text="加入子码" OnClick="btnSelectAll_click" /></td>
                        </tr>
                    </table>
                    <asp:Button ID="btnHid" runat="server" OnClick="btnSetBranchData_Click" style="display: none" />
                </div>
                <div id="div_RootHeader"></div>
                <div id="SheetDetailDiv">
                    <evmn:GridViewEx ID="gvStandard" runat="server" IsEidt="true" AllowPaging="false"
                        OnBindData="gvStandard_Bind" OnCellEdit="gvStandard_CellEdit" OnRowDataBound="gvStandard_RowDataBound">
                        <Columns>
                            <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="行号" />
                            <evmn:EditClickCellField DataField="item_no" ColName="item_no" HeaderText="款号"
                                BtnURL="../../CommonPage/ItemSelect.aspx?mutilFlag=0" OpenParam="选择商品" />
                            <evm:EditCellField DataField="min_qty" ColName="min_qty" HeaderText="库存下限" GlobalFormat="Quantity" />
                            <evm:EditCellField DataField="max_qty" ColName="max_qty" HeaderText="库存上限" GlobalFormat="Quantity" />
                            <evm:BoundFieldEx DataField="item_name" ColName="item_name" HeaderText="品名" />
                            <evm:BoundFieldEx DataField="item_subno" ColName="item_subno" HeaderText="自编码" />
                            <evm:BoundFieldEx DataField="item_barcode" ColName="item_barcode" HeaderText="子码" />
                            <evm:BoundFieldEx DataField="color_name" ColName="color_name" HeaderText="颜色" />
                            <evm:BoundFieldEx DataField="size_name" ColName="size_name" HeaderText="尺码" />
                            <evm:BoundFieldEx DataField="unit_no" ColName="unit_no" HeaderText="单位" />
                            <evm:BoundFieldEx DataField="item_size" ColName="item_size" HeaderText="规格" />
                            <evm:BoundFieldEx DataField="place_name" ColName="place_name" HeaderText="库位" />
                        </Columns>
                    </evmn:GridViewEx>
                </div>
                <asp:Button ID="ctl00_btnGoServer" runat="server" OnClick="ctl00_btnGoServer_click" style="display: none" />
                <asp:Button ID="btnDeleteDetail" runat="server" OnClick="btnDeleteDetail_click" style="display: none" />
                <asp:Button ID="btnRefresh" runat="server" OnClick="btnRefresh_Click" style="display: none" />
                <asp:TextBox ID="hidReturnUrl" runat="server" style="display: none" />
                <asp:TextBox ID="hidIsChange" runat="server" style="display: none" />
                <input id="hidDetailData" runat="server" type="hidden" />
                <asp:HiddenField ID="HSelectID" runat="server" />
            </ContentTemplate>
            <Triggers>
                <asp:PostBackTrigger ControlID="btnImport" />
            </Triggers>
        </asp:UpdatePanel>
        <asp:UpdatePanel ID="UpdatePanel2" runat="server">
            <ContentTemplate>
                <div>
                    计算方式
                    <asp:RadioButtonList ID="rdoCheck" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true"
                        OnSelectedIndexChanged="dpTotalDate_TextChanged">
                        <asp:ListItem Text="按销售" Value="1" Selected="True" />
                        <asp:ListItem Text="按配送" Value="2" />
                        <asp:ListItem Text="固定数量" Value="3" />
                    </asp:RadioButtonList>
                    <asp:DropDownList ID="stockFlag" runat="server"><asp:ListItem Text="库存上限" Value="0" /><asp:ListItem Text="库存下限" Value="1" /></asp:DropDownList>
                    <div id="divbm1" runat="server">最近 <input id="saleDay" runat="server" type="text" value="30" /> 天日均量 × <input id="probDay" runat="server" type="text" value="7" /> 天</div>
                    <div id="divbm2" runat="server">数量 <input id="txtNum" runat="server" type="text" value="0" /></div>
                    <input type="button" value="计算" onclick="CalcQty();" />
                </div>
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
