/*
 * Holds settings read without arguments: one integer bound, StockageBoundIn, and boolean switches
 * for the rest.
 */
namespace EVMETOR.ESHOP5.Domain.DCM.Contract
{
    public interface IDISetting
    {
        bool TransApprArea();
        bool TransApprHQ();

        /// <summary>
        /// 允许出库单自动转入库（即允许出库单里的商品的库存超过额定库存上限时自动生成一张对应的的配送调拨入库单）
        /// </summary>
        bool TransInBySheet();

        /// <summary>
        /// 配送转调拨入上限库存（propsys_status.StockageBoundIn）
        /// </summary>
        int StockageBoundIn();

        /// <summary>
        /// 总部配送预存商品转调拨入允许入只允许入库存上限
        /// </summary>
        bool TransInBySend();

        bool TransSheetApp();

        /// <summary>
        /// 配送调入：成品库出货差异增加仓位
        /// </summary>
        bool TransInProduceDifference();

        /// <summary>
        /// IgnoreItemBatch is also declared with the same signature on the DO, PO and SS setting
        /// interfaces, so each of those sheet types answers it separately.
        /// </summary>
        bool IgnoreItemBatch();
        bool TransInProduceDifferenceForOther();
    }
}
