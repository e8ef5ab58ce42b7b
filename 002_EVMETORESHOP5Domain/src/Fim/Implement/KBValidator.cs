/*
 * Validates KB sheets before a new save, an update save and approval, reporting the first failure
 * through the ref err string. Every entry point starts with ValidateMaster, which checks the
 * supplier, then the branch, then whether both belong to the promotion sheet (t_pf_sheet_master)
 * named by voucher_no, stopping at the first failed check. New saves also require each detail
 * item's main supplier to match the sheet's supplier when UseMainSupply is on, and update saves go
 * on to the base validator. Each validator instance builds its own services and repository in its
 * field initializers.
 */
using System.Collections.Generic;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Domain.Bas.Contract;
using EVMETOR.ESHOP5.Domain.Pur.Contract;
using EVMETOR.ESHOP5.Domain.Pur.Implement;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using System;
using System.Linq;

namespace EVMETOR.ESHOP5.Domain.Fim.Implement
{
    public class KBValidator : BaseBusinessValidator<t_kb_sheet_master, t_kb_sheet_detail>
    {
        /// <summary>
        /// Concrete services and a repository are created per validator instance, so nothing is
        /// shared between instances.
        /// </summary>
        private IPOSetting _poSetSrv = new POSetting();
        private IBranchService _branchSrv = new Bas.Implement.BranchService();
        private ISupplyService _supSrv = new SupplyService();
        private EvmetorRepository _rep = new EvmetorRepository();

