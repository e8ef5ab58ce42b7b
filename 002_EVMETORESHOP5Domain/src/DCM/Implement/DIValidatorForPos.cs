/*
 * Validates direct-transfer inbound sheets, each a t_im_sheet_master with its t_im_sheet_detail
 * lines, before a new save, an update save and approval. Each of these three entry points stops at
 * the first failing check, returns false and leaves the message in err; if all local checks pass,
 * it hands over to the base validator. ValidateMaster checks the shipping branch, the destination
 * warehouse and the receiver. ValidateVoucherNo then checks the sheet against the source sheet
 * named in voucher_no. When the DI setting TransInBySheet is on, ValidateItemBarcode also requires
 * every stock_type "P" item and batch to appear in that source sheet.
 */
using EVMETOR.ESHOP5.Domain.Bas.Contract;
using EVMETOR.ESHOP5.Domain.Admin.Contract;
using EVMETOR.ESHOP5.Domain.Pur.Contract;
using EVMETOR.ESHOP5.Domain.DCM.Contract;
using EVMETOR.ESHOP5.Domain.Admin.Implement;
using EVMETOR.ESHOP5.Domain.Bas.Implement;
using EVMETOR.ESHOP5.Domain.Pur.Implement;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace EVMETOR.ESHOP5.Domain.DCM.Implement
{
    /// <summary>
    /// POS-直调入库单验证类
    /// </summary>
    public class DIValidatorForPos : BaseBusinessValidator<t_im_sheet_master, t_im_sheet_detail>, Contract.IDIValidator
    {
        #region 变量

        /// <summary>
        /// Each validator instance creates its own service objects here and shares them across all
        /// its checks. Settings are read through _diSetSrv and _doSetSrv at the moment each check
        /// runs, not stored in fields.
        /// </summary>
        ISupplyService _supSrv = new SupplyService();
        IOperService _operSrv = new OperService();
        IBranchService _branchSrv = new BranchService();
        IPOSetting _poSetSrv = new POSetting();
        IDISetting _diSetSrv = new DISetting();
        IDOSetting _doSetSrv = new DOSetting();
        private class PODetailInfo { public t_bd_item_info combsplit; public string sale_flag; public decimal item_qty; }

        /// <summary>
        /// Repository used for the LINQ lookups on item info, supplier info and the sheet
        /// master/detail tables in the checks below.
        /// </summary>
        EvmetorRepository _rep = new EvmetorRepository();

        #endregion

        /// <summary>
        /// 新增单据前验证
        /// </summary>
        /// <param name="master">单据主档</param>
        /// <param name="details"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        public override bool ValidateBeforeNewSave(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err, FocusHelper focus)
        {
            //通用验证
            if (!ValidateMaster(master, ref err)) return false;
            // ValidateVoucherNo does nothing when voucher_no is empty, apart from returning true.
            if (!ValidateVoucherNo(master, details, ref err)) return false;
            // ValidateItemBarcode rejects an empty voucher_no. So while this setting is on, a
            // sheet with no source sheet number cannot be saved.
            if (_diSetSrv.TransInBySheet()) // 设置_按单收货_的才需要验证批次是否与门店发过来的一致
            {
                if (!ValidateItemBarcode(master, details, ref err)) return false;
            }
            //款号验证
            if (IsHaveInvalidItemNo(master, details, ref err)) return false;

            // The base validation runs only after every local check has passed.
            return base.ValidateBeforeNewSave(master, details, ref err, focus);
        }

        /// <summary>
        /// 更新单据前验证
        /// </summary>
        /// <param name="master">单据主档</param>
        /// <param name="details"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        public override bool ValidateBeforeUpdateSave(t_im_sheet_master master, IList<t_im_sheet_detail> details,
            IList<t_im_sheet_detail> addedDetails, IList<t_im_sheet_detail> updatedDetails, IList<t_im_sheet_detail> deletedDetails, ref string err, FocusHelper focus)
        {
            //通用验证
            if (!ValidateMaster(master, ref err)) return false;
            // The update checks mirror the new-save checks and run on the full details list. The
            // added, updated and deleted lists go only to the base validator.
            if (!ValidateVoucherNo(master, details, ref err)) return false;
            if (_diSetSrv.TransInBySheet()) // 设置_按单收货_的才需要验证批次是否与门店发过来的一致
            {
                if (!ValidateItemBarcode(master, details, ref err)) return false;
            }
            //款号验证
            if (IsHaveInvalidItemNo(master, details, ref err)) return false;

            return base.ValidateBeforeUpdateSave(master, details, addedDetails, updatedDetails, deletedDetails, ref err, focus);
        }

        /// <summary>
        /// 审核前验证
        /// </summary>
        /// <param name="master"></param>
        /// <param name="details"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        public override bool ValidateBeforeApprove(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err, FocusHelper focus)
        {
            //通用验证
            if (!ValidateMaster(master, ref err)) return false;
            if (!ValidateVoucherNo(master, details, ref err)) return false;
            // Approval adds the destination stock check on d_branch_no and leaves out the
            // item-number check that both save paths run.
            if (!ValidateStockTarget(master, master.d_branch_no, ref err)) return false;
            if (_diSetSrv.TransInBySheet()) // 设置_按单收货_的才需要验证批次是否与门店发过来的一致
            {
                if (!ValidateItemBarcode(master, details, ref err)) return false;
            }

            return base.ValidateBeforeApprove(master, details, ref err, focus);
        }

        // 批次验证
        protected virtual bool ValidateItemBarcode(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err)
        {
            // 原单号
            var voucherNo = (master.voucher_no ?? "").Trim();
            // A voucher_no that is null or only whitespace trims to "" and falls to the "cannot
            // get source number" error.
            if (!string.IsNullOrEmpty(voucherNo))
            {
                // Pairs each detail line with its item-info rows of stock_type "P", so lines for
                // other stock types are never batch-checked. It then left-joins them to the source
                // sheet's lines on trimmed item_no and trimmed batch, with a null or empty batch
                // treated as "". Example: a detail with item "A" and a null batch matches a source
                // line with item "A " and batch "". The lines kept are those with no match.
                var query =
                    from d in details
                    from i in _rep.t_bd_item_info.Where(k => k.item_no == d.item_no && k.stock_type == "P")
                    select new { d = d, i = i };
                // 原单中所有品号批次
                var query1 = _rep.t_im_sheet_detail.Where(k => k.sheet_no == voucherNo);
                // 原单中找不到对应品号批次的明细
                var query2 = from a in query
                             join t in query1
                                 on new { key1 = a.d.item_no.Trim(), key2 = string.IsNullOrEmpty(a.d.item_barcode) ? "" : a.d.item_barcode.Trim() }
                                 equals new { key1 = t.item_no.Trim(), key2 = string.IsNullOrEmpty(t.item_barcode) ? "" : t.item_barcode.Trim() }
                                 into left
                             from o in left.DefaultIfEmpty()
                             where o == null
                             select a.d;

                StringBuilder sb = new StringBuilder();
                // Each unmatched line adds its item number, plus its batch when it has one,
                // followed by CRLF. A line that pairs with more than one "P" item row can be
                // listed more than once.
                foreach (var detail in query2)
                {
                    sb.Append("商品[" + detail.item_no + "]");
                    if (!string.IsNullOrEmpty(detail.item_barcode)) sb.Append("批次[" + detail.item_barcode.Trim() + "]");
                    sb.Append("\r\n");
                }
                if (sb.Length > 0)
                {
                    // The setting reminder is inserted at the front only after all lines are
                    // collected. The message then reads as reminder, offending lines, then source
                    // sheet number.
                    sb.Insert(0, "【配送设置】中启用直调收货必须按单收货，检测到");
                    sb.Append("与出库单单[" + voucherNo.Trim() + "]的批次信息不一致，请处理！");
                    err = sb.ToString();
                    return false;
                }
                return true;
            }
            else
            {
                err = "无法获取原单号！"; return false;
            }
        }

        /// <summary>
        /// 验证原单号
        /// </summary>
        /// <param name="master"></param>
        /// <param name="details"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        public bool ValidateVoucherNo(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err)
        {
            // When over-receipt is allowed by this setting, the quantity and membership checks
            // below are skipped.
            bool withMoreProduce = _diSetSrv.TransInProduceDifference();
            if (!string.IsNullOrEmpty(master.voucher_no))
            {
                // A voucher_no starting with "MD" also skips those checks, whatever the setting
                // says.
                if (master.voucher_no.StartsWith("MD")) withMoreProduce = true; //超送单关联的单据允许超收
                // The comparison runs only when receiving is not by sheet but is by send.
                if (!withMoreProduce && !_diSetSrv.TransInBySheet() && _diSetSrv.TransInBySend())
                {
                    // Left-joins the details to the source sheet's lines on item_no and batch,
                    // with a null batch read as "". Only the source item_no is trimmed. A row is
                    // kept when it has no match or when its real_qty is greater than the matched
                    // line's. Example: detail 12 against source 10 gives qtyErr true; an unmatched
                    // detail gives qtyErr false. A detail matching several source lines is
                    // compared with each of them.
                    var query_product = details.GroupJoin(_rep.t_im_sheet_detail.Where(p => p.sheet_no == master.voucher_no), d => new { key1 = d.item_no, key2 = d.item_barcode == null ? "" : d.item_barcode }, o => new { key1 = o.item_no.Trim(), key2 = o.item_barcode == null ? "" : o.item_barcode }, (d, left) => new { d = d, left = left }).SelectMany(a => a.left.DefaultIfEmpty(), (a, o1) => new { d = a.d, o1 = o1 }).Where(a => a.o1 == null || (a.o1 != null && a.d.real_qty > a.o1.real_qty)).Select(a => new { item_no = a.d.item_no, item_barcode = a.d.item_barcode, dLaPiao_have = a.o1 == null ? false : true, qtyErr = a.o1 == null ? false : (a.d.real_qty > a.o1.real_qty ? true : false) }).ToList();
                    var qtyErr_product = query_product.Where(p => p.qtyErr);
                    // Except compares the anonymous objects by value. This leaves the unmatched
                    // rows and drops any repeated ones.
                    var left_product = query_product.Except(qtyErr_product);
                    // Quantity errors are reported before missing-item errors, listing only the
                    // item numbers, joined by commas.
                    if (qtyErr_product.Any())
                    {
                        err = string.Format("按单收货,实际入库数量不能大于订单数量，商品[{0}]数量有误，请确认！", string.Join(",", qtyErr_product.Select(p => p.item_no).ToList()));
                        return false;
                    }
                    if (left_product.Any())   //将入库单中不属于订单中的数据抛出来警告
                    {
                        // Builds segments such as "款号:X,批次:Y;" or "款号:X;" and trims the final ';'
                        // when formatting.
                        String item_no = string.Empty;
                        foreach (var p in left_product)
                        {
                            item_no = item_no + "款号:" + p.item_no;
                            if (!string.IsNullOrEmpty(p.item_barcode)) item_no = item_no + ",批次:" + p.item_barcode + ";";
                            else item_no = item_no + ";";
                        }
                        err = string.Format("按单收货,实际入库商品[{0}]不存在于订单[{1}]中，请确认！", item_no.TrimEnd(';'), master.voucher_no);
                        return false;
                    }
                }
                // This check runs whatever the settings are. Any other sheet (sheet_no differs)
                // that has the same trimmed voucher_no and an approve_flag other than "1" blocks
                // the save until that sheet is approved.
                var om = _rep.t_im_sheet_master.Where(t => t.voucher_no.Trim() == master.voucher_no.Trim() && t.sheet_no != master.sheet_no && t.approve_flag != "1").FirstOrDefault();
                if (om != null)
                {
                    string sheetName = "";
                    string voucherName = "";
                    sheetName = "直调入库单";
                    voucherName = "直调出库单";
                    err = string.Format("{0}[{2}]已被其他{1}[{3}]引入，请先审核该单据！", voucherName, sheetName, master.voucher_no, om.sheet_no);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Runs both CheckStock and CheckOrderMan, even when the first fails, and joins their
        /// messages one per line. Both problems can therefore be reported together.
        /// </summary>
        public override bool ValidateMaster(t_im_sheet_master model, ref string message)
        {
            StringBuilder sb = new StringBuilder();

            // Shared by both checks. Each check writes it only when it fails, and it is appended
            // only then, so a passing check adds nothing.
            string error = "";

            if (!CheckStock(model, ref error))
            {
                sb.AppendLine(error);
            }
            if (!CheckOrderMan(model.order_man, ref error))
            {
                sb.AppendLine(error);
            }

            if (sb.Length > 0)
            {
                message = sb.ToString();
                return false;
            }
            return true;
        }

        /// <summary>
        /// 批量录入前验证
        /// </summary>
        /// <param name="param"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        public override bool ValidateBeforeBatchInputDetails(Dictionary<string, object> param, ref string err)
        {
            // Defers entirely to the base batch-input check.
            if (!base.ValidateBeforeBatchInputDetails(param, ref err)) return false;
            return true;
        }

        #region 主档验证
        /// <summary>
        /// 状态是否正常,能否修改等
        /// </summary>
        /// <returns></returns>
        private bool CheckStock(t_im_sheet_master master, ref string message)
        {
            // branch_no is the shipping branch and d_branch_no is the destination warehouse number
            // used by the checks below.
            string outSrcBranch = master.branch_no;
            string inDestStockNo = master.d_branch_no;

            #region 分店检查
            // A null branch_no or d_branch_no counts as empty.
            if (string.IsNullOrWhiteSpace(outSrcBranch))
            {
                message = "发货分店编号为空!";
                return false;
            }

            // The length is measured before trimming, so "00012" or a padded value longer than
            // four characters is rejected.
            if (outSrcBranch.Length > 4)
            {
                message = "发货分店不对!";
                return false;
            }

            #endregion

            #region 仓库检查

            if (string.IsNullOrWhiteSpace(inDestStockNo))
            {
                message = "调入仓库编号为空!";
                return false;
            }

            //如果调入仓库的首4位代表分店编号和调出分店相同,说明当前调入的也是该分店的调出单
            if (inDestStockNo.Trim().Length >= 4 && inDestStockNo.Trim().Substring(0, 4) == outSrcBranch.Trim())
            {
                // Example: warehouse "000301" with shipping branch "0003" has the same first four
                // characters and is rejected. A warehouse number shorter than four characters
                // skips this test.
                message = "发货分店和调入仓库所在分店不能相同!";
                return false;
            }
            #endregion

            #region 门店状态的检查
            // A missing shipping branch is reported first. Then a closed branch, then a sample
            // branch, each stopping the check.
            t_bd_branch_info outBranch = _branchSrv.GetOnlyBranch(outSrcBranch.Trim());
            if (outBranch == null)
            {
                message = string.Format("发货分店【{0}】不存在!", outSrcBranch.Trim());
                return false;
            }
            if (_branchSrv.CheckIsClose(outBranch))
            {
                message = string.Format("发货分店【{0}】已关闭，禁止发生业务!", outBranch.branch_no);
                return false;
            }
            if (_branchSrv.CheckIsSampleBranch(outBranch))
            {
                message = string.Format("发货分店【{0}】是试用品分店，禁止发生业务!", outBranch.branch_no);
                return false;
            }

            // The warehouse is resolved twice. GetBranch gives inBranch, used for the trade_type
            // comparison and the close and sample checks. GetOnlyBranch gives inOwnerBranch, used
            // for the header and relationship rules.
            t_bd_branch_info inBranch = _branchSrv.GetBranch(inDestStockNo.Trim());
            if (inBranch == null)
            {
                message = string.Format("调入仓库【{0}】不存在!", inDestStockNo.Trim());
                return false;
            }
            // inOwnerBranch may be null when the warehouse number does not resolve through
            // GetOnlyBranch. The rules from the trade_type "1" block onward are reached only when
            // it resolves; otherwise a message is returned.
            t_bd_branch_info inOwnerBranch = _branchSrv.GetOnlyBranch(inDestStockNo.Trim());

            //针对设置加盟店之间能否进行转换
            bool isTransInChainStores = _doSetSrv.TransferInChainStores();
            // This rule compares against the owner branch and is skipped when the owner is null.
            // The next rule compares the same trade_type "8" pair against inBranch and gives the
            // same message.
            if (outBranch.trade_type == "8" && inOwnerBranch != null && outBranch.trade_type == inOwnerBranch.trade_type && !isTransInChainStores)
            {
                message = "加盟店之间不能进行调货!";
                return false;
            }
            //如果是加盟店之间的调货，且没有设置允许出现加盟店之间能调货，则弹出提示
            if (outBranch.trade_type == inBranch.trade_type && outBranch.trade_type == "8" && !isTransInChainStores)
            {
                message = "加盟店之间不能进行调货!";
                return false;
            }

            // The destination's close and sample checks come after the trade_type rule, so a
            // same-type refusal is reported first.
            if (_branchSrv.CheckIsClose(inBranch))
            {
                message = string.Format("调入仓库【{0}】所在分店已关闭，禁止发生业务!", inBranch.branch_no);
                return false;
            }
            if (_branchSrv.CheckIsSampleBranch(inBranch))
            {
                message = string.Format("调入仓库【{0}】所在分店是试用品分店，禁止发生业务!", inBranch.branch_no);
                return false;
            }
            if (inOwnerBranch == null)
            {
                message = string.Format("调入仓库【{0}】所在分店不存在!", inDestStockNo.Trim());
                return false;
            }
            //以下为总部转下属店
            if (outBranch.trade_type == "1")
            {
                // Applies only when the shipping branch has trade_type "1". An owner under header
                // "0000" must have trade_type "0" or "2". An owner under another header must have
                // that header equal to the shipping branch number. Example: shipping "0100" with
                // owner header "0100" passes, and owner header "0200" fails.
                if ((inOwnerBranch.branch_header == "0000" && inOwnerBranch.trade_type != "0" && inOwnerBranch.trade_type != "2") || (inOwnerBranch.branch_header != "0000" && inOwnerBranch.branch_header.Trim() != outBranch.branch_no.Trim()))
                {
                    message = "调入仓库只能为总部、配送中心或该加盟总部下属门店!";
                    return false;
                }
            }
            #endregion

            #region 分店和仓库之间的关系检查
            bool outInChain = _doSetSrv.DcmInOut();//设置中是否允许跨区域调货
            // Rejects an owner under header "0000" whose trade_type is not "1" when the shipping
            // branch's header is not "0000".
            if (inOwnerBranch.trade_type != "1" && inOwnerBranch.branch_header == "0000" && outBranch.branch_header.Trim() != "0000")
            {
                message = string.Format("仓库【{0}】属于总部或下属店【{1}】，不允许与加盟总部下属店【{2}】发生业务！", inDestStockNo, inOwnerBranch.branch_no, outBranch.branch_no);
                return false;
            }
            // Rejects the reverse pairing: the owner's header is not "0000", while the shipping
            // branch is not type "1" and has header "0000".
            if (inOwnerBranch.branch_header.Trim() != "0000" && outBranch.trade_type != "1" && outBranch.branch_header.Trim() == "0000")
            {
                message = string.Format("仓库【{0}】属于加盟总部下属店【{1}】，不允许与总部或下属店【{2}】发生业务！", inDestStockNo, inOwnerBranch.branch_no, outBranch.branch_no);
                return false;
            }
            // Two type "1" branches may trade only when they are the same branch number.
            if (inOwnerBranch.trade_type == "1" && inOwnerBranch.trade_type == outBranch.trade_type && inOwnerBranch.branch_no.Trim() != outBranch.branch_no.Trim())
            {
                message = string.Format("仓库【{0}】属于加盟总部【{1}】，不允许与加盟总部【{2}】发生业务！", inDestStockNo, inOwnerBranch.branch_no, outBranch.branch_no);
                return false;
            }

            // Covers a type "1" branch on either side paired with a type "3" or "8" branch under
            // header "0000". The message is chosen by which side is type "1".
            if ((inOwnerBranch.trade_type == "1" && ((outBranch.trade_type == "3" || outBranch.trade_type == "8") && outBranch.branch_header.Trim() == "0000")) || (outBranch.trade_type == "1" && (inOwnerBranch.trade_type == "3" || inOwnerBranch.trade_type == "8") && inOwnerBranch.branch_header.Trim() == "0000"))
            {
                message = inOwnerBranch.trade_type == "1" ? string.Format("仓库【{0}】属于加盟总部【{1}】，不允许与总部下属店【{2}】发生业务！", inDestStockNo, inOwnerBranch.branch_no, outBranch.branch_no)
                        : string.Format("仓库【{0}】属于总部下属店【{1}】，不允许与加盟总部【{2}】发生业务！", inDestStockNo, inOwnerBranch.branch_no, outBranch.branch_no);

                return false;
            }
            // Membership in type "3" or "8" is tested by substring search in "3,8".
            if ("3,8".IndexOf(inOwnerBranch.trade_type, 0) != -1 && "3,8".IndexOf(outBranch.trade_type, 0) != -1)
            {
                // When both sides are type "3" or "8", they must share a header unless either
                // header is "0000".
                if (inOwnerBranch.branch_header.Trim() != outBranch.branch_header.Trim() && inOwnerBranch.branch_header.Trim() != "0000" && outBranch.branch_header.Trim() != "0000")
                {
                    message = string.Format("仓库【{0}】属于加盟总部【{1}】，不允许与加盟总部【{2}】下属店【{3}】发生业务！", inDestStockNo, inOwnerBranch.branch_header, outBranch.branch_header, outSrcBranch);
                    return false;
                }
            }

            // Example: owner type "3" under header "0100" with a type "1" shipping branch "0200"
            // is rejected. A shipping branch "0100" passes.
            if (inOwnerBranch.trade_type == "3" || inOwnerBranch.trade_type == "8")
            {
                //加盟店所属的加盟总部只能和所属加盟总部和自己的下属店发生业务
                if (inOwnerBranch.branch_header.Trim() != outBranch.branch_no.Trim() && inOwnerBranch.branch_header.Trim() != "0000" && outBranch.trade_type == "1")
                {
                    message = string.Format("仓库【{0}】属于加盟总部【{1}】，不允许与加盟总部【{2}】发生业务！", inDestStockNo, inOwnerBranch.branch_header, outBranch.branch_no);
                    return false;
                }
            }
            #endregion
            return true;
        }

        /// <summary>
        /// 收货人员
        /// </summary>
        private bool CheckOrderMan(string manNo, ref string message)
        {
            // A blank receiver is accepted without lookup. Otherwise the operator must exist and
            // must not be blocked.
            if (string.IsNullOrWhiteSpace(manNo))
                return true;
            t_sys_operator oper = _operSrv.GetOperator(manNo.Trim());
            if (oper == null)
            {
                message = string.Format("收货人【{0}】不存在!", manNo.Trim());
                return false;
            }
            // An operator that exists but is blocked is rejected with its own message.
            if (_operSrv.CheckIsBlockUp(oper))
            {
                message = string.Format("收货人【{0}】已停用！", manNo.Trim());
                return false;
            }
            return true;
        }

        /// <summary>
        /// 主供应商验证
        /// </summary>
        /// <param name="master"></param>
        /// <param name="details"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool ValidateMainSupply(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err)
        {
            //这里取出所有的键值用来判断要出库的商品的供应商中是否含有本次出库的供应商
            var query1 = (from d in details
                          join item in _rep.t_bd_item_info on d.item_no equals item.item_no
                          join s in _rep.t_bd_supcust_info on item.main_supcust equals s.supcust_no
                          where s.supcust_flag == "S"  //供应商标识：S 供应商
                          && s.supcust_no != master.supcust_no.Trim()
                          select new { itemNo = d.item_no }).ToList();


            // query1 holds one entry per detail line whose item's main supplier is flagged "S" and
            // differs from the master's trimmed supcust_no. Items with no matching item or
            // supplier row drop out of the inner joins. A repeated item number is listed
            // repeatedly.
            if (query1 != null && query1.Count > 0)
            {
                string str = "";
                foreach (var item in query1)
                {
                    str = str + item.itemNo + ",";
                }
                // The trailing comma left by the loop is trimmed before formatting.
                err = string.Format("商品[{0}]的主供应商与选择的供应商不一致!", str.Trim(new char[] { ',' }));
                return false;
            }
            return true;
        }


        #endregion

        /// <summary>
        /// 门店的款号验证
        /// </summary>
        /// <param name="master"></param>
        /// <param name="details"></param>
        /// <param name="err"></param>
        /// <param name="focus"></param>
        /// <returns></returns>
        private bool IsHaveInvalidItemNo(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err, FocusHelper focus = null)
        {
            // Returning false here means "nothing invalid found", so sheets with a voucher_no skip
            // this check.
            if (!string.IsNullOrEmpty(master.voucher_no))
                return false;
            //首先找到门店，然后没有设置就找登陆仓库
            if (CheckValidateItemNo(master.branch_flag, details, ref err, focus)) return true;
            if (CheckValidateItemNo(master.branch_no, details, ref err, focus)) return true;
            return false;
        }
    }
}
