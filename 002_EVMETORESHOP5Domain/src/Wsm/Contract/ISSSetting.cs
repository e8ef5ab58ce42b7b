/*
 * Exposes parameterless settings: SSValidDay as an integer, VipManageByArea as a string, and
 * boolean switches for the rest.
 */
namespace EVMETOR.ESHOP5.Domain.Wsm.Contract
{
    public interface ISSSetting
    {
        int SSValidDay();
        bool PromptPriceBelowCost();
        bool SOBySS();
        bool RIBySO();
        bool SODisplayPresale();
        bool PayAfterApprove();
        bool AutoCalcPrice();
        bool IgnoreItemBatch();
        /// <summary>
        /// 门店是否启用该应用程序提供的对会员类型进行归类管理的增强功能
        /// </summary>
        string VipManageByArea();

        bool Iswmusevip();

        bool IsWSPOSPrintSpec();
    }
}
