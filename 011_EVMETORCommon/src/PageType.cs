/*
 * Names the pages a picker control can sit on. Members take values from Default = 0 upward in
 * declaration order, so inserting a member shifts the numbers of all later members.
 */
namespace EVMETOR.Common
{
    /// <summary>
    /// 编码选择控件所在的界面（UCBaseCode.PageName，经查询参数 PageName 传给弹出窗口）：
    /// 控件与弹出窗口按界面决定打开方式、查询条件与选中后的回填
    /// </summary>
    public enum PageType
    {
        Default = 0,
        BMP01,
        InstorageQuery,
        ItemUpdate,
        OtherList,
        OtherStockInsheetUpdata,
        OtherStockIntiemUpdata,
        PurchaseDraw,
        RetailDraw,
        RetailSaleDraw,
        retailBackDraw,
        RolePowerCopy,
        Role,
        SO,
        Supplier,
        UpdateSalesBranchNo,
        VIPDrawAward,
        VipDrawAwardSelect,
        VipCardSchemeSendList,
        VipMarkPlanInfo,
        VipRecharge,
        VipRechargeCertbags,
        ValueCardRecharge_Multi,
        MailJalvonor,
        JCBranch
    }
}
