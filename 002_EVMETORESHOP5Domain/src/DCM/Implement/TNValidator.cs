/*
 * Validates a sheet that pairs a regular warehouse (branch_no) with a sample warehouse
 * (d_branch_no) before it is saved as new, updated or approved. Each entry point runs its checks
 * in a fixed order and returns false at the first failure, leaving that failure's text in err. The
 * checks reuse TOValidator for the voucher number and DOValidator for the zero-stock rule on
 * approval, then look up the referenced sheet, both warehouses and the applicant through the
 * services and repository held in fields. Only after all local checks pass is the base validator
 * run.
 */
using EVMETOR.ESHOP5.Entity;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Data.Entity;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Domain.DCM.Contract;
using EVMETOR.ESHOP5.Domain.Bas.Contract;
using EVMETOR.ESHOP5.Domain.Bas.Implement;
using EVMETOR.ESHOP5.Domain.Admin.Contract;
using EVMETOR.ESHOP5.Domain.Admin.Implement;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using EVMETOR.ESHOP5.Domain.Pur.Implement;
using EVMETOR.ESHOP5.Domain.Pur.Contract;
using System.Text;

namespace EVMETOR.ESHOP5.Domain.DCM.Implement
{
    /// <summary>
    /// Validator for t_im_sheet_master with t_im_sheet_detail rows; the base class supplies the
    /// generic save and approve checks that each override calls last.
    /// </summary>
    public class TNValidator : BaseBusinessValidator<t_im_sheet_master, t_im_sheet_detail>, ITNValidator
    {
        /// <summary>
        /// Each validator instance creates its own service objects and repository, so lookups made
        /// by one instance go through these fields and not through shared instances.
        /// </summary>
        private ISupplyService _supSrv = new SupplyService();
        private IOperService _operSrv = new OperService();
        private IBranchService _branchSrv = new BranchService();
        private IPOSetting _poSetSrv = new POSetting();
        private IDOSetting _doSetSrv = new DOSetting();
        //仓储库实例
        EvmetorRepository _rep = new EvmetorRepository();
        /// <summary>
        /// These two validators are only used for single checks they already implement: the voucher
        /// number rule on save and the zero-stock rule on approval.
        /// </summary>
        private TOValidator toValid = new TOValidator();
        private DOValidator doValid = new DOValidator();

        public override bool ValidateBeforeNewSave(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err, FocusHelper focus)
        {
            // The voucher number is checked first, before the referenced sheet is loaded in
            // CheckVoucherStatus.
            if (!toValid.ValidateVoucherNo(master, ref err))
                return false;

            if (!CheckVoucherStatus(master, ref err))
                return false;

            if (!ValidateMaster(master, ref err))
                return false;

            // The base save checks run only after every local check has passed, so err never holds
            // a base message when a local check failed.
            if (!base.ValidateBeforeNewSave(master, details, ref err, focus))
                return false;

            return true;
        }

        public override bool ValidateBeforeUpdateSave(t_im_sheet_master master, IList<t_im_sheet_detail> details, IList<t_im_sheet_detail> addedDetails, IList<t_im_sheet_detail> updatedDetails, IList<t_im_sheet_detail> deletedDetails, ref string err, FocusHelper focus)
        {
            // Same order as a new save; the added, updated and deleted detail lists are only
            // passed on to the base check.
            if (!toValid.ValidateVoucherNo(master, ref err))
                return false;

            if (!CheckVoucherStatus(master, ref err))
                return false;

            if (!ValidateMaster(master, ref err))
                return false;

            if (!base.ValidateBeforeUpdateSave(master, details, addedDetails, updatedDetails, deletedDetails, ref err, focus))
                return false;

            return true;
        }

        public override bool ValidateBeforeApprove(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err, FocusHelper focus)
        {
            // Approval does not repeat the voucher number check, but adds the zero-stock check on
            // the detail rows before the base approval rules.
            if (!CheckVoucherStatus(master, ref err))
                return false;

            if (!ValidateMaster(master, ref err))
                return false;

            if (!doValid.ValidateWhenStockZero(master, details, ref err))
                return false;

            if (!base.ValidateBeforeApprove(master, details, ref err, focus))
                return false;
                                    
            return true;
        }

