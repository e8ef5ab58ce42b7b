/*
 * Validates purchase order sheets, each a master row plus detail lines, before a new save, a save
 * after edits, approval, or batch input. Each entry point first requires supplier and warehouse
 * numbers, looks both up in the repository, then runs ValidateMaster and a chain of private
 * checks. It stops at the first failing step and reports that step's text through the ref err
 * string. Some steps run only when a system setting read through _sysSet equals "1", and the base
 * validator runs last, only after every local check passes.
 */
using EVMETOR.ESHOP5.Domain.Admin.Contract;
using EVMETOR.ESHOP5.Domain.Admin.Implement;
using EVMETOR.ESHOP5.Domain.Bas.Contract;
using EVMETOR.ESHOP5.Domain.Bas.Implement;
using EVMETOR.ESHOP5.Domain.Common.Contract;
using EVMETOR.ESHOP5.Domain.Common.Implement;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Domain.Pur.Contract;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace EVMETOR.ESHOP5.Domain.Pur.Implement
{
    /// <summary>
    /// Fills in the base validator's hooks for t_pm_sheet_master and t_pm_sheet_detail. Rule
    /// failures return false with text in err or message rather than throwing.
    /// </summary>
    public class POValidator: BaseFSBusinessValidator<t_pm_sheet_master, t_pm_sheet_detail>,IPOValidator
    {
        /// <summary>
        /// These service instances are created with the validator and reused by every check it
        /// runs; no shown code reassigns them.
        /// </summary>
        private ISupplyService _supSrv = new SupplyService();
        private IOperService _operSrv = new OperService();
        private IBranchService _branchSrv = new BranchService();
        private IPOSetting _poSetSrv = new POSetting();
        private IPriceService _priceSrv = new PriceService();
        /// <summary>
        /// The checks query supplier, branch, item, price and audit-setting rows through this
        /// repository directly, alongside the services.
        /// </summary>
        private EvmetorRepository _rep = new EvmetorRepository();
        private ISysSettingService _sysSet = new SysSettingService();

        private class PODetailInfo
        {
            public t_bd_item_info combsplit;

            public string sale_flag;

            public decimal item_qty;
        }

        /// <summary>
        /// Order matters. Empty numbers are reported together before any query, then a missing
        /// supplier and a missing warehouse are reported together, so the user sees every problem
        /// of a phase at once. The later steps rely on s and b being non-null.
        /// </summary>
        public override bool ValidateBeforeNewSave(t_pm_sheet_master master, IList<t_pm_sheet_detail> details, ref string err,FocusHelper focus)
        {
            StringBuilder sbErrMessage = new StringBuilder();
            string supplyNo = master.supcust_no;
            string stockNo = master.branch_no;
            // A null supplier or warehouse number is reported as empty.
            if (string.IsNullOrWhiteSpace(supplyNo))
            {
                sbErrMessage.AppendLine("供应商编号为空!");
            }
            if (string.IsNullOrWhiteSpace(stockNo))
            {
                sbErrMessage.AppendLine("仓库编号为空!");
            }
            if (sbErrMessage.Length > 0)
            {
                err = sbErrMessage.ToString();
                return false;
            }

            // Only rows flagged "S" count as suppliers. The input is trimmed, but the stored
            // number is compared as it is.
            var s =
                this._rep.t_bd_supcust_info.Where(
                    x => x.supcust_no == supplyNo.Trim() && x.supcust_flag == "S")
                    .FirstOrDefault();
            if (s == null)
            {
                sbErrMessage.AppendLine("供应商不存在!");
            }
            // Only branches with trade_type "5" or "6" are accepted as the warehouse here, so a
            // branch of any other type is reported as not existing.
            var b =
                this._rep.t_bd_branch_info.Where(x => x.branch_no == stockNo.Trim() && (x.trade_type == "5" || x.trade_type == "6"))
                    .FirstOrDefault();
            if (b == null)
            {
                sbErrMessage.AppendLine("仓库编号不存在!");
            }

            if (sbErrMessage.Length > 0)
            {
                err = sbErrMessage.ToString();
                return false;
            }

            // Passing the found s and b lets CheckSupply and CheckStock skip their own lookups and
            // go straight to the status checks.
            if (!ValidateMaster(master, s, b, ref err))
            {
                return false;
            }

            // Main-supplier matching is enforced only when supitem_ctrl is exactly "1"; any other
            // value, including an empty one, skips it.
            if (this._sysSet.GetSystemValByVarId("supitem_ctrl", "") == "1")//处理主供应商
            {
                if (!ValidateMainSupply(master, details, b, ref err))
                {
                    return false;
                }
            }
            //加盟商过账订单不允许通过
            if (!ValidJiaMengBranch(master, ref err))
            {
                return false;
            }

            if (!ValidateForCombineSta(master, details, ref err))
            {
                return false;
            }
            // Only new saves read Open_Auto_Process. The check it gates returns true, so this
            // setting does not change the result.
            if(_sysSet.GetSystemValByVarId("Open_Auto_Process","") == "1")
            {
                if (!ValidateForAutoCombineSta(master, details, ref err))
                {
                    return false;
                }
            }
            // The package-ratio check runs on new and updated saves but not on approval.
            if (!CheckPackageRatio(details, ref err))
            {
                return false;
            }

            if (!CheckPri(master, details, ref err))
            {
                return false;
            }
            return (base.ValidateBeforeNewSave(master, details, ref err, focus));
        }

        private bool CheckPackageRatio(IList<t_pm_sheet_detail> details,ref string err)
        {
            // A line is rejected only when package_ratio is set and not 1 and real_qty is not a
            // whole multiple of it; for example real_qty 25 with ratio 12 fails, 24 passes. A ratio
            // of 0 is not set and is skipped before the modulo.
            var detail = details.FirstOrDefault(p => p.package_ratio != 0 && p.real_qty % p.package_ratio != 0 && p.package_ratio != 1 && p.package_ratio != null);
            if (detail != null)
            {
                // Only the first offending line in detail order is reported, with its item,
                // quantity and ratio.
                err = "保存失败，商品" + detail.item_no + "的数量【"+ detail.real_qty +"】不是其包装率【" + detail.package_ratio + "】的倍数！";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Enforces up to two price ceilings, each switched on when its own setting is "1".
        /// Noallow_ar_inprc rejects a line whose valid_price exceeds the valid purchase price for
        /// this supplier and branch, and Noallow_in_avg rejects a line whose valid_price exceeds
        /// the branch average cost. For example, a valid_price of 10.50 against a purchase price of
        /// 10.00 fails the first rule.
        /// </summary>
        private bool CheckPri(t_pm_sheet_master master,IList<t_pm_sheet_detail> details,ref string err)
        {
            bool ar_inprc = _sysSet.GetSystemValByVarId("Noallow_ar_inprc", "") == "1";
            bool in_avg = _sysSet.GetSystemValByVarId("Noallow_in_avg", "") == "1";
            if (ar_inprc || in_avg)
            {
                // Both price lists are fetched once for all item numbers of the sheet.
                var ItemNos = details.Select(p => p.item_no).ToList();
                var iprice = this._priceSrv.GetValidPriceList(ItemNos, master.supcust_no, master.branch_no);
                var scprice = this._priceSrv.GetAvgCost(ItemNos, master.branch_no);
                // Because these are inner joins, a line is checked only if its item has both a
                // valid price and an average cost. An item missing from either list passes both
                // rules unchecked.
                var rs = from p in details
                         join i in iprice on p.item_no equals i.item_no
                         join s in scprice on p.item_no equals s.item_no
                         select new
                         {
                             p, i, s
                         };
                // The first offending line in detail order is reported; lines with no valid_price
                // are skipped.
                if (ar_inprc)
                {
                    var r = rs.Select(a => new
                    {
                        item_no = a.p.item_no,
                        i_price = a.i.price,
                        c_price = a.s.price,
                        valid_price= a.p.valid_price
                    }).FirstOrDefault(p => p.i_price < p.valid_price && p.valid_price != null);
                    if (r != null)
                    {
                        err = "提交失败，商品" + r.item_no + "的单价高于档案进价时不允许做单！";
                        return false;
                    }
                }
                if (in_avg)//Noallow_in_avg	是否允许录入成本价高于平均成本价的单据 1 禁止
                {
                    var r = rs.Select(a => new
                    {
                        item_no = a.p.item_no,
                        i_price = a.i.price,
                        c_price = a.s.price,
                        valid_price = a.p.valid_price
                    }).FirstOrDefault(p => p.c_price < p.valid_price && p.valid_price != null);
                    if (r != null)
                    {
                        err = "提交失败，商品" + r.item_no + "的单价高于成本价时不允许做单！";
                        return false;
                    }
                }
            }
            return true;
            
        }

        /// <summary>
        /// Runs the same sequence as a new save, minus the Open_Auto_Process step. addedDetails,
        /// updatedDetails and deletedDetails go only to the base call, while the local checks run
        /// over the full details list.
        /// </summary>
        public override bool ValidateBeforeUpdateSave(t_pm_sheet_master master, IList<t_pm_sheet_detail> details, IList<t_pm_sheet_detail> addedDetails,
                IList<t_pm_sheet_detail> updatedDetails, IList<t_pm_sheet_detail> deletedDetails, ref string err,FocusHelper focus)
        {
            StringBuilder sbErrMessage = new StringBuilder();
            string supplyNo = master.supcust_no;
            string stockNo = master.branch_no;
            if (string.IsNullOrWhiteSpace(supplyNo))
            {
                sbErrMessage.AppendLine("供应商编号为空!");
            }
            if (string.IsNullOrWhiteSpace(stockNo))
            {
                sbErrMessage.AppendLine("仓库编号为空!");
            }
            if (sbErrMessage.Length > 0)
            {
                err = sbErrMessage.ToString();
                return false;
            }

            var s =
                this._rep.t_bd_supcust_info.Where(
                    x => x.supcust_no == supplyNo.Trim() && x.supcust_flag == "S")
                    .FirstOrDefault();
            if (s == null)
            {
                sbErrMessage.AppendLine("供应商不存在!");
            }
            var b =
                this._rep.t_bd_branch_info.Where(x => x.branch_no == stockNo.Trim() && (x.trade_type == "5" || x.trade_type == "6"))
                    .FirstOrDefault();
            if (b == null)
            {
                sbErrMessage.AppendLine("仓库编号不存在!");
            }

            if (sbErrMessage.Length > 0)
            {
                err = sbErrMessage.ToString();
                return false;
            }

            if (!ValidateMaster(master, s, b, ref err))
            {
                return false;
            }

            if (this._sysSet.GetSystemValByVarId("supitem_ctrl", "") == "1")//处理主供应商
            {
                if (!ValidateMainSupply(master, details, b, ref err))
                {
                    return false;
                }
            }
            //加盟商过账订单不允许通过
            if (!ValidJiaMengBranch(master, ref err))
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
            return (base.ValidateBeforeUpdateSave(master, details, addedDetails, updatedDetails, deletedDetails, ref err, focus));
        }

        /// <summary>
        /// Approval repeats the supplier, warehouse, master, main-supplier, combine and price
        /// checks, but runs neither ValidJiaMengBranch nor the package-ratio check.
        /// </summary>
        public override bool ValidateBeforeApprove(t_pm_sheet_master master, IList<t_pm_sheet_detail> details, ref string err,FocusHelper focus)
        {
            StringBuilder sbErrMessage = new StringBuilder();
            string supplyNo = master.supcust_no;
            string stockNo = master.branch_no;
            if (string.IsNullOrWhiteSpace(supplyNo))
            {
                sbErrMessage.AppendLine("供应商编号为空!");
            }
            if (string.IsNullOrWhiteSpace(stockNo))
            {
                sbErrMessage.AppendLine("仓库编号为空!");
            }
            if (sbErrMessage.Length > 0)
            {
                err = sbErrMessage.ToString();
                return false;
            }

            var s =
                this._rep.t_bd_supcust_info.Where(
                    x => x.supcust_no == supplyNo.Trim() && x.supcust_flag == "S")
                    .FirstOrDefault();
            if (s == null)
            {
                sbErrMessage.AppendLine("供应商不存在!");
            }
            var b =
                this._rep.t_bd_branch_info.Where(x => x.branch_no == stockNo.Trim() && (x.trade_type == "5" || x.trade_type == "6"))
                    .FirstOrDefault();
            if (b == null)
            {
                sbErrMessage.AppendLine("仓库编号不存在!");
            }

            if (sbErrMessage.Length > 0)
            {
                err = sbErrMessage.ToString();
                return false;
            }

            if (!ValidateMaster(master, s, b, ref err))
            {
                return false;
            }

            if (this._sysSet.GetSystemValByVarId("supitem_ctrl", "") == "1")//处理主供应商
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
            return (base.ValidateBeforeApprove(master, details, ref err,focus));
        }

        /// <summary>
        /// This base hook accepts every master. The real master checks are in the overload below,
        /// which the three save and approve entry points call themselves.
        /// </summary>
        public override bool ValidateMaster(t_pm_sheet_master model, ref string message)
        {           
            return true;
        }

        /// <summary>
        /// Collects every failing field check into one message instead of stopping at the first
        /// one, reusing tmpErrMessage for each check; a passing check appends nothing.
        /// model.valid_date must hold a value, because .Value is read on both date branches.
        /// </summary>
        public bool ValidateMaster(t_pm_sheet_master model, t_bd_supcust_info s, t_bd_branch_info b, ref string message)
        {
            StringBuilder sbErrMessage = new StringBuilder();
            string tmpErrMessage = "";

            if (!CheckSupply(s, model.supcust_no, ref tmpErrMessage))
            {
                sbErrMessage.AppendLine(tmpErrMessage);
            }

            if (!CheckStock(b, model.branch_no, ref tmpErrMessage))
            {
                sbErrMessage.AppendLine(tmpErrMessage);
            }
            if (!CheckOrderMan(model.order_man, ref tmpErrMessage))
            {
                sbErrMessage.AppendLine(tmpErrMessage);
            }
            // 检查日期是否有效
            if (model.approve_flag == ApproveFlag.Approved)
            {
                if (!CheckValidDateByApprove(model.valid_date.Value, ref tmpErrMessage))
                {
                    sbErrMessage.AppendLine(tmpErrMessage);
                }
            }
            else if (!CheckValidDate(model.valid_date.Value, ref tmpErrMessage))
            {
                sbErrMessage.AppendLine(tmpErrMessage);
            }
           
            if (sbErrMessage.Length > 0)
            {
                message = sbErrMessage.ToString();
                return false;
            }

           
            return true;
        }
        //批量录入判断
        public override bool ValidateBeforeBatchInputDetails(Dictionary<string, object> param, ref string err)
        {
            // A missing supplyNo or branchNo key becomes an empty string, which CheckSupply or
            // CheckStock then rejects as empty.
            string supplyNo = param.ContainsKey("supplyNo") ? (dynamic)param["supplyNo"] : "";
            string stockNo = param.ContainsKey("branchNo") ? (dynamic)param["branchNo"] : "";

            if (!base.ValidateBeforeBatchInputDetails(param, ref err))
            {
                return false;
            }

            // No entity is at hand here, so passing null makes each check load the supplier or
            // branch through its service instead of the repository filters used by the save paths.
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
        /// Rejects an empty number and loads the supplier when s is null. It then fails, in this
        /// order, on a missing supplier, a joint-venture supplier and a business-frozen supplier;
        /// the first failure sets message and stops.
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
                s = this._supSrv.GetSupply(supplyNo.Trim());
            }
            if (s == null)
            {
                message = string.Format("供应商[{0}]不存在!",supplyNo.Trim());
                return false;
            }
            if (this._supSrv.CheckIsJointVenture(s))
            {
                message = string.Format("供应商[{0}]属于联营类型，禁止发生采购业务！", supplyNo.Trim());
                return false;
            }
            if (this._supSrv.CheckIsFrozenBussiness(s))
            {
                message = string.Format("供应商[{0}]已被冻结业务，禁止发生任何业务！", supplyNo.Trim());
                return false;
            }
            
            return true;
        }
        /// <summary>
        /// Follows the same shape as CheckSupply for the warehouse: empty number, lookup when b is
        /// null, then the closed and trial-goods branch checks. The later messages use the stored
        /// branch_no.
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
                b = this._branchSrv.GetBranch(stockNo.Trim());
            }
            if (b == null)
            {
                message = string.Format("仓库【{0}】不存在!", stockNo.Trim());
                return false;
            }
            if (this._branchSrv.CheckIsClose(b))
            {
                message = string.Format("仓库【{0}】已关闭，禁止发生业务!",b.branch_no);
                return false;
            }
            if (this._branchSrv.CheckIsSampleBranch(b))
            {
                message =string.Format("仓库【{0}】是试用品仓库，禁止发生业务!",b.branch_no);
                return false;
            }
          
            return true;
        }
        /// <summary>
        /// An empty or whitespace-only buyer is allowed; a buyer that is given must exist and must
        /// not be disabled.
        /// </summary>
        private bool CheckOrderMan(string manNo, ref string message)
        {
            if (string.IsNullOrEmpty(manNo) || string.IsNullOrEmpty(manNo.Trim()))
            {
                return true;
        }
            var op = this._operSrv.GetOperator(manNo.Trim());
            if (op == null)
            {
                message = string.Format("采购员【{0}】不存在!", manNo.Trim());
                return false;
            }
            else
            {
                if (this._operSrv.CheckIsBlockUp(op))
                {
                    message = string.Format("采购员【{0}】已停用！", manNo.Trim());
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Only calendar dates are compared, so a validity date of today passes at any hour and one
        /// of yesterday fails.
        /// </summary>
        private bool CheckValidDate(DateTime date, ref string message)
        {
            DateTime d = date.Date;
            if (d.CompareTo(DateTime.Now.Date) < 0)
            {
                message = "采购订单有效期不能早于当前日期！";
                return false;
            }
            return true;
        }
        /// <summary>
        /// When the first t_au_project_master row for sheet "PO" has is_audited "1", any validity
        /// date is accepted. With no such row, or with another value, the rule is the same as
        /// CheckValidDate.
        /// </summary>
        private bool CheckValidDateByApprove(DateTime date,ref string message)
        {
            //审核书否允许过去时间 单据审核时，保存时间和审核时间都不能晚于采购单有效期
            //判断是否审核
            bool isAudit = false;
            var audit = this._rep.t_au_project_master.Where(c => c.sheet_id == "PO");
               if (audit != null && audit.Count() > 0)
                isAudit = audit.FirstOrDefault().is_audited == "1";
            if (!isAudit)
            { 
             DateTime d = date.Date;
                if (d.CompareTo(DateTime.Now.Date) < 0)
                {
                    message = "采购订单有效期不能早于当前日期！";
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Accepts every sheet; only the Open_Auto_Process setting on a new save leads here.
        /// </summary>
        private bool ValidateForAutoCombineSta(t_pm_sheet_master master, IList<t_pm_sheet_detail> details, ref string err)
        {
            return true;
        }

        /// <summary>
        /// 验证主供应商
        /// </summary>
        /// <param name="master"></param>
        /// <param name="details"></param>
        /// <param name="b"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool ValidateMainSupply(t_pm_sheet_master master, IList<t_pm_sheet_detail> details, t_bd_branch_info b, ref string err)
        {
            // Item numbers from all lines feed the Contains filters in both branches below.
            var itemNos = details.Select(e => e.item_no).ToList(); ;
            // Falls back to GetBranchInfo when b is null. b.trade_type is read next, so the branch
            // must be found.
            if (b == null)
            {
                b = this._branchSrv.GetBranchInfo(master.branch_no);
            }
            if (b.trade_type == "1" || b.branch_header != "0000")//当采购单的仓库为直营店或从属店时仅检查自制供应商
            {
                // Joins this branch's active (status "1") self-purchase rows with its branch price
                // rows on branch and item. Items with no such pair are not checked.
                var plist1 = from i in this._rep.t_bd_item_self
                         join ibs in this._rep.t_pc_branch_price on new { branch_no = i.branch_no, item_no = i.item_no } equals new { branch_no = ibs.branch_no, item_no = ibs.item_no }
                         where i.status == "1" && itemNos.Contains(ibs.item_no) && i.branch_no == master.branch_no
                         select new { itemNo = ibs.item_no, supply = ibs.supcust_no };
                var result1 = plist1.ToList();
                var error1 = result1.Where(p => p.supply.Trim() != master.supcust_no.Trim()).ToList();
                if (error1 != null && error1.Count > 0)
                {
                    // Only the first mismatching item is named, followed by the count; for three
                    // mismatches starting at item A, the message names A and 3.
                    err = string.Format("【{0}……】等{1}个商品的自采供应商与选择的供应商不一致!", error1.First().itemNo, error1.Count);
                    return false;
                }
            }
            else
            {
                // Otherwise, each item's main_supcust must equal the trimmed supplier number.
                // Every mismatching item is listed, comma-separated, with the trailing comma
                // trimmed.
                var plist =
                    this._rep.t_bd_item_info.Where(
                        i => itemNos.Contains(i.item_no) && i.main_supcust != master.supcust_no.Trim())
                        .Select(i => new { itemNo = i.item_no }).ToList();

                if (plist != null && plist.Count > 0)
                {
                    string nolist="";
                    foreach(var i in plist)
                    {
                        nolist = nolist + i.itemNo + ",";
                    }
                    err = string.Format("商品[{0}]的主供应商与选择的供应商不一致!", nolist.Trim(','));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 判断加盟商订单不允许提交
        /// </summary>
        /// <param name="_master"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        public  bool ValidJiaMengBranch(t_pm_sheet_master _master, ref string err)
        {
            // Reads the stored copy by sheet_no, so a sheet not yet in the repository, or one
            // whose oper_id is "1001", passes without further checks.
            var  thismaster = _rep.t_pm_sheet_master.FirstOrDefault(t => t.sheet_no == _master.sheet_no);
            if (thismaster != null && thismaster.oper_id != "1001")
            {
                // branch_flag is the branch looked up as the one that made the sheet; a missing
                // row reports an invalid maker.
                string branch = thismaster.branch_flag;
                // The master's branch_no must have at least four characters; its first four are
                // looked up as a branch number.
                string mastermnch = thismaster.branch_no.Substring(0, 4);
                var sheetb = _rep.t_bd_branch_info.FirstOrDefault(t => t.branch_no == branch);
                var mb = _rep.t_bd_branch_info.FirstOrDefault(t => t.branch_no == mastermnch);
                if (sheetb == null)
                {
                    err = "无效的制单机构！";
                    return false;
                }
                if (mb == null)
                {
                    err = string.Format("机构【{0}】不存在或无效！", thismaster.branch_no);
                    return false;
                }
                // A branch of trade_type "1" counts as its own header, and any other branch uses
                // branch_header. The sheet-making branch and the four-character branch must
                // resolve to the same header. For example, if both are trade_type "1", they pass
                // only when they are the same branch.
                string bh = sheetb.branch_header;
                if (sheetb.trade_type == "1")
                {
                    bh = sheetb.branch_no;
                };
                string mnbh = mb.branch_header;
                if (mb.trade_type == "1")
                {
                    mnbh = mb.branch_no;
                };
                if (bh != mnbh)
                {
                    err = string.Format("机构【{0}】不存在或无效！", thismaster.branch_no);
                    return false;
                }
            }
            return true;
        }
    }
}
