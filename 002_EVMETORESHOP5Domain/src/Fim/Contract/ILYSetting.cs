/*
 * Exposes a single boolean, BillSummaryMode, which callers read without arguments.
 */
namespace EVMETOR.ESHOP5.Domain.Fim.Contract
{
    public interface ILYSetting
    {
        bool BillSummaryMode();
    }
}
