namespace EVMETOR.ESHOP5.Domain.DCM.Contract
{
    /// <summary>
    /// Settings for distribution pre-orders.
    /// </summary>
    public interface IDYSetting
    {
        /// <summary>
        /// 配送预定单展示备货仓
        /// </summary>
        bool CurStockDisplay();
        /// <summary>
        /// 配送预定单展示出货仓
        /// </summary>
        bool TargetStockDisplay();
        /// <summary>
        /// Whether the price on a pre-order sheet may be edited.
        /// </summary>
        bool ChangeSheetPrice();
        /// <summary>
        /// 配送预订单起止天数
        /// </summary>
        int QueryDayRange();

        /// <summary>
        /// 总部其他门店，加盟店预定只显示所在门店的形式，TRUE：显示，FALSE:不显示。参数为代码:'whd0330040'
        /// </summary>
        bool OnlyShowAreaBranch();

        /// <summary>
        /// 报货是否允许自动调用订货模型生成数量
        /// </summary>
        bool DYqty();

        /// <summary>
        /// 总部（DCM）报货按机构头单据来源于“门店导购员报货”（总部配置支持）
        /// </summary>
        bool AllowBranchDeliveryHeaderSBuying();

        /// <summary>
        /// 总部（DCM）报货按机构头单据来源于“门店导购员报货”（门店配置支持）
        /// </summary>
        bool AllowBranchHeaderSBuying();

        /// <summary>
        /// Nullable result: null means no credit amount is set for the branch, which is different
        /// from a zero limit.
        /// </summary>
        decimal? BranchCreditAmt(string branch_no);
        /// <summary>
        /// 总部配送预定-到货日期传递-业务确定：到货日期 = 配送单日期 + 分公司配送提前期。权限参数：WbpWid0120009。权限档案去掉权限60559-2020/1/20
        /// </summary>
        int DySheetBoundIn();
    }
}
