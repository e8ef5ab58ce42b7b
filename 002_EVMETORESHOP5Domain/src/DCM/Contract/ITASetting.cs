/*
 * Exposes a single switch, SaleToTryApprHQ, which is read without arguments.
 */
namespace EVMETOR.ESHOP5.Domain.DCM.Contract
{
    public interface ITASetting
    {
         /// <summary>
        /// 总部领样是否需要审核
        /// </summary>
        bool SaleToTryApprHQ();
    }
}
