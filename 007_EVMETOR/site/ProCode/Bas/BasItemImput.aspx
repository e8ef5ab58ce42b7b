<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Bas_BasItemImput" MasterPageFile="~/MasterPage.master" Title="商品资料" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<%@ Register Src="~/Controls/UCBaseCode.ascx" TagName="UCBaseCode" TagPrefix="uc1" %>
<%@ Register Src="~/Controls/UCPictureUpload.ascx" TagName="UCPictureUpload" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <div id="divTools">
        <asp:Button ID="btnInsert" runat="server" Text="新增" OnClick="btnInsert_Click" />
        <asp:Button ID="btnCopy" runat="server" Text="复制新增" OnClick="btnCopy_Click" />
        <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
        <asp:Button ID="btnUp" runat="server" Text="上一条" OnClick="btnUpDown_Click" />
        <asp:Button ID="btnDown" runat="server" Text="下一条" OnClick="btnUpDown_Click" />
        <asp:Button ID="btnClose" runat="server" Text="关闭" OnClick="btnClose_Click" />
        <asp:CheckBox ID="cbxAdd" runat="server" Text="连续新增" AutoPostBack="true" OnCheckedChanged="cbxAdd_CheckedChanged" />
        <asp:CheckBox ID="cbxAdd2" runat="server" Text="复制当前资料" AutoPostBack="true" OnCheckedChanged="cbxAdd2_CheckedChanged" />
        <asp:CheckBox ID="cbxPrice" runat="server" Text="复制价格" AutoPostBack="true" OnCheckedChanged="cbxPrice_CheckedChanged" />
        <asp:CheckBox ID="cbxCheckItem" runat="server" Text="抓取来源信息" AutoPostBack="true" OnCheckedChanged="cbxCheckItem_CheckedChanged" />
    </div>
    <asp:Panel ID="pnlData" runat="server">
        <div id="divTabs">
            <input type="button" id="btn1ItemInfo" onclick="ShowIsDiv(1,'btn1ItemInfo')" value="基本信息" />
            <input type="button" id="btn1Attribute" onclick="ShowIsDiv(2,'btn1Attribute')" value="属性" />
            <input type="button" id="btn1PriceAttribute" onclick="ShowIsDiv(3,'btn1PriceAttribute')" value="价格" />
            <asp:Button ID="btn1ZdyAttribute" runat="server" Text="自定义属性" OnClientClick="return ShowIsDiv(4,'btn1ZdyAttribute');" />
            <input type="button" id="btn1AuxiliaryAttributes" onclick="ShowIsDiv(5,'btn1AuxiliaryAttributes')" value="附加条码" />
            <input type="button" id="btn1Picture" onclick="ShowIsDiv(6,'btn1Picture')" value="图片" />
            <asp:Button ID="btn1Supcust" runat="server" Text="供应商" OnClientClick="return ShowIsDiv(7,'btn1Supcust');" />
            <input type="button" id="btn1Component" onclick="ShowIsDiv(13,'btn1Component')" value="成分" />
        </div>
        <div id="divBlock1">
            <table>
                <tr>
                    <td>款号<span id="spItem_no" runat="server" style="color: red">*</span></td><td><asp:TextBox ID="txtItemNo" runat="server" /></td>
                    <td>自编码</td><td><asp:TextBox ID="txtSubNo" runat="server" /></td>
                </tr>
                <tr>
                    <td>品名</td><td><asp:TextBox ID="txtItemName" runat="server" /></td>
                    <td>简称</td><td><asp:TextBox ID="txtSubName" runat="server" /></td>
                </tr>
                <tr>
                    <td>英文名</td><td><asp:TextBox ID="txtEnglishName" runat="server" /></td>
                    <td>助记码</td><td><asp:TextBox ID="txtHelpCode" runat="server" /></td>
                </tr>
                <tr>
                    <td>类别</td><td><uc1:UCBaseCode ID="txtItemCls" runat="server" UCBaseType="ItemClass" /></td>
                    <td>品牌</td><td><uc1:UCBaseCode ID="txtBranch" runat="server" UCBaseType="Brand" /></td>
                </tr>
                <tr>
                    <td>主供应商</td><td><uc1:UCBaseCode ID="txtSupNo" runat="server" UCBaseType="Supplier" /></td>
                    <td>经营方式</td><td><asp:TextBox ID="txtSupFlag" runat="server" ReadOnly="true" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblCombRate" runat="server" Text="联营扣率：" /></td><td><asp:TextBox ID="txtCombRate" runat="server" /></td>
                    <td>单位</td><td><asp:DropDownList ID="ddlUnitNo" runat="server" /></td>
                </tr>
                <tr>
                    <td>商品类型</td>
                    <td>
                        <asp:DropDownList ID="ddlItemType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlItemType_SelectedIndexChanged">
                            <asp:ListItem Text="普通商品" Value="0" />
                            <asp:ListItem Text="组合商品" Value="1" />
                        </asp:DropDownList>
                    </td>
                    <td>子码规则</td>
                    <td>
                        <asp:DropDownList ID="ddlSubCodeRule" runat="server">
                            <asp:ListItem Text="款号+花色+尺码" Value="0" />
                            <asp:ListItem Text="款号+尺码" Value="2" />
                            <asp:ListItem Text="款号（单条码）" Value="3" />
                            <asp:ListItem Text="店铺自编" Value="5" />
                        </asp:DropDownList>
                        <asp:Button ID="btnColorSize" runat="server" Text="花色尺码" OnClientClick="return false;" />
                    </td>
                </tr>
                <tr>
                    <td>规格</td><td><asp:TextBox ID="txtItemSize" runat="server" /></td>
                    <td>年份</td><td><asp:TextBox ID="txtYear" runat="server" /></td>
                </tr>
                <tr>
                    <td>季节</td><td><asp:DropDownList ID="ddlSeason" runat="server" DataTextField="name" DataValueField="id" /></td>
                    <td>年龄段</td><td><asp:DropDownList ID="ddlAgeGroup" runat="server" DataTextField="age_name" DataValueField="age_id" /></td>
                </tr>
                <tr>
                    <td>价格特性</td><td><asp:DropDownList ID="ddlPriceProperty" runat="server" DataTextField="price_feature_name" DataValueField="price_feature_id" /></td>
                    <td></td><td></td>
                </tr>
                <tr>
                    <td>面料</td><td><uc1:UCBaseCode ID="ucFabric" runat="server" UCBaseType="Code" /></td>
                    <td>里料</td><td><uc1:UCBaseCode ID="ucLining" runat="server" UCBaseType="Code" /></td>
                </tr>
            </table>
        </div>
        <div id="divBlock2">
            <table>
                <tr>
                    <td>商品状态</td>
                    <td>
                        <asp:DropDownList ID="ddlSaleFlag" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlSaleFlag_SelectedIndexChanged">
                            <asp:ListItem Text="正常" Value="0" />
                            <asp:ListItem Text="停售" Value="1" />
                            <asp:ListItem Text="淘汰" Value="2" />
                            <asp:ListItem Text="停购" Value="3" />
                        </asp:DropDownList>
                    </td>
                    <td>订货周期</td><td><asp:TextBox ID="txtPoCycle" runat="server" /></td>
                </tr>
                <tr>
                    <td>积分数量</td><td><asp:TextBox ID="txtVipAccNum" runat="server" /></td>
                    <td>进货规格</td><td><asp:TextBox ID="txtPurchaseSpec" runat="server" /></td>
                </tr>
                <tr>
                    <td>产地</td><td><asp:TextBox ID="txtProductArea" runat="server" /></td>
                    <td>供应商货号</td><td><asp:TextBox ID="txtItemSupcust" runat="server" /></td>
                </tr>
                <tr>
                    <td>提成方式</td>
                    <td>
                        <asp:DropDownList ID="ddlListDpfmType" runat="server">
                            <asp:ListItem Text="按比例" Value="0" />
                            <asp:ListItem Text="按金额" Value="1" />
                        </asp:DropDownList>
                    </td>
                    <td>提成</td><td><asp:TextBox ID="txtRate" runat="server" /></td>
                </tr>
                <tr>
                    <td>安全标准</td><td><asp:TextBox ID="txtSafeStandard" runat="server" /></td>
                    <td>执行标准</td><td><asp:TextBox ID="txtExecStandard" runat="server" /></td>
                </tr>
                <tr>
                    <td>等级</td><td><asp:TextBox ID="txtItemLevel" runat="server" /></td>
                    <td>型号</td><td><asp:TextBox ID="txtItemModel" runat="server" /></td>
                </tr>
                <tr>
                    <td>建档人</td><td><asp:TextBox ID="txtBuildMan" runat="server" ReadOnly="true" /><asp:TextBox ID="txtBuildNo" runat="server" style="display: none" /></td>
                    <td>建档日期</td><td><asp:TextBox ID="txtBuildDate" runat="server" /></td>
                </tr>
                <tr>
                    <td>新品日期</td><td><asp:TextBox ID="txtNewProd" runat="server" /></td>
                    <td>备注</td><td><asp:TextBox ID="txtItemRemark" runat="server" /></td>
                </tr>
                <tr>
                    <td>修改人</td><td><asp:TextBox ID="txtModiOper" runat="server" ReadOnly="true" /></td>
                    <td>修改日期</td><td><asp:TextBox ID="txtModiDate" runat="server" ReadOnly="true" /></td>
                </tr>
            </table>
            <asp:CheckBox ID="ckStock" runat="server" Text="管理库存" AutoPostBack="true" OnCheckedChanged="ckStock_CheckedChanged" />
            <asp:CheckBox ID="ckBranchPrice" runat="server" Text="分店变价" />
            <asp:CheckBox ID="ckChangePrice" runat="server" Text="前台议价" />
            <asp:CheckBox ID="ckPresentPrice" runat="server" Text="前台赠送" />
            <asp:CheckBox ID="ckDiscount" runat="server" Text="前台折扣" />
            <asp:CheckBox ID="ckPoint" runat="server" Text="积分" />
            <asp:CheckBox ID="ckPromoteflag" runat="server" Text="促销" />
            <asp:CheckBox ID="ckTryflag" runat="server" Text="试用品" AutoPostBack="true" OnCheckedChanged="ckTryflag_OnCheckedChanged" />
            <asp:CheckBox ID="ckVipMarkPercentageCompute" runat="server" Text="会员营销提成计算" />
        </div>
        <div id="divBlock3">
            <table>
                <tr><td>进价</td><td><asp:TextBox ID="txtPrice" runat="server" /></td><td>零售价</td><td><asp:TextBox ID="txtSalePrice" runat="server" /></td><td>毛利率</td><td><asp:TextBox ID="txtMlRate" runat="server" /></td></tr>
                <tr><td>吊牌价</td><td><asp:TextBox ID="txtTags_Price" runat="server" /></td><td>最低售价</td><td><asp:TextBox ID="txtSaleMinPrice" runat="server" /></td><td>配送价</td><td><asp:TextBox ID="txtSchemePrice" runat="server" /></td></tr>
                <tr><td>会员价</td><td><asp:TextBox ID="txtVipPrice" runat="server" /></td><td>会员价2</td><td><asp:TextBox ID="txtVipPrice2" runat="server" /></td><td>会员价3</td><td><asp:TextBox ID="txtVipPrice3" runat="server" /></td></tr>
                <tr><td>会员价4</td><td><asp:TextBox ID="txtVipPrice4" runat="server" /></td><td>会员价5</td><td><asp:TextBox ID="txtVipPrice5" runat="server" /></td><td>批发价</td><td><asp:TextBox ID="txtBasePrice" runat="server" /></td></tr>
                <tr><td>批发价1</td><td><asp:TextBox ID="txtBasePrice1" runat="server" /></td><td>批发价2</td><td><asp:TextBox ID="txtBasePrice2" runat="server" /></td><td>批发价3</td><td><asp:TextBox ID="txtBasePrice3" runat="server" /></td></tr>
                <tr><td>批发价4</td><td><asp:TextBox ID="txtBasePrice4" runat="server" /></td><td>批发价5</td><td><asp:TextBox ID="txtBasePrice5" runat="server" /></td><td>批发价6</td><td><asp:TextBox ID="txtBasePrice6" runat="server" /></td></tr>
                <tr><td>批发价7</td><td><asp:TextBox ID="txtBasePrice7" runat="server" /></td><td>批发价8</td><td><asp:TextBox ID="txtBasePrice8" runat="server" /></td><td>进项税率</td><td><asp:TextBox ID="txtPurchaseTax" runat="server" /></td></tr>
                <tr><td>销项税率</td><td><asp:TextBox ID="txtSaleTax" runat="server" /></td></tr>
            </table>
        </div>
        <div id="divBlock4">
            <table>
                <tr id="trProCode1" runat="server"><td><asp:Label ID="lbZdy1" runat="server" Visible="false" /></td><td><uc1:UCBaseCode ID="txtProCode1" runat="server" UCBaseType="ProCode1" Visible="false" /></td></tr>
                <tr id="trProCode2" runat="server"><td><asp:Label ID="lbZdy2" runat="server" Visible="false" /></td><td><uc1:UCBaseCode ID="txtProCode2" runat="server" UCBaseType="ProCode2" Visible="false" /></td></tr>
                <tr id="trProCode3" runat="server"><td><asp:Label ID="lbZdy3" runat="server" Visible="false" /></td><td><uc1:UCBaseCode ID="txtProCode3" runat="server" UCBaseType="ProCode3" Visible="false" /></td></tr>
                <tr id="trProCode4" runat="server"><td><asp:Label ID="lbZdy4" runat="server" Visible="false" /></td><td><uc1:UCBaseCode ID="txtProCode4" runat="server" UCBaseType="ProCode4" Visible="false" /></td></tr>
                <tr id="trProCode5" runat="server"><td><asp:Label ID="lbZdy5" runat="server" Visible="false" /></td><td><uc1:UCBaseCode ID="txtProCode5" runat="server" UCBaseType="ProCode5" Visible="false" /></td></tr>
                <tr id="trProCode6" runat="server"><td><asp:Label ID="lbZdy6" runat="server" Visible="false" /></td><td><uc1:UCBaseCode ID="txtProCode6" runat="server" UCBaseType="ProCode6" Visible="false" /></td></tr>
                <tr id="trProCode7" runat="server"><td><asp:Label ID="lbZdy7" runat="server" Visible="false" /></td><td><uc1:UCBaseCode ID="txtProCode7" runat="server" UCBaseType="ProCode7" Visible="false" /></td></tr>
                <tr id="trProCode8" runat="server"><td><asp:Label ID="lbZdy8" runat="server" Visible="false" /></td><td><uc1:UCBaseCode ID="txtProCode8" runat="server" UCBaseType="ProCode8" Visible="false" /></td></tr>
                <tr id="trProCode9" runat="server"><td><asp:Label ID="lbZdy9" runat="server" Visible="false" /></td><td><uc1:UCBaseCode ID="txtProCode9" runat="server" UCBaseType="ProCode9" Visible="false" /></td></tr>
                <tr id="trProCode10" runat="server"><td><asp:Label ID="lbZdy10" runat="server" Visible="false" /></td><td><uc1:UCBaseCode ID="txtProCode10" runat="server" UCBaseType="ProCode10" Visible="false" /></td></tr>
                <tr id="trProCode11" runat="server"><td><asp:Label ID="lbZdy11" runat="server" Visible="false" /></td><td><uc1:UCBaseCode ID="txtProCode11" runat="server" UCBaseType="ProCode11" Visible="false" /></td></tr>
                <tr id="trProCode12" runat="server"><td><asp:Label ID="lbZdy12" runat="server" Visible="false" /></td><td><uc1:UCBaseCode ID="txtProCode12" runat="server" UCBaseType="ProCode12" Visible="false" /></td></tr>
                <tr id="trProCode13" runat="server"><td><asp:Label ID="lbZdy13" runat="server" Visible="false" /></td><td><uc1:UCBaseCode ID="txtProCode13" runat="server" UCBaseType="ProCode13" Visible="false" /></td></tr>
                <tr id="trProCode14" runat="server"><td><asp:Label ID="lbZdy14" runat="server" Visible="false" /></td><td><uc1:UCBaseCode ID="txtProCode14" runat="server" UCBaseType="ProCode14" Visible="false" /></td></tr>
                <tr id="trProCode15" runat="server"><td><asp:Label ID="lbZdy15" runat="server" Visible="false" /></td><td><uc1:UCBaseCode ID="txtProCode15" runat="server" UCBaseType="ProCode15" Visible="false" /></td></tr>
            </table>
        </div>
        <div id="divBlock5">
            <asp:Label ID="lblBarcode" runat="server" Text="商品没有附加条码" />
            <asp:TextBox ID="txtAddBarcode" runat="server" />
            <asp:Button ID="btAddCode" runat="server" Text="增加条码" OnClick="btAddCode_Click" />
            <asp:Button ID="btDelCode" runat="server" Text="删除条码" OnClick="btDelCode_Click" />
            <evm:GridViewEx ID="gvBarcodeList" runat="server" OnBindData="gvBarcodeList_Bind">
                <Columns>
                    <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="序号" />
                    <evm:BoundFieldEx DataField="item_barcode" ColName="item_barcode" HeaderText="附加条码" />
                    <evm:BoundFieldEx DataField="modify_date" ColName="modify_date" HeaderText="修改日期" GlobalFormat="DateTime" />
                </Columns>
            </evm:GridViewEx>
        </div>
        <div id="divBlock6">
            <uc1:UCPictureUpload ID="upLoadImg" runat="server" />
        </div>
        <div id="divBlock7">
            <asp:Label ID="lblSupAlert" runat="server" Text="商品没有供应商" Visible="false" />
            <asp:Label ID="labRemark" runat="server" Text="无权限修改该供应商的商品供应商" Visible="false" />
            <asp:Button ID="btn1AddSup" runat="server" Text="增加供应商" OnClick="btAddSup_Click" />
            <asp:Button ID="btn1DelSup" runat="server" Text="删除供应商" OnClick="btDelSup_Click" />
            <evm:GridViewEx ID="gvSupList" runat="server" OnBindData="gvSupList_Bind" OnCellEdit="gvSupList_CellEdit">
                <Columns>
                    <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="序号" />
                    <evm:EditCellField DataField="supcust_no" ColName="supcust_no" HeaderText="供应商编码" />
                    <evm:BoundFieldEx DataField="sup_name" ColName="sup_name" HeaderText="供应商名称" />
                    <evm:BoundFieldEx DataField="sale_way" ColName="sale_way" HeaderText="经营方式" />
                    <evm:EditCellField DataField="appointed_price" ColName="appointed_price" HeaderText="约定价" GlobalFormat="Price" />
                    <evm:EditCellField DataField="top_price" ColName="top_price" HeaderText="最高进价" GlobalFormat="Price" />
                    <evm:EditCellField DataField="bottom_price" ColName="bottom_price" HeaderText="最低进价" GlobalFormat="Price" />
                    <evm:BoundFieldEx DataField="last_price" ColName="last_price" HeaderText="最近进价" GlobalFormat="Price" />
                </Columns>
            </evm:GridViewEx>
            <asp:Button ID="hidSupList" runat="server" OnClick="hidSupList_Click" style="display: none" />
        </div>
        <div id="divBlock8">
            <asp:Label ID="lblBranchPrice" runat="server" Visible="false" />
            <evm:GridViewEx ID="gvBranchList" runat="server" OnBindData="gvBranchList_Bind" OnRowDataBound="gvBranchList_OnRowDataBound">
                <Columns>
                    <evm:BoundFieldEx DataField="branch_no" ColName="branch_no" HeaderText="机构编码" />
                    <evm:BoundFieldEx DataField="branch_name" ColName="branch_name" HeaderText="机构名称" />
                    <evm:BoundFieldEx DataField="sale_flag" ColName="sale_flag" HeaderText="状态" />
                    <evm:BoundFieldEx DataField="price" ColName="price" HeaderText="进价" GlobalFormat="Price" PriceGrant="CostPrice" />
                    <evm:BoundFieldEx DataField="sale_price" ColName="sale_price" HeaderText="零售价" GlobalFormat="Price" />
                    <evm:BoundFieldEx DataField="vip_price" ColName="vip_price" HeaderText="会员价" GlobalFormat="Price" />
                    <evm:BoundFieldEx DataField="base_price" ColName="base_price" HeaderText="批发价" GlobalFormat="Price" PriceGrant="TradePrice" />
                </Columns>
            </evm:GridViewEx>
        </div>
        <div id="divBlock13">
            面料/里料编码<asp:TextBox ID="txtFabricAddNo" runat="server" />
            <asp:Button ID="btAddFabric" runat="server" Text="增加面料" OnClick="btAddFabric_Click" />
            <asp:Button ID="btDelFabric" runat="server" Text="删除面料" OnClick="btDelFabric_Click" />
            <evm:GridViewEx ID="gvFabricList" runat="server" OnBindData="gvFabricList_Bind" OnCellEdit="gvFabricList_CellEdit">
                <Columns>
                    <evm:BoundFieldEx DataField="item_no" ColName="item_no" Visible="false" />
                    <evm:EditCellField DataField="fabric_id" ColName="fabric_id" HeaderText="面料编码" />
                    <evm:BoundFieldEx DataField="fabric_name" ColName="fabric_name" HeaderText="面料名称" />
                    <evm:EditCellField DataField="content_percent" ColName="content_percent" HeaderText="含量(%)" />
                </Columns>
            </evm:GridViewEx>
            <asp:Button ID="btAddLining" runat="server" Text="增加里料" OnClick="btAddLining_Click" />
            <asp:Button ID="btDelLining" runat="server" Text="删除里料" OnClick="btDelLining_Click" />
            <evm:GridViewEx ID="gvLiningList" runat="server" OnBindData="gvLiningList_Bind" OnCellEdit="gvLiningList_CellEdit">
                <Columns>
                    <evm:BoundFieldEx DataField="item_no" ColName="item_no" Visible="false" />
                    <evm:EditCellField DataField="lining_id" ColName="lining_id" HeaderText="里料编码" />
                    <evm:BoundFieldEx DataField="lining_name" ColName="lining_name" HeaderText="里料名称" />
                    <evm:EditCellField DataField="content_percent" ColName="content_percent" HeaderText="含量(%)" />
                </Columns>
            </evm:GridViewEx>
            <asp:Button ID="hidComponentList" runat="server" OnClick="hidComponentList_Click" style="display: none" />
        </div>
    </asp:Panel>
    <asp:HiddenField ID="hidItem" runat="server" />
    <asp:HiddenField ID="hidBtnState" runat="server" />
    <asp:HiddenField ID="hidSizeGroupId" runat="server" />
    <asp:HiddenField ID="hidColorGroupId" runat="server" />
    <asp:HiddenField ID="hidItemNoValid" runat="server" />
    <asp:HiddenField ID="txtSize" runat="server" />
    <asp:HiddenField ID="HLSubCodeIsRead" runat="server" />
    <asp:HiddenField ID="HLastID" runat="server" Value="1" />
    <asp:HiddenField ID="HLastName" runat="server" Value="btn1ItemInfo" />
    <%-- The form opens on its first tab and shows after a post-back the tab last shown. --%>
    <script type="text/javascript">ShowIsDiv(document.getElementById('<%= HLastID.ClientID %>').value, document.getElementById('<%= HLastName.ClientID %>').value);</script>
    <asp:HiddenField ID="HisSave" runat="server" />
    <asp:TextBox ID="txtItemNoSet" runat="server" style="display: none" />
    <asp:TextBox ID="hidSupNo" runat="server" style="display: none" />
    <asp:TextBox ID="hidNOCode" runat="server" style="display: none" />
    <asp:TextBox ID="hidSupCode" runat="server" style="display: none" />
    <asp:TextBox ID="hidIsDeleteRow" runat="server" style="display: none" />
    <asp:TextBox ID="hidFabricCode" runat="server" style="display: none" />
    <asp:TextBox ID="hidFabricDeleteRow" runat="server" style="display: none" />
    <asp:TextBox ID="hidLiningCode" runat="server" style="display: none" />
    <asp:TextBox ID="hidLiningDeleteRow" runat="server" style="display: none" />
    <asp:TextBox ID="hidDelStock" runat="server" style="display: none" />
    <asp:Button ID="btnHid" runat="server" OnClick="btnHid_Click" style="display: none" />
</asp:Content>
