/*
 * Validates expense charge sheets (t_fm_charge) before a new save, an update save and approval,
 * stopping at the first failed check. Both saves check the supplier, then the inherited
 * CheckBranch on branch_no, then FGValidator.CheckStock on the master. Approval checks only the
 * supplier. None of these paths calls the base validator's own methods.
 */
using System;
using System.Collections.Generic;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Domain.Fim.Contract;
using EVMETOR.ESHOP5.Domain.Pur.Contract;
using EVMETOR.ESHOP5.Domain.Pur.Implement;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;

namespace EVMETOR.ESHOP5.Domain.Fim.Implement
{
    /// <summary>
    /// 进销存费用业务验证器
    /// </summary>
    public class PBValidator : FimBaseSheetValidator<t_fm_charge_master, t_fm_charge_detail>, IPBValidator
    {
        private ISupplyService _supSrv = new SupplyService();
        /// <summary>
        /// A separate FGValidator instance supplies the stock check shared with the FG sheets.
        /// </summary>
        private FGValidator _fgvalid = new FGValidator();

        public override bool ValidateBeforeNewSave(t_fm_charge_master master, IList<t_fm_charge_detail> details, ref string err, FocusHelper focus)
        {
            if (!CheckSupply(master.supcust_no, ref err))
            {
                return false;
            }

            // err is passed as out, so CheckBranch must assign it, which replaces any text left by
            // CheckSupply.
            if (!CheckBranch(master.branch_no, out err))
            {
                return false;
            }

            if (!_fgvalid.CheckStock(master, ref err))
            {
                return false;
            }

            return true;
        }

        public override bool ValidateBeforeUpdateSave(t_fm_charge_master master, IList<t_fm_charge_detail> details, IList<t_fm_charge_detail> addedDetails, IList<t_fm_charge_detail> updatedDetails, IList<t_fm_charge_detail> deletedDetails, ref string err, FocusHelper focus)
        {
            if (!CheckSupply(master.supcust_no, ref err))
            {
                return false;
            }

            if (!CheckBranch(master.branch_no, out err))
            {
                return false;
            }

            if (!_fgvalid.CheckStock(master, ref err))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Approval skips the branch and stock checks, so a branch closed after saving does not
        /// block approval here.
        /// </summary>
        public override bool ValidateBeforeApprove(t_fm_charge_master master, IList<t_fm_charge_detail> details, ref string err, FocusHelper focus)
        {
            if (!CheckSupply(master.supcust_no, ref err))
            {
                return false;
            }

            return true;
        }




        /// <summary>
        /// Rejects null or whitespace-only numbers, unknown suppliers and frozen-capital suppliers;
        /// joint-venture suppliers are not checked.
        /// </summary>
        private bool CheckSupply(string supplyNo, ref string message)
        {
            if (supplyNo == null || string.IsNullOrEmpty(supplyNo.Trim()))
            {
                message = "供应商编号为空!";
                return false;
            }

            t_bd_supcust_info supModel = _supSrv.GetSupply(supplyNo.Trim());
            if ((supModel == null))
            {
                message = string.Format("供应商[{0}]不存在!", supplyNo.Trim());
                return false;
            }

            //冻结账款的供应商禁止业务;
            if (_supSrv.CheckIsFrozenCapital(supModel))
            {
                message = string.Format("供应商[{0}]已被冻结账款，禁止发生任何业务！", supplyNo.Trim());
                return false;
            }

            return true;
        }


    }
}
