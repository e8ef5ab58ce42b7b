/*
 * Exposes four parameterless boolean switches, so each answer comes from the implementation alone.
 */
namespace EVMETOR.ESHOP5.Domain.DCM.Contract
{
    public interface IAPSetting
    {
        bool TransApprArea();
        bool TransApprHQ();
        bool TransferInChainStores();
        bool OnlyShowAreaBranch();
    }
}