        /// <summary>
        /// Unlike the other checks, this one collects messages instead of stopping at the first
        /// failure. For example, an empty sample warehouse together with a disabled applicant gives
        /// two lines in message. Nothing is written to message when both checks pass.
        /// </summary>
        public override bool ValidateMaster(t_im_sheet_master model, ref string message)
        {
            StringBuilder sb = new StringBuilder();
            // Starts empty, so a passing check leaves nothing to append.
            string extraMessage = "";                   

            // extraMessage is shared by both checks, but a value is only appended right after the
            // check that set it, so an earlier message is never added twice.
            if (!CheckStock(model, ref extraMessage))
                sb.AppendLine(extraMessage);

            if (!CheckOrderMan(model.order_man, ref extraMessage))
                sb.AppendLine(extraMessage);

            // A non-empty builder means at least one check failed; message is only overwritten in
            // that case.
            if (sb.Length > 0)
            {
                message = sb.ToString();
                return false;
            }
            else
            {
                return true;
            }
        }

        public override bool ValidateBeforeBatchInputDetails(Dictionary<string, object> param, ref string err)
        {
            // Both warehouse numbers are read with an empty-string default when the key is absent;
            // only the base check decides the result.
            var dBranchNo = param.ContainsKey("dBranchNo") ? param["dBranchNo"] : "";
            var branchNo = param.ContainsKey("branchNo") ? param["branchNo"] : "";
            if (!base.ValidateBeforeBatchInputDetails(param, ref err))
                return false;
            return true;
        }

        private IQueryable<t_im_stock_target> GetItemsStockTarget(List<string> itemNos, string branchNo)
        {
            IQueryable<t_im_stock_target> query;
            // The query is built but not run here; it runs when the caller enumerates it, and
            // itemNos is matched against item_no together with the exact branch number.
            query = from p in _rep.t_im_stock_target
                    where itemNos.Contains(p.item_no) && p.branch_no == branchNo
                    select p;
            return query;
        }

        /// <summary>
        /// 验证仓库是否存在
        /// </summary>
        /// <param name="master"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private bool CheckStock(t_im_sheet_master master, ref string message)
        {
            string branchNo = master.branch_no;         //正品仓 
            string dBranchNo = master.d_branch_no;      //试客仓

            //正品仓库编号非空验证
            if (String.IsNullOrEmpty(branchNo) || String.IsNullOrEmpty(branchNo.Trim()))
            {
                message = "正品仓库编号为空!";
                return false;
            }

            //试客仓编号非空验证
            if (String.IsNullOrEmpty(dBranchNo) || String.IsNullOrEmpty(dBranchNo.Trim()))
            {
                message = "试用品仓编号为空!";
                return false;
            }

           //正品仓和试用品仓库不能相同
            if (dBranchNo.Trim() == branchNo.Trim())
            {
                message = "正品仓库和试用品仓不能相同!";
                return false;
            }

            //目标地 s
            t_bd_branch_info branch = this._branchSrv.GetBranch(branchNo.Trim());
            if (branch == null) 
            {
                message = string.Format("仓库【{0}】不存在!", branchNo.Trim());
                return false;
            }
            if (this._branchSrv.CheckIsClose(branch))
            {
                message = string.Format("仓库【{0}】已关闭，禁止发生业务!", branch.branch_no);
                return false;
            }
            // The regular warehouse must exist, be open and not be a sample warehouse, checked in
            // that order.
            if (this._branchSrv.CheckIsSampleBranch(branch))
            {
                message = string.Format("你所选择的正品仓库【{0}】是试用品仓库，禁止发生业务!", branch.branch_no);
                return false;
            }
            //目标地 e

            //试客仓 s
            t_bd_branch_info dBranch = this._branchSrv.GetBranch(dBranchNo.Trim());
            if (dBranch == null)
            {
                message = string.Format("仓库【{0}】不存在!", dBranchNo.Trim());
                return false;
            }
            if (this._branchSrv.CheckIsClose(dBranch))
            {
                message = string.Format("仓库【{0}】已关闭，禁止发生业务!", dBranch.branch_no);
                return false;
            }
            // The sample warehouse uses the reverse of the last rule: it must be a sample
            // warehouse, so swapping the two numbers fails here.
            if (!this._branchSrv.CheckIsSampleBranch(dBranch))
            {
                message = string.Format("你所选择的仓库【{0}】不是试用品仓，禁止发生业务!", dBranch.branch_no);
                return false;
            }
            //试客仓 e
            return true;
        }

