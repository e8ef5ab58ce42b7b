<%@ Page Language="C#" AutoEventWireup="true" Inherits="EVMETOR.ESHOP5.Web.MainPage.MainFrame" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>后台管理</title>
    <style>
        html, body { height: 100%; margin: 0; font-family: sans-serif; font-size: 14px; }
        #form1 { height: 100%; display: flex; flex-direction: column; }
        #top { padding: 8px 12px; background: #2d4a6b; color: #fff; }
        #top a { color: #fff; float: right; }
        #body { flex: 1; display: flex; min-height: 0; }
        #menu { width: 200px; overflow-y: auto; border-right: 1px solid #ccc; background: #f5f6f8; padding: 4px 0; }
        #menu summary { padding: 6px 10px; font-weight: bold; cursor: pointer; }
        #menu a { display: block; padding: 3px 10px 3px 24px; color: #234; text-decoration: none; }
        #menu a:hover, #menu a.on { background: #dde6f0; }
        #main { flex: 1; border: 0; }
    </style>
</head>
<body>
    <form id="form1" runat="server">
        <div id="top">后台管理 <a href="../Login.aspx" target="_top">退出</a></div>
        <div id="body">
        <!-- Module pages, each with the menuId that RightModule checks and t_sys_menu holds; they open in the
             frame below so that they get the Referer that BasePage asks for; the dialog pages (OpenDialog) in a window. -->
        <nav id="menu" onclick="menuClick(event);">
            <a href="Home.aspx" target="main">首页</a>
            <details open>
                <summary>系统管理</summary>
                <a href="../ProCode/Adm/SystemSetting.aspx?menuId=E201" target="main">系统设置</a>
                <a href="../ProCode/Adm/CompanyInfo.aspx?menuId=E201&amp;pageType=CompanyInfo" target="main">公司信息</a>
                <a href="../ProCode/Adm/SheetSetting.aspx?menuId=E201&amp;pageType=SheetSetting" target="main">单据设置</a>
                <a href="../ProCode/Adm/EvmetorPaySetting.aspx?menuId=E201&amp;pageType=EvmetorPaySetting" target="main">扫码付设置</a>
                <a href="../ProCode/Adm/OneCardSetting.aspx?menuId=E201&amp;pageType=OneCardSetting" target="main">一卡通设置</a>
                <a href="../ProCode/Adm/PrivacySetting.aspx?menuId=E201&amp;pageType=PrivacySetting" target="main">隐私设置</a>
                <a href="../ProCode/Adm/AutoPosSetting.aspx?menuId=E202" target="main">小票设置</a>
                <a href="../ProCode/Adm/BranchPaySetting.aspx?menuId=E203" target="main">门店支付设置</a>
                <a href="../ProCode/Adm/BranchZfb.aspx?menuId=E204" target="main">门店支付宝账号</a>
                <a href="../ProCode/Adm/OtherPaySetting.aspx?menuId=E205" target="main">翼支付设置</a>
                <a href="../ProCode/Adm/JalviNoPayApply.aspx?menuId=E206" target="main">支付申请</a>
                <a href="../ProCode/Adm/Operator.aspx?menuId=E301" target="main">操作员</a>
                <a href="../ProCode/Adm/Role.aspx?menuId=E302" target="main">角色权限</a>
                <a href="../ProCode/Adm/OperatorLog.aspx?menuId=E303" target="main">操作日志</a>
                <a href="../ProCode/Adm/OperatorStop.aspx?menuId=E304" target="main">在线操作员</a>
                <a href="../ProCode/Adm/macApproval.aspx?menuId=E305" target="main">电脑审批</a>
                <a href="../ProCode/Adm/ModifyPwd.aspx?menuId=C201" target="main">修改密码</a>
                <a href="../ProCode/Amd/PublicNotice.aspx?menuId=E401" target="main">公告</a>
                <a href="../ProCode/Adm/OperationCenter.aspx?menuId=E402" target="main">运营指挥中心设置</a>
                <a href="../ProCode/Adm/OperationDataCenter.aspx?menuId=E403" target="main">运营指挥中心</a>
                <a href="../ProCode/Adm/MobileAdm.aspx?menuId=E404" target="main">移动网站</a>
                <a href="../ProCode/Adm/MobileAdm2.aspx?menuId=E405" target="main">移动网站与APP</a>
                <a href="../ProCode/Adm/Increment.aspx?menuId=E407" target="main">增值功能注册</a>
                <a href="../ProCode/Adm/InitialSetting.aspx?menuId=E408" target="main">POS安装设置</a>
                <a href="../ProCode/Adm/ResourceDownload.aspx?menuId=E409" target="main">资源下载</a>
                <a href="../ProCode/Adm/About.aspx?menuId=E410" target="main">关于</a>
                <a href="../ProCode/Adm/BusinessNavigation.aspx?menuId=E000&amp;tradeType=trade_0" target="main">业务导航</a>
            </details>
            <details open>
                <summary>基础资料</summary>
                <a href="../ProCode/Bas/BasItemList.aspx?menuId=1301" target="main">商品档案</a>
                <a href="../ProCode/Bas/ItemBrand.aspx?menuId=1105" target="main">商品品牌</a>
                <a href="../ProCode/Bas/ItemLicenceTypeInput.aspx?menuId=1105&amp;type=0" onclick="return OpenDialog(this);">证照类型</a>
                <a href="../ProCode/Bas/AccountingCode.aspx?menuId=1102" target="main">收支代码</a>
                <a href="../ProCode/Bas/AdjustPriceFormula.aspx?menuId=1106" target="main">调价公式</a>
                <a href="../ProCode/Bas/ItemSetting.aspx?menuId=1110" target="main">商品设置</a>
                <a href="../ProCode/Bas/NewItemDefault.aspx?menuId=1110&amp;pageType=NewItemDefault" target="main">新商品默认值</a>
                <a href="../ProCode/Bas/PriceRate.aspx?menuId=1110&amp;pageType=PriceRate" target="main">价格比例</a>
                <a href="../ProCode/Bas/BasItemListApp.aspx?menuId=1208" target="main">新品申请</a>
                <a href="../ProCode/Bas/ItemOut.aspx?menuId=1304" target="main">商品淘汰</a>
                <a href="../ProCode/Bas/ItemNoUpdate.aspx?menuId=1305" target="main">商品更号</a>
                <a href="../ProCode/Bas/ItemAllUpdate.aspx?menuId=1309" target="main">商品批量修改</a>
                <a href="../ProCode/Bas/ItemAllUpdateOther.aspx?menuId=1310" target="main">商品批量修改（其他）</a>
                <a href="../ProCode/Bas/UpdateItemList.aspx?menuId=1311" target="main">批改商品列表</a>
                <a href="../ProCode/Bas/StockageInput.aspx?menuId=1501" target="main">存量指标</a>
                <a href="../ProCode/Bas/StockageCopy.aspx?menuId=1502" target="main">存量指标复制</a>
            </details>
            <details open>
                <summary>采购管理</summary>
                <a href="../ProCode/Pur/Supplier.aspx?menuId=3102" target="main">供应商</a>
                <a href="../ProCode/Pur/PurchaseGuide.aspx?menuId=3103" target="main">采购向导</a>
                <a href="../ProCode/Pur/PurchaseSetting.aspx?menuId=3104" target="main">采购设置</a>
            </details>
            <details open>
                <summary>配送管理</summary>
                <a href="../ProCode/Dcm/DYGuide.aspx?menuId=A101" target="main">要货向导</a>
                <a href="../ProCode/Dcm/DcmGuide.aspx?menuId=A102" target="main">配送向导</a>
                <a href="../ProCode/Adm/DIInformationQuery.aspx?menuId=A103" target="main">直调入库查询</a>
                <a href="../ProCode/DCM/DeliverySetting.aspx?menuId=A104" target="main">配送设置</a>
            </details>
            <details open>
                <summary>库存管理</summary>
                <a href="../ProCode/Stm/StockSetting.aspx?menuId=9101" target="main">库存设置</a>
                <a href="../ProCode/Stm/CheckNoApply.aspx?menuId=9102" target="main">盘点批号申请</a>
                <a href="../ProCode/Stm/RptBranchStockQuery.aspx?menuId=9103" target="main">门店库存分布</a>
            </details>
            <details open>
                <summary>批发管理</summary>
                <a href="../ProCode/Wsm/Customer.aspx?menuId=7101" target="main">客户</a>
                <a href="../ProCode/Wsm/WholesaleSetting.aspx?menuId=7104" target="main">批发设置</a>
            </details>
            <details open>
                <summary>零售管理</summary>
                <a href="../ProCode/Rtm/SaleSetting.aspx?menuId=6104" target="main">销售设置</a>
                <a href="../ProCode/DCM/PosPrintSet.aspx?menuId=6105" target="main">POS打印设置</a>
            </details>
            <details open>
                <summary>会员管理</summary>
                <a href="../ProCode/Vip/VipInfo.aspx?menuId=8101" target="main">会员档案</a>
                <a href="../ProCode/Vip/VipCardSetting.aspx?menuId=8102" target="main">会员卡设置</a>
                <a href="../ProCode/Vip/VipSetting.aspx?menuId=8103" target="main">会员设置</a>
                <a href="../ProCode/Vip/ScoreRule.aspx?menuId=8104" target="main">积分规则</a>
                <a href="../ProCode/Vip/VipUpgrade.aspx?menuId=8105" target="main">会员升级规则</a>
                <a href="../ProCode/Vip/CardChange.aspx?menuId=8106" target="main">换卡</a>
                <a href="../ProCode/Vip/CardOperate.aspx?menuId=8107" target="main">卡操作</a>
                <a href="../ProCode/VIP/ValueCardRecharge.aspx?menuId=8108" target="main">储值卡充值</a>
                <a href="../ProCode/VIP/ValueCardRefund.aspx?menuId=8109" target="main">储值卡退款</a>
                <a href="../ProCode/Vip/VipRechargePresent.aspx?menuId=8110" target="main">充值赠送</a>
                <a href="../ProCode/Vip/JCPlan.aspx?menuId=8111" target="main">计次方案</a>
                <a href="../ProCode/Vip/VipGoods.aspx?menuId=8112" target="main">积分礼品</a>
                <a href="../ProCode/Vip/ScoreToGoods.aspx?menuId=8113" target="main">积分冲减/兑换</a>
                <a href="../ProCode/Vip/VipCumalativeFullGiftSet.aspx?menuId=8114" onclick="return OpenDialog(this);">会员累积买满赠</a>
                <a href="../ProCode/Vip/VipMarkPlanInfo.aspx?menuId=8115" onclick="return OpenDialog(this);">会员营销方案</a>
                <a href="../ProCode/Visit/AddVisit.aspx?menuId=8201" target="main">会员回访任务</a>
                <a href="../ProCode/Visit/AddVip.aspx?menuId=8202" target="main">会员回访</a>
                <a href="../ProCode/Sms/SendOne.aspx?menuId=8601" target="main">发送短信</a>
            </details>
            <details open>
                <summary>促销管理</summary>
                <a href="../ProCode/Prc/PromotionProject.aspx?menuId=3301" target="main">促销方案</a>
                <a href="../CommonPage/PromotionBranchSelected.aspx?menuId=3301" onclick="return OpenDialog(this);">促销门店复制</a>
                <a href="../ProCode/Prc/GiftCertificateSetDetail.aspx?menuId=3201&amp;parCertCode=" target="main">礼券设置</a>
                <a href="../ProCode/Prc/RptGiftQury.aspx?menuId=3202" target="main">礼券查询</a>
                <a href="../ProCode/Prc/GiftCertificateBatch.aspx?menuId=3203" target="main">礼券批量生成</a>
            </details>
            <details open>
                <summary>财务管理</summary>
                <a href="../ProCode/Fim/FimSetting.aspx?menuId=B101" target="main">结算设置</a>
            </details>
            <details open>
                <summary>报表与结算</summary>
                <a href="../ProCode/Rpt/JxcBalance.aspx?menuId=D501" target="main">进销存重算</a>
                <a href="../ProCode/Rpt/MonthBalance.aspx?menuId=D502" target="main">月结</a>
            </details>
            <details open>
                <summary>微信商城</summary>
                <a href="../ProCode/Weixin/WOrderBillQuery.aspx?menuId=4501" target="main">微信订单</a>
                <a href="../ProCode/Weixin/WVipInfo.aspx?menuId=4503" target="main">微信会员</a>
                <a href="../ProCode/Weixin/WShopSetting.aspx?menuId=4504" target="main">微商城设置</a>
                <a href="../ProCode/Weixin/YZSystemSettingNew.aspx?menuId=4505" target="main">有赞设置</a>
            </details>
        </nav>
        <iframe id="main" name="main" src="Home.aspx"></iframe>
        </div>
    </form>
    <script type="text/javascript">
        function menuClick(e) {
            var t = e.target;
            if (t.tagName != 'A') return;
            var links = document.getElementById('menu').getElementsByTagName('a');
            for (var i = 0; i < links.length; i++) links[i].className = '';
            t.className = 'on';
        }
        // A dialog page (its buttons close its window through parent.close() or call on parent, which in the frame would be
        // this page) opens in a window of its own, one a page, that its script may close.
        function OpenDialog(link) {
            window.open(link.href, link.pathname.replace(/\W/g, '')).focus();
            return false;
        }
        // A page in the frame opens another menu's page (the wizards' sheet links): it opens in a window of its own, one a
        // menu, as the frame shows one page at a time; false when that menu's window is open already.
        var menuWindows = {};
        function AddMenu(menuId, text, url, mode) {
            if (menuWindows[menuId] && !menuWindows[menuId].closed) return false;
            menuWindows[menuId] = window.open(url, 'menu' + menuId);
            return true;
        }
    </script>
</body>
</html>
