namespace EVMETOR.ESHOP5.Domain.DCM.Contract
{
    /// <summary>
    /// Subset of the stock-out settings answered separately for this sheet type. It has no
    /// transfer-by-send or transfer-by-sheet members.
    /// </summary>
    public interface IMDSetting
    {
        bool TransApprArea();
        bool TransApprHQ();
        /// <summary>
        /// 备货仓是否显示
        /// </summary>
        bool CurStockDisplay();
        /// <summary>
        /// 出货仓是否显示
        /// </summary>
        bool TargetStockDisplay();

        bool InOnlyOne();

        /// <summary>
        /// 配送调拨等是否可以通过单据自动调拨至WMS系统
        /// </summary>
        bool DcmInOut();

        /// <summary>
        /// 配送中心调拨商品编码录入方式快速查询
        /// </summary>
        bool DcmFastIn();
        /// <summary>
        /// Stock limit applied on stock-out for this sheet type.
        /// </summary>
        int StockageBoundOut();

        /// <summary>
        /// 配送出库单商品列表模式
        /// </summary>
        bool DOSheetISList();

        /// <summary>
        /// 保留出库单批发价零售价
        /// </summary>
        bool DoSheetVipprice();

        /// <summary>
        /// 配送中心配置文件  出库预警(只要配送商品的备货数量大于备货仓里的该商品的数量就报警)
        /// </summary>
        string PromptZero();

        /// <summary>
        /// 在仓位结存上添加仓位零库存预警
        /// </summary>
        string PromptZeroOnlyHQ();

        /// <summary>
        /// 配送出单是否按批号控制
        /// </summary>
        bool ItemBatch();

        /// <summary>
        /// 总部配送要货订单无价格是否提示
        /// </summary>
        bool NoPriceWarning();
    }
}
