/*
 * Extends the generic sheet validator for price flow sheets with a batch input check and a price
 * lookup by item list and branch.
 */
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Entity;
using System.Collections.Generic;

namespace EVMETOR.ESHOP5.Domain.Bas.Contract
{
    public interface IPXValidator : ISheetValidator<t_pc_price_flow_master, t_pc_price_flow_detail>
    {
        bool ValidateBeforeBatchInputDetails(Dictionary<string, object> param,ref string message);

        List<PXPriceDTO> GetPXPriceList(List<string> itemNos, string branchNo);
    }
}
