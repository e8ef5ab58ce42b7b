/*
 * Validates t_fm_recpay_gx_master sheets before a new save, an update save and approval. Each
 * entry point adds only ValidateMaster ahead of the base validator. ValidateMaster requires the
 * gx_dp_cp database setting to be "1", then checks the branch through the branch service, the
 * supplier through the supply service and the pay way against t_bd_payment_info. It collects every
 * failure instead of stopping at the first. Unlike CPValidator, no flow-record check runs here.
 */
using EVMETOR.ESHOP5.Domain.Bas.Contract;
using EVMETOR.ESHOP5.Domain.Bas.Implement;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Domain.Fim.Contract;
using EVMETOR.ESHOP5.Domain.Pur.Contract;
using EVMETOR.ESHOP5.Domain.Pur.Implement;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace EVMETOR.ESHOP5.Domain.Fim.Implement
{
    public class DPValidator : BaseSheetValidator<t_fm_recpay_gx_master,t_fm_recpay_detail>,IDPValidator
    {
        ISupplyService _supSrv = new SupplyService();
        EvmetorRepository _rep = new EvmetorRepository();
        IBranchService _branchSrv = new BranchService();
        public override bool ValidateBeforeNewSave(t_fm_recpay_gx_master master, IList<t_fm_recpay_detail> details, ref string err, Core.FocusHelper focus)
        {
            if (!ValidateMaster(master, ref err))
            {
                return false;
            }    
            return base.ValidateBeforeNewSave(master, details, ref err, focus);
        }
        public override bool ValidateBeforeUpdateSave(t_fm_recpay_gx_master master, IList<t_fm_recpay_detail> details, IList<t_fm_recpay_detail> addedDetails, IList<t_fm_recpay_detail> updatedDetails, IList<t_fm_recpay_detail> deletedDetails, ref string err, Core.FocusHelper focus)
        {
            if (!ValidateMaster(master, ref err))
            {
                return false;
            }

            return base.ValidateBeforeUpdateSave(master, details, addedDetails, updatedDetails, deletedDetails, ref err, focus);
        }
        public override bool ValidateBeforeApprove(t_fm_recpay_gx_master master, IList<t_fm_recpay_detail> details, ref string err, Core.FocusHelper focus)
        {
            if (!ValidateMaster(master, ref err))
            {
                return false;
            }
            return base.ValidateBeforeApprove(master, details, ref err, focus);
        }
        /// <summary>
        /// Every check runs in turn, and message is set only when at least one failed, so it then
        /// holds all their messages. While gx_dp_cp is not "1", the sheet is rejected whatever the
        /// other fields hold.
        /// </summary>
        public override bool ValidateMaster(t_fm_recpay_gx_master master, ref string message)
        {
            StringBuilder sb = new StringBuilder();
            string m = "";

            if(!isCPAfterDPActive())
            {
                sb.Append("供应商对账单要开启对账功能才可以使用，请到【系统】->【系统设置】中开启该设置！");
            }

            if (!CheckBranch(master.branch_no,ref m))
            {
                sb.AppendLine(m);
            }

            if (!CheckSupply(master.sup_no,ref m))
            {
                sb.AppendLine(m);
            }

            if(!CheckPayWay(master.pay_way,ref m))
            {
                sb.AppendLine(m);
            }

            if(sb.Length > 0)
            {
                message = sb.ToString();
                return false;
            }
            return true;
        }

        /// <summary>
        /// This is public, so callers can test the setting on its own. Any value other than exactly
        /// "1" counts as off.
        /// </summary>
        public bool isCPAfterDPActive()
        {
           return "1" == ConfigManager.GetDBConfig<string>("gx_dp_cp");
        }

        /// <summary>
        /// message is left untouched on the normal success path, which is harmless only because callers
        /// read it after a failure.
        /// </summary>
        private bool CheckBranch(string branchNo,ref string message)
        {
            if(string.IsNullOrWhiteSpace(branchNo))
            {
                message = "分店编号为空!";
                return false;
            }
            // The trimmed, case-sensitive value ALL is accepted with no lookup, so the closed and
            // sample-branch checks are skipped for it.
            if(branchNo.Trim() == "ALL")
            {
                message = string.Empty;
                return true;
            }
            // The lookup uses the trimmed number, and the not-found message shows it trimmed. The
            // closed and sample messages show the stored branch_no instead.
            t_bd_branch_info branch = _branchSrv.GetOnlyBranch(branchNo.Trim());
            if (branch == null)
            {
                message = string.Format("分店【{0}】不存在!", branchNo.Trim());
                return false;
            }
            // The order sets the message: a branch that is both closed and a sample branch reports
            // only the closed message.
            if (_branchSrv.CheckIsClose(branch))
            {
                message = string.Format("分店【{0}】已关闭，禁止发生业务!", branch.branch_no);
                return false;
            }
            if(_branchSrv.CheckIsSampleBranch(branch))
            {
                message = string.Format("分店【{0}】是试用品分店，禁止发生业务!", branch.branch_no);
                return false;
            }
            return true;
        }

        private bool CheckPayWay(string payway, ref string message)
        {
            message = string.Empty;
            if (string.IsNullOrWhiteSpace(payway))
            {
                message = "付款方式为空！";
                return false;
            }
            // Same rule as in CPValidator: only a row with pay_flag "2" and an exact match on the
            // trimmed pay way passes.
            t_bd_payment_info pay = _rep.t_bd_payment_info.FirstOrDefault(e => e.pay_flag == "2" && e.pay_way == payway.Trim());
            if (pay == null)
            {
                message = string.Format("付款方式{0}不存在或无效！", payway.Trim());
                return false;
            }
            return true;
        }

        private bool CheckSupply(string supplyNo, ref string message)
        {
            // Null, empty and whitespace-only numbers all fail here before any lookup. The lookup
            // and the later messages use the trimmed number.
            if (string.IsNullOrWhiteSpace(supplyNo))
            {
                message = "供应商编号为空!";
                return false;
            }
            t_bd_supcust_info supply = _supSrv.GetSupply(supplyNo.Trim());
            if (supply == null)
            {
                message = string.Format("供应商[{0}]不存在!", supplyNo.Trim());
                return false;
            }
            // A supplier that exists but is frozen still fails.
            if (_supSrv.CheckIsFrozenCapital(supply))
            {
                message = string.Format("供应商[{0}]已被冻结账款，禁止发生任何业务！", supplyNo.Trim());
                return false;
            }
            return true;
        }
    }
}