        /// <summary>
        /// 验证申请人是否存在
        /// </summary>
        /// <param name="manNo"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private bool CheckOrderMan(string manNo, ref string message)
        {
            // The applicant is optional: a null, empty or blank number passes without any lookup.
            if (string.IsNullOrEmpty(manNo) || string.IsNullOrEmpty(manNo.Trim())) return true;
            t_sys_operator oper = this._operSrv.GetOperator(manNo.Trim());
            if (oper == null)
            {
                message = string.Format("申请人【{0}】不存在!", manNo.Trim());
                return false;
            }
            // An operator that exists but is blocked fails with a separate message from one that
            // is not found.
            if (this._operSrv.CheckIsBlockUp(oper))
            {
                message = string.Format("申请人【{0}】已停用！", manNo.Trim());
                return false;
            }
            return true;
        }

        private bool CheckVoucherStatus(t_im_sheet_master master, ref string err)
        {
            // A voucher_no of only spaces is not skipped: it is trimmed to an empty sheet number
            // and looked up, so it fails unless such a sheet exists.
            if (!string.IsNullOrEmpty(master.voucher_no))
            {
                // SingleOrDefault returns null when no sheet has this number, which is reported as
                // a missing referenced sheet.
                t_im_sheet_master m = _rep.t_im_sheet_master.SingleOrDefault(t => t.sheet_no == master.voucher_no.Trim());
                if (m != null)
                {
                    // The referenced sheet is rejected when its trimmed status equals "5"; any
                    // other status passes.
                    if (m.order_status.Trim() == "5")
                    {
                        err = string.Format("引用单据[{0}]已终止！", m.sheet_no);
                        return false;
                    }
                }
                else
                {
                    err = "引用单据不存在！";
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 验证明细中的商品主供应商是否和单据的供应商一样
        /// </summary>
        /// <param name="details"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool ValidateMainSupply(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err)
        {
            // Inner joins keep only details whose item and main supplier both exist; of those,
            // items whose supplier has flag "S" and differs from the sheet's trimmed supplier are
            // collected.
            var mainSupList = (from d in details
                               join i in _rep.t_bd_item_info on d.item_no equals i.item_no
                               join s in _rep.t_bd_supcust_info on i.main_supcust equals s.supcust_no
                               where s.supcust_flag == "S" && s.supcust_no != master.supcust_no.Trim()
                               select new { itemNo = d.item_no }
                             ).ToList();
            if (mainSupList != null && mainSupList.Count > 0)
            {
                string itemNos = "";
                foreach (var item in mainSupList)
                {
                    // Numbers are joined with a trailing comma, so items A and B give "A,B," which
                    // the Trim(',') below turns into "A,B".
                    itemNos += item.itemNo + ",";
                }
                err = string.Format("商品[{0}]的主供应商与选择的供应商不一致!", itemNos.Trim(','));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Holds an item record with a sale flag and quantity as one unit.
        /// </summary>
        private class PODetailInfo
        {
            public t_bd_item_info combsplit;
            public string sale_flag;
            public decimal item_qty;
        }

        /// <summary>
        /// Pairs an item number with a nullable quantity, so a missing quantity stays null instead
        /// of becoming zero.
        /// </summary>
        private class ItemQtyModel
        {
            public string item_no { get; set; }
            public decimal? real_qty { get; set; }
        }
    }
}
