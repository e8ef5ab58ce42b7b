namespace EVMETOR.ESHOP5.Domain.DCM.Contract
{
    /// <summary>
    /// Settings for distribution stock-out. Several members mirror IMDSetting, but the two
    /// interfaces are separate, so a change to one does not carry to the other.
    /// </summary>
    public interface IDOSetting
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
        /// Stock limit applied on stock-out, returned as a whole number.
        /// </summary>
        int StockageBoundOut();

        /// <summary>
        /// 配送出库单商品列表模式
        /// </summary>
        bool DOSheetISList();
        /// <summary>
        /// 配送出库允许按报货转出库
        /// </summary>
        bool TransOutBySend();
        /// <summary>
        /// 配送出库允许按单据转出库
        /// </summary>
        bool TransOutBySheet();
        /// <summary>
        /// Returns a flag even though the name suggests a type. Callers treat it as a yes/no
        /// choice.
        /// </summary>
        bool TransOutType();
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

        bool DySheetOne();

        /// <summary>
        /// 总部配送要货订单无价格是否提示
        /// </summary>
        bool NoPriceWarning();

        /// <summary>
        /// Separate from the headquarters and area approval switches above.
        /// </summary>
        bool DoCheck();

        bool AutoCalcPrice();

        /// <summary>
        /// 配送出库处理选项中的所有单据，存在已传输成功的单据时，不允许终止其他单据
        /// false=不可以
        /// true=可以
        /// </summary>
        bool DOCanStopSheet();

        bool IgnoreItemBatch();
        bool AreaDcmInOut();
        bool TransferInChainStores();
    }
}
