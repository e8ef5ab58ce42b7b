/*
 * Adds pre-stop and batch detail input checks to the sheet validation contract.
 */
using EVMETOR.ESHOP5.Entity;
using System.Collections.Generic;

namespace EVMETOR.ESHOP5.Domain.Core
{
    /// <summary>
    /// The business master and detail types must also satisfy the sheet base-class constraints
    /// inherited from ISheetValidator.
    /// </summary>
    public interface IBusinessValidator<TMaster, TDetail> : ISheetValidator<TMaster, TDetail>
        where TMaster : BaseBusinessMaster
        where TDetail : BaseBusinessDetail
    {
        bool ValidateBeforeStop(TMaster master, IList<TDetail> details, ref string err);

        bool ValidateBeforeBatchInputDetails(Dictionary<string, object> param, ref string err);
    }
}
