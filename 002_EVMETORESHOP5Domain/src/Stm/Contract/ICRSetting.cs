/*
 * Exposes five parameterless boolean switches, each read with no arguments.
 */
namespace EVMETOR.ESHOP5.Domain.Stm.Contract
{
    public interface ICRSetting
    {
        bool CRRepeatItemAllowed();
        bool CRBracodeDefaultZero();
        bool CRShowStandard();
        bool CRCheckBarcode();
        bool YPOneRef();
    }
}
