<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Bas_BasItemImputApp" %>
<%@ Register Src="~/Controls/UCBaseCode.ascx" TagName="UCBaseCode" TagPrefix="uc1" %>
<%@ Register Src="~/Controls/UCPictureUpload.ascx" TagName="UCPictureUpload" TagPrefix="uc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>新品申请</title>
</head>
<body>
<form id="form1" runat="server">
    <script type="text/javascript">
        // The colour/size sub-code editor of the item form: here the sub codes are typed into the box "subcodes"
        // (comma separated), so its hooks have nothing to do (the others are in JS/Common.js).
        function clearCurrentSubcodes2(options) { }
        function selectText() { }
        function bindTxtKeyDown() { }
        // 保存 first gives each price still at 0 its default from the price ratios of the item settings: hidPriceRate is
        // base (0 cost, else retail)|wholesale ×|+|member ×|+|retail ×|+|delivery ×|+|lowest retail ×|+|round to whole,
        // and a price is base × ratio + addend (this form has no delivery price).
        function ComparisonValue() {
            var r = document.getElementById('<%= hidPriceRate.ClientID %>').value.split('|');
            var base = parseFloat(document.getElementById(r[0] == '0' ? '<%= txtPrice.ClientID %>' : '<%= txtSalePrice.ClientID %>').value) || 0;
            var set = function (id, i) {
                var box = document.getElementById(id), k = parseFloat(r[i]) || 0, a = parseFloat(r[i + 1]) || 0;
                if (!box || base == 0 || (k == 0 && a == 0) || (parseFloat(box.value) || 0) != 0) return;
                box.value = r[11] == '1' ? Math.round(base * k + a) : (base * k + a).toFixed(2);
            };
            set('<%= txtBasePrice.ClientID %>', 1);
            set('<%= txtVipPrice.ClientID %>', 3);
            set('<%= txtSalePrice.ClientID %>', 5);
            set('<%= txtSaleMinPrice.ClientID %>', 9);
        }
    </script>
    <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <div id="divTools">
                <asp:Button ID="btnInsert" runat="server" Text="新增" OnClick="btnInsert_Click" />
                <asp:Button ID="btnCopy" runat="server" Text="复制新增" OnClick="btnCopy_Click" />
                <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
                <asp:Button ID="btnUp" runat="server" Text="上一条" OnClick="btnUpDown_Click" />
                <asp:Button ID="btnDown" runat="server" Text="下一条" OnClick="btnUpDown_Click" />
                <asp:Button ID="btnClose" runat="server" Text="关闭" OnClick="btnClose_Click" />
                <asp:CheckBox ID="cbxAdd" runat="server" Text="连续新增" />
                <asp:CheckBox ID="cbxAdd2" runat="server" Text="复制当前资料" />
                <asp:CheckBox ID="cbxCheckItem" runat="server" Text="抓取来源信息" AutoPostBack="true" OnCheckedChanged="cbxCheckItem_CheckedChanged" />
                <asp:Label ID="lblJalvonor" runat="server" ForeColor="Red" />
            </div>
            <asp:Panel ID="pnlData" runat="server">
                <div id="divTabs">
                    <input type="button" id="btn1ItemInfo" runat="server" value="基本信息" />
                    <input type="button" id="btn1Attribute" runat="server" value="属性" />
                    <input type="button" id="btn1PriceAttribute" runat="server" value="价格" />
                    <input type="button" id="btn1ZdyAttribute" runat="server" value="自定义属性" onclick="return ShowIsDiv(4, 'btn1ZdyAttribute');" />
                </div>
                <div id="divBlock1">
                    <table>
                        <tr>
                            <td>款号<span id="spItem_no" runat="server" style="color: red">*</span></td>
                            <td><asp:TextBox ID="txtItemNo" runat="server" /><asp:TextBox ID="txtItemNoSet" runat="server" style="display: none" /></td>
                            <td>自编码</td><td><asp:TextBox ID="txtSubNo" runat="server" /></td>
                        </tr>
                        <tr>
                            <td>品名</td><td><asp:TextBox ID="txtItemName" runat="server" /></td>
                            <td>简称</td><td><asp:TextBox ID="txtSubName" runat="server" /></td>
                        </tr>
                        <tr>
                            <td>助记码</td><td><asp:TextBox ID="txtHelpCode" runat="server" /></td>
                            <td>申请机构</td><td><asp:TextBox ID="txtBranchNo" runat="server" ReadOnly="true" /></td>
                        </tr>
                        <tr>
                            <td>类别</td><td><uc1:UCBaseCode ID="txtItemCls" runat="server" UCBaseType="ItemClass" /></td>
                            <td>品牌</td><td><uc1:UCBaseCode ID="txtBranch" runat="server" UCBaseType="Brand" /></td>
                        </tr>
                        <tr>
                            <td>主供应商</td><td><uc1:UCBaseCode ID="txtSupNo" runat="server" UCBaseType="Supplier" HidButtonID="btnHid" /></td>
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
                                </asp:DropDownList>
                                <asp:Button ID="btnColorSize" runat="server" Text="花色尺码" OnClientClick="return false;" />
                            </td>
                        </tr>
                        <tr>
                            <td>子码</td><td colspan="3"><input type="text" name="subcodes" title="子码，逗号分隔" /></td>
                        </tr>
                        <tr>
                            <td>规格</td><td><asp:TextBox ID="txtItemSize" runat="server" /></td>
                            <td>年份</td><td><asp:TextBox ID="txtYear" runat="server" /></td>
                        </tr>
                        <tr>
                            <td>季节</td>
                            <td><asp:DropDownList ID="ddlSeason" runat="server" DataTextField="name" DataValueField="id" AppendDataBoundItems="true"><asp:ListItem Text="" Value="" /></asp:DropDownList></td>
                            <td>年龄段</td>
                            <td><asp:DropDownList ID="ddlAgeGroup" runat="server" DataTextField="age_name" DataValueField="age_id" AppendDataBoundItems="true"><asp:ListItem Text="" Value="" /></asp:DropDownList></td>
                        </tr>
                        <tr>
                            <td>价格特性</td>
                            <td><asp:DropDownList ID="ddlPriceProperty" runat="server" DataTextField="price_feature_name" DataValueField="price_feature_id" AppendDataBoundItems="true"><asp:ListItem Text="" Value="" /></asp:DropDownList></td>
                            <td>审核状态</td><td><asp:TextBox ID="txtApprove" runat="server" ReadOnly="true" /></td>
                        </tr>
                        <tr>
                            <td>面料</td><td><uc1:UCBaseCode ID="ucFabric" runat="server" UCBaseType="Code" /></td>
                            <td>里料</td><td><uc1:UCBaseCode ID="ucLining" runat="server" UCBaseType="Code" /></td>
                        </tr>
                    </table>
                    <uc1:UCPictureUpload ID="upLoadImg" runat="server" />
                </div>
                <div id="divBlock2">
                    <table>
                        <tr>
                            <td>商品状态</td>
                            <td>
                                <asp:DropDownList ID="ddlSaleFlag" runat="server">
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
                            <td>申请人</td><td><asp:TextBox ID="txtBuildMan" runat="server" ReadOnly="true" /><asp:TextBox ID="txtBuildNo" runat="server" style="display: none" /></td>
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
                    <asp:CheckBox ID="ckStock" runat="server" Text="管理库存" />
                    <asp:CheckBox ID="ckBranchPrice" runat="server" Text="分店变价" />
                    <asp:CheckBox ID="ckChangePrice" runat="server" Text="前台议价" />
                    <asp:CheckBox ID="ckPresentPrice" runat="server" Text="前台赠送" />
                    <asp:CheckBox ID="ckDiscount" runat="server" Text="前台折扣" />
                    <asp:CheckBox ID="ckPoint" runat="server" Text="积分" />
                    <asp:CheckBox ID="ckPromoteflag" runat="server" Text="促销" />
                </div>
                <div id="divBlock3">
                    <table>
                        <tr><td>进价</td><td><asp:TextBox ID="txtPrice" runat="server" /></td><td>零售价</td><td><asp:TextBox ID="txtSalePrice" runat="server" /></td><td>毛利率</td><td><asp:TextBox ID="txtMlRate" runat="server" /></td></tr>
                        <tr><td>最低售价</td><td><asp:TextBox ID="txtSaleMinPrice" runat="server" /></td><td>政策售价</td><td><asp:TextBox ID="txtSchemePrice" runat="server" /></td><td>批发价</td><td><asp:TextBox ID="txtBasePrice" runat="server" /></td></tr>
                        <tr><td>会员价</td><td><asp:TextBox ID="txtVipPrice" runat="server" /></td><td>会员价2</td><td><asp:TextBox ID="txtVipPrice2" runat="server" /></td><td>会员价3</td><td><asp:TextBox ID="txtVipPrice3" runat="server" /></td></tr>
                        <tr><td>会员价4</td><td><asp:TextBox ID="txtVipPrice4" runat="server" /></td><td>会员价5</td><td><asp:TextBox ID="txtVipPrice5" runat="server" /></td><td>批发价1</td><td><asp:TextBox ID="txtBasePrice1" runat="server" /></td></tr>
                        <tr><td>批发价2</td><td><asp:TextBox ID="txtBasePrice2" runat="server" /></td><td>批发价3</td><td><asp:TextBox ID="txtBasePrice3" runat="server" /></td><td>批发价4</td><td><asp:TextBox ID="txtBasePrice4" runat="server" /></td></tr>
                        <tr><td>批发价5</td><td><asp:TextBox ID="txtBasePrice5" runat="server" /></td><td>批发价6</td><td><asp:TextBox ID="txtBasePrice6" runat="server" /></td><td>批发价7</td><td><asp:TextBox ID="txtBasePrice7" runat="server" /></td></tr>
                        <tr><td>批发价8</td><td><asp:TextBox ID="txtBasePrice8" runat="server" /></td><td>进项税率</td><td><asp:TextBox ID="txtPurchaseTax" runat="server" /></td><td>销项税率</td><td><asp:TextBox ID="txtSaleTax" runat="server" /></td></tr>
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
            </asp:Panel>
            <asp:HiddenField ID="hidItem" runat="server" />
            <asp:HiddenField ID="hidBtnState" runat="server" />
            <asp:HiddenField ID="HLastID" runat="server" Value="1" />
            <asp:HiddenField ID="HLastName" runat="server" Value="btn1ItemInfo" />
            <asp:HiddenField ID="HisSave" runat="server" />
            <asp:HiddenField ID="Hnew_item_app" runat="server" />
            <asp:HiddenField ID="hidRefreshid" runat="server" />
            <asp:HiddenField ID="hidItemNameValid" runat="server" />
            <asp:HiddenField ID="hidItemNoValid" runat="server" />
            <asp:HiddenField ID="hidSetDefaultSizeAndColor" runat="server" />
            <asp:HiddenField ID="hidSizeGroupId" runat="server" />
            <asp:HiddenField ID="hidColorGroupId" runat="server" />
            <asp:HiddenField ID="hidPriceRate" runat="server" />
            <asp:HiddenField ID="txtSize" runat="server" />
            <asp:Button ID="btnHid" runat="server" OnClick="btnHid_Click" style="display: none" />
        </ContentTemplate>
    </asp:UpdatePanel>
</form>
</body>
</html>
