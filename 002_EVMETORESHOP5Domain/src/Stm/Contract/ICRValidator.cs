using EVMETOR.ESHOP5.Domain;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Entity;
using System.Collections.Generic;

namespace EVMETOR.ESHOP5.Domain.Stm.Contract
{
    /// <summary>
    /// Adds a batch-input check on top of the general sheet validator for stock-count master and
    /// detail rows.
    /// </summary>
    public interface ICRValidator : ISheetValidator<t_im_check_master, t_im_check_detail>
    {
        /// <summary>
        /// Returns false to block batch input. The message comes back through the ref message.
        /// </summary>
        bool ValidateBeforeBatchInputDetails(Dictionary<string, object> param, ref string message);
    }
}