        public override bool ValidateBeforeNewSave(t_kb_sheet_master master, IList<t_kb_sheet_detail> details, ref string err, FocusHelper focus)
        {
            if (!ValidateMaster(master, ref err))
            {
                return false;
            }

            // The main-supplier check runs only here and only when UseMainSupply returns true;
            // update saves and approvals never repeat it.
            if (_poSetSrv.UseMainSupply() && !ValidateMainSupply(master, details, ref err))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Approval reruns only the master checks; neither the main-supplier check nor the base
        /// approval validation is called.
        /// </summary>
        public override bool ValidateBeforeApprove(t_kb_sheet_master master, IList<t_kb_sheet_detail> details, ref string err, FocusHelper focus)
        {
            if (!ValidateMaster(master, ref err))
            {
                return false;
            }
            return true;
        }

        public override bool ValidateBeforeUpdateSave(t_kb_sheet_master master, IList<t_kb_sheet_detail> details, IList<t_kb_sheet_detail> addedDetails, IList<t_kb_sheet_detail> updatedDetails, IList<t_kb_sheet_detail> deletedDetails, ref string err, FocusHelper focus)
        {
            if (!ValidateMaster(master, ref err))
            {
                return false;
            }

            // Base update validation is reached only after every master check has passed.
            var bl = base.ValidateBeforeUpdateSave(master, details, addedDetails, updatedDetails, deletedDetails, ref err, focus);
            return bl;
        }

        /// <summary>
        /// The checks run in a fixed order and return at the first failure, so message holds
        /// exactly one error. Later checks rely on earlier ones: CheckBranchByPF may call Substring
        /// on branch_no only because CheckStock has already rejected a null or blank value.
        /// </summary>
        public override bool ValidateMaster(t_kb_sheet_master model, ref string message)
        {
            //供应商牌照检查
            if (!CheckSupply(model.supcust_no, ref message))
            {
                return false;
            }

            //机构牌照
            if (!CheckStock(model.branch_no, ref message))
            {
                return false;
            }

            //供应商是否属于权限组促销进价单供应商;
            if (!CheckSupplyPF(model, ref message))
            {
                return false;
            }

            //校验机构是否属于促销进价单的机构;
            if (!string.IsNullOrWhiteSpace(model.voucher_no))
            {
                if (!CheckBranchByPF(model.voucher_no, model.branch_no, ref message))
                {
                    return false;
                }
            }
        
            return true;
        }

        /// <summary>
        /// branch_list is a comma-separated list; the branch matches when its first four characters
        /// appear exactly in it, so "0101001" matches "0101,0202". A branch number shorter than
        /// four characters is compared whole, and a missing promotion sheet gives an empty list that matches
        /// nothing.
        /// </summary>
        private bool CheckBranchByPF(string voucher_no, string stockNo, ref string message)
        {
            // A voucher with no matching promotion sheet yields null here, which the next line
            // turns into an empty list.
            var branch_list = _rep.t_pf_sheet_master.Where(mt => mt.sheet_no == voucher_no).Select(mt => mt.branch_list).FirstOrDefault();
            var list = (branch_list ?? "").Split(',');

            // Neither the list entries nor stockNo are trimmed, so "0101, 0202" (with a space)
            // does not match a branch starting with "0202".
            if (list.Contains(stockNo.Substring(0, Math.Min(4, stockNo.Length))))
            {
                return true;
            }

            message = string.Format("机构【{0}】不属于促销进价单{1}!", stockNo.Trim(), voucher_no.Trim());
            return false;
        }
        /// <summary>
        /// The branch number is trimmed before lookup, and a branch that exists but is closed is
        /// still rejected.
        /// </summary>
        private bool CheckStock(string stockNo, ref string message)
        {
            if (string.IsNullOrWhiteSpace(stockNo))
            {
                message = "机构为空!";
                return false;
            }

            t_bd_branch_info stock = _branchSrv.GetOnlyBranch(stockNo.Trim());
            if ((stock == null))
            {
                message = string.Format("机构【{0}】不存在!", stockNo.Trim());
                return false;
            }

            if (_branchSrv.CheckIsClose(stock))
            {
                message = string.Format("机构【{0}】已关闭，禁止发生业务!", stock.branch_no);
                return false;
            }
            return true;
        }

        private bool CheckSupplyPF(t_kb_sheet_master model, ref string message)
        {

            // Only a non-empty voucher_no triggers the check; without a voucher any supplier
            // passes.
            if (!string.IsNullOrEmpty(model.voucher_no))
            {
                var supcust_no_pf = _rep.t_pf_sheet_master.Where(mt => mt.sheet_no == model.voucher_no).Select(mt => mt.supcust_no).FirstOrDefault();

                // The comparison is exact, with no trimming. If the promotion sheet is not found,
                // supcust_no_pf is null, which never equals the supplier already checked to be
                // non-blank, so the sheet fails.
                if (supcust_no_pf != model.supcust_no)
                {
                    message = string.Format("供应商[{0}]不属于促销进价单{1}!", model.supcust_no, model.voucher_no);
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Rejects blank, unknown, joint-venture and frozen-capital suppliers, in that order, each
        /// with its own message.
        /// </summary>
        private bool CheckSupply(string supplyNo, ref string message)
        {
            if (string.IsNullOrWhiteSpace(supplyNo))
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

            if (_supSrv.CheckIsJointVenture(supModel))
            {
                message = string.Format("供应商[{0}]属于联营类型，禁止发生采购业务！", supplyNo.Trim());
                return false;
            }

            if (_supSrv.CheckIsFrozenCapital(supModel))
            {
                message = string.Format("供应商[{0}]已被冻结账款，禁止发生任何业务！", supplyNo.Trim());
                return false;
            }
            return true;
        }

        private bool ValidateMainSupply(t_kb_sheet_master master, IList<t_kb_sheet_detail> details, ref string err)
        {
            // Duplicate item numbers in the details are harmless, since they only widen the
            // Contains filter.
            var itemNos = details.Select(e => e.item_no).ToList();

            //检测录入供应商与主供应商是否一致
            var list = (from i in this._rep.t_bd_item_info
                        where itemNos.Contains(i.item_no) && i.main_supcust != master.supcust_no.Trim()
                        select new { itemNo = i.item_no }).ToList();
            // ToList never returns null, so only the count matters. The failing item numbers are
            // joined with commas and the trailing comma trimmed, e.g. "A01" and "B02" give
            // "A01,B02,", then "A01,B02".
            if (list != null && list.Count > 0)
            {
                var message = "";
                foreach (var item in list)
                {
                    message += item.itemNo + ",";
                }
                err = string.Format("商品[{0}]的主供应商与选择的供应商不一致!", message.Trim(new char[] { ',' }));
                return false;
            }
            return true;
        }
    }
}
