using System.Collections.Generic;
using EVMETOR.ESHOP5.Entity;

namespace EVMETOR.ESHOP5.Domain.Admin.Contract
{
    /// <summary>
    /// Looks up base code rows by type number and code id.
    /// </summary>
    public interface IBaseCodeService
    {
        t_bd_base_code GetBaseCode(string typeNo, string codeId);

        IList<t_bd_base_code> GetSupplyDistModes();
    }
}
