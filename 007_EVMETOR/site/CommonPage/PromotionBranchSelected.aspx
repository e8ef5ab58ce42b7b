<%@ Page Language="C#" AutoEventWireup="true" Inherits="CommonPage_PromotionBranchSelected" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title></title>
    <script type="text/javascript">
        // Copies the promotions of the branch chosen in the tree (hidOldBranch) to the branches ticked in the list.
        function BatchCopy() {
            var oldBranch = document.getElementById('<%= hidOldBranch.ClientID %>').value;
            var boxes = document.getElementsByName('chkSelect'), to = [];
            for (var i = 0; i < boxes.length; i++) if (boxes[i].checked) to.push(boxes[i].value);
            var xhr = new XMLHttpRequest();
            xhr.open('POST', 'PromotionBranchSelected.aspx/DoSaveBatchCopy', false);
            xhr.setRequestHeader('Content-Type', 'application/json; charset=utf-8');
            xhr.send(JSON.stringify({ OldBranch: oldBranch, ToBranchAry: to.join(',') }));
            var result = JSON.parse(xhr.responseText).d;
            alert(result == '0000' ? '复制成功！' : result);
            if (result == '0000') window.close();
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" EnablePageMethods="true" />
        <div>
            <asp:TextBox ID="txtQuery" runat="server" Text="关键字可输入机构编码、名称进行查询" Width="260px"
                onfocus="if(this.value==this.defaultValue){this.value='';this.style.color='black';}" />
            <asp:Button ID="hidQuery" runat="server" Text="查询" OnClick="hidQuery_OnClick" />
            <input type="button" value="批量复制" onclick="BatchCopy()" />
            <asp:HiddenField ID="hidOldBranch" runat="server" />
        </div>
        <table style="width:100%">
            <tr>
                <td style="width:200px;vertical-align:top">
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
                            <evm:BoundFieldEx DataField="branch_no" HeaderText="门店编码" />
                            <evm:BoundFieldEx DataField="branch_name" HeaderText="门店名称" />
                            <evm:BoundFieldEx DataField="branch_clsname" HeaderText="区域" />
                        </Columns>
                    </evm:GridViewEx>
                </td>
            </tr>
        </table>
    </form>
</body>
</html>
