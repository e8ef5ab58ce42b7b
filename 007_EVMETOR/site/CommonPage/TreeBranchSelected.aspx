<%@ Page Language="C#" AutoEventWireup="true" Inherits="CommonPage_TreeBranchSelected" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title></title>
</head>
<body>
    <form id="form1" runat="server">
        <div>
            <asp:DropDownList ID="ddlTreeSelect" runat="server">
                <asp:ListItem Text="全部" Value="ALL" />
                <asp:ListItem Text="总部" Value="0" />
                <asp:ListItem Text="加盟总部" Value="1" />
                <asp:ListItem Text="自营店" Value="3" />
                <asp:ListItem Text="加盟店" Value="8" />
            </asp:DropDownList>
            <asp:TextBox ID="txtQuery" runat="server" Text="关键字可输入机构编码、名称进行查询" Width="260px"
                onfocus="if(this.value==this.defaultValue){this.value='';this.style.color='black';}" />
            <asp:Button ID="hidQuery" runat="server" Text="查询" OnClick="hidQuery_OnClick" />
            <input type="button" value="确定" onclick="ReturnCheckedToParent('chkSelect')" />
        </div>
        <table style="width:100%">
            <tr>
                <td style="width:180px;vertical-align:top">
                    <asp:TreeView ID="TVItemType" runat="server" OnSelectedNodeChanged="TVItemType_SelectedNodeChanged"
                        OnTreeNodePopulate="TVItemType_OnTreeNodePopulate" />
                </td>
                <td style="vertical-align:top">
                    <evm:GridViewEx ID="gvItemList" runat="server" OnBindData="gvItemList_Bind" OnCellEdit="gvItemList_CellEdit"
                        AllowPaging="true" PageSize="15">
                        <Columns>
                            <evm:TemplateFieldEx HeaderText="选择">
                                <ItemTemplate><input type="checkbox" name="chkSelect" value='<%# Eval("branch_no") %>' /></ItemTemplate>
                            </evm:TemplateFieldEx>
                            <evm:TemplateFieldEx HeaderText="行号" ColFlag="1" />
                            <evm:BoundFieldEx DataField="branch_no" HeaderText="机构编码" />
                            <evm:BoundFieldEx DataField="branch_name" HeaderText="机构名称" />
                            <evm:BoundFieldEx DataField="branch_clsname" HeaderText="区域" />
                            <evm:BoundFieldEx DataField="trade_type" HeaderText="机构类型" />
                        </Columns>
                    </evm:GridViewEx>
                </td>
            </tr>
        </table>
    </form>
</body>
</html>
