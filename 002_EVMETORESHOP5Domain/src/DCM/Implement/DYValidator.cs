/*
 * Validates an order sheet (t_pm_sheet_master with its t_pm_sheet_detail lines) before a new save,
 * an update save and approval, within the pipeline of BaseFSBusinessValidator. Each entry point
 * first runs ValidateMaster, which gathers branch, applicant and validity-date messages into one
 * text. The save paths then check for invalid items, combination status and auto-process rules,
 * stopping at the first failing step, and only then defer to the base class. Failures return false
 * with the reason in the ref err or message string.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.Domain.Admin.Contract;
using EVMETOR.ESHOP5.Domain.Admin.Implement;
using EVMETOR.ESHOP5.Domain.Bas.Contract;
using EVMETOR.ESHOP5.Domain.Bas.Implement;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Domain.Pur.Contract;
using EVMETOR.ESHOP5.Domain.Pur.Implement;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;

namespace EVMETOR.ESHOP5.Domain.DCM.Implement
{
    /// <summary>
    /// 订要货单验证接口实现
    /// </summary>
    public partial class DYValidator : BaseFSBusinessValidator<t_pm_sheet_master, t_pm_sheet_detail>, IPIValidator
    {
        /// <summary>
        /// These service and repository instances are created with the validator and shared by all
        /// checks; _branchSrv and _operSrv serve the header checks, and _rep feeds the item join in
        /// ValidateMainSupply.
        /// </summary>
        private ISupplyService _supSrv = new SupplyService();
        private IOperService _operSrv = new OperService();
        private IBranchService _branchSrv = new BranchService();
        private IPOSetting _poSetSrv = new POSetting();
        private EvmetorRepository _rep = new EvmetorRepository();
        #region ======= 验证 ========

        #region ========== 总体验证 ==========

        /// <summary>
        /// 保存前验证
        /// </summary>
        /// <param name="master"></param>
        /// <param name="details"></param>
        /// <param name="err"></param>
        /// <param name="focus"></param>
        /// <returns></returns>
        public override bool ValidateBeforeNewSave(t_pm_sheet_master master, IList<t_pm_sheet_detail> details, ref string err,
            FocusHelper focus)
        {
            // Header errors are reported before detail checks, and each step returns at once, so
            // err carries only the first failing step's message.
            if (!ValidateMaster(master, ref err))
            {
                return false;
            }

            if (IsHaveInvalidItemNo(master, details, ref err))
            {
                return false;
            }

            if (!ValidateForCombineSta(master, details, ref err))
            {
                return false;
            }

            //校验商品的销售状态、采购状态与分店参数
            if (!ValidateForAutoProcess(master, details, ref err))
            {
                return false;
            }

            // The package-ratio check runs only when the base validation passed, because &&
            // short-circuits; on a base failure err keeps the base message.
            bool result = base.ValidateBeforeNewSave(master, details, ref err, focus);
            result = result && CheckPackageRatio(details, ref err);
            return result;
        }

        private class PODetailInfo
        {
            public t_bd_item_info combsplit;
            public string sale_flag;
            public decimal item_qty;
        }

        /// <summary>
        /// 修改保存前验证
        /// </summary>
        /// <param name="master"></param>
        /// <param name="details"></param>
        /// <param name="addedDetails"></param>
        /// <param name="updatedDetails"></param>
        /// <param name="deletedDetails"></param>
        /// <param name="err"></param>
        /// <param name="focus"></param>
        /// <returns></returns>
        public override bool ValidateBeforeUpdateSave(t_pm_sheet_master master, IList<t_pm_sheet_detail> details, IList<t_pm_sheet_detail> addedDetails,
            IList<t_pm_sheet_detail> updatedDetails, IList<t_pm_sheet_detail> deletedDetails, ref string err, FocusHelper focus)
        {
            // Runs the same four checks in the same order as a new save; the base update
            // validation also receives the added, updated and deleted line lists.
            if (!ValidateMaster(master, ref err))
            {
                return false;
            }

            if (IsHaveInvalidItemNo(master, details, ref err))
            {
                return false;
            }

            if (!ValidateForCombineSta(master, details, ref err))
            {
                return false;
            }

            //校验商品的销售状态、采购状态与分店参数
            if (!ValidateForAutoProcess(master, details, ref err))
            {
                return false;
            }

            // The base result is returned as is; CheckPackageRatio is not applied on this path.
            var result = base.ValidateBeforeUpdateSave(master, details, addedDetails, updatedDetails, deletedDetails, ref err, focus);

            return result;
        }

        /// <summary>
        /// 审核前验证
        /// </summary>
        /// <param name="master"></param>
        /// <param name="details"></param>
        /// <param name="err"></param>
        /// <param name="focus"></param>
        /// <returns></returns>
        public override bool ValidateBeforeApprove(t_pm_sheet_master master, IList<t_pm_sheet_detail> details, ref string err, FocusHelper focus)
        {
            // Approval re-checks only the header, so a branch closed or an applicant stopped after
            // saving blocks approval; the detail checks of the save paths are not repeated here.
            if (!ValidateMaster(master, ref err))
            {
                return false;
            }

            bool result = base.ValidateBeforeApprove(master, details, ref err, focus);

            return result;
        }

        /// <summary>
        /// 表头验证
        /// </summary>
        /// <param name="model"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public override bool ValidateMaster(t_pm_sheet_master model, ref string message)
        {
            // Collects every header failure instead of stopping at the first, so one message can
            // list, e.g., both a closed branch and an expired validity date, one per line.
            StringBuilder strBud = new StringBuilder();

            // One buffer is reused by all three checks; it is appended only when a check returns
            // false, and each check sets it before returning false, so earlier text is never
            // appended twice.
            string str = "";
            if (!CheckBranch(model, ref str))
            {
                strBud.AppendLine(str);
            }

            if (!CheckOrderMan(model.order_man, ref str))
            {
                strBud.AppendLine(str);
            }

            // valid_date must have a value here; Nullable.Value throws InvalidOperationException
            // when it is null.
            if (!CheckPayDate(model.valid_date.Value, ref str))
            {
                strBud.AppendLine(str);
            }

            // message is changed only on failure; on success the caller's string is left as it
            // was.
            if (strBud.Length > 0)
            {
                message = strBud.ToString();
                return false;
            }

            return true;
        }

        /// <summary>
        /// 批量录入验证
        /// </summary>
        /// <param name="param"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        public override bool ValidateBeforeBatchInputDetails(Dictionary<string, object> param, ref string err)
        {
            // Missing keys default to an empty string; the cast through dynamic converts the
            // stored object to string at run time.
            string dBranchNo = (string)(dynamic)(param.ContainsKey("dBranchNo") ? param["dBranchNo"] : "");
            string branchNo = (string)(dynamic)(param.ContainsKey("branchNo") ? param["branchNo"] : "");

            // The outcome is the base class's batch-input check alone.
            if (!base.ValidateBeforeBatchInputDetails(param, ref err))
            {
                return false;
            }
            return true;
        }

        #endregion

        /// <summary>
        /// 验证表头
        ///     1.是否要货和到货分店等于空
        ///     sheet_master表中branch_flag(发货分店),d_branch_no(到货分店)；
        ///     付款科目,支付介质.
        /// </summary>
        /// <returns></returns>
        private bool CheckBranch(t_pm_sheet_master master, ref string message)
        {
            // A null branch_no or d_branch_no gives the "empty" message.
            string branch_no = (master.branch_no ?? "").Trim();//要货分店
            String d_branch_no = (master.d_branch_no ?? "").Trim();//提货分店

            #region ========== 验证准备 ==========

            // Blank checks run on trimmed codes, so a code of only spaces counts as empty.
            if (string.IsNullOrEmpty(branch_no))
            {
                message = "要货分店编号为空!";
                return false;
            }

            if (string.IsNullOrEmpty(d_branch_no))
            {
                message = "到货分店编号为空!";
                return false;
            }
            // A destination code longer than four characters is rejected before any lookup; e.g.
            // "00012" fails while "0001" goes on.
            if (d_branch_no.Length > 4)
            {
                message = "发货分店不对!";
                return false;
            }

            // The comparison uses the trimmed codes, so " 0001" and "0001" count as the same
            // branch.
            if (d_branch_no == branch_no)
            {
                message = "要货分店和到货分店不能相同!";
                return false;
            }

            //获取要货分店
            t_bd_branch_info branchEntity = _branchSrv.GetOnlyBranch(branch_no);
            // The requesting branch is checked for existence, closure and sample status before the
            // destination is loaded, so its errors are reported first.
            if (branchEntity == null)
            {
                message = string.Format("分店【{0}】不存在!", branch_no);
                return false;
            }

            //要货分店关闭不能发生业务，试用品类的分店不能发生业务
            if ((_branchSrv.CheckIsClose(branchEntity)))
            {
                message = string.Format("分店【{0}】已关闭，禁止发生业务!", branchEntity.branch_no);
                return false;
            }

            if (_branchSrv.CheckIsSampleBranch(branchEntity))
            {
                message = string.Format("分店【{0}】是试用品分店，禁止发生业务!", branchEntity.branch_no);
                return false;
            }

            //获取到货分店
            t_bd_branch_info d_branchEntity = _branchSrv.GetOnlyBranch(d_branch_no);
            if (d_branchEntity == null)
            {
                message = string.Format("分店【{0}】不存在!", d_branch_no);
                return false;
            }

            // The trade_type rules between the two branches follow, each message naming the
            // allowed pairing; two branches both of type "8" are refused outright.
            if (branchEntity.trade_type == d_branchEntity.trade_type && branchEntity.trade_type == "8")
            {
                message = "加盟店之间不能进行店间要货!";
                return false;
            }

            // Type "0" may order only from type "2"; type "1", in the next check, may order from
            // "0" or "2".
            if (branchEntity.trade_type == "0" && d_branchEntity.trade_type != "2")
            {
                message = "总部只能向配送中心要货!";
                return false;
            }

            if (branchEntity.trade_type == "1" && d_branchEntity.trade_type != "0" && d_branchEntity.trade_type != "2")
            {
                message = "加盟总部只能向总部或配送中心要货!";
                return false;
            }

            // Branches whose branch_header is "0000" take this path, where types "3" and "8" must
            // order from "0" or "2"; any other branch_header takes the else path, where they must
            // order from "1". Example: a type "3" branch with header "0101" ordering from a type
            // "2" branch fails.
            if (branchEntity.branch_header == "0000") //直营店
            {
                if (((branchEntity.trade_type == "3" || branchEntity.trade_type == "8") && (d_branchEntity.trade_type != "0" && d_branchEntity.trade_type != "2")))
                {
                    message = "分店只能向总部或配送中心要货!";
                    return false;
                }
            }
            else//加盟店
            {
                if (branchEntity.trade_type == "3" || branchEntity.trade_type == "8")//普通加盟
                {
                    if (d_branchEntity.trade_type != "1")
                    {
                        message = "分店只能向加盟总部要货!";
                        return false;
                    }
                }
            }

            // Type "2" may order only from "2" or "0"; trade types no rule names pass on to the
            // closure checks.
            if (branchEntity.trade_type == "2" && (d_branchEntity.trade_type != "2" && d_branchEntity.trade_type != "0"))
            {
                message = "配送中心只能向总部或配送中心要货!";
                return false;
            }

            //到货分店关闭不能发生业务，试用品类的分店不能发生业务
            if ((_branchSrv.CheckIsClose(d_branchEntity)))
            {
                // The destination's closure and sample checks run only after all type rules pass,
                // so a rule violation is reported even for a closed destination.
                message = string.Format("分店【{0}】已关闭，禁止发生业务!", d_branchEntity.branch_no);
                return false;
            }

            if (_branchSrv.CheckIsSampleBranch(d_branchEntity))
            {
                message = string.Format("分店【{0}】是试用品分店，禁止发生业务!", d_branchEntity.branch_no);
                return false;
            }

            #endregion

            return true;
        }

        /// <summary>
        /// 验证申请人
        /// </summary>
        /// <param name="manNo"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private bool CheckOrderMan(string manNo, ref string message)
        {
            // A blank or null applicant is allowed and skips the lookup.
            if (string.IsNullOrWhiteSpace(manNo))
            {
                return true;
            }
            // The trimmed code is used for the lookup and for both messages.
            t_sys_operator opeEntity = _operSrv.GetOperator(manNo.Trim());
            if (opeEntity == null)
            {
                message = string.Format("申请人【{0}】不存在!", manNo.Trim());
                return false;
            }
            // An operator that exists but is stopped fails with its own message, separate from the
            // not-found case.
            if (_operSrv.CheckIsBlockUp(opeEntity))
            {
                message = string.Format("申请人【{0}】已停用！", manNo.Trim());
                return false;
            }
            return true;
        }

        /// <summary>
        /// 验证有效日期是否小于当前日期
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        private bool CheckPayDate(DateTime date, ref string message)
        {
            // Only the date part is compared, so a validity date of today passes at any time of
            // day, while yesterday fails.
            var payDate = date.Date;
            if (payDate.CompareTo(DateTime.Now.Date) < 0)
            {
                message = string.Format("有效期限不能早于当前日期！");
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 验证主供应商
        /// </summary>
        /// <param name="master"></param>
        /// <param name="details"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool ValidateMainSupply(t_pm_sheet_master master, IList<t_pm_sheet_detail> details, ref string err)
        {
            // Joins each detail line to its item by item_no and keeps lines whose main_supcust
            // differs from the sheet's trimmed supcust_no; lines with no matching item drop out of
            // the join and are not reported, and supcust_no must not be null since Trim is called
            // on it.
            var query = details
                        .Join(_rep.t_bd_item_info
                        , d => d.item_no
                        , i => i.item_no
                        , (d, i) =>
                               new
                               {
                                   d,
                                   i
                               }
                              )
                        .Where(a => a.i.main_supcust != master.supcust_no.Trim())
                        .Select(a => new
                            {
                                itemNo = a.d.item_no
                            }
                              );
            var queryList = query.ToList();
            if (queryList != null && queryList.Count > 0)
            {
                string itemNos = "";
                foreach (var v in queryList)
                {
                    // Codes are joined with commas and the trailing comma trimmed, e.g. items A
                    // and B give "A,B"; an item_no on several lines appears once per line.
                    itemNos += v.itemNo + ",";
                }
                err = string.Format("商品[{0}]的主供应商与选择的供应商不一致!", itemNos.Trim(new char[] { ',' }));
                return false;
            }
            return true;
        }

        /// <summary>
        /// 检查数量是否是包装率的整数倍
        /// </summary>
        /// <param name="details"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool CheckPackageRatio(IList<t_pm_sheet_detail> details, ref string err)
        {
            // A package_ratio of 1 is skipped, since any quantity is a multiple of it, and so is 0,
            // which is not set. Example: qty 10 with ratio 4 fails, and qty 12 passes.
            var detail = details.FirstOrDefault(p => p.package_ratio != 0 && p.real_qty % p.package_ratio != 0 && p.package_ratio != 1);
            // Only the first offending line in detail order is reported.
            if (detail != null)
            {
                err = "保存失败，商品" + detail.item_no + "的数量【" + detail.real_qty + "】不是其包装率【" + detail.package_ratio + "】的倍数！";
                return false;
            }
            return true;
        }

        /// <summary>
        /// 检查明细中是否有无效商品
        /// </summary>
        /// <returns></returns>
        private bool IsHaveInvalidItemNo(t_pm_sheet_master master, IList<t_pm_sheet_detail> details, ref string err, FocusHelper focus = null)
        {
            //检查供方明细中是否有无效商品
            if (CheckValidateItemNo(master.d_branch_no, details, ref err, focus))
            {
                // A true result from CheckValidateItemNo means an invalid item was found for
                // d_branch_no; err then holds its message and branch_flag is not checked.
                return true;
            }

            // The second pass checks the same details against branch_flag, the shipping branch;
            // focus is passed on to both calls.
            if (CheckValidateItemNo(master.branch_flag, details, ref err, focus))
            {
                return true;
            }
            // false means no invalid item was found for either branch code, so callers go on to
            // the next check.
            return false;
        }
        #endregion
    }
}
