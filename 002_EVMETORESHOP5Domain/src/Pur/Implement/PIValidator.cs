/*
 * Validates purchase sheets (t_pm_sheet_master with t_pm_sheet_detail lines) at four points: new
 * save, update save, approval and batch detail input. Each entry returns false at the first
 * failing check, with that check's reason left in err. The three sheet entries share a start: they
 * reject blank supplier and warehouse numbers, then look both up through _rep. The records found
 * are handed to ValidateMaster, so CheckSupply and CheckStock reuse them instead of fetching
 * again. Optional rules are switched on by system settings read through _sysSet, and the base
 * validator runs only after every local check has passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.PublicComponent;
using EVMETOR.ESHOP5.Domain.Bas.Contract;
using EVMETOR.ESHOP5.Domain.Pur.Contract;
using EVMETOR.ESHOP5.Domain.Admin.Contract;
using EVMETOR.ESHOP5.Domain.Bas.Implement;
using EVMETOR.ESHOP5.Domain.Admin.Implement;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using EVMETOR.ESHOP5.Domain.Common.Contract;
using EVMETOR.ESHOP5.Domain.Common.Implement;
namespace EVMETOR.ESHOP5.Domain.Pur.Implement
{
    /// <summary>
    /// 采购收货验证器
    /// </summary>
    public partial class PIValidator : BaseFSBusinessValidator<t_pm_sheet_master, t_pm_sheet_detail>, IPIValidator
    {
        /// <summary>
        /// Service helpers are created once per validator instance. The supplier and branch
        /// services fetch records only when a caller passes null, but they always run the frozen,
        /// joint-venture, closed and sample-warehouse tests.
        /// </summary>
        private ISupplyService _supSrv = new SupplyService();
        private IOperService _operSrv = new OperService();
        private IBranchService _branchSrv = new BranchService();
        private IPOSetting _poSetSrv = new POSetting();
        private IPriceService _priceSrv = new PriceService();
        private POValidator _povalid = new POValidator();
        /// <summary>
        /// _rep is queried directly for supplier, warehouse, sheet, item, branch-price and
        /// audit-project rows. Each query reads its table at the moment it is called.
        /// </summary>
        private EvmetorRepository _rep = new EvmetorRepository();

        /// <summary>
        /// _sysSet supplies switches that count as on only when their value is exactly the string
        /// "1": supitem_ctrl for main-supplier matching, and Noallow_ar_inprc and Noallow_in_avg
        /// for the two price ceilings.
        /// </summary>
        private ISysSettingService _sysSet = new SysSettingService();

        #region 可重写方法

        /// <summary>
        /// 保存单据之前对单据的验证
        /// </summary>
        /// <param name="master">单据主信息</param>
        /// <param name="details">单据细表信息</param>
        /// <param name="err">错误信息</param>
        /// <param name="focus">用来标记验证错误的单据域</param>
        /// <returns></returns>
        public override bool ValidateBeforeNewSave(t_pm_sheet_master master, IList<t_pm_sheet_detail> details, ref string err, FocusHelper focus)
        {
            // Both blank-field messages are collected before returning, so an empty supplier and
            // an empty warehouse are reported together in one err.
            var sb = new StringBuilder();
            var supplyNo = master.supcust_no;
            var stockNo = master.branch_no;
            // A null supplier or warehouse number is reported as an empty field.
            if (string.IsNullOrWhiteSpace(supplyNo))
            {
                sb.AppendLine("供应商编号为空!");
            }
            if (string.IsNullOrWhiteSpace(stockNo))
            {
                sb.AppendLine("仓库编号为空!");
            }
            if (sb.Length > 0)
            {
                err = sb.ToString();
                return false;
            }

            // The supplier must exist with supcust_flag "S", and the warehouse must have
            // trade_type "5" or "6". Both lookups run and both failures are reported together.
            // Only the sheet's value is trimmed, not the stored number.
            var s = _rep.t_bd_supcust_info.Where(x => x.supcust_no == supplyNo.Trim() && x.supcust_flag == "S").FirstOrDefault();
            if (s == null)
            {
                sb.AppendLine("供应商不存在!");
            }

            var b = _rep.t_bd_branch_info.Where(x => x.branch_no == stockNo.Trim() && (x.trade_type == "5" || x.trade_type == "6")).FirstOrDefault();
            if (b == null)
            {
                sb.AppendLine("仓库编号不存在!");
            }
            if (sb.Length > 0)
            {
                err = sb.ToString();
                return false;
            }

            // From here each step stops at its first failure and leaves its own message in err.
            // The order therefore decides which message the user sees when several rules are
            // broken.
            if (!ValidateVoucherNo(master, ref err))
            {
                return false;
            }
            if (!ValidateMaster(master, s, b, ref err))
            {
                return false;
            }
            // Main-supplier matching runs only when the supitem_ctrl setting is exactly "1". The
            // warehouse record b found above is passed in, so it is not fetched again.
            if (_sysSet.GetSystemValByVarId("supitem_ctrl", "") == "1")
            {
                if (!ValidateMainSupply(master, details, b, ref err))
                {
                    return false;
                }
            }
            if (!ValidateForCombineSta(master, details, ref err))
            {
                return false;
            }
            // Pack-size and price checks run only after the supplier, warehouse and master checks
            // have passed.
            if (!CheckPackageRatio(details, ref err))
            {
                return false;
            }
            if (!CheckPri(master, details, ref err))
            {
                return false;
            }
            // The base rules run last, so they only ever see sheets that passed every check above.
            var b1 = base.ValidateBeforeNewSave(master, details, ref err, focus);
            return b1;
        }
        /// <summary>
        /// 判断数量是否是包装率的倍数：采购收货，采购退货
        /// </summary>
        /// <param name="details"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool CheckPackageRatio(IList<t_pm_sheet_detail> details, ref string err)
        {
            // Flags the first line whose quantity is not a whole multiple of its pack size. A pack
            // size of 1 is always accepted. Example: real_qty 25 with package_ratio 12 leaves a
            // remainder of 1 and fails, while 24 passes. A package_ratio of 0 is skipped.
            var firstDetail = details.FirstOrDefault(p =>
            {
                //数量必须是包装率的倍数
                if (p.package_ratio != 0 && p.real_qty % p.package_ratio != 0 && p.package_ratio != 1)
                {
                    return true;
                }
                return false;
            });
            if (firstDetail != null)
            {
                // Only the first offending line is named, even when several lines break the
                // pack-size rule.
                err = "保存失败，商品" + firstDetail.item_no + "的数量【" + firstDetail.real_qty + "】不是其包装率【" + firstDetail.package_ratio + "】的倍数！";
                return false;
            }
            return true;
        }

        /// <summary>
        /// 判断价格：采购收货，采购退货
        /// </summary>
        /// <param name="details"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool CheckPri(t_pm_sheet_master master, IList<t_pm_sheet_detail> details, ref string err)
        {
            // Each ceiling is switched on separately. When neither setting is "1", no price data
            // is fetched and the check passes.
            var isReportPri = _sysSet.GetSystemValByVarId("Noallow_ar_inprc", "") == "1";
            var isReportInAvgPri = _sysSet.GetSystemValByVarId("Noallow_in_avg", "") == "1"; ;
            if (isReportPri || isReportInAvgPri)
            {
                var itemNos = details.Select(p => p.item_no).ToList();
                // The valid prices are looked up for the sheet's supplier and warehouse, and the
                // average costs for the warehouse. Both calls take every item number on the sheet
                // at once.
                var validPriceList = _priceSrv.GetValidPriceList(itemNos, master.supcust_no, master.branch_no);
                // In the query below, lines with no valid price drop out through the inner join
                // and are never checked. A missing average cost leaves cost_price null.
                var inAvgCostList = _priceSrv.GetAvgCost(itemNos, master.branch_no);
                //只在单据的明细和生效价和先进先出价中进行查询
                var query =
                    from p in details
                    join i in validPriceList on p.item_no equals i.item_no
                    join a0 in inAvgCostList on p.item_no equals a0.item_no into ac
                    from a in ac.DefaultIfEmpty()
                    select new
                    {
                        item_no = p.item_no,
                        item_price = i.price,
                        cost_price = a != null ? (decimal?)a.price : null,
                        price = p.valid_price
                    };
                //档案进价和先进先出成本价 比较，单价 > 档案进价，则提示，不允许作单，
                if (isReportPri)
                {
                    // Example: an archived price of 10 against a line valid_price of 12 fails; 10
                    // against 10 passes. The first failing item is the one named.
                    var errItem = query.FirstOrDefault(p => p.item_price < p.price);

                    if (errItem != null)
                    {
                        err = "提交失败，商品" + errItem.item_no + "的单价高于档案进价时不允许做单！";
                        return false;
                    }
                }
                if (isReportInAvgPri)
                {
                    // A null cost_price makes the lifted decimal comparison false, so lines with
                    // no average cost never fail this ceiling.
                    var errItem = query.FirstOrDefault(p => p.cost_price < p.price);

                    if (errItem != null)
                    {
                        err = "提交失败，商品" + errItem.item_no + "的单价高于成本价时不允许做单！";
                        return false;
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// 修改单据之前对单据的验证
        /// </summary>
        /// <param name="master">单据主信息</param>
        /// <param name="details">单据细表信息</param>
        /// <param name="addedDetails">新增明细</param>
        /// <param name="updatedDetails">修改的明细</param>
        /// <param name="deletedDetails">删除的明细</param>
        /// <param name="err">错误信息</param>
        /// <param name="focus">用来标记验证错误的单据域</param>
        /// <returns></returns>
        public override bool ValidateBeforeUpdateSave(t_pm_sheet_master master, IList<t_pm_sheet_detail> details, IList<t_pm_sheet_detail> addedDetails, IList<t_pm_sheet_detail> updatedDetails, IList<t_pm_sheet_detail> deletedDetails, ref string err, FocusHelper focus)
        {
            // Runs the same sequence as ValidateBeforeNewSave, including the voucher, pack-size
            // and price checks, with one extra step after main-supplier matching.
            var sb = new StringBuilder();
            var supplyNo = master.supcust_no;
            var stockNo = master.branch_no;
            if (string.IsNullOrWhiteSpace(supplyNo))
            {
                sb.AppendLine("供应商编号为空!");
            }
            if (string.IsNullOrWhiteSpace(stockNo))
            {
                sb.AppendLine("仓库编号为空!");
            }
            if (sb.Length > 0)
            {
                err = sb.ToString();
                return false;
            }

            var s = _rep.t_bd_supcust_info.Where(x => x.supcust_no == supplyNo.Trim() && x.supcust_flag == "S").FirstOrDefault();
            if (s == null)
            {
                sb.AppendLine("供应商不存在!");
            }

            var b = _rep.t_bd_branch_info.Where(x => x.branch_no == stockNo.Trim() && (x.trade_type == "5" || x.trade_type == "6")).FirstOrDefault();
            if (b == null)
            {
                sb.AppendLine("仓库编号不存在!");
            }
            if (sb.Length > 0)
            {
                err = sb.ToString();
                return false;
            }

            if (!ValidateVoucherNo(master, ref err))
            {
                return false;
            }
            if (!ValidateMaster(master, s, b, ref err))
            {
                return false;
            }
            if (_sysSet.GetSystemValByVarId("supitem_ctrl", "") == "1")
            {
                if (!ValidateMainSupply(master, details, b, ref err))
                {
                    return false;
                }
            }

            // This update-only check from POValidator receives just the master and reports through
            // the same err.
            if (!_povalid.ValidJiaMengBranch(master, ref err))
            {
                return false;
            }

            if (!ValidateForCombineSta(master, details, ref err))
            {
                return false;
            }
            if (!CheckPackageRatio(details, ref err))
            {
                return false;
            }
            if (!CheckPri(master, details, ref err))
            {
                return false;
            }
            var b1 = base.ValidateBeforeUpdateSave(master, details, addedDetails, updatedDetails, deletedDetails, ref err, focus);
            return b1;
        }

        /// <summary>
        /// 采购收货确认验证
        /// </summary>
        /// <param name="master">单据主信息</param>
        /// <param name="details">单据细表信息</param>
        /// <param name="err">错误信息</param>
        /// <param name="focus">用来标记验证错误的单据域</param>
        /// <returns></returns>
        public override bool ValidateBeforeApprove(t_pm_sheet_master master, IList<t_pm_sheet_detail> details, ref string err, FocusHelper focus)
        {
            // Approval shares the blank and existence checks. It drops the duplicate-voucher and
            // pack-size checks and adds the source-sheet state and zero-price checks.
            var sb = new StringBuilder();
            var supplyNo = master.supcust_no;
            var stockNo = master.branch_no;
            if (string.IsNullOrWhiteSpace(supplyNo))
            {
                sb.AppendLine("供应商编号为空!");
            }
            if (string.IsNullOrWhiteSpace(stockNo))
            {
                sb.AppendLine("仓库编号为空!");
            }
            if (sb.Length > 0)
            {
                err = sb.ToString();
                return false;
            }

            var s = _rep.t_bd_supcust_info.Where(x => x.supcust_no == supplyNo.Trim() && x.supcust_flag == "S").FirstOrDefault();
            if (s == null)
            {
                sb.AppendLine("供应商不存在!");
            }

            var b = _rep.t_bd_branch_info.Where(x => x.branch_no == stockNo.Trim() && (x.trade_type == "5" || x.trade_type == "6")).FirstOrDefault();
            if (b == null)
            {
                sb.AppendLine("仓库编号不存在!");
            }
            if (sb.Length > 0)
            {
                err = sb.ToString();
                return false;
            }
          
            //判断收货时单据是否已完成 或已终止
            if (!ValidateVoucherSheetState(master, ref err))
            {
                return false;
            }
            //如果PI配置为不允许0进价商品入库
            if (!ValidatePiZero(details, ref err))
            {
                return false;
            }

            if (!ValidateMaster(master, s, b, ref err))
            {
                return false;
            }
            if (_sysSet.GetSystemValByVarId("supitem_ctrl", "") == "1")
            {
                if (!ValidateMainSupply(master, details, b, ref err))
                {
                    return false;
                }
            }
            if (!ValidateForCombineSta(master, details, ref err))
            {
                return false;
            }
            if (!CheckPri(master, details, ref err))
            {
                return false;
            }
            var b1 = base.ValidateBeforeApprove(master, details, ref err, focus);
            return b1;
        }

        /// <summary>
        /// The two-argument override accepts every master. The save and approval paths call the
        /// overload below, which takes the already fetched supplier and warehouse.
        /// </summary>
        public override bool ValidateMaster(t_pm_sheet_master model, ref string message)
        {
            return true;
        }


        /// <summary>
        /// 验证单据主表
        /// </summary>
        /// <param name="model">主表单据</param>
        /// <param name="message">消息</param>
        /// <returns>验证结果</returns>
        public bool ValidateMaster(t_pm_sheet_master model, t_bd_supcust_info s, t_bd_branch_info b, ref string message)
        {
            // The supplier, warehouse and buyer checks all run and their messages are joined. The
            // pay-date and memo checks are reached only when those three have passed.
            StringBuilder sb = new StringBuilder();
            string returnMessage = "";
            // message is cleared before each check so the text from one failed check does not leak
            // into the next.
            message = "";
            if (!CheckSupply(s, model.supcust_no.Trim(), ref message))
            {
                sb.AppendLine(message);
            }
            message = "";
            if (!CheckStock(b, model.branch_no.Trim(), ref message))
            {
                sb.AppendLine(message);
            }
            message = "";
            if (!CheckOrderMan(model.order_man, ref message))
            {
                sb.Append(message);
            }
            if (sb.Length > 0)
            {
                message = sb.ToString();
                return false;
            }
            // A sheet with no payment date has no date to check. Approved documents go through the
            // variant that can skip the date rule when a PI audit project is active.
            if (model.approve_flag == ApproveFlag.Approved)
            {
                if (model.pay_date.HasValue && !CheckPayDateByApprove(model.pay_date.Value, ref returnMessage))
                {
                    sb.AppendLine(returnMessage);
                }
            }
            else
            {
                // Unapproved sheets always apply the date rule: a pay date before today fails,
                // while today or any later day passes.
                if (model.pay_date.HasValue && !CheckPayDate(model.pay_date.Value, ref returnMessage))
                {
                    sb.AppendLine(returnMessage);
                }
            }

            // The limit counts bytes in Encoding.Default, not characters. In a multibyte code
            // page, a memo of fewer than 100 characters can therefore still exceed it.
            if (model != null && !string.IsNullOrEmpty(model.memo) && System.Text.Encoding.Default.GetBytes(model.memo).Length > 100)
            {
                sb.AppendLine("备注长度不能大于100");
            }
            if (sb.Length > 0)
            {
                message = sb.ToString();
                return false;
            }
            return true;
        }

        /// <summary>
        /// 批量添加商品明细前的验证
        /// </summary>
        /// <param name="param"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        public override bool ValidateBeforeBatchInputDetails(Dictionary<string, object> param, ref string err)
        {
            // Missing keys become empty strings, which CheckSupply and CheckStock then reject as
            // blank numbers.
            string supplyNo = param.ContainsKey("supplyNo") ? (dynamic)param["supplyNo"] : "";
            string stockNo = param.ContainsKey("branchNo") ? (dynamic)param["branchNo"] : "";
            //判断批量添加商品明细需要的参数
            if (!base.ValidateBeforeBatchInputDetails(param, ref err))
            {
                return false;
            }
            // Passing null records makes both checks fetch the supplier and warehouse through the
            // services.
            if (!CheckSupply(null, supplyNo, ref err))
            {
                return false;
            }
            if (!CheckStock(null, stockNo, ref err))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks run in a fixed order: blank, existence, joint-venture type, then frozen business.
        /// The first failure sets message. A record passed in is used as it is and is not fetched
        /// again by supplyNo.
        /// </summary>
        private bool CheckSupply(t_bd_supcust_info s, string supplyNo, ref string message)
        {
            if (string.IsNullOrWhiteSpace(supplyNo))
            {
                message = "供应商编号为空!";
                return false;
            }
            if (s == null)
            {
                s = _supSrv.GetSupply(supplyNo.Trim());
            }
            if (s == null)
            {
                message = string.Format("供应商[{0}]不存在!", supplyNo.Trim());
                return false;
            }
            if (_supSrv.CheckIsJointVenture(s))
            {
                message = string.Format("供应商[{0}]属于联营类型，禁止发生采购业务！", supplyNo.Trim());
                return false;
            }
            if (_supSrv.CheckIsFrozenBussiness(s))
            {
                message = string.Format("供应商[{0}]已被冻结业务，禁止发生任何业务！", supplyNo.Trim());
                return false;
            }
            return true;
        }

        /// <summary>
        /// After the blank, existence, closed and sample-warehouse checks, access is limited by the
        /// logged-in context held in GlobalContext.Gvar.
        /// </summary>
        private bool CheckStock(t_bd_branch_info b, string stockNo, ref string message)
        {
            if (string.IsNullOrWhiteSpace(stockNo))
            {
                message = "仓库编号为空!";
                return false;
            }
            if (b == null)
            {
                b = _branchSrv.GetBranch(stockNo.Trim());
            }
            if (b == null)
            {
                message = string.Format("仓库【{0}】不存在!", stockNo.Trim());
                return false;
            }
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

            // Only the first four characters of the login branch number are compared below.
            string loginBranchNo = GlobalContext.Gvar.LoginBranchNo;

            //区域操作员只能新增自己区域的采退单，不可增加区域外的采退单
            bool IsAreaOper = GlobalContext.Gvar.IsAreaOper;
            string CBranchAearNo = GlobalContext.Gvar.CBranchAearNo;

            //是否总部入库
            bool inOutByCenter = _poSetSrv.BranchInOutByCenter();

            bool isLeagueOrgsOper = GlobalContext.Gvar.IsBranchLeague;

            //如果是连锁企业并且是总部人员
            bool leagueBranch = false;
            // leagueBranch becomes true for a league operator whose branch header is "0000". It is
            // set when a branch exists whose number equals the stock number's first four
            // characters and whose header equals the login branch's first four characters.
            if (isLeagueOrgsOper && GlobalContext.Gvar.BranchHeader == "0000")
            {
                leagueBranch = _rep.t_bd_branch_info.Any(t =>
                                                            t.branch_no == stockNo.Substring(0, 4) &&
                                                            t.branch_header == loginBranchNo.Substring(0, 4));

            }

            // Area operators are limited by classification prefix. With area number "01", a
            // warehouse class of "0103" passes and "0203" fails.
            if (IsAreaOper && !string.IsNullOrEmpty(CBranchAearNo))
            {
                if (b.branch_clsno.Trim().Substring(0, CBranchAearNo.Trim().Length) != CBranchAearNo.Trim())
                {
                    message = string.Format("仓库【{0}】不存在或没有权限！", stockNo);
                    return false;
                }
            }
            else if ((loginBranchNo.Substring(0, 4) != "0000" || !inOutByCenter))
            {
                // This is reached when the login branch is outside prefix "0000" or head-office
                // receiving is off. The warehouse number must then start with the login branch's
                // four-character prefix unless leagueBranch is true. For example, login "0102…"
                // allows "0102…" but not "0103…".
                if (!stockNo.StartsWith(loginBranchNo.Substring(0, 4)) && !leagueBranch)
                {
                    message = string.Format("仓库【{0}】不存在或没有权限！", stockNo);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A blank or whitespace buyer passes. Otherwise the operator must exist and must not be
        /// blocked.
        /// </summary>
        private bool CheckOrderMan(string manNo, ref string message)
        {
            if (string.IsNullOrEmpty(manNo) || string.IsNullOrEmpty(manNo.Trim()))
            {
                return true;
            }
            var o = _operSrv.GetOperator(manNo.Trim());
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

        private bool CheckPayDate(DateTime date, ref string message)
        {
            var nowDate = date.Date;
            if (nowDate.CompareTo(DateTime.Now.Date) < 0)
            {
                message = "付款日期不能早于当前日期！";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the audit projects with sheet_id "PI". When the first row returned has is_audited
        /// "1", the pay-date rule is skipped; otherwise it behaves like CheckPayDate.
        /// </summary>
        private bool CheckPayDateByApprove(DateTime date, ref string message)
        {
            var isApproved = false;
            var priceApprove = _rep.t_au_project_master.Where(c => c.sheet_id == "PI");
            if (priceApprove != null && priceApprove.Count() > 0)
            {
                isApproved = priceApprove.FirstOrDefault().is_audited == "1";
            }

            if (!isApproved)
            {
                var nowDate = date.Date;
                if (nowDate.CompareTo(DateTime.Now.Date) < 0)
                {
                    message = "付款日期不能早于当前日期！";
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region 自定义验证规则

        /// <summary>
        /// 验证商品的主供应商 是不是该单据上填写的供应商
        /// </summary>
        /// <param name="master"></param>
        /// <param name="details"></param>
        /// <param name="b"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool ValidateMainSupply(t_pm_sheet_master master, IList<t_pm_sheet_detail> details, t_bd_branch_info b, ref string err)
        {
            // The warehouse is fetched by branch_no only when none is passed in.
            var itemNos = details.Select(e => e.item_no).ToList();
            if (b == null)
            {
                b = _branchSrv.GetBranchInfo(master.branch_no);
            }
            //配送
            if (b.trade_type == "1" || b.branch_header != "0000")
            {
                // For a trade_type "1" warehouse, or one whose header is not "0000", each item's
                // supplier comes from the branch price rows of items with self status "1" at this
                // warehouse. Items without such rows are not checked.
                var _branchitem = from its in _rep.t_bd_item_self
                                  join ibs in _rep.t_pc_branch_price on new { its.branch_no, its.item_no } equals new { ibs.branch_no, ibs.item_no }
                                  where its.status == "1" && its.branch_no == master.branch_no
                                  select ibs;

                var branchitem = _branchitem.Where(e => itemNos.Contains(e.item_no)).Select(i => new { itemNo = i.item_no, supply = i.supcust_no }).ToList();
                // Supplier numbers are compared trimmed. The message names the first mismatch and
                // the count; for example, three mismatches give the first item number and 3.
                var erroritem = branchitem.Where(e => e.supply.Trim() != master.supcust_no.Trim()).ToList();
                if (erroritem != null && erroritem.Count > 0)
                {
                    err = string.Format("【{0}……】等{1}个商品的自采供应商与选择的供应商不一致!", erroritem.First().itemNo, erroritem.Count);
                    return false;
                }
            }
            else
            {
                // Otherwise every listed item's main_supcust must equal the trimmed sheet
                // supplier, and all mismatching items are named in a comma-separated list.
                var query = from i in _rep.t_bd_item_info
                            where itemNos.Contains(i.item_no)
                            && i.main_supcust != master.supcust_no.Trim()
                            select new { itemNo = i.item_no };
                var errItem = query.ToList();
                if (errItem != null && errItem.Count > 0)
                {
                    string errItemText = "";
                    foreach (var item in errItem)
                    {
                        errItemText += item.itemNo + ",";
                    }
                    err = string.Format("商品[{0}]的主供应商与选择的供应商不一致!", errItemText.Trim(','));
                    return false;
                }
            }
            return true;
        }
        
        /// <summary>
        /// 采购收货 0进价商品入库判断
        /// </summary>
        /// <param name="details"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool ValidatePiZero(IList<t_pm_sheet_detail> details, ref string err)
        {
            // Applies only when PiZero() returns false. Every line whose valid_price is exactly 0
            // is then listed, while null prices are not counted.
            var valid = true;

            //如果参数强制收货时价格大于0，则当有进价为0的商品时不能收货并入库
            if (!_poSetSrv.PiZero())
            {

                string errMess = "商品";
                foreach (var detailItem in details)
                {
                    if (detailItem.valid_price == 0 && detailItem.valid_price != null)
                    {
                        valid = false;
                        errMess = errMess + "[" + detailItem.item_no + "]";
                        errMess = errMess + ",";
                    }
                }
                // Drops the trailing comma from the list. err is set only when at least one line
                // had a zero price.
                errMess = errMess.Substring(0, errMess.Length - 1);
                errMess = errMess + "进价为0，不允许审核。可在【采购管理】-【采购设置】中设置【采购收货允许0进价商品入库】。";
                if (!valid)
                {
                    err = errMess;
                }
            }

            return valid;
        }



        /// <summary>
        /// 验证所引用的单据是否已经被引用 必须调用之前先判断  来源单据存在
        /// </summary>
        /// <returns></returns>
        public bool ValidateVoucherNo(t_pm_sheet_master master, ref string err)
        {
            // Blocks a voucher that another sheet already holds while that sheet's approve_flag is
            // not "1". Sheets with no voucher pass. Voucher numbers are compared trimmed.
            if (!string.IsNullOrEmpty(master.voucher_no))
            {
                var model = _rep.t_pm_sheet_master.FirstOrDefault(t => t.sheet_no != master.sheet_no && t.sheet_no != master.sheet_no && t.voucher_no.Trim() == master.voucher_no.Trim() && t.approve_flag != "1");
                if (model != null)
                {
                    var sourceSheetName = "";
                    var sheetName = "";
                    // The sheet names depend on trans_no. PI names an order and a receiving sheet,
                    // and RO names a receiving sheet and a return. An RO voucher starting with
                    // "DI" names the direct-transfer sheet instead, and any other trans_no leaves
                    // both names empty.
                    switch (master.trans_no)
                    {
                        case "PI":
                            sourceSheetName = "采购订单";
                            sheetName = "采购收货单";
                            break;
                        case "RO":
                            sourceSheetName = "采购收货单";
                            sheetName = "采购退货单";
                            string s = master.voucher_no.Substring(0, 2);
                            switch (s)
                            {
                                case "DI":
                                    sourceSheetName = "直调入库单";
                                    break;

                            }
                            break;
                    }

                    // Placeholder order: {0} is the source name, {1} this sheet type, {2} the
                    // voucher number and {3} the other sheet that holds it.
                    err = string.Format("{0}[{2}]已被其他{1}[{3}]引入，请先审核该单据！", sourceSheetName, sheetName, master.voucher_no, model.sheet_no);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 判断来源单据已经结束 或已经终止
        /// </summary>
        /// <returns></returns>
        public bool ValidateVoucherSheetState(t_pm_sheet_master master, ref string err)
        {
            // The source is the sheet whose sheet_no equals the trimmed voucher, and the check
            // passes when none is found. An order_status of "2" or "3" produces the completed or
            // terminated message.
            if (!string.IsNullOrEmpty(master.voucher_no))
            {
                var model = _rep.t_pm_sheet_master.FirstOrDefault(t => t.sheet_no == master.voucher_no.Trim());
                if (model != null)
                {
                    if (model.order_status == "2")
                    {
                        err = "您所引用的单据" + model.sheet_no + "已经完成！";
                        return false;
                    }
                    else if (model.order_status == "3")
                    {
                        err = "您所引用的单据" + model.sheet_no + "已经终止！";
                        return false;
                    }
                }
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Groups an item record with a sale flag and a decimal quantity.
        /// </summary>
        private class PODetailInfo
        {
            public t_bd_item_info combsplit;
            public string sale_flag;
            public decimal item_qty;
        }
    }
}
