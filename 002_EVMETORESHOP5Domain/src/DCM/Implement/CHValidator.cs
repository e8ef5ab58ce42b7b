/*
 * Validates a sheet master, and through the base class its details, before a new save, an update
 * save and approval. Each of these paths runs three steps in order: the branch and shipper checks
 * in ValidateMaster, then the voucher reference check in CheckVoucherSheet, then the matching base
 * class method. The first step that fails stops the path, and its message is left in err. The
 * branch check also reads the login's branch, area and trade type from GlobalContext.Gvar, so that
 * context must be set before validation runs.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Domain.Core;
using System.Data.Entity;
using EVMETOR.ESHOP5.Domain.DCM.Contract;
using EVMETOR.ESHOP5.Infrastructure.Repositories;

using EVMETOR.ESHOP5.Domain.Pur.Contract;
using EVMETOR.ESHOP5.Domain.Pur.Implement;
using EVMETOR.ESHOP5.Domain.Admin.Contract;
using EVMETOR.ESHOP5.Domain.Admin.Implement;
using EVMETOR.ESHOP5.PublicComponent;
using EVMETOR.ESHOP5.Domain.Bas.Contract;
using EVMETOR.ESHOP5.Domain.Bas.Implement;

namespace EVMETOR.ESHOP5.Domain.DCM.Implement
{
    /// <summary>
    /// The base class supplies the general sheet checks, and each override here calls them last,
    /// after its own master checks pass.
    /// </summary>
    public class CHValidator : BaseFSBusinessValidator<t_im_sheet_master, t_im_sheet_detail>, ICHValidator
    {
        /// <summary>
        /// Each validator instance builds its own service objects and repository. Only the branch,
        /// operator and delivery-setting services and _rep are used in this class.
        /// </summary>
        ISupplyService _supSrv = new SupplyService();
        IOperService _operSrv = new OperService();
        IBranchService _branchSrv = new BranchService();
        IPOSetting _poSetSrv = new POSetting();
        IDOSetting _doSetSrv = new DOSetting();
        EvmetorRepository _rep = new EvmetorRepository();

        /// <summary>
        /// Runs both master checks even when the first fails, so the caller gets every message at
        /// once, one per line. message is set only on failure.
        /// </summary>
        public override bool ValidateMaster(t_im_sheet_master model, ref string message)
        {
            StringBuilder sb = new StringBuilder();
            // One tip buffer serves both checks. Each check writes it only when it fails, and the
            // caller appends it right away, so an older message is never appended twice.
            string tip = "";
            if (!CheckStock(model, ref tip))
            {
                sb.AppendLine(tip);
            }
            if (!CheckOrderMan(model.order_man, ref tip))
            {
                sb.AppendLine(tip);
            }
            if (sb.Length > 0)
            {
                message = sb.ToString();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks in order that the branch number is present, the branch exists, is not closed, is
        /// not a sample branch, and lies within the login's scope. A null branch_no counts as empty.
        /// </summary>
        private bool CheckStock(t_im_sheet_master master, ref string message)
        {
            string branchNo = master.branch_no;
            if (string.IsNullOrWhiteSpace(branchNo))
            {
                message = "调出仓库编号为空!";
                return false;
            }

            // The lookup and the "does not exist" message use the trimmed number.
            t_bd_branch_info stock = _branchSrv.GetBranch(branchNo.Trim());
            if (stock == null)
            {
                message = string.Format("仓库【{0}】不存在!", branchNo.Trim());
                return false;
            }
            if (_branchSrv.CheckIsClose(stock))
            {
                message = string.Format("仓库【{0}】已关闭，禁止发生业务!", stock.branch_no);
                return false;
            }
            if (_branchSrv.CheckIsSampleBranch(stock))
            {
                message = string.Format("仓库【{0}】是试用品仓库，禁止发生业务!", stock.branch_no);
                return false;
            }

            // The scope rules below choose exactly one test. An area operator with an area number
            // is tested by area. Otherwise the trade type "1" is tested by branch header, and any
            // other trade type is tested by branch number prefix.
            string loginBranchNo = GlobalContext.Gvar.LoginBranchNo;
            bool isAreaOper = GlobalContext.Gvar.IsAreaOper;
            string cBranchAearNo = GlobalContext.Gvar.CBranchAearNo;
            string tradeType = GlobalContext.Gvar.TradeType;
            bool isDcm = _doSetSrv.DcmInOut();
            if (isAreaOper && !string.IsNullOrEmpty(cBranchAearNo))
            {
                // This compares the start of the branch class number with the area number, using
                // the area number's length. For example, area "01" accepts class number "0103" and
                // rejects "0203".
                if (stock.branch_clsno.Trim().Substring(0, cBranchAearNo.Trim().Length) != cBranchAearNo.Trim())
                {
                    message = string.Format("仓库【{0}】不存在或没有权限！", branchNo);
                    return false;
                }
            }
            else
            {
                if (tradeType == "1")
                {
                    // With trade type "1", the branch must have the login branch as its header.
                    if (stock.branch_header != loginBranchNo)
                    {
                        message = string.Format("仓库【{0}】不存在或没有权限！", branchNo);
                        return false;
                    }
                }
                else
                {
                    // A login branch starting with "0000" skips the prefix test when DcmInOut is
                    // on. Other login branches always need the branch number to start with the
                    // same four characters. For example, login "010201" accepts "010205" and
                    // rejects "020101".
                    if (loginBranchNo.Substring(0, 4) == "0000")
                    {
                        if (!isDcm)
                        {
                            if (!branchNo.StartsWith(loginBranchNo.Substring(0, 4)))
                            {
                                message = string.Format("仓库【{0}】不存在或没有权限！", branchNo);
                                return false;
                            }
                        }
                    }
                    else
                    {
                        if (!branchNo.StartsWith(loginBranchNo.Substring(0, 4)))
                        {
                            message = string.Format("仓库【{0}】不存在或没有权限！", branchNo);
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// An empty, blank or null shipper is accepted. A non-empty one must exist and not be blocked.
        /// </summary>
        private bool CheckOrderMan(string manNo, ref string message)
        {
            if (string.IsNullOrWhiteSpace(manNo))
            {
                return true;
            }

            t_sys_operator man = _operSrv.GetOperator(manNo.Trim());
            if (man == null)
            {
                message = string.Format("发货人【{0}】不存在!", manNo.Trim());
                return false;
            }
            if (_operSrv.CheckIsBlockUp(man))
            {
                message = string.Format("发货人【{0}】已停用！", manNo.Trim());
                return false;
            }
            return true;
        }

        /// <summary>
        /// The master checks run before the base checks, so a bad branch or voucher is reported
        /// before any detail problem.
        /// </summary>
        public override bool ValidateBeforeNewSave(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err, FocusHelper focus)
        {
            if (!ValidateMaster(master, ref err))
            {
                return false;
            }
            if (!CheckVoucherSheet(master, ref err))
            {
                return false;
            }

            var basic = base.ValidateBeforeNewSave(master, details, ref err, focus);
            return basic;
        }

        /// <summary>
        /// The added, updated and deleted detail lists are not inspected here; they are only passed
        /// on to the base class.
        /// </summary>
        public override bool ValidateBeforeUpdateSave(t_im_sheet_master master, IList<t_im_sheet_detail> details, IList<t_im_sheet_detail> addedDetails, IList<t_im_sheet_detail> updatedDetails, IList<t_im_sheet_detail> deletedDetails, ref string err, FocusHelper focus)
        {
            if (!ValidateMaster(master, ref err))
            {
                return false;
            }
            if (!CheckVoucherSheet(master, ref err))
            {
                return false;
            }

            var basic = base.ValidateBeforeUpdateSave(master, details, addedDetails, updatedDetails, deletedDetails, ref err, focus);
            return basic;
        }

        /// <summary>
        /// Approval repeats the save checks, so a sheet whose branch was closed or whose voucher
        /// was approved after saving is still stopped here.
        /// </summary>
        public override bool ValidateBeforeApprove(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err, FocusHelper focus)
        {
            if (!ValidateMaster(master, ref err))
            {
                return false;
            }
            if (!CheckVoucherSheet(master, ref err))
            {
                return false;
            }

            var basic = base.ValidateBeforeApprove(master, details, ref err, focus);
            return basic;
        }

        /// <summary>
        /// This adds no checks of its own, so batch input follows the base class rules unchanged.
        /// </summary>
        public override bool ValidateBeforeBatchInputDetails(Dictionary<string, object> param, ref string err)
        {
            if (!base.ValidateBeforeBatchInputDetails(param, ref err))
            {
                return false;
            }
            return true;
        }

        private bool CheckVoucherSheet(t_im_sheet_master master, ref string message)
        {
            // An empty voucher number means no source sheet is referenced, and the check passes.
            string voucherSheet = master.voucher_no.Trim();
            if (!string.IsNullOrEmpty(voucherSheet))
            {
                // The first two characters choose the source sheet type.
                string preStr = voucherSheet.Substring(0, 2);
                // Another sheet with a different sheet_no that carries the same voucher_no means
                // this "DO" source is already referenced. Editing the same sheet again is not
                // counted as a second reference.
                var qVo = _rep.t_im_sheet_master.FirstOrDefault(t => t.voucher_no == voucherSheet && t.sheet_no != master.sheet_no);
                if (qVo != null && preStr == "DO")
                {
                    message = "引用的直调出库单已经被引用过了！";
                    return false;
                }
                // Only "DO" is handled. Any other prefix raises an exception instead of returning
                // false, so the caller gets an exception, not a message.
                switch (preStr)
                {
                    case "DO":
                        // The referenced sheet is looked up by its sheet number. It must still
                        // exist and must not be approved, which here means approve_flag "1".
                        var voMaster = _rep.t_im_sheet_master.FirstOrDefault(t => t.sheet_no == voucherSheet);
                        if (voMaster == null)
                        {
                            message = "引用的直调出库单已被删除！";
                            return false;
                        }
                        if (voMaster.approve_flag == "1")
                        {
                            message = "引用的直调出库单已经被审核！";
                            return false;
                        }
                        break;
                    default:
                        throw new Exception("单据类型无效，不支持的原单类型。");
                }
            }
            return true;
        }
    }
}
