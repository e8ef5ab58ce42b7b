<%@ Page Language="C#" AutoEventWireup="true" Inherits="CommonPage_ItemClsBatchSelected" %>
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
            <asp:TextBox ID="txtQuery" runat="server" Text="关键字可输入分类名称进行查询" Width="260px"
                onfocus="if(this.value==this.defaultValue){this.value='';this.style.color='black';}" />
            <asp:Button ID="hidQuery" runat="server" Text="查询" OnClick="hidQuery_OnClick" />
            <input type="button" value="确定" onclick="ReturnCheckedToParent('chkSelect')" />
            <asp:HiddenField ID="HidSelIdStr" runat="server" />
        </div>
        <evm:GridViewEx ID="gvItemList" runat="server" OnBindData="gvItemList_Bind">
            <Columns>
                <evm:TemplateFieldEx HeaderText="选择">
                    <ItemTemplate><input type="checkbox" name="chkSelect" value='<%# Eval("item_clsno") %>'<%# Convert.ToString(Eval("isChecked")) == "1" ? " checked=\"checked\"" : "" %> /></ItemTemplate>
                </evm:TemplateFieldEx>
                <evm:TemplateFieldEx HeaderText="行号" ColFlag="1" />
                <evm:BoundFieldEx DataField="item_clsno" HeaderText="分类编码" />
                <evm:BoundFieldEx DataField="item_clsname" HeaderText="分类名称" />
            </Columns>
        </evm:GridViewEx>
    </form>
</body>
</html>
