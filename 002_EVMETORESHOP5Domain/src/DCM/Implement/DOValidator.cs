/*
 * Validates direct-transfer outbound sheets (a t_im_sheet_master header with t_im_sheet_detail
 * lines) before new save, update save, approval and stop. Each entry point runs a chain of checks;
 * the first one that fails sets the message and returns false, and once all pass the base
 * validator gets the final say. Save and update run the master checks (warehouse and
 * receiving-branch pairing, shipper), the voucher-reference checks and the item-number check.
 * Approval skips the item-number check and adds stock and credit-limit checks. Stopping reloads
 * the stored sheet and checks its state, its age against a configurable day limit and whether
 * another sheet references it; GlobalContext supplies the login's branch scope.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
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
using EVMETOR.ESHOP5.PublicComponent;
using EVMETOR.ESHOP5.Domain.DCM.Contract;
namespace EVMETOR.ESHOP5.Domain.DCM.Implement
{
    public partial class DOValidator : BaseFSBusinessValidator<t_im_sheet_master, t_im_sheet_detail>, IDOValidator
    {
        /// <summary>
        /// Each validator instance creates its own services: _branchSrv resolves branches in
        /// CheckStock, _operSrv resolves the shipper in CheckOrderMan, and _doSetSrv reads the
        /// delivery settings that switch several checks on or off.
        /// </summary>
        private ISupplyService _supSrv = new SupplyService();
        private IOperService _operSrv = new OperService();
        private IBranchService _branchSrv = new BranchService();
        private IPOSetting _poSetSrv = new POSetting();
        private IDOSetting _doSetSrv = new DOSetting();

        public override bool ValidateBeforeNewSave(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err, FocusHelper focus)
        {
            // The checks run in a fixed order and stop at the first failure, so err holds a single
            // check's message, except ValidateMaster's, which may hold two lines.
            if (!this.ValidateMaster(master, ref err))
                return false;
            if (!this.CheckVoucherSheet(master, ref err))
                return false;
            // IsHaveInvalidItemNo returns true when it finds a problem, so this call is not
            // negated, unlike the two checks above.
            if (this.IsHaveInvalidItemNo(master, details, ref err))
                return false;
            return base.ValidateBeforeNewSave(master, details, ref err, focus);
        }
        /// <summary>
        /// Runs the same three checks as a new save against the full detail list; the added,
        /// updated and deleted lists are only passed on to the base class.
        /// </summary>
        public override bool ValidateBeforeUpdateSave(t_im_sheet_master master, IList<t_im_sheet_detail> details, IList<t_im_sheet_detail> addedDetails, IList<t_im_sheet_detail> updatedDetails, IList<t_im_sheet_detail> deletedDetails, ref string err, FocusHelper focus)
        {
            if (!this.ValidateMaster(master, ref err))
                return false;
            if (!this.CheckVoucherSheet(master, ref err))
                return false;
            if (this.IsHaveInvalidItemNo(master, details, ref err))
                return false;
            return base.ValidateBeforeUpdateSave(master, details, addedDetails,
                updatedDetails, deletedDetails, ref err, focus);
        }
        /// <summary>
        /// Approval checks stock against branch_no, the outbound warehouse. The credit-limit check
        /// runs last, just before the base class.
        /// </summary>
        public override bool ValidateBeforeApprove(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err, FocusHelper focus)
        {
            if (!this.ValidateMaster(master, ref err))
                return false;
            if (!this.CheckVoucherSheet(master, ref err))
                return false;
            if (!ValidateStockTarget(master, master.branch_no, ref err))
                return false;
            if (!this.UnApproveWhenOutOfStock(master, details, ref err))
                return false;
            if (!this.ValidateWhenStockZero(master, details, ref err))
                return false;
            if (!this.ValidateTrade8Credit(master, details, ref err))
                return false;
            return base.ValidateBeforeApprove(master, details, ref err, focus);
        }
        public override bool ValidateBeforeStop(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err)
        {
            // An empty sheet number is rejected before any repository lookup is made.
            if (string.IsNullOrEmpty(master.sheet_no))
            {
                err = "单据号为空！";
                return false;
            }
            // Reads the stored row by sheet_no, so the status checks below use the persisted
            // values rather than the caller's copy.
            t_im_sheet_master m = _rep.Query<t_im_sheet_master, object>(e => e.sheet_no == master.sheet_no, e => e.sheet_no, true).FirstOrDefault();
            if (m == null)
            {
                err = "单据已被删除，请刷新！";
                return false;
            }
            if (m.approve_flag != "1")
            {
                err = "单据还未审核，无法终止！";
                return false;
            }
            // Of the approved sheets, status "5" is reported as already stopped, and any status
            // other than "0" as already processed. Only approved sheets with status "0" get past
            // this point.
            if (m.order_status == "5")
            {
                err = "单据已被终止，请重新打开单据！";
                return false;
            }
            if (m.order_status != "0")
            {
                err = "单据已被处理，无法终止！";
                return false;
            }
            int days = 7;//默认7天
            // The limit starts at 7 days and is overridden by the do_stop_days system variable;
            // int.Parse throws if that value is not an integer.
            t_sys_system days_sys = _rep.t_sys_system.FirstOrDefault(a => a.sys_var_id.Equals("do_stop_days"));
            if (days_sys != null)
            {
                days = int.Parse(days_sys.sys_var_value);
            }

            // TimeSpan.Days truncates. A work_date 7 days and 23 hours ago gives 7, which is not
            // greater than 7, so the sheet can still be stopped; 8 full days gives a refusal.
            // work_date must have a value here.
            if ((DateTime.Now - m.work_date.Value).Days > days)
            {
                err = string.Format("单据已经审核超过{0}天，无法终止！", days);
                return false;
            }

            // Any sheet whose voucher_no equals this sheet number blocks the stop; the message
            // names the first one in sheet_no order.
            t_im_sheet_master mf = _rep.Query<t_im_sheet_master, object>(e => e.voucher_no == master.sheet_no, e => e.sheet_no, true).FirstOrDefault();
            if (mf != null)
            {
                err = string.Format("单据已被单据[{0}]引用，无法终止！", mf.sheet_no);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Compares the per-barcode quantities carried in focus.data with barcode stock in the
        /// outbound branch. It passes at once when there is no focus data, when the data is not a
        /// List of t_im_sheet_barcode_qty, or when the PromptZero setting is empty or "0".
        /// </summary>
        private bool ValidateStock(t_im_sheet_master master, FocusHelper focus, ref string err)
        {
            if (focus == null || focus.data == null)
            {
                return true;
            }
            var detailQtys = focus.data as List<t_im_sheet_barcode_qty>;

            if (detailQtys == null)
            {
                return true;
            }
            var prompt0 = _doSetSrv.PromptZero();//是否允许负库存
            if (string.IsNullOrEmpty(prompt0) || prompt0 == "0")
            {
                return true;//允许负库存
            }

            string branchNo = master.branch_no ?? string.Empty;

            StringBuilder sbErr = new StringBuilder();
            // Works in batches of 100 so that each Contains list, which becomes an IN list in the
            // query, holds at most 100 values. For 250 rows the batches start at 0, 100 and 200,
            // with sizes 100, 100 and 50.
            for (int i = 0; i < detailQtys.Count; i += 100)
            {
                var iDatas = detailQtys.Skip(i).Take(100);
                List<string> itemNos = iDatas.Select(s => s.item_no).ToList();
                List<string> barcodes = iDatas.Select(s => s.item_barcode).ToList();

                var items = this._rep.t_bd_item_info
                    .Where(t => itemNos.Contains(t.item_no));

                var barcode_stocks = this._rep.t_im_barcode_stock
                    .Where(t => t.branch_no == branchNo && barcodes.Contains(t.item_barcode));

                // Left-joins items to this branch's barcode stock. An item with no stock row still
                // appears once, with an empty barcode and quantity 0, so it can be reported as
                // short instead of missing.
                var itemsDetails = items
                .GroupJoin(barcode_stocks,
                t => t.item_no, s => s.item_no,
                (t, tempS) => new { t, tempS })
                .SelectMany(a => a.tempS.DefaultIfEmpty(),
                (a, s1) => new
                {
                    item_no = a.t.item_no,
                    item_name = a.t.item_name,
                    item_stock = a.t.item_stock,
                    item_barcode = s1 == null ? string.Empty : s1.item_barcode,
                    stock_qty = s1 == null ? 0 : s1.stock_qty
                }).ToList();


                // An unknown item number ends the check at once with its own message, and the
                // shortages gathered so far are dropped.
                foreach (var detail in iDatas)
                {
                    var item = itemsDetails.FirstOrDefault(t => t.item_no == detail.item_no);
                    if (item == null)
                    {
                        err = string.Format("款号为[{0}]的商品不存在！", detail.item_no);
                        return false;
                    }

                    // Only items whose item_stock is "1" are stock-checked; all others pass.
                    if (item.item_stock == "1")
                    {
                        // Matches on the trimmed item number and the trimmed barcode, with nulls
                        // treated as empty strings on both sides.
                        var s = itemsDetails.FirstOrDefault(t =>
                            t.item_no.Trim() == (detail.item_no == null ? string.Empty : detail.item_no.Trim()) &&//为空处理
                            (t.item_barcode == null ? string.Empty : t.item_barcode.Trim()) == (detail.item_barcode == null ? string.Empty : detail.item_barcode.Trim())
                            );
                        // A line passes when a matching stock row exists and the quantity does not
                        // exceed it. A quantity of 5 against stock of 5 passes, 6 fails, and a
                        // barcode with no stock row fails.
                        if (s != null && !(detail.qty > s.stock_qty))
                        {
                            continue;
                        }
                        sbErr.AppendFormat("商品[{0}]{1}|子码[{2}]<br />", detail.item_no, item.item_name, detail.item_barcode);
                    }
                }
            }


            // err is set whenever a line is short, but false is returned only when PromptZero is
            // "2". In that case, if PromptZeroOnlyHQ is "1", it blocks only when the branch code
            // starts with "0000". Any other non-zero setting leaves the message in err and still
            // returns true.
            if (sbErr.Length > 0)
            {
                err = sbErr.Append("库存不足！(可在【仓库】-【库存设置】-【商品出库，库存量不足时提示】中进行设置)").ToString();

                if (prompt0 == "2")
                {
                    var pzeroonly = this._doSetSrv.PromptZeroOnlyHQ();
                    if (pzeroonly == "1")
                    {
                        if (branchNo.Substring(0, 4) == "0000")
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public override bool ValidateMaster(t_im_sheet_master model, ref string message)
        {
            // Runs both checks, even when the first fails, and joins their messages one per line,
            // so the caller sees warehouse and shipper problems together.
            StringBuilder messageSb = new StringBuilder();
            string errMessage = "";
            if (!CheckStock(model, ref errMessage))
            {
                messageSb.AppendLine(errMessage);
            }
            if (!CheckOrderMan(model.order_man, ref errMessage))
            {
                messageSb.AppendLine(errMessage);
            }

            if (messageSb.Length > 0)
            {
                message = messageSb.ToString(); return false;
            }
            return true;
        }

        /// <summary>
        /// Missing keys fall back to empty strings; the result comes from the base class.
        /// </summary>
        public override bool ValidateBeforeBatchInputDetails(Dictionary<string, object> param, ref string err)
        {
            //刷明细时候指定的收货仓号
            string dBranchNo = param.ContainsKey("dBranchNo") ? (dynamic)param["dBranchNo"] : "";
            //出货仓号
            string branchNo = param.ContainsKey("branchNo") ? (dynamic)param["branchNo"] : "";
            if (!base.ValidateBeforeBatchInputDetails(param, ref err))
                return false;
            return true;
        }

        public bool ValidateTrade8Credit(t_im_sheet_master mst, IList<t_im_sheet_detail> details, ref string message)
        {
            // Sum over nullable decimals skips null sub_amt values, and an empty detail list gives
            // 0.
            decimal sub_amt = details.Sum(t => t.sub_amt) ?? 0;
            //订货总额
            var query = _rep.t_bd_branch_info.Where(b => b.trade_type == "8" && b.branch_no == mst.d_branch_no.Substring(0, 4) && (b.pi_limited ?? 0) != 0 && (b.pi_limited ?? 0) < sub_amt);
            var d = query.FirstOrDefault();
            if (d != null)
            {
                // The message shows the header's sheet_amt rather than the summed sub_amt, so
                // sheet_amt must have a value.
                message = string.Format("门店配送信用额度不足，不能审核，当前订单总额：{0}，门店可用额度：{1}", mst.sheet_amt.Value.ToString("f2"), d.pi_limited.Value.ToString("f2"));
                return false;
            }
            return true;
        }


        //获取商品在调入仓库的库存目标数据
        private IQueryable<t_im_stock_target> GetItemsStockTarget(List<string> itemNos, string branchNo)
        {
            // Returns a deferred query of the stock-target rows for the listed items in the given
            // branch; nothing is read until it is enumerated.
            IQueryable<t_im_stock_target> query = _rep.t_im_stock_target.Where(p => itemNos.Contains(p.item_no) && p.branch_no == branchNo);
            return query;
        }

        /// <summary>
        /// 得到调出仓库信息及调入仓库信息 检查合法性
        /// </summary>
        /// <returns></returns>
        private bool CheckStock(t_im_sheet_master master, ref string message)
        {
            // branch_no is a warehouse code whose first four characters name its branch (wh_branch
            // below), while d_branch_no is the receiving branch code.
            string strBranch = master.branch_no;
            string strDBranch = master.d_branch_no;
            if (string.IsNullOrWhiteSpace(strBranch))
            {
                message = "调出仓库编号为空!"; return false;
            }
            if (string.IsNullOrWhiteSpace(strDBranch))
            {
                message = "收货分店编号为空!"; return false;
            }
            // After trimming, the receiving code may be at most four characters long, which makes
            // it a branch code rather than a warehouse code.
            if (strDBranch.Trim().Length > 4)
            {
                message = "收货分店不对!"; return false;
            }
            // A warehouse code such as "000102" with receiving branch "0001" belongs to the same
            // branch and is rejected.
            if (strBranch.Trim() != null && strBranch.Trim().Length >= 4 && (strDBranch.Trim() == (strBranch.Trim().Substring(0, 4))))
            {
                message = "调出仓库所在分店和收货分店不能相同!"; return false;
            }

            // GetBranch resolves the full warehouse code, while GetOnlyBranch resolves
            // four-character branch codes. A closed or sample warehouse is rejected before the
            // receiving branch is examined.
            t_bd_branch_info branch = _branchSrv.GetBranch(strBranch.Trim());
            if (branch == null)
            {
                message = string.Format("仓库【{0}】不存在!", strBranch.Trim());
                return false;
            }
            if (_branchSrv.CheckIsClose(branch))
            {
                message = string.Format("仓库【{0}】已关闭，禁止发生业务!", branch.branch_no);
                return false;
            }
            if (_branchSrv.CheckIsSampleBranch(branch))
            {
                message = string.Format("仓库【{0}】是试用品仓库，禁止发生业务!", branch.branch_no);
                return false;
            }
            t_bd_branch_info b_branch = _branchSrv.GetOnlyBranch(strDBranch.Trim());
            #region check of stock_no
            t_bd_branch_info wh_branch = _branchSrv.GetOnlyBranch(strBranch.Trim().Substring(0, 4));
            if (b_branch == null)
            {
                message = string.Format("分店【{0}】不存在!", strDBranch.Trim());
                return false;
            }

            // When both the warehouse's branch and the receiving branch have trade_type "8", the
            // TransferInChainStores setting must be on.
            bool TransferisOpen = _doSetSrv.TransferInChainStores();
            if (wh_branch != null && b_branch.trade_type == wh_branch.trade_type && wh_branch.trade_type == "8" && !TransferisOpen)
            {
                message = "加盟店之间不能进行直调出库!"; return false;
            }

            if (_branchSrv.CheckIsClose(b_branch))
            {
                message = string.Format("分店【{0}】已关闭，禁止发生业务!", b_branch.branch_no);
                return false;
            }
            if (_branchSrv.CheckIsSampleBranch(b_branch))
            {
                message = string.Format("分店【{0}】是试用品分店，禁止发生业务!", b_branch.branch_no);
                return false;
            }

            if (wh_branch.trade_type == "1")
            {
                // && binds tighter than ||. The receiver is refused if it has trade_type 3 or 8
                // under header "0000", or if it has trade_type "1" with a different header from
                // the warehouse's branch.
                if ((b_branch.trade_type == "3" || b_branch.trade_type == "8") && b_branch.branch_header.Trim() == "0000"
                    || b_branch.trade_type == "1" && b_branch.branch_header.Trim() != wh_branch.branch_header.Trim())
                {
                    message = "收货分店只能为总部、配送中心或该加盟总部下属门店!";
                    return false;
                }
            }

            // These values describe the logged-in operator and set which warehouses the operator
            // may ship from.
            string loginbranch = GlobalContext.Gvar.LoginBranchNo;
            bool areaOper = GlobalContext.Gvar.IsAreaOper;
            string cbranchaearNo = GlobalContext.Gvar.CBranchAearNo;
            string logTrade = GlobalContext.Gvar.TradeType;
            string branchhead = GlobalContext.Gvar.BranchHeader;

            bool dcmstock = _doSetSrv.DcmInOut();
            // An area operator with an area prefix needs the warehouse branch's branch_clsno to
            // start with that prefix. Otherwise a type "1" login needs the same header as the
            // warehouse's branch. Any other login needs the warehouse code to start with its own
            // four-character branch, unless it is logged in under "0000" and DcmInOut is on. For
            // example, login "0003" can ship only from warehouses starting "0003".
            if (areaOper && !string.IsNullOrEmpty(cbranchaearNo))
            {
                if (branch.branch_clsno.Trim().Substring(0, cbranchaearNo.Trim().Length) != cbranchaearNo)
                {
                    message = string.Format("仓库【{0}】不存在或没有权限！", strBranch); return false;
                }
            }
            else
            {
                if (logTrade == "1")
                {
                    if (wh_branch.branch_header != branchhead)
                    {
                        message = string.Format("仓库【{0}】不存在或没有权限！", strBranch); return false;
                    }
                }
                else
                {
                    if ((loginbranch.Substring(0, 4) != "0000") || (!dcmstock))
                    {
                        if (!strBranch.StartsWith(loginbranch.Substring(0, 4)))
                        {
                            message = string.Format("仓库【{0}】不存在或没有权限！", strBranch); return false;
                        }
                    }
                }
            }

            // Branches under header "0000" and those under other headers may not deal with each
            // other. The checks below exempt the trade_type "1" side in the directions they test.
            if (wh_branch.trade_type != "1" && wh_branch.branch_header.Trim() == "0000" && b_branch.branch_header.Trim() != "0000")
            {
                message = string.Format("仓库【{0}】属于总部或下属店【{1}】，不允许与加盟总部下属店【{2}】发生业务！", strBranch, wh_branch.branch_no, b_branch.branch_no);
                return false;
            }
            if (wh_branch.branch_header.Trim() != "0000" && b_branch.trade_type != "1" &&
                b_branch.branch_header.Trim() == "0000")
            {
                message = string.Format("仓库【{0}】属于加盟总部下属店【{1}】，不允许与总部或下属店【{2}】发生业务！", strBranch, wh_branch.branch_no, b_branch.branch_no);
                return false;
            }
            // Two trade_type "1" branches may only deal when they are the same branch.
            if ((wh_branch.trade_type == "1" && wh_branch.trade_type == b_branch.trade_type) &&
                (wh_branch.branch_no != b_branch.branch_no))
            {
                message = string.Format("仓库【{0}】属于加盟总部【{1}】，不允许与加盟总部【{2}】发生业务！", strBranch, wh_branch.branch_no, b_branch.branch_no);
                return false;
            }
            // Reads as (warehouse type 1 and receiver type 3 or 8 under "0000") or (receiver type
            // 1 and warehouse type 3 or 8 under "0000"). The message is chosen by which side is
            // type "1".
            if (wh_branch.trade_type == "1" && (
                (b_branch.trade_type == "3" || b_branch.trade_type == "8") && b_branch.branch_header.Trim() == "0000")
                || (b_branch.trade_type == "1" && (wh_branch.trade_type == "3" || wh_branch.trade_type == "8") && wh_branch.branch_header.Trim() == "0000"))
            {
                message = wh_branch.trade_type == "1" ?
                    string.Format("仓库【{0}】属于加盟总部【{1}】，不允许与总部下属店【{2}】发生业务！", strBranch, wh_branch.branch_header, b_branch.branch_no) :
                    string.Format("仓库【{0}】属于总部下属店【{1}】，不允许与加盟总部【{2}】发生业务！", strBranch, wh_branch.branch_no, b_branch.branch_no);
                return false;
            }
            // "3,8".IndexOf serves as a membership test for trade types 3 and 8. Two such branches
            // under different non-"0000" headers are refused.
            if ("3,8".IndexOf(wh_branch.trade_type) != -1 &&
                "3,8".IndexOf(b_branch.trade_type) != -1 && wh_branch.branch_header.Trim() != b_branch.branch_header.Trim()
                && wh_branch.branch_header.Trim() != "0000"
                && b_branch.branch_header.Trim() != "0000")
            {
                message = string.Format("仓库【{0}】属于加盟总部【{1}】，不允许与加盟总部【{2}】下属店【{3}】发生业务！", strBranch, wh_branch.branch_header, b_branch.branch_header, strDBranch);
                return false;
            }
            // A type 3 or 8 warehouse under a non-"0000" header may deal with a type "1" receiver
            // only when that receiver is its own header.
            if (wh_branch.trade_type == "3" || wh_branch.trade_type == "8")
            {
                if (wh_branch.branch_header.Trim() != b_branch.branch_no.Trim() &&
                    wh_branch.branch_header.Trim() != "0000"
                    && b_branch.trade_type == "1")
                {
                    message = string.Format("仓库【{0}】属于加盟总部【{1}】，不允许与加盟总部【{2}】发生业务！", strBranch, wh_branch.branch_header, b_branch.branch_no);
                    return false;
                }
            }
            #endregion

            return true;
        }

        private bool CheckOrderMan(string manNo, ref string message)
        {
            // An empty or null shipper passes.
            if (manNo == null || string.IsNullOrEmpty(manNo.Trim()))
            {
                return true;
            }

            // Looks up the trimmed code; an unknown operator and one that CheckIsBlockUp reports
            // as blocked both fail.
            t_sys_operator oper = _operSrv.GetOperator(manNo.Trim());
            if (oper == null)
            {
                message = string.Format("发货人【{0}】不存在!", manNo.Trim());
                return false;
            }
            if (_operSrv.CheckIsBlockUp(oper))
            {
                message = string.Format("发货人【{0}】已停用！", manNo.Trim());
                return false;
            }
            return true;
        }

        private bool CheckVoucherSheet(t_im_sheet_master master, ref string message)
        {
            // An empty voucher number skips every check below and passes.
            string voucherSheet = master.voucher_no;
            if (!string.IsNullOrEmpty(voucherSheet))
            {
                voucherSheet = voucherSheet.Trim();
                // The first two characters pick the rules for the referenced sheet: DY, AP, MD,
                // PI, or anything else.
                string voucher_pre = voucherSheet.Substring(0, 2);

                #region 分配别人的（发货已经引用过了。不能引用）
                // Another sheet already referencing the same voucher blocks this one only for DY
                // and AP vouchers, and only when the DySheetOne setting is on.
                var v = _rep.t_im_sheet_master.FirstOrDefault(t => t.voucher_no == voucherSheet && t.sheet_no != master.sheet_no);
                if (v != null)
                {
                    if (voucher_pre == "DY" || voucher_pre == "AP")
                    {
                        if (this._doSetSrv.DySheetOne())
                        {
                            message = "引用要货单已经被引用过了！"; return false;
                        }
                    }
                }

                // A DY voucher is looked up in t_pm_sheet_master and an AP voucher in
                // t_im_sheet_master. Either must exist and must not have order_status "3".
                switch (voucher_pre)
                {
                    case "DY":
                        var ddo = _rep.t_pm_sheet_master.FirstOrDefault(t => t.sheet_no == voucherSheet);
                        if (ddo == null)
                        {
                            message = "引用要货单已被删除！"; return false;
                        }
                        if (ddo.order_status == "3")
                        {
                            message = "引用要货单已终止！"; return false;
                        }
                        break;

                    case "AP":
                        var dao = _rep.t_im_sheet_master.FirstOrDefault(t => t.sheet_no == voucherSheet);
                        if (dao == null)
                        {
                            message = "引用要货单已被删除！"; return false;
                        }
                        if (dao.order_status == "3")
                        {
                            message = "引用要货单已终止！"; return false;
                        }

                        break;

                }

                #endregion

                // For MD vouchers, any other sheet that references the same voucher and is not yet
                // approved blocks this one; approved sheets do not.
                if (master.voucher_no.StartsWith("MD"))
                {
                    var H_1 = _rep.t_im_sheet_master.FirstOrDefault(e => e.voucher_no.Trim() == master.voucher_no.Trim() &&
                            e.sheet_no != master.sheet_no && e.approve_flag != "1");
                    if (H_1 != null)
                    {
                        string SheetNoLX = "";
                        string SheetNo = "";
                        SheetNoLX = "直调出库单";
                        SheetNo = "单据";

                        message = string.Format("{0}[{2}]已被其他{1}[{3}]引入，请先审核该单据！", SheetNo, SheetNoLX, master.voucher_no, H_1.sheet_no);
                        return false;
                    }
                }

                // Any prefix other than DY, PI, MD or AP is treated as an order in
                // t_order_bill_weixin. It must not be referenced by another sheet, must exist, and
                // must have IsDownload "0". PI vouchers pass with only the checks above.
                if (!voucherSheet.StartsWith("DY") && !voucherSheet.StartsWith("PI") && !voucherSheet.StartsWith("MD") && !voucherSheet.StartsWith("AP"))
                {
                    var mddo = _rep.t_im_sheet_master.FirstOrDefault(t =>
                        t.voucher_no == voucherSheet && t.sheet_no != master.sheet_no);
                    if (mddo != null)
                    {
                        message = string.Format("微订单[{0}]已被单据[{1}]引用，请审核该单据！", voucherSheet, mddo.sheet_no); return false;
                    }


                    var tmdo = _rep.t_order_bill_weixin.FirstOrDefault(t => t.sheet_no == voucherSheet);
                    if (tmdo == null)
                    {
                        message = string.Format("引用微订单不存在，单号[{0}]无效！", voucherSheet); return false;
                    }
                    if (tmdo.IsDownload != "0")
                    {
                        message = string.Format("微订单[{0}]已核销，无法引用！", voucherSheet); return false;

                    }
                }


            }
            return true;
        }

        /// <summary>
        /// Inner-joins the detail lines with item info and with supplier rows flagged "S". It
        /// reports every item whose main supplier differs from the header's trimmed supcust_no.
        /// Items with no matching supplier row drop out of the join and pass.
        /// </summary>
        private bool ValidateMainSupply(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err)
        {
            string itemnos = "";
            //是否主供应商 并且选择的供应商是否一致
            var tempDetails = from d in details
                              join i in _rep.t_bd_item_info
                              on d.item_no equals i.item_no

                              join s in _rep.t_bd_supcust_info
                              on i.main_supcust equals s.supcust_no
                              where s.supcust_flag == "S"
                              && s.supcust_no != master.supcust_no.Trim()
                              select new
                              {
                                  d.item_no
                              };
            var ls = tempDetails.ToList();
            if (ls != null && ls.Count > 0)
            {
                foreach (var spd in ls)
                {
                    // Builds a comma-separated list, for example "A," then "A,B,", and the Trim
                    // below removes the trailing comma to give "A,B".
                    itemnos = itemnos + (spd.item_no) + ",";
                }
                err = string.Format("商品[{0}]的主供应商与选择的供应商不一致!", itemnos.Trim(new char[] { ','}));
                return false;
            }

            return true;
        }


        //明细检查款号的有效性
        private bool IsHaveInvalidItemNo(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err, FocusHelper focus = null)
        {
            // Returns true when a problem is found, checking against d_branch_no first and then
            // against branch_flag; the first call that reports a problem ends the check.
            if (CheckValidateItemNo(master.d_branch_no, details, ref err, focus))
            {
                return true;
            }
            if (CheckValidateItemNo(master.branch_flag, details, ref err, focus))
            {
                return true;
            }
            return false;

        }

        /// <summary>
        /// Holds an item record together with a sale flag and a decimal quantity.
        /// </summary>
        private class PODetailInfo
        {
            public t_bd_item_info combsplit;
            public string sale_flag;
            public decimal item_qty;
        }

        /// <summary>
        /// Pairs an item number with a nullable real quantity.
        /// </summary>
        private class ItemQtyModel
        {
            public string item_no { get; set; }
            public decimal? real_qty { get; set; }
        }
    }
}
