<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Vip_JCPlanDetail" MasterPageFile="~/MasterPage.master" Title="方案维护" %>
<%@ Register Src="~/Controls/UCBaseCode.ascx" TagName="UCBaseCode" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <table>
                <tr>
                    <td>方案编号</td>
                    <td><asp:TextBox ID="txtplan_no" runat="server" MaxLength="20" /></td>
                    <td>方案名称</td>
                    <td><asp:TextBox ID="txtplan_name" runat="server" MaxLength="50" /></td>
                </tr>
                <tr>
                    <td>适用门店</td>
                    <td colspan="3"><uc1:UCBaseCode ID="txtBranchList" runat="server" UCBaseType="Branch" /></td>
                </tr>
                <tr>
                    <td>计次类型</td>
                    <td><asp:DropDownList ID="ddljctype_option" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddljctype_option_SelectChanged" /></td>
                    <td>卡类型</td>
                    <td>
                        <asp:DropDownList ID="Ddljcstoredflag_option" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Ddljcstoredflag_option_SelectChanged">
                            <asp:ListItem Text="普通卡" Value="0" />
                            <asp:ListItem Text="不限次卡" Value="1" />
                        </asp:DropDownList>
                    </td>
                </tr>
                <tr>
                    <td>消费金额</td>
                    <td><asp:TextBox ID="comsum_amt" runat="server" /></td>
                    <td>消费次数</td>
                    <td><asp:TextBox ID="txtcomsum_count" runat="server" /></td>
                </tr>
                <tr>
                    <td>有效天数</td>
                    <td><asp:TextBox ID="ddlValidDays" runat="server" /></td>
                    <td>状态</td>
                    <td>
                        <asp:DropDownList ID="txtplan_flag" runat="server">
                            <asp:ListItem Text="启用" Value="0" />
                            <asp:ListItem Text="停用" Value="1" />
                        </asp:DropDownList>
                    </td>
                </tr>
                <tr>
                    <td>备注</td>
                    <td colspan="3"><asp:TextBox ID="txtMemo" runat="server" Width="360px" /></td>
                </tr>
                <tr>
                    <td colspan="4">
                        <asp:CheckBox ID="cbxAdd" runat="server" Text="连续新增" Checked="true" />
                        <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnInsert_Click" />
                        <asp:Button ID="btnClose" runat="server" Text="关闭" OnClick="btnClose_Click" />
                        <asp:TextBox ID="hidIsChanged" runat="server" style="display:none" />
                        <asp:TextBox ID="hidServerNo" runat="server" style="display:none" />
                    </td>
                </tr>
            </table>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
