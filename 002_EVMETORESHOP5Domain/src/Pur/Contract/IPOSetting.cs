/*
 * Holds settings as parameterless members: three integers (POValidDay, PayValidDay and
 * PurBuildDaysItem), four strings and booleans for the rest, so each option is read with one call
 * and no arguments.
 */
namespace EVMETOR.ESHOP5.Domain.Pur.Contract
{
    public interface IPOSetting
    {
        /// <summary>
        /// POValidDay and PayValidDay return bare int values. The contract sets no range, so a
        /// caller cannot assume the value is positive.
        /// </summary>
        int POValidDay();
        int PayValidDay();
        bool UseMainSupply();
        bool PromptInPriceLargerCost();
        bool PromptInPriceLargerInfoIn();
        bool PromptReturnPriceLowerCost();
        bool MustOrder();
        bool ReturnBySheet();
        bool PromptPayAfterApprove();
        bool AutoCalcPrice();
        bool PiZero();
        /// <summary>
        /// 进货单价是否更新为最新目录价
        /// </summary>
        bool PiUpdateInPrice();
        /// <summary>
        /// 进货供应商是否更新为商品目录供应商
        /// </summary>
        bool PiUpdateSupply();

        bool InOnlyOne();

        /// <summary>
        /// 进货数量上限是否受订单数量控制
        /// </summary>
        bool PiQtyLimitByOrder();

        bool ReturnBySheetOnlyOne();

        bool BranchInOutByCenter();

        /// <summary>
        /// 固定商品条码左补零
        /// </summary>
        string PosPrintLeftPad();

        /// <summary>
        /// 进货由数量为零提示
        /// </summary>
        string PromptZero();

        /// <summary>
        /// PromptZeroOnlyHQ returns a string rather than a bool, like PromptZero. Callers compare
        /// its text instead of testing a flag.
        /// </summary>
        string PromptZeroOnlyHQ();
        bool ItemBatch();
        bool OverNotIn();
        bool IgnoreItemBatch();

        bool PurTaxInput();
        bool NoallowInp();
        bool NoallowCost();
        bool IsOpenAutoProcess();
        string PosPluFreshNo();

        /// <summary>
        /// 控制配送调出商品数量是否按订单限制
        /// </summary>
        bool RoQtyLimitByOrder();

        /// <summary>
        /// 采购建议时间差配置
        /// </summary>
        int PurBuildDaysItem();
    }
}
