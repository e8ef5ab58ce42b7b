/*
 * Validates a direct-transfer outbound sheet (a master record plus its detail lines) before it is
 * saved, updated or approved. Each public entry point runs its own checks in a fixed order, stops
 * at the first failure with a message in the ref string, and only then defers to the generic base
 * validator. The master checks cover the source warehouse and receiving store, the optional
 * shipper, and any referenced voucher sheet. Approval adds a franchise credit-limit check. Store
 * and operator lookups go through injected-by-construction services, and voucher and credit
 * lookups query the shared repository directly.
 */
using EVMETOR.ESHOP5.Domain.Admin.Contract;
using EVMETOR.ESHOP5.Domain.Admin.Implement;
using EVMETOR.ESHOP5.Domain.Bas.Contract;
using EVMETOR.ESHOP5.Domain.Bas.Implement;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Domain.DCM.Contract;
using EVMETOR.ESHOP5.Domain.Pur.Contract;
using EVMETOR.ESHOP5.Domain.Pur.Implement;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace EVMETOR.ESHOP5.Domain.DCM.Implement
{
    /// <summary>
    /// Sheet validator for the POS flavour of direct transfers; every failure path writes a
    /// readable message into the ref parameter and returns false.
    /// </summary>
    public class DOValidatorForPos : BaseBusinessValidator<t_im_sheet_master, t_im_sheet_detail>, IDOValidator
    {
        #region 私有变量

        /// <summary>
        /// Each validator instance builds its own services and repository, so lookups within one
        /// validation share the same repository instance.
        /// </summary>
        private ISupplyService _supSrv = new SupplyService();
        private IOperService _operSrv = new OperService();
        private IBranchService _branchSrv = new BranchService();
        private IPOSetting _poSetSrv = new POSetting();
        private IDOSetting _doSetSrv = new DOSetting();
        private EvmetorRepository _rep = new EvmetorRepository();

        #endregion

        #region 公开方法

        /// <summary>
        /// Order matters: master and voucher checks run before the item check, and the base rules
        /// run only if all three pass.
        /// </summary>
        public override bool ValidateBeforeNewSave(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err, FocusHelper focus)
        {
            if (!ValidateMaster(master, ref err)) { return false; }
            if (!CheckVoucherSheet(master, ref err)) { return false; }
            // IsHaveInvalidItemNo returns true on a problem, so the test is not negated as the two
            // checks above are.
            if (IsHaveInvalidItemNo(master, details, ref err)) { return false; }

            // The base save validation is reached only when every local check has passed.
            return base.ValidateBeforeNewSave(master, details, ref err, focus);
        }

        /// <summary>
        /// Uses the same three checks as a new save against the full detail list; the added,
        /// updated and deleted lists go only to the base.
        /// </summary>
        public override bool ValidateBeforeUpdateSave(t_im_sheet_master master, IList<t_im_sheet_detail> details, IList<t_im_sheet_detail> addedDetails, IList<t_im_sheet_detail> updatedDetails, IList<t_im_sheet_detail> deletedDetails, ref string err, FocusHelper focus)
        {
            if (!ValidateMaster(master, ref err)) { return false; }
            if (!CheckVoucherSheet(master, ref err)) { return false; }
            if (IsHaveInvalidItemNo(master, details, ref err)) { return false; }

            return base.ValidateBeforeUpdateSave(master, details, addedDetails, updatedDetails, deletedDetails, ref err, focus);
        }

        public override bool ValidateBeforeApprove(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err, FocusHelper focus)
        {
            if (!ValidateMaster(master, ref err)) { return false; }
            if (!CheckVoucherSheet(master, ref err)) { return false; }

            // The stock-target check is keyed by the source warehouse number.
            if (!ValidateStockTarget(master, master.branch_no, ref err)) { return false; }

            if (!ValidateWhenStockZero(master, details, ref err)) { return false; }

            // The credit check comes last among local checks, after stock rules, so a sheet
            // failing stock rules never reports a credit message.
            if (!ValidateTrade8Credit(master, details, ref err)) { return false; }

            return base.ValidateBeforeApprove(master, details, ref err, focus);
        }
        /// <summary>
        /// Unlike the callers, this collects both failures instead of stopping at the first,
        /// joining them one per line so the user sees store and shipper problems together.
        /// </summary>
        public override bool ValidateMaster(t_im_sheet_master model, ref string message)
        {
            StringBuilder sb = new StringBuilder();

            string tempMessage = "";
            // tempMessage is reused; each helper writes it only when it fails, so a passing check
            // leaves nothing to append.
            if (!CheckStock(model, ref tempMessage)) { sb.AppendLine(tempMessage); }

            if (!CheckOrderMan(model.order_man, ref tempMessage)) { sb.AppendLine(tempMessage); }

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

        /// <summary>
        /// 批量新增商品明细前的验证
        /// </summary>
        /// <param name="param">
        /// 1.dBranchNo    收货分店编号
        /// 2.branchNo     调出仓库
        /// 3.itemNos      商品编码
        /// </param>
        public override bool ValidateBeforeBatchInputDetails(Dictionary<string, object> param, ref string err)
        {
            string tempBranch = (dynamic)(param.ContainsKey("dBranchNo") ? param["dBranchNo"] : "");
            string tempStock = (dynamic)(param.ContainsKey("branchNo") ? param["branchNo"] : "");
            // The two values read above do not affect the result; only the base check decides it.
            if (!base.ValidateBeforeBatchInputDetails(param, ref err)) { return false; }

            return true;
        }

        /// <summary>
        /// 加盟店配送信用额度验证
        /// </summary>
        /// <param name="mst">新增/修改的主单</param>
        /// <param name="details">新增/修改的明细</param>
        /// <param name="message">返回消息</param>
        /// <returns></returns>
        public bool ValidateTrade8Credit(t_im_sheet_master mst, IList<t_im_sheet_detail> details, ref string message)
        {
            // Enumerable.Sum over nullable decimals skips nulls and yields 0 for an empty list, so
            // msAmount is the total of the known line amounts.
            var msAmount = details.Sum(t => t.sub_amt) ?? 0;

            // A match means the receiving store is trade type "8", has a non-zero limit, and that
            // limit is below the sheet total; e.g. limit 500 and total 800 matches and blocks
            // approval, while a limit of 0 or null never matches. The store number is the first
            // four characters of d_branch_no.
            var branch = _rep.t_bd_branch_info.Where(b => b.trade_type == "8" && b.branch_no == mst.d_branch_no.Substring(0, 4) && (b.pi_limited ?? 0) != 0 && (b.pi_limited ?? 0) < msAmount).FirstOrDefault();//自配送有信用额度才存在有效的
            if (branch != null)
            {
                // The message shows the master's sheet_amt and the store's limit, both formatted
                // to two decimals.
                message = string.Format("门店配送信用额度不足，不能审核，当前订单总额：{0}，门店可用额度：{1}", mst.sheet_amt.Value.ToString("f2"), branch.pi_limited.Value.ToString("f2"));
                return false;
            }
            return true;
        }
        #endregion

        #region 私有方法

        /// <summary>
        /// 根据商品编号获取商品申请表
        /// </summary>
        /// <param name="itemNos"></param>
        /// <returns></returns>
        private IQueryable<t_im_stock_target> GetItemsStockTarget(List<string> itemNos, string branchNo)
        {
            // Returns a deferred query, so filtering by the item list and branch runs only when
            // the caller enumerates it.
            return _rep.t_im_stock_target.Where(p => itemNos.Contains(p.item_no) && p.branch_no == branchNo);
        }

        /// <summary>
        /// 验证库源信息
        /// </summary>
        /// <param name="master"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private bool CheckStock(t_im_sheet_master master, ref string message)
        {
            // stockNo is a warehouse number whose first four characters name its owning store;
            // toBranchNo is a store number of at most four characters.
            var stockNo = master.branch_no;
            var toBranchNo = master.d_branch_no;

            // A null or blank branch_no or d_branch_no returns a message.
            if (string.IsNullOrWhiteSpace(stockNo)) { message = "调出仓库编号为空!"; return false; }
            if (string.IsNullOrWhiteSpace(toBranchNo)) { message = "收货分店编号为空!"; return false; }
            // Length is checked after trimming, so padded four-character store numbers still pass.
            if (toBranchNo.Trim().Length > 4) { message = "收货分店不对!"; return false; }

            // Rejects shipping to the warehouse's own store; e.g. warehouse "000101" with
            // receiving store "0001" fails here.
            if (stockNo.Trim() != null && stockNo.Trim().Length >= 4 && toBranchNo.Trim() == stockNo.Trim().Substring(0, 4))
            {
                message = "调出仓库所在分店和收货分店不能相同!";
                return false;
            }
            var strStock = _branchSrv.GetBranch(stockNo.Trim());
            if (strStock == null) { message = string.Format("仓库【{0}】不存在!", stockNo.Trim()); return false; }
            if (_branchSrv.CheckIsClose(strStock)) { message = string.Format("仓库【{0}】已关闭，禁止发生业务!", strStock.branch_no); return false; }
            if (_branchSrv.CheckIsSampleBranch(strStock)) { message = string.Format("仓库【{0}】是试用品仓库，禁止发生业务!", strStock.branch_no); return false; }

            
            // The receiving store and the warehouse's owning store are fetched before either is
            // checked for null, because the chain-store rule below may use sBranch.
            var dBranch = _branchSrv.GetOnlyBranch(toBranchNo.Trim());

            //加盟店信息
            var sBranch = _branchSrv.GetOnlyBranch(stockNo.Trim().Substring(0, 4));
            if (dBranch == null) { message = string.Format("分店【{0}】不存在!", toBranchNo.Trim()); return false; }

            //允许跨分店之间进行直调出库
            var transferRel8 = _doSetSrv.TransferInChainStores();
            // Two stores of trade type "8" may transfer to each other only when the
            // TransferInChainStores setting allows it.
            if (sBranch != null && dBranch.trade_type == sBranch.trade_type && sBranch.trade_type == "8" && !transferRel8)
            {
                //分店之间不允许进行直调出库
                message = "加盟店之间不能进行直调出库!";
                return false;
            }

            if (_branchSrv.CheckIsClose(dBranch)) { message = string.Format("分店【{0}】已关闭，禁止发生业务!", dBranch.branch_no); return false; }
            if (_branchSrv.CheckIsSampleBranch(dBranch)) { message = string.Format("分店【{0}】是试用品分店，禁止发生业务!", dBranch.branch_no); return false; }

            // sBranch is used from here on, so a missing store is reported first.
            if (sBranch == null) { message = string.Format("分店【{0}】不存在!", stockNo.Trim().Substring(0, 4)); return false; }
            if (sBranch.trade_type == "1")
            {
                // && binds tighter than ||, so a type "1" source rejects a receiver that is type
                // "3"/"8" under header "0000", or a type "1" receiver with a different header.
                if ((dBranch.trade_type == "3" || dBranch.trade_type == "8") && dBranch.branch_header.Trim() == "0000" || dBranch.trade_type == "1" && dBranch.branch_header.Trim() != sBranch.branch_header.Trim())
                {
                    message = "收货分店只能为总部、配送中心或该加盟总部下属门店!";
                    return false;
                }
            }

            //是否允許加盟店之間發生物流     
            var dcmInOut = _doSetSrv.DcmInOut();
            // A source that is not type "1" and sits under header "0000" may not ship to a store
            // under any other header.
            if (sBranch.trade_type != "1" && sBranch.branch_header.Trim() == "0000" && dBranch.branch_header.Trim() != "0000")
            {
                message = string.Format("仓库【{0}】属于总部或下属店【{1}】，不允许与加盟总部下属店【{2}】发生业务！", stockNo, sBranch.branch_no, dBranch.branch_no);
                return false;
            }
            // The reverse direction: a source under a non-"0000" header may not ship to a
            // non-type-"1" store under header "0000".
            if (sBranch.branch_header.Trim() != "0000"  && dBranch.trade_type != "1" && dBranch.branch_header.Trim() == "0000")
            {
                message = string.Format("仓库【{0}】属于加盟总部下属店【{1}】，不允许与总部或下属店【{2}】发生业务！", stockNo, sBranch.branch_no, dBranch.branch_no);
                return false;
            }

            //加盟总部之间不允许
            if (sBranch.trade_type == "1" && sBranch.trade_type == dBranch.trade_type && sBranch.branch_no != dBranch.branch_no)
            {
                message = string.Format("仓库【{0}】属于加盟总部【{1}】，不允许与加盟总部【{2}】发生业务！", stockNo, sBranch.branch_no, dBranch.branch_no);
                return false;
            }

            //加盟总部 与 总部下属店之间          门店类型（'8','3'），组织分类
            if (sBranch.trade_type == "1" && (dBranch.trade_type == "3" || dBranch.trade_type == "8") && dBranch.branch_header.Trim() == "0000" || dBranch.trade_type == "1" && (sBranch.trade_type == "3" || sBranch.trade_type == "8") && sBranch.branch_header.Trim() == "0000")
            {
                if (sBranch.trade_type == "1")
                {
                    message = string.Format("仓库【{0}】属于加盟总部【{1}】，不允许与总部下属店【{2}】发生业务！", stockNo, sBranch.branch_header, dBranch.branch_no);
                }
                else
                {
                    message = string.Format("仓库【{0}】属于总部下属店【{1}】，不允许与加盟总部【{2}】发生业务！", stockNo, sBranch.branch_no, dBranch.branch_no);
                }

                return false;
            }

            //加盟总部下的两个加盟店之间不允许
            if ("3,8".IndexOf(sBranch.trade_type, 0) != -1 && "3,8".IndexOf(dBranch.trade_type, 0) != -1 && sBranch.branch_header.Trim() != dBranch.branch_header.Trim() && sBranch.branch_header.Trim() != "0000" && dBranch.branch_header.Trim() != "0000")
            {
                message = string.Format("仓库【{0}】属于加盟总部【{1}】，不允许与加盟总部【{2}】下属店【{3}】发生业务！", stockNo, sBranch.branch_header, dBranch.branch_header, toBranchNo);
                return false;
            }

            //加盟店与加盟总部
            if (sBranch.trade_type == "3" || sBranch.trade_type == "8")
            {
                // A "3"/"8" source may ship to a type "1" store only if that store is its own
                // header, unless the source's header is "0000".
                if (sBranch.branch_header.Trim() != dBranch.branch_no.Trim() && sBranch.branch_header.Trim() != "0000" && dBranch.trade_type == "1")
                {
                    message = string.Format("仓库【{0}】属于加盟总部【{1}】，不允许与加盟总部【{2}】发生业务！", stockNo, sBranch.branch_header, dBranch.branch_no);
                    return false;
                }
            }

            // Reaching here means every store-pair rule passed.
            return true;
        }

        /// <summary>
        /// 验证发货人信息
        /// </summary>
        /// <param name="manNo"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private bool CheckOrderMan(string manNo, ref string message)
        {
            // An empty or null shipper passes, because the shipper is optional.
            if (string.IsNullOrWhiteSpace(manNo)) { return true; }
            // The shipper number is trimmed before the lookup and in both messages.
            var oper = _operSrv.GetOperator(manNo.Trim());
            if (oper == null) { message = string.Format("发货人【{0}】不存在!", manNo.Trim()); return false; }
            if (_operSrv.CheckIsBlockUp(oper)) { message = string.Format("发货人【{0}】已停用！", manNo.Trim()); return false; }

            return true;
        }

        /// <summary>
        /// 验证引入单据是否有效
        /// </summary>
        /// <param name="master"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private bool CheckVoucherSheet(t_im_sheet_master master, ref string message)
        {
            // An empty or null voucher_no skips every voucher check and passes.
            var voucherSheet = master.voucher_no;
            if (!string.IsNullOrEmpty(voucherSheet))
            {
                voucherSheet = voucherSheet.Trim();
                // The first two characters choose the voucher type: "DY" and "AP" are checked
                // below, and "MD" is handled separately after the switch.
                var voucherPrefix = voucherSheet.Substring(0, 2);
                //验证根据要货单生成的参考单引用出不来问题
                var temp = _rep.t_im_sheet_master.FirstOrDefault(t => t.voucher_no == voucherSheet && t.sheet_no != master.sheet_no);
                if (temp != null)
                {
                    if (voucherPrefix == "DY" || voucherPrefix == "AP")
                    {
                        // A reused "DY" or "AP" voucher is rejected only when the DySheetOne
                        // setting is on; otherwise reuse is allowed.
                        if (_doSetSrv.DySheetOne())
                        {
                            message = "引用要货单已经被引用过了！";
                            return false;
                        }
                    }
                }
                switch (voucherPrefix)
                {
                    case "DY":
                        // "DY" vouchers are looked up in t_pm_sheet_master; a missing sheet or
                        // order_status "3" fails.
                        var poM = _rep.t_pm_sheet_master.FirstOrDefault(t => t.sheet_no == voucherSheet);
                        if (poM == null)
                        {
                            message = "引用要货单已被删除！";
                            return false;
                        }
                        else if (poM.order_status == "3")
                        {
                            message = "引用要货单已终止！";
                            return false;
                        }
                        break;
                    case "AP":
                        // "AP" vouchers are looked up in this same sheet table, with the same
                        // missing and status "3" rules.
                        var profileMaster = _rep.t_im_sheet_master.FirstOrDefault(t => t.sheet_no == voucherSheet);
                        if (profileMaster == null)
                        {
                            message = "引用要货单已被删除！";
                            return false;
                        }
                        else if (profileMaster.order_status == "3")
                        {
                            message = "引用要货单已终止！";
                            return false;
                        }
                        break;
                    default: break;
                }

                //任意门店直调出库 参考单据校验
                if (master.voucher_no.StartsWith("MD"))
                {
                    // Blocks an "MD" voucher while any other sheet holding it is unapproved
                    // (approve_flag not "1"), so the earlier importing sheet must be approved
                    // first.
                    var pfInfo = _rep.t_im_sheet_master.FirstOrDefault(t => t.voucher_no.Trim() == master.voucher_no.Trim() && t.sheet_no != master.sheet_no && t.approve_flag != "1");
                    if (pfInfo != null)
                    {
                        var voucherTypeName = "";
                        var billTypeName = "";
                        voucherTypeName = "直调出库单";
                        billTypeName = "单据";
                        // Placeholders are swapped: {0} is the bill label, {2} the voucher number,
                        // {1} the sheet type and {3} the other sheet's number.
                        message = string.Format("{0}[{2}]已被其他{1}[{3}]引入，请先审核该单据！", billTypeName, voucherTypeName, master.voucher_no, pfInfo.sheet_no);
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 添加明细索引项时验证主供应商
        /// </summary>
        /// <param name="master"></param>
        /// <param name="details"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool ValidateMainSupply(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err)
        {
            var sups = from d in details
                       join i in _rep.t_bd_item_info on d.item_no equals i.item_no
                       select new { d, i } into a
                       join s in _rep.t_bd_supcust_info on a.i.main_supcust equals s.supcust_no
                       where s.supcust_flag == "S" && s.supcust_no != master.supcust_no.Trim()
                       select new
                       {
                           itemNo = a.d.item_no
                       };

            var sl = sups.ToList();

            if (sl != null && sl.Count > 0)
            {
                string itemNos = "";
                foreach (var item in sl)
                {
                    itemNos = itemNos + item.itemNo + ",";
                }
                err = string.Format("商品[{0}]的主供应商与选择的供应商不一致!", itemNos.Trim(new char[] { ',' }));

                return false;
            }

            return true;
        }

        /// <summary>
        /// 是否含有无效商品
        /// </summary>
        /// <param name="master"></param>
        /// <param name="details"></param>
        /// <param name="err"></param>
        /// <param name="focus"></param>
        /// <returns></returns>
        private bool IsHaveInvalidItemNo(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err, FocusHelper focus = null)
        {
            //收货分店
            if (CheckValidateItemNo(master.d_branch_no, details, ref err, focus))
                return true;
            //调出门店
            if (CheckValidateItemNo(master.branch_flag, details, ref err, focus))
                return true;
            return false;
        }

        #region 自用实体
        private class PODetailInfo
        {
            public t_bd_item_info combsplit;
            public string sale_flag;
            public decimal item_qty;
        }

        private class ItemQtyModel
        {
            public string item_no { get; set; }
            public decimal? real_qty { get; set; }
        }
        #endregion
        #endregion

    }
}
