using System.Collections.Generic;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;

namespace EVMETOR.ESHOP5.Domain.Core
{
    /// <summary>
    /// Base validator whose hooks all accept by default; subclasses override only the checks they
    /// need and set err when returning false.
    /// </summary>
    public class BaseSheetValidator<TMaster, TDetail> : ISheetValidator<TMaster, TDetail>
        where TMaster : BaseSheetMaster
        where TDetail : BaseSheetDetail
    {
        public virtual bool ValidateBeforeNewSave(TMaster master, IList<TDetail> details, ref string err, FocusHelper focus)
        {
            return true;
        }

        /// <summary>
        /// The added, updated and deleted lists are passed alongside the full detail list so
        /// overrides can check only the changed rows.
        /// </summary>
        public virtual bool ValidateBeforeUpdateSave(TMaster master, IList<TDetail> details, IList<TDetail> addedDetails, IList<TDetail> updatedDetails, IList<TDetail> deletedDetails, ref string err, FocusHelper focus)
        {
            return true;
        }

        public virtual bool ValidateBeforeApprove(TMaster master, IList<TDetail> details, ref string err, FocusHelper focuse)
        {
            return true;
        }

        public virtual bool ValidateBeforeStop(TMaster master, IList<TDetail> details, ref string errs)
        {
            return true;
        }

        /// <summary>
        /// Returning true here lets subclasses chain to this as the final step after their own
        /// checks pass.
        /// </summary>
        public virtual bool ValidateBeforeDelete(string sheetNo, ref string err)
        {
            return true;
        }

        public virtual bool ValidateMaster(TMaster master, ref string err)
        {
            return true;
        }
    }
}
