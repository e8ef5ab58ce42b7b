/*
 * Validates a return slip's header and detail lines before a new save, an update save, approval,
 * and batch entry of detail lines. The three slip entry points start the same way. They require
 * non-blank supplier and warehouse codes, load the supplier record (flag "S") and the warehouse
 * record (trade_type "5" or "6"), and hand both records to the four-argument ValidateMaster, so
 * CheckSupply and CheckStock do not look them up again. Optional checks run only when the matching
 * system setting ("supitem_ctrl", "rtn_by_sheet", "get_sheet") reads exactly "1". Each entry point
 * stops at the first failing step and returns false, leaving that step's message in err.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Domain.Pur.Contract;
using static EVMETOR.ESHOP5.PublicComponent.GlobalContext;
using EVMETOR.ESHOP5.Domain.Admin.Contract;
using EVMETOR.ESHOP5.Domain.Admin.Implement;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using EVMETOR.ESHOP5.Domain.Bas.Contract;
using EVMETOR.ESHOP5.Domain.Bas.Implement;

namespace EVMETOR.ESHOP5.Domain.Pur.Implement
{
    /// <summary>
    /// 采购退货单数据验证
    /// </summary>
    public partial class ROValidator : BaseFSBusinessValidator<t_pm_sheet_master, t_pm_sheet_detail>, IROValidator
    {
        #region IDomainService 成员

        /// <summary>
        /// 供应商服务
        /// </summary>
        private ISupplyService _supSrv = new SupplyService();

        /// <summary>
        /// 人员服务
        /// </summary>
        private IOperService _operSrv = new OperService();

        /// <summary>
        /// 店铺服务
        /// </summary>
        private IBranchService _branchSrv = new BranchService();

        /// <summary>
        /// 采购设置
        /// </summary>
        private IPOSetting _poSetSrv = new POSetting();

        /// <summary>
        /// Called only from the update-save path, where it runs its ValidJiaMengBranch check on the
        /// slip header.
        /// </summary>
        private POValidator _povalid = new POValidator();

        /// <summary>
        /// 系统设置服务
        /// </summary>
        private ISysSettingService _sysSet = new SysSettingService();

        /// <summary>
        /// 数据库访问对象
        /// </summary>
        private EvmetorRepository _rep = new EvmetorRepository();

        /// <summary>
        /// PIValidator 
        /// </summary>
        private PIValidator piValid = new PIValidator();

        /// <summary>
        /// 新增单据时数据验证
        /// </summary>
        /// <param name="master">单据头对象</param>
        /// <param name="details">明细集合</param>
        /// <param name="err">错误，当数据验证不通过时返回</param>
        /// <returns>验证通过返回TRUE，否则返回FALSE，且输出错误</returns>
        public override bool ValidateBeforeNewSave(t_pm_sheet_master master, IList<t_pm_sheet_detail> details, ref string err, FocusHelper focus)
        {
            //基本字段
            var message = new StringBuilder();
            // Both codes are checked before any message is returned, so a slip missing both gets
            // both lines in one error.
            var supplyNo = master.supcust_no;
            var stockNo = master.branch_no;
            if (string.IsNullOrWhiteSpace(supplyNo))
            {
                message.AppendLine("供应商编号为空!");
            }
            if (string.IsNullOrWhiteSpace(stockNo))
            {
                message.AppendLine("仓库编号为空!");
            }
            // Returning here keeps the Trim calls in the lookups below from running on a null
            // code.
            if (message.Length > 0)
            {
                err = message.ToString();
                return false;
            }

            //存在验证
            t_bd_supcust_info s = null;
            // Only rows flagged "S" count, so a code that exists under another flag is reported as
            // a missing supplier.
            s = (from x in _rep.t_bd_supcust_info
                     where x.supcust_no == supplyNo.Trim() && x.supcust_flag == "S"
                     select x).FirstOrDefault();
            if (s == null)
            {
                message.AppendLine("供应商不存在!");
            }
            t_bd_branch_info b = null;
            // Only branches with trade_type "5" or "6" qualify as warehouses for this slip; any
            // other branch code produces the warehouse-not-found message.
            b = (from x in _rep.t_bd_branch_info
                    where x.branch_no == stockNo.Trim() && (x.trade_type == "5" || x.trade_type == "6")
                    select x).FirstOrDefault();
            if (b == null)
            {
                message.AppendLine("仓库编号不存在!");
            }
            // Both missing records are reported together. Past this point s and b are both
            // non-null, so ValidateMaster never needs to query them again.
            if (message.Length > 0)
            {
                err = message.ToString();
                return false;
            }
            //单号验证
            if (!piValid.ValidateVoucherNo(master, ref err))
            {
                return false;
            }

            //父类验证
            if (!base.ValidateBeforeNewSave(master, details, ref err, focus))
            {
                return false;
            }
            // 单头验证
            if (!ValidateMaster(master, s, b, ref err))
            {
                return false;
            }
            //自采供应商验证
            if (_sysSet.GetSystemValByVarId("supitem_ctrl", "") == "1"
                && !ValidateMainSupply(master, details, b, ref err))
            {
                return false;
            }
            //根据已选择的收货单据验证
            if (_sysSet.GetSystemValByVarId("rtn_by_sheet", "") == "1"
                && !ValidateItemBarcode(master, details, ref err))
            {
                return false;
            }

            //单据验证
            if (_sysSet.GetSystemValByVarId("get_sheet", "") == "1"
                && !ValidateSheetOnly(master, ref err))
            {
                return false;
            }

            //包装验证
            if (!CheckPackageRatio(details, ref err))
            {
                return false;
            }

            return true;
        }

        private bool CheckPackageRatio(IList<t_pm_sheet_detail> details, ref string err)
        {
            // Only lines whose pack size is not 1 are checked, and only the first offending line
            // is reported. Example: package_ratio 12 with real_qty 30 fails because 30 % 12 = 6;
            // real_qty 24 passes. A package_ratio of 0 is skipped.
            var detail = details.FirstOrDefault(p => p.package_ratio != 0 && p.real_qty % p.package_ratio != 0 && p.package_ratio != 1);
            if (detail != null)
            {
                err = "保存失败，商品" + detail.item_no + "的数量【" + detail.real_qty + "】不是其包装率【" + detail.package_ratio + "】的倍数！";
                return false;
            }
            return true;
        }

        /// <summary>
        /// 更新保存前验证
        /// </summary>
        /// <param name="master">单据头对象</param>
        /// <param name="details">单据详细对象</param>
        /// <param name="addedDetails">新增单据详细集合</param>
        /// <param name="updatedDetails">修改单据详细集合</param>
        /// <param name="deletedDetails">删除单据详细集合</param>
        /// <param name="err">错误输出</param>
        /// <returns>TRUE-成功</returns>
        public override bool ValidateBeforeUpdateSave(t_pm_sheet_master master, IList<t_pm_sheet_detail> details,
            IList<t_pm_sheet_detail> addedDetails, IList<t_pm_sheet_detail> updatedDetails,
            IList<t_pm_sheet_detail> deletedDetails, ref string err, FocusHelper focus)
        {
            //基本字段
            var message = new StringBuilder();
            // Same prefix as the new-save path: blank codes are rejected first, then the supplier
            // and warehouse records are loaded once.
            var supplyNo = master.supcust_no;
            var stockNo = master.branch_no;
            if (string.IsNullOrWhiteSpace(supplyNo))
            {
                message.AppendLine("供应商编号为空!");
            }
            if (string.IsNullOrWhiteSpace(stockNo))
            {
                message.AppendLine("仓库编号为空!");
            }
            if (message.Length > 0)
            {
                err = message.ToString();
                return false;
            }

            //存在验证
            t_bd_supcust_info s = null;
            s = (from x in _rep.t_bd_supcust_info
                 where x.supcust_no == supplyNo.Trim() && x.supcust_flag == "S"
                 select x).FirstOrDefault();
            if (s == null)
            {
                message.AppendLine("供应商不存在!");
            }
            t_bd_branch_info b = null;
            b = (from x in _rep.t_bd_branch_info
                 where x.branch_no == stockNo.Trim() && (x.trade_type == "5" || x.trade_type == "6")
                 select x).FirstOrDefault();
            if (b == null)
            {
                message.AppendLine("仓库编号不存在!");
            }
            if (message.Length > 0)
            {
                err = message.ToString();
                return false;
            }
            //单号验证
            if (!piValid.ValidateVoucherNo(master, ref err))
            {
                return false;
            }

            //父类验证
            if (!base.ValidateBeforeUpdateSave(master, details, addedDetails, updatedDetails, deletedDetails, ref err, focus))
            {
                return false;
            }
            // 单头验证
            if (!ValidateMaster(master, s, b, ref err))
            {
                return false;
            }
            //自采供应商验证
            if (_sysSet.GetSystemValByVarId("supitem_ctrl", "") == "1"
                && !ValidateMainSupply(master, details, b, ref err))
            {
                return false;
            }

            //嘉盟仓验证
            if (!_povalid.ValidJiaMengBranch(master, ref err))
            {
                return false;
            }

            //根据已选择的收货单据验证
            if (_sysSet.GetSystemValByVarId("rtn_by_sheet", "") == "1"
                && !ValidateItemBarcode(master, details, ref err))
            {
                return false;
            }

            //单据验证
            if (_sysSet.GetSystemValByVarId("get_sheet", "") == "1"
                && !ValidateSheetOnly(master, ref err))
            {
                return false;
            }

            //包装验证
            if (!CheckPackageRatio(details, ref err))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 审核前数据验证
        /// </summary>
        /// <param name="master">单据头对象</param>
        /// <param name="details">单据详细对象</param>
        /// <param name="err">消息，验证不通过时返回</param>
        /// <returns>如果验证通过返回TRUE,否则返回FALSE</returns>
        public override bool ValidateBeforeApprove(t_pm_sheet_master master, IList<t_pm_sheet_detail> details, ref string err, FocusHelper focus)
        {
            //基本字段
            var message = new StringBuilder();
            // Approval repeats the blank-code and lookup prefix because the slip may have changed
            // since it was saved.
            var supplyNo = master.supcust_no;
            var stockNo = master.branch_no;
            if (string.IsNullOrWhiteSpace(supplyNo))
            {
                message.AppendLine("供应商编号为空!");
            }
            if (string.IsNullOrWhiteSpace(stockNo))
            {
                message.AppendLine("仓库编号为空!");
            }
            if (message.Length > 0)
            {
                err = message.ToString();
                return false;
            }

            //存在验证
            t_bd_supcust_info s = null;
            s = (from x in _rep.t_bd_supcust_info
                 where x.supcust_no == supplyNo.Trim() && x.supcust_flag == "S"
                 select x).FirstOrDefault();
            if (s == null)
            {
                message.AppendLine("供应商不存在!");
            }
            t_bd_branch_info b = null;
            b = (from x in _rep.t_bd_branch_info
                 where x.branch_no == stockNo.Trim() && (x.trade_type == "5" || x.trade_type == "6")
                 select x).FirstOrDefault();
            if (b == null)
            {
                message.AppendLine("仓库编号不存在!");
            }
            if (message.Length > 0)
            {
                err = message.ToString();
                return false;
            }

            //单号验证
            if (!piValid.ValidateVoucherSheetState(master, ref err))
            {
                return false;
            }
            // 单头验证
            if (!ValidateMaster(master, s, b, ref err))
            {
                return false;
            }
            //自采供应商验证
            if (_sysSet.GetSystemValByVarId("supitem_ctrl", "") == "1"
                && !ValidateMainSupply(master, details, b, ref err))
            {
                return false;
            }

            // Approval runs this check before the receiving-slip batch check. Neither save path
            // runs it.
            if (!ValidateForCombineSta(master, details, ref err))
            {
                return false;
            }

            //根据已选择的收货单据验证
            if (_sysSet.GetSystemValByVarId("rtn_by_sheet", "") == "1" && !ValidateItemBarcode(master, details, ref err))
            {
                return false;
            }

            // Approval has no voucher-uniqueness or pack-size step. It ends with this check and
            // then the base-class approval check, which in this method runs last rather than right
            // after the voucher step.
            if (!ValidateWhenStockZero(master, details, ref err))
            {
                return false;
            }
            var res = base.ValidateBeforeApprove(master, details, ref err, focus);
            return res;
        }

        /// <summary>
        /// 验证批次商品与原收货单的批次信息是否一致
        /// </summary>
        protected virtual bool ValidateItemBarcode(t_pm_sheet_master master, IList<t_pm_sheet_detail> details, ref string err)
        {

            // voucher_no holds the number of the source receiving slip whose lines this return is
            // compared against.
            var voucherNo = master.voucher_no.Trim();

            if (string.IsNullOrEmpty(voucherNo)) { err = "无法获取原单号！"; return false;}

            // Pairs each detail line with its item record, but only when the item's stock_type is
            // "P". Lines for other items drop out and are never compared.
            var itemStddetail = from d in details
                                from i in (from k in _rep.t_bd_item_info
                                           where k.item_no == d.item_no
                                           where k.stock_type == "P"
                                           select k)
                                select new { d, i };

            // Loads the source slip's lines into memory, turning a null barcode into "" and
            // trimming the rest, so the join below compares normalized text.
            var sDetail = (from k in _rep.t_pm_sheet_detail
                           where k.sheet_no == voucherNo
                           select k).AsEnumerable().Select(t => new { No = t.item_no, Barcode = string.IsNullOrEmpty(t.item_barcode) ? "" : t.item_barcode.Trim() });
            // Left join on the pair (item number, batch barcode), keeping only lines with no
            // match. For example, a return line for item A with batch B1 is reported when the
            // source slip has item A only with batch B2.
            var details1 = from a in itemStddetail
                           join t in sDetail
                           on new { No = a.d.item_no, Barcode = a.d.item_barcode } equals t into left
                           from t1 in left.DefaultIfEmpty()
                           where t1 == null
                           select a.d;

            var sb = new StringBuilder();
            // Writes one line per unmatched return line and adds the batch only when the line has
            // one.
            foreach (var item in details1)
            {
                sb.Append("商品[" + item.item_no + "]");
                if (!string.IsNullOrEmpty(item.item_barcode))
                {
                    sb.Append("批次[" + item.item_barcode.Trim() + "]");
                }
                sb.Append("\r\n");
            }
            if (sb.Length > 0)
            {
                // The explanatory prefix is inserted at position 0 after the list is built, so it
                // appears before every listed item.
                sb.Insert(0, "【采购设置】中启用按收货单退货，检测到");
                sb.Append("与收货单[" + voucherNo.Trim() + "]的批次信息不一致，请处理！");
                err = sb.ToString();
                return false;
            }
            return true;
        }


        /// <summary>
        /// 验证单头
        /// </summary>
        /// <param name="model">单据头对象</param>
        /// <param name="message">消息，验证不通过时返回</param>
        /// <returns>验证通过返回TRUE，否则返回FALSE</returns>
        public override bool ValidateMaster(t_pm_sheet_master model, ref string message)
        {
            // This override always passes. The real header checks live in the overload that takes
            // preloaded supplier and warehouse records.
            return true;
        }

        /// <summary>
        /// 验证单头
        /// </summary>
        /// <param name="model">单据头对象</param>
        /// <param name="message">消息，验证不通过时返回</param>
        /// <returns>验证通过返回TRUE，否则返回FALSE</returns>
        public bool ValidateMaster(t_pm_sheet_master model, t_bd_supcust_info s, t_bd_branch_info b, ref string message)
        {
            // All header problems are collected before returning rather than stopping at the
            // first. msginfo is reused, and each failing check overwrites it before it is
            // appended.
            var sb = new StringBuilder();
            var msginfo = "";
            // s and b may be null here. When they are, CheckSupply and CheckStock look the records
            // up from the code on the slip.
            if (!CheckSupply(s, model.supcust_no, ref msginfo))
            {
                sb.AppendLine(msginfo);
            }
            if (!CheckStock(b, model.branch_no, ref msginfo))
            {
                sb.AppendLine(msginfo);
            }
            // The buyer check runs even when the supplier or warehouse has failed, so all three
            // problems can be reported together.
            if (!CheckOrderMan(model.order_man, ref msginfo))
            {
                sb.AppendLine(msginfo);
            }
            if (model.approve_flag == ApproveFlag.Approved)
            {
                // A slip with no pay date has no date to check. Approved slips use the audit-aware
                // check; all others must have a pay date no earlier than today.
                if (model.pay_date.HasValue && !CheckPayDateByApprove(model.pay_date.Value, ref msginfo))
                {
                    sb.AppendLine(msginfo);
                }
            }
            else
            {
                if (model.pay_date.HasValue && !CheckPayDate(model.pay_date.Value, ref msginfo))
                {
                    sb.AppendLine(msginfo);
                }
            }
            if (sb.Length > 0)
            {
                message = sb.ToString();
                return false;
            }
            return true;
        }

        /// <summary>
        /// 批量录入商品资料之前验证
        /// </summary>
        /// <param name="param">条件参数</param>
        /// <param name="err">错误信息</param>
        /// <returns>返回TRUE表示验证通过，否则返回FALSE</returns>
        public override bool ValidateBeforeBatchInputDetails(Dictionary<string, dynamic> param, ref string err)
        {
            // A missing key becomes an empty string, which the checks below turn into the
            // blank-code message.
            string supplyNo = param.ContainsKey("supplyNo") ? param["supplyNo"] : "";
            string branchNo = param.ContainsKey("branchNo") ? param["branchNo"] : "";
            // Base-class batch checks run first. The supplier and warehouse checks then overwrite
            // err only when they fail.
            if (!base.ValidateBeforeBatchInputDetails(param, ref err))
            {
                return false;
            }
            //验证供应商
            if (!CheckSupply(null, supplyNo, ref err))
            {
                return false;
            }
            //验证仓库
            if (!CheckStock(null, branchNo, ref err))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 供应商检查
        /// </summary>
        /// <param name="supplyNo">供应商编号</param>
        /// <param name="message">返回消息</param>
        /// <returns></returns>
        private bool CheckSupply(t_bd_supcust_info s, string supplyNo, ref string message)
        {
            //供应商
            if (string.IsNullOrWhiteSpace(supplyNo))
            {
                message = "供应商编号为空!";
                return false;
            }
            //判断供应商是否已生成
            if (s == null)
            {
                // The service lookup runs only when the caller did not pass a record, so the entry
                // points avoid a second query.
                s = _supSrv.GetSupply(supplyNo.Trim());
            }
            if (s == null)
            {
                message = string.Format("供应商[{0}]不存在!", supplyNo.Trim());
                return false;
            }
            //判断该供应商是否是联营供应商，联营供应商不允许采购
            if (_supSrv.CheckIsJointVenture(s))
            {
                message = string.Format("供应商[{0}]属于联营类型，禁止发生采购业务！", supplyNo.Trim());
                return false;
            }
            //判断该供应商是否是冻结，有些业务会冻结供应商
            if (_supSrv.CheckIsFrozenBussiness(s))
            {
                message = string.Format("供应商[{0}]已被冻结业务，禁止发生任何业务！", supplyNo.Trim());
                return false;
            }
            return true;
        }

        /// <summary>
        /// 仓库检查
        /// </summary>
        /// <param name="stockNo">仓库编号</param>
        /// <param name="message">返回消息</param>
        /// <returns></returns>
        private bool CheckStock(t_bd_branch_info b, string stockNo, ref string message)
        {
            if (string.IsNullOrWhiteSpace(stockNo))
            {
                message = "仓库编号为空!";
                return false;
            }
            //判断仓库是否已生成
            if (b == null)
            {
                // As with suppliers, the branch service is queried only when no record was passed
                // in.
                b = _branchSrv.GetBranch(stockNo.Trim());
            }
            if (b == null)
            {
                message = string.Format("仓库【{0}】不存在!", stockNo.Trim());
                return false;
            }
            // Closed warehouses and sample-goods warehouses are rejected before any permission
            // check.
            if (_branchSrv.CheckIsClose(b))
            {
                message = string.Format("仓库【{0}】已关闭，禁止发生业务!", b.branch_no);
                return false;
            }
            if (_branchSrv.CheckIsSampleBranch(b))
            {
                message = string.Format("仓库【{0}】是试用品仓库，禁止发生业务!", b.branch_no);
                return false;
            }
            // The login branch, area-control flag, area code and the head-office in/out setting
            // together decide which warehouses this user may use.
            string loginBranchNo = Gvar.LoginBranchNo;
            bool isAreaOper = Gvar.IsAreaOper;
            string cBranchAearNo = Gvar.CBranchAearNo;
            bool opBranchInOutByCenter = _poSetSrv.BranchInOutByCenter();
            //店铺联盟
            bool isBranchLeague = (Gvar.IsBranchLeague && Gvar.BranchHeader == "0000");
            if (isBranchLeague)
            {
                // Example: warehouse "1001A" and login branch "2002" stay in the league only if
                // branch "1001" has branch_header "2002".
                isBranchLeague = _rep.t_bd_branch_info.Any(t => t.branch_no == stockNo.Substring(0, 4) && t.branch_header == loginBranchNo.Substring(0, 4));
            }
            //判断该仓库有无该操作人员的操作权限，如果有操作区控制（IsAreaOper），无论是总部还是店铺都是只能操作该区域的使用单位
            if (isAreaOper && !string.IsNullOrEmpty(cBranchAearNo))
            {
                // Substring takes as many characters as the trimmed area code has, so a class code
                // shorter than the area code throws.
                if (b.branch_clsno.Trim().Substring(0, cBranchAearNo.Trim().Length) != cBranchAearNo.Trim())
                {
                    message = string.Format("仓库【{0}】不存在或没有权限！", stockNo);
                    return false;
                }
            }
            //如果操作人员是总部人员并没有勾选允许总部操作单据，则不允许操作分店的任何单据
            //如果该单据不是属于当前分店或无店铺联盟的或OpBranchInOutByCenter设置，则没有操作权限
            else if (loginBranchNo.Substring(0, 4) != "0000" || !opBranchInOutByCenter)
            {
                // Example: a login branch starting "0101" may use warehouse "0101002", but
                // "0202001" passes only under the league rule.
                if (!stockNo.StartsWith(loginBranchNo.Substring(0, 4)) && !isBranchLeague)
                {
                    message = string.Format("仓库【{0}】不存在或没有权限！", stockNo);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 采购员检查
        /// </summary>
        /// <param name="manNo">采购员</param>
        /// <param name="message">错误信息</param>
        /// <returns></returns>
        private bool CheckOrderMan(string manNo, ref string message)
        {
            // The buyer is optional. A null or blank value passes.
            if (manNo == null || string.IsNullOrEmpty(manNo.Trim()))
            {
                return true;
            }
            // A buyer who is not found and a buyer who is blocked are reported separately, both
            // using the trimmed code.
            t_sys_operator o = _operSrv.GetOperator(manNo.Trim());
            if (o == null)
            {
                message = string.Format("采购员【{0}】不存在!", manNo.Trim());
                return false;
            }
            if (_operSrv.CheckIsBlockUp(o))
            {
                message = string.Format("采购员【{0}】已停用！", manNo.Trim());
                return false;
            }
            return true;
        }

        /// <summary>
        /// 付款日期检查
        /// </summary>
        /// <param name="date">付款日期</param>
        /// <returns></returns>
        private bool CheckPayDate(DateTime date, ref string message)
        {
            // Only the date parts are compared, so a pay date of today passes whatever its time,
            // and yesterday fails.
            var d = date.Date;
            if (DateTime.Compare(d, DateTime.Now.Date) < 0)
            {
                message = "付款日期不能早于当前日期！";
                return false;
            }
            return true;
        }

        /// <summary>
        /// 付款日期检查
        /// </summary>
        /// <param name="date">付款日期</param>
        /// <returns></returns>
        private bool CheckPayDateByApprove(DateTime date, ref string message)
        {
            bool isAudited = false;
            //最新现金流开关
            var projectMaster = _rep.t_au_project_master.Where(c => c.sheet_id == "RO");
            if (projectMaster != null && projectMaster.Count() > 0)
            {
                // Count and FirstOrDefault each run their own query against the same filter.
                isAudited = projectMaster.FirstOrDefault().is_audited == "1";
            }
            if (!isAudited)
            {
                var d = date.Date;
                if (DateTime.Compare(d, DateTime.Now.Date) < 0)
                {
                    message = "付款日期不能早于当前日期！";
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 检查供应商与商品的供应商一致性
        /// </summary>
        /// <param name="master"></param>
        /// <param name="details"></param>
        /// <param name="branchinfo">店铺信息</param>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool ValidateMainSupply(t_pm_sheet_master master, IList<t_pm_sheet_detail> details, t_bd_branch_info branchinfo,
            ref string err)
        {
            // In the shown callers b is never null at this point, so this lookup only matters for
            // other callers.
            if (branchinfo == null)
            {
                branchinfo = _branchSrv.GetBranchInfo(master.branch_no);
            }
            // Only item numbers are gathered. Duplicate lines for the same item do not change the
            // result of the Contains filters below.
            var itemNos = details.Select(c => c.item_no).ToList(); //所有选购商品
            // Branches with trade_type "1" or a header other than "0000" check the branch's own
            // self-purchase records. All other branches check each item's main supplier.
            if (branchinfo.trade_type == "1"
                || branchinfo.branch_header != "0000")
            {
                // Self-purchase rows are joined to branch price rows on both branch and item. The
                // supplier compared below comes from the branch price row.
                var query = from its in _rep.t_bd_item_self
                            join ibs in _rep.t_pc_branch_price
                                on new { m1 = its.branch_no, m2 = its.item_no }
                                equals new { m1 = ibs.branch_no, m2 = ibs.item_no }
                            select new { its, ibs };
                // Only active self-purchase rows (status "1") for this slip's branch are kept.
                var query1 = from p in query
                             where p.its.status == "1" && p.its.branch_no == master.branch_no
                             select p;
                var q = from i in query1.Select(p => p.ibs)
                        where itemNos.Contains(i.item_no)
                        select new { itemNo = i.item_no, supply = i.supcust_no };
                var sa = q.ToList();
                // The comparison runs in memory on trimmed codes. A supcust_no that differs only
                // by padding therefore counts as equal.
                var qqq = from e in sa where e.supply.Trim() != master.supcust_no.Trim() select e;
                var ta = qqq.ToList();
                if (ta != null && ta.Count > 0)
                {
                    // Only the first mismatched item is named, plus the total count. For example,
                    // three mismatches starting with item X produce one message naming X and the
                    // count 3.
                    err = string.Format("【{0}……】等{1}个商品的自采供应商与选择的供应商不一致!", ta.First().itemNo, ta.Count);
                    return false;
                }
                return true;
            }
            //如果商品主供应商与选择供应商不一致，则商品的主供应商[{0}]不能等于供应商[{1}],
            var qu1 = from p in _rep.t_bd_item_info where itemNos.Contains(p.item_no) select p;
            var qu2 = from p in qu1 where p.main_supcust != master.supcust_no.Trim() select p;
            var qu3 = from p in qu2 select new { itemNo = p.item_no };
            var qu4 = qu3.ToList();
            if (qu4 != null && qu4.Count > 0)
            {
                var codes = "";
                foreach (var entity in qu4)
                {
                    codes = codes + entity.itemNo + ",";
                }
                // The codes are built as "A,B," and Trim(',') removes the trailing comma, giving
                // "A,B".
                err = string.Format("商品[{0}]的主供应商与选择的供应商不一致!", codes.Trim(','));
                return false;
            }
            return true;
        }

        /// <summary>
        /// 验证单据唯一性
        /// </summary>
        /// <param name="master">退货单</param>
        /// <param name="err">错误消息</param>
        /// <returns></returns>
        public bool ValidateSheetOnly(t_pm_sheet_master master, ref string err)
        {
            // A slip with no voucher number has nothing to collide with and passes.
            if (!string.IsNullOrEmpty(master.voucher_no))
            {
                // Any other row in the slip master table (different sheet_no) that carries the
                // same voucher number blocks the save.
                var sm = (from t in _rep.t_pm_sheet_master
                          where t.sheet_no != master.sheet_no
                          && t.voucher_no.Equals(master.voucher_no)
                          select t).FirstOrDefault();
                if (sm != null)
                {
                    // The voucher's first two characters choose the wording: "DI" gives the
                    // direct-transfer-in wording, and anything else is called a receiving slip.
                    // Substring needs at least two characters.
                    var docTypeName = master.voucher_no.Substring(0, 2);
                    if (docTypeName == "DI")
                    {
                        err += "直调入库单";
                    }
                    else
                    {
                        err += "收货单";
                    }
                    // The message names both the voucher and the other slip that already uses it.
                    err += "[" + master.voucher_no + "]已被其他采购退货单[" + sm.sheet_no + "]引入！";
                    return false;
                }
            }
            return true;
        }
        #endregion IDomainService 成员

        /// <summary>
        /// Holds an item record, a sale flag and a quantity together as one detail-level record.
        /// </summary>
        private class PODetailInfo
        {
            public t_bd_item_info combsplit;
            public string sale_flag;
            public decimal item_qty;
        }
    }
}
