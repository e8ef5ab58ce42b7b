namespace EVMETOR.Common
{
    /// <summary>
    /// 编码选择控件（UCBaseCode 及其弹出窗口 CommonPage/UCBaseCode.aspx）查找的基础资料类型。
    /// 值 45～50、70～78 是商品扩展属性 1～15（界面以数字给出，见商品批量修改），其余按顺序编号
    /// </summary>
    public enum UCType
    {
        // 人员
        User = 0,               // 操作员
        Operatory,              // 操作员
        SaleMan,                // 收银员
        Payer,                  // 付款人
        JSBranch,               // 经手人
        Employee,               // 营业员
        Sales,                  // 营业员
        RoleInfo,               // 角色
        SYS_Role,               // 角色
        // 机构
        Branch,                 // 机构
        BranchNo,               // 分店
        Company,                // 机构（专柜）
        BranchArea,             // 分店区域
        // 往来单位
        Supplier,               // 供应商
        Supcust,                // 供应商（编码或助记码）
        Custom,                 // 客户
        Customer_ZJ,            // 客户（编码或助记码）
        SupcustCustom,          // 供应商或客户
        VipSup,                 // 供应商或客户
        CustomerArea,           // 客户区域
        // 商品
        ItemClass,              // 商品类别
        ItemClass1,             // 商品类别
        Brand,                  // 品牌
        ShopCounter,            // 柜组
        ItemDept,               // 柜组
        ComItem,                // 复合商品
        ItemCombsplit,          // 成份商品
        ItemWholeSale,          // 商品（款号）
        ItemPlace,              // 货位
        ItemPlaceNew,           // 货位
        ColorNO,                // 花色
        SizeNO,                 // 尺码
        // 代码
        PayWay,                 // 付款方式
        PayKind,                // 收支类型
        SheetType,              // 收支类型
        Code,                   // 基础代码
        CodeType,               // 代码类型
        Cause,                  // 原因
        JobTitle,               // 职务
        StationNo,              // 岗位
        Post,                   // 职位
        CertType,               // 证照类型
        CertTypeNo,             // 证照类型
        BuTradeType,            // 业务类型
        SerialInfo,             // 序列号
        // 商品扩展属性 1～6
        ProCode1 = 45,
        ProCode2 = 46,
        ProCode3 = 47,
        ProCode4 = 48,
        ProCode5 = 49,
        ProCode6 = 50,
        // 单据
        InvBatch = 51,          // 批次
        BillNO,                 // 单号
        CheckNO,                // 盘点单号
        StockNo,                // 盘点批号
        TransNo,                // 单据类型
        ItemPriSetType,         // 促销类型
        ItemPriSetScope,        // 促销范围
        // 会员
        MemberTypeNo,           // 会员类型
        MemberLabelInfo,        // 会员标签
        VipClass,               // 会员类型（另有 Y 所有会员、N 非会员、ALL 不再限制）
        VipClassYN,             // 会员类型（另有 Y 所有会员）
        VipRank,                // 会员等级
        VipGradeNo,             // 会员等级
        ItemVipGradeNo,         // 会员等级
        Vip,                    // 会员
        VipInfo,                // 会员
        VipNoPwdNew,            // 会员
        VipRemindersPfm,        // 会员
        VipDraw,                // 会员
        // 商品扩展属性 7～15
        ProCode7 = 70,
        ProCode8 = 71,
        ProCode9 = 72,
        ProCode10 = 73,
        ProCode11 = 74,
        ProCode12 = 75,
        ProCode13 = 76,
        ProCode14 = 77,
        ProCode15 = 78,
        // 储值卡、券
        VipCardtply = 79,       // 项目储值卡会员
        VipCardScheme,          // 券类型、券包
        ValueCardBags,          // 券包
        VipGiftCoupontypeNo,    // 券类型
        VipGiftEasyCashCabbage, // 易赠券
        VipTopic,               // 主题
        VipBackVisitSubject,    // 会员回访主题
        // 银行与对账
        BankClass,
        BankFile,
        BankAcct,
        BankTrans,
        BankCross,
        BankCrossRecharge,
        BankCrossConsume,
        BankCrossRefund,
        BankCrossTransfer,
        BanCrossCrossBankSend,
        BranchCrossRecharge,
        BranchCrossConsume,
        BranonCrossCrossBranchSend,
        SodbCross,
        ChkClass,
        ChkFile,
        ChkAcct,
        ChkTrans,
        ChkCross,
        ChkCrossBankBank,
        ChkCrossBranchBranch,
        ChkCrossBranch,
        ChkCrossBankSend,
        ChkCrossBranchSend
    }
}
