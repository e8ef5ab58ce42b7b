/*
 * Purchase-order app service. It hands the PO validator to the generic business-sheet service and
 * adds a SaveSheet overload that fills in the sheet type before delegating the save.
 */
using System.Collections.Generic;
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Domain.Pur.Implement;
using EVMETOR.ESHOP5.Entity;

namespace EVMETOR.ESHOP5.Application.Pur
{
    /// <summary>
    /// 采购订单（PO，t_pm_sheet_master / t_pm_sheet_detail）应用服务：保存前按采购订单的规则（POValidator）校验
    /// </summary>
    public class POAppService : BaseBusinessAppService<POMasterDTO, PODetailDTO, POMasterDTO, BaseItemDTO, BaseBarcodeQtyDTO, t_pm_sheet_master, t_pm_sheet_detail>
    {
        /// <summary>
        /// 采购订单的单据类型
        /// </summary>
        public const string TransNo = "PO";

        /// <summary>
        /// The validator is given to the base once, at construction, so saves through this instance
        /// are checked with the PO rules.
        /// </summary>
        public POAppService()
            : base(new POValidator())
        {
        }

        /// <summary>
        /// 保存采购订单（单据类型为 PO，其余同 BaseBusinessAppService.SaveSheet）；param 为附加参数，未用时为 null
        /// </summary>
        public POMasterDTO SaveSheet(POMasterDTO masterDTO, List<PODetailDTO> details, List<PODetailDTO> insertedDetails, List<PODetailDTO> deletedDetails,
            List<PODetailDTO> updatedDetails, List<BaseBarcodeQtyDTO> barcodeDetails, string operId, string operName, string branchNo, string branchName,
            ref string err, Dictionary<string, object> param)
        {
            // Only an empty or null type is replaced; a trans_no the caller has already set is
            // kept as is.
            if (string.IsNullOrEmpty(masterDTO.trans_no))
            {
                masterDTO.trans_no = TransNo;
            }
            // Eleven arguments select the base overload that takes no param, so param is not
            // passed on; err is filled by that call.
            return SaveSheet(masterDTO, details, insertedDetails, deletedDetails, updatedDetails, barcodeDetails, operId, operName, branchNo, branchName, ref err);
        }
    }
}
