<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Bas_ItemOut" MasterPageFile="~/MasterPage.master" Title="商品淘汰" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        // The locate dialog (Itemlocation.aspx) writes its result into hidText and clicks the query button.
        function OpenLocation() {
            window.open('Itemlocation.aspx?id=<%= hidText.ClientID %>&btnId=<%= btnQuery.ClientID %>', 'itemlocation', 'width=460,height=320,resizable=yes');
            return false;
        }
        function Print() {
            window.open('<%= ResolveUrl("~/RdlcDoc/ReportShow.aspx") %>?ReportName=ItemOut&menuId=<%= HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(Request.QueryString["menuId"] ?? "")) %>', 'newwindow', 'resizable=yes,scrollbars=yes');
        }
        function Export(url) { window.location.href = '<%= ResolveUrl("~/") %>' + url; }
    </script>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <div id="divQuery">
                <asp:RadioButtonList ID="rdoItemState" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true"
                    OnSelectedIndexChanged="rdoItemState_SelectedIndexChanged">
                    <asp:ListItem Text="正常商品" Value="1" Selected="True" />
                    <asp:ListItem Text="停售、淘汰、停购商品" Value="0" />
                </asp:RadioButtonList>
                机构 <asp:TextBox ID="txtBranchList" runat="server" Width="120px" />
                年份 <asp:TextBox ID="txtYear" runat="server" Width="50px" />
                <asp:TextBox ID="txtItemNo" runat="server" Width="300px" Text="关键字可输入款号、品名、自编码、助记码进行查询"
                    onfocus="if(this.value==this.defaultValue){this.value='';this.style.color='black';}" />
                <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
                <input id="chkStockNotNil" runat="server" type="checkbox" /><label for="<%= chkStockNotNil.ClientID %>">库存量&gt;0</label>
                <asp:CheckBox ID="chkQueryImport" runat="server" Text="查询导入的商品" />
                <asp:Button ID="btnNO" runat="server" Text="定位" OnClientClick="return OpenLocation();" />
                <button id="btnComeBack" runat="server" type="submit" onserverclick="btnComeBack_Click">返回</button>
                <button id="btnStop" runat="server" type="submit" onserverclick="btnStop_Click">停售</button>
                <button id="btnStopBuy" runat="server" type="submit" onserverclick="btnStopBuy_Click">停购</button>
                <button id="btnOut" runat="server" type="submit" onserverclick="btnOut_Click">淘汰</button>
                <button id="btnRecover" runat="server" type="submit" onserverclick="btnRecover_Click">恢复</button>
                <button id="btnImport" runat="server" type="button">导入</button>
                <button id="btnExport" runat="server" type="submit" onserverclick="btnExport_Click">导出</button>
                <button id="btnPrint" runat="server" type="submit" onserverclick="btnPrint_Click">打印</button>
                <button id="btnSet" runat="server" type="submit" onserverclick="btnSet_Click">列设置</button>
                <button id="btnReturn" runat="server" type="button" onclick="history.back();">关闭</button>
            </div>
            <table style="width: 100%">
                <tr>
                    <td style="width: 220px; vertical-align: top">
                        <asp:DropDownList ID="ddlTreeSelect" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlTreeSelect_SelectedIndexChanged">
                            <asp:ListItem Text="按类别" Value="0" />
                            <asp:ListItem Text="按品牌" Value="1" />
                            <asp:ListItem Text="按供应商" Value="2" />
                            <asp:ListItem Text="按季节" Value="3" />
                        </asp:DropDownList>
                        <div id="divTree">
                            <asp:TreeView ID="TVItemType" runat="server" OnSelectedNodeChanged="TVItem_clsno_SelectedNodeChanged" />
                        </div>
                    </td>
                    <td style="vertical-align: top">
                        <div id="div_RootHeader"></div>
                        <evm:GridViewEx ID="gvOrderList" runat="server" AllowPaging="true" PageSize="20" AllowSorting="true" OnBindData="gvOrderList_Bind">
                            <Columns>
                                <evm:TemplateFieldEx ColName="chk" HeaderText="选择"><ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" /></ItemTemplate></evm:TemplateFieldEx>
                                <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="行号" />
                                <evm:BoundFieldEx DataField="item_no" ColName="item_no" HeaderText="款号" SortExpression="item_no" />
                                <evm:BoundFieldEx DataField="item_subno" ColName="item_subno" HeaderText="自编码" />
                                <evm:BoundFieldEx DataField="item_name" ColName="item_name" HeaderText="品名" SortExpression="item_name" />
                                <evm:BoundFieldEx DataField="branch_no" ColName="branch_no" HeaderText="机构" SortExpression="branch_no" />
                                <evm:BoundFieldEx DataField="branch_name" ColName="branch_name" HeaderText="机构名称" />
                                <evm:BoundFieldEx DataField="sale_flag_name" ColName="sale_flag_name" HeaderText="状态" SortExpression="sale_flag" />
                                <evm:BoundFieldEx DataField="stock_qty" ColName="stock_qty" HeaderText="库存量" GlobalFormat="Quantity" SortExpression="stock_qty" />
                                <evm:BoundFieldEx DataField="sale_price" ColName="sale_price" HeaderText="零售价" GlobalFormat="Price" />
                                <evm:BoundFieldEx DataField="item_clsname" ColName="item_clsname" HeaderText="类别" />
                                <evm:BoundFieldEx DataField="brand_name" ColName="brand_name" HeaderText="品牌" />
                                <evm:BoundFieldEx DataField="sup_name" ColName="sup_name" HeaderText="主供应商" />
                                <evm:BoundFieldEx DataField="year_no" ColName="year_no" HeaderText="年份" />
                                <evm:BoundFieldEx DataField="season_name" ColName="season_name" HeaderText="季节" />
                                <evm:BoundFieldEx DataField="unit_no" ColName="unit_no" HeaderText="单位" />
                                <evm:BoundFieldEx DataField="item_size" ColName="item_size" HeaderText="规格" />
                            </Columns>
                        </evm:GridViewEx>
                        <asp:Button ID="hidbtnOn" runat="server" Text="上一页" style="display: none" />
                        <asp:Button ID="hidbtnNext" runat="server" Text="下一页" style="display: none" />
                    </td>
                </tr>
            </table>
            <asp:TextBox ID="hidItemN0" runat="server" style="display: none" />
            <asp:TextBox ID="hidParentCls" runat="server" style="display: none" />
            <asp:TextBox ID="hidPageIndex" runat="server" style="display: none" />
            <asp:TextBox ID="hidText" runat="server" style="display: none" />
            <asp:TextBox ID="hidChkRow" runat="server" style="display: none" />
            <asp:HiddenField ID="hidClsPPSup" runat="server" />
            <asp:Button ID="btnRefresh" runat="server" OnClick="btnRefresh_Click" style="display: none" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
