/*
 * Validates an inbound transfer sheet (one master row plus detail rows) before it is first saved,
 * re-saved or approved, reporting the first failure through the ref err string. Each entry point
 * runs the same chain in order: master checks (sending branch against receiving warehouse, then
 * the receiver), a check that no other unapproved sheet already uses the same voucher number, an
 * optional line-by-line match against the original outbound sheet, and finally the base class
 * validation. The line match runs only when the system switch "trans_in_by_sheet" is "1". The
 * invalid-item check runs on both saves but not on approval. The shared repository and service
 * fields are created per validator instance and read system switches by comparing them with "1".
 */
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.PublicComponent;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace EVMETOR.ESHOP5.Domain.DCM.Implement
{
    /// <summary>
    /// 直调入库单验证服务
    /// </summary>
    public partial class DIValidator : BaseFSBusinessValidator<t_im_sheet_master, t_im_sheet_detail>, Contract.IDIValidator
    {
        private Pur.Contract.ISupplyService _supSrv = new Pur.Implement.SupplyService();
        private Admin.Contract.IOperService _operSrv = new Admin.Implement.OperService();
        private Bas.Contract.IBranchService _branchSrv = new Bas.Implement.BranchService();
        private Pur.Contract.IPOSetting _poSetSrv = new Pur.Implement.POSetting();
        private Contract.IDISetting _diSetSrv = new DISetting();
        private Contract.IDOSetting _doSetSrv = new DOSetting();
        /// <summary>
        /// Repository queried directly for sheet masters and detail rows; on approval it supplies
        /// the stored detail rows instead of the ones passed in.
        /// </summary>
        private Infrastructure.Repositories.EvmetorRepository _rep = new Infrastructure.Repositories.EvmetorRepository();
        /// <summary>
        /// System switches read here ("trans_in_by_sheet", "trans_in_by_send",
        /// "trans_in_chainstores", "dcm_in_out") turn rules on only when the stored value is
        /// exactly "1".
        /// </summary>
        private Admin.Contract.ISysSettingService _sysSet = new Admin.Implement.SysSettingService();

        /// <summary>
        /// 新建后的验证
        /// </summary>
        /// <param name="master"></param>
        /// <param name="details"></param>
        /// <param name="err"></param>
        /// <param name="focus"></param>
        /// <returns></returns>
        public override bool ValidateBeforeNewSave(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err, EVMETOR.ESHOP5.Domain.Core.FocusHelper focus)
        {
            // Checks stop at the first failure, so err holds only that check's message, and the
            // base validation at the end runs only after every local check passes.
            if (!this.ValidateMaster(master, ref err))
                return false;
            if (!this.ValidateVoucherNo(master, details, ref err))
                return false;

            //按条码收货
            if (_sysSet.GetSystemValByVarId("trans_in_by_sheet") == "1")
            {
                // Passing false compares the details being saved, not the rows already stored for
                // this sheet.
                if (!this.ValidateItemBarcode(master, details, ref err, false))
                    return false;
            }
            //检查是否有无效的商品
            if (IsHaveInvalidItemNo(master, details, ref err))
                return false;

            // True here means every local check passed and the base class accepted the sheet as
            // well.
            return base.ValidateBeforeNewSave(master, details, ref err, focus);
        }

        /// <summary>
        /// 更新后的验证
        /// </summary>
        /// <param name="master"></param>
        /// <param name="details"></param>
        /// <param name="addedDetails"></param>
        /// <param name="updatedDetails"></param>
        /// <param name="deletedDetails"></param>
        /// <param name="err"></param>
        /// <param name="focus"></param>
        /// <returns></returns>
        public override bool ValidateBeforeUpdateSave(t_im_sheet_master master, IList<t_im_sheet_detail> details
           , IList<t_im_sheet_detail> addedDetails, IList<t_im_sheet_detail> updatedDetails, IList<t_im_sheet_detail> deletedDetails
           , ref string err, EVMETOR.ESHOP5.Domain.Core.FocusHelper focus)
        {
            // Same order as a new save; the added, updated and deleted lists are not checked here
            // and only reach the base class.
            if (!this.ValidateMaster(master, ref err))
                return false;
            if (!this.ValidateVoucherNo(master, details, ref err))
                return false;

            //按条码收货
            if (_sysSet.GetSystemValByVarId("trans_in_by_sheet") == "1")
            {
                if (!this.ValidateItemBarcode(master, details, ref err, false))
                    return false;
            }

            //检查是否有无效的商品
            if (IsHaveInvalidItemNo(master, details, ref err))
                return false;
            // The change lists are forwarded unchanged so the base class can validate them.
            return base.ValidateBeforeUpdateSave(master, details, addedDetails, updatedDetails, deletedDetails, ref err, focus);
        }

        /// <summary>
        /// 审核前的验证
        /// </summary>
        /// <param name="master"></param>
        /// <param name="details"></param>
        /// <param name="err"></param>
        /// <param name="focus"></param>
        /// <returns></returns>
        public override bool ValidateBeforeApprove(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err, EVMETOR.ESHOP5.Domain.Core.FocusHelper focus)
        {
            // Approval repeats the master and voucher checks because the sheet may have changed
            // since it was saved.
            if (!this.ValidateMaster(master, ref err))
                return false;
            if (!this.ValidateVoucherNo(master, details, ref err))
                return false;

            // Approval alone checks the receiving warehouse (d_branch_no) as the stock target.
            if (!this.ValidateStockTarget(master, master.d_branch_no, ref err))
                return false;
            //按条码收货
            if (_sysSet.GetSystemValByVarId("trans_in_by_sheet") == "1")
            {
                // Passing true makes the line match reload this sheet's stored rows, so quantities
                // edited on the original outbound sheet are compared against what was actually
                // saved.
                if (!this.ValidateItemBarcode(master, details, ref err, true))
                    return false;
            }

            return base.ValidateBeforeApprove(master, details, ref err, focus);
        }

        /// <summary>
        /// 验证条码
        /// </summary>
        /// <param name="master"></param>
        /// <param name="details"></param>
        /// <returns></returns>
        protected virtual bool ValidateItemBarcode(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err, bool IsApprove = false)
        {
            // A null voucher number becomes empty and falls through to the "cannot get original
            // sheet number" error at the end.
            string voucherNo = (master.voucher_no ?? "").Trim();//原出库单的单号

            if (!string.IsNullOrEmpty(voucherNo))
            {
                // The voucher number is used as the sheet_no of the original outbound sheet, so
                // these are its detail rows.
                var DODetails = _rep.t_im_sheet_detail.Where(p => p.sheet_no == voucherNo).ToList();
                if (IsApprove) //审核 
                {
                    //直调出入库单的原单修改数量后审核入库单，
                    details = _rep.t_im_sheet_detail.Where(p => p.sheet_no == master.sheet_no).ToList();
                }
                // Line counts must match first; for example, 3 inbound lines against 4 outbound
                // lines fail here before item numbers are compared.
                if (details.Count != DODetails.Count)
                {
                    err = "【配送设置】中启用直调收货必须按单收货，检测到与原出库单[" + voucherNo.Trim() + "]的信息不一致，请处理！";
                    return false;
                }
                // Trimmed item numbers are compared in both directions; inbound A,B against
                // outbound A,C fails because B is missing from the outbound sheet and C from the
                // inbound sheet.
                if (details.Any(d => DODetails.Select(p => p.item_no.Trim()).ToList().Contains(d.item_no.Trim()) == false)//出入库单以货号匹配
                || DODetails.Any(d => details.Select(p => p.item_no.Trim()).ToList().Contains(d.item_no.Trim()) == false))//出入库单以货号匹配
                {
                    err = "【配送设置】中启用直调收货必须按单收货，检测到与原出库单[" + voucherNo.Trim() + "]的信息不一致，请处理！";
                    return false;
                }

                //是否检查送货单
                bool trans_in_by_send = _sysSet.GetSystemValByVarId("trans_in_by_send") == "1";
                // With matching line counts and item numbers, quantities are compared only when
                // "trans_in_by_send" is "1"; otherwise the match succeeds here.
                if (!trans_in_by_send) //为false 直接返回
                    return true;

                //以送货为主
                StringBuilder sb = new StringBuilder();
                // Joins both sheets on trimmed item number and keeps the pairs whose real_qty
                // differ; inbound A at 10 against outbound A at 8 yields item A.
                var result = details.Join(DODetails, d => d.item_no.Trim(), i => i.item_no.Trim(), (d, i) => new { d, i }).Where(a => a.d.real_qty != a.i.real_qty).Select(j => new { j.d.item_no }).ToList();
                if (result != null)
                {
                    foreach (var item in result)
                    {
                        // Each mismatching item is listed on its own line inside the message.
                        sb.Append("商品[" + item.item_no + "]");
                        sb.Append("\r\n");
                    }
                }
                if (sb.Length > 0)
                {
                    // The error names every mismatching item at once instead of stopping at the
                    // first one.
                    string strTemp = "【配送设置】中启用直调收货必须按单收货，检测到" + sb.ToString() + "与出库单[" + voucherNo.Trim() + "]的数量不一致，请处理！";
                    err = strTemp;
                    return false;
                }
                return true;
            }

            else
            {
                // Reached whenever the voucher number is null, empty or only whitespace, so with
                // by-sheet receiving on, a sheet without an original outbound sheet cannot pass.
                err = "无法获取原单号！";
                return false;
            }
        }

        /// <summary>
        /// 验证原单号
        /// </summary>
        /// <param name="master"></param>
        /// <param name="details"></param>
        /// <returns></returns>
        public bool ValidateVoucherNo(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err)
        {
            // A blank voucher number skips the check and succeeds.
            if (!string.IsNullOrEmpty((master.voucher_no ?? "").Trim()))//有原单号
            {
                // Looks for another sheet with the same trimmed voucher number, a different
                // sheet_no and approve_flag other than "1"; approved sheets do not block reuse of
                // the voucher.
                t_im_sheet_master old = _rep.t_im_sheet_master.FirstOrDefault(t => t.voucher_no.Trim() == master.voucher_no.Trim() && t.sheet_no != master.sheet_no && t.approve_flag != "1");
                if (old != null)
                {
                    string voucher = "", sheetname = "";

                    voucher = "直调入库单";
                    sheetname = "直调出库单";
                    // Placeholders 0 and 1 are the two sheet type names, 2 is the voucher number
                    // and 3 is the blocking sheet's number, so the user is told which sheet to
                    // approve first.
                    err = string.Format("{0}[{2}]已被其他{1}[{3}]引入，请先审核该单据！", sheetname, voucher, master.voucher_no, old.sheet_no);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 保存前的主单验证
        /// </summary>
        /// <param name="model"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public override bool ValidateMaster(t_im_sheet_master model, ref string message)
        {
            // Messages from both checks are gathered, so a bad branch and a bad receiver are
            // reported together, one per line.
            StringBuilder strAll = new StringBuilder();
            string strCheck = "";
            if (!CheckStock(model, ref strCheck))//CheckStock 检查调入调出分店是否符合
                strAll.AppendLine(strCheck);

            // strCheck is reused from the branch check, but CheckOrderMan sets it on every
            // failure, so only its own message is appended.
            if (!CheckOrderMan(model.order_man, ref strCheck))//检查收货人是否存在
                strAll.AppendLine(strCheck);

            // Any gathered text means failure, and message receives all of it.
            if (strAll.Length > 0)
            {
                message = strAll.ToString();
                return false;
            }
            return true;
        }

        /// <summary>
        /// 批量导入的验证
        /// </summary>
        /// <param name="param"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        public override bool ValidateBeforeBatchInputDetails(Dictionary<string, object> param, ref string err)
        {
            // Adds no rule of its own; the result is whatever the base batch-import validation
            // returns.
            if (!base.ValidateBeforeBatchInputDetails(param, ref err))
                return false;
            return true;
        }

        /// <summary>
        /// 检查调入仓库 调出门店，看他们是否想发生业务
        /// </summary>
        /// <param name="master"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private bool CheckStock(t_im_sheet_master master, ref string message)
        {
            // branch_no is the sending branch and d_branch_no the receiving warehouse; checks run
            // cheapest first and return on the first rule broken.
            string BranchNo = master.branch_no;
            string dBranchNo = master.d_branch_no;
            // Null branch numbers get the empty-value messages.
            if (string.IsNullOrWhiteSpace(BranchNo))
            {
                message = "发货分店编号为空!";
                return false;
            }
            // A sending branch number longer than 4 characters after trimming is rejected.
            if (BranchNo.Trim().Length > 4)
            {
                message = "发货分店不对!";
                return false;
            }
            if (string.IsNullOrWhiteSpace(dBranchNo))
            {
                message = "调入仓库编号为空!";
                return false;
            }
            // The first 4 characters of a warehouse number name its branch; warehouse "010101"
            // with sending branch "0101" is rejected because both share "0101".
            if (dBranchNo.Trim().Length >= 4 && dBranchNo.Trim().Substring(0, 4) == BranchNo.Trim())
            {
                message = "发货分店和调入仓库所在分店不能相同!";
                return false;
            }
            // The sending branch must exist and be neither closed nor a sample branch.
            var branch = _branchSrv.GetOnlyBranch(BranchNo.Trim());//检查 门店分店 是否存在，是否关闭，是否试用
            if (branch == null)
            {
                message = string.Format("发货分店【{0}】不存在!", BranchNo.Trim());
                return false;
            }
            if (_branchSrv.CheckIsClose(branch))
            {
                message = string.Format("发货分店【{0}】已关闭，禁止发生业务!", branch.branch_no);
                return false;
            }
            if (_branchSrv.CheckIsSampleBranch(branch))
            {
                message = string.Format("发货分店【{0}】是试用品分店，禁止发生业务!", branch.branch_no);
                return false;
            }
            // The warehouse is looked up with GetBranch, and its owning branch separately with
            // GetOnlyBranch below.
            var warehouse = _branchSrv.GetBranch(dBranchNo.Trim());//检查 仓库 是否存在，是否关闭，是否试用,是否为加盟总部，是否为配送中心，
            if (warehouse == null)
            {
                message = string.Format("调入仓库【{0}】不存在!", dBranchNo.Trim());
                return false;
            }
            // mOnlyBranch may be null when the receiving number does not resolve through
            // GetOnlyBranch. The head-office and franchise rules below are reached only when it
            // resolves; otherwise a message is returned.
            var mOnlyBranch = _branchSrv.GetOnlyBranch(dBranchNo.Trim());//获取 门店
            // When "trans_in_chainstores" is "1", the two trade type "8" rules below allow the
            // transfer.
            bool trans_in_chainstores = _sysSet.GetSystemValByVarId("trans_in_chainstores") == "1";
            // Sending and receiving branches both of trade type "8" are rejected unless the switch
            // is on; this form needs the receiving branch to resolve.
            if (branch.trade_type == "8" && mOnlyBranch != null)// 如果调入仓库是门店，调出门店，也是门店需修改
            {
                if (branch.trade_type == mOnlyBranch.trade_type && !trans_in_chainstores)
                {
                    message = "加盟店之间不能进行调货!";
                    return false;
                }
            }
            // The same trade type "8" rule, compared with the warehouse record, so it applies even
            // when the receiving branch did not resolve.
            if (branch.trade_type == warehouse.trade_type && branch.trade_type == "8" && !trans_in_chainstores)
            {
                message = "加盟店之间不能进行调货!";
                return false;
            }
            // Closed and sample status are checked on the warehouse record before a missing
            // receiving branch is reported.
            if (_branchSrv.CheckIsClose(warehouse))
            {
                message = string.Format("调入仓库【{0}】所在分店已关闭，禁止发生业务!", warehouse.branch_no);
                return false;
            }
            if (_branchSrv.CheckIsSampleBranch(warehouse))
            {
                message = string.Format("调入仓库【{0}】所在分店是试用品分店，禁止发生业务!", warehouse.branch_no);
                return false;
            }
            // From here on the receiving branch record is required, so every later rule can read
            // its trade type and header.
            if (mOnlyBranch == null)
            {
                message = string.Format("调入仓库【{0}】所在分店不存在!", dBranchNo.Trim());
                return false;
            }
            //总部调总部时， 跨总部调货的时候  网报
            if (branch.trade_type == "1")
            {
                // For a sending branch of trade type "1", a receiving branch under header "0000"
                // must have trade type "0" or "2", and any other receiving branch must have the
                // sending branch as its header; for example, sending "0102" accepts a branch
                // headed "0102" but rejects one headed "0103".
                if ((mOnlyBranch.branch_header == "0000" && (mOnlyBranch.trade_type != "0" && mOnlyBranch.trade_type != "2")) || (mOnlyBranch.branch_header != "0000" && mOnlyBranch.branch_header.Trim() != branch.branch_no.Trim()))
                {
                    message = "调入仓库只能为总部、配送中心或该加盟总部下属门店!";
                    return false;
                }
            }
            // Permission rules use the logged-in operator's branch and area from the global
            // context.
            string loginBranch = GlobalContext.Gvar.LoginBranchNo;
            bool isArea = GlobalContext.Gvar.IsAreaOper;
            string areaNo = GlobalContext.Gvar.CBranchAearNo;
            bool dcm_in_out = _sysSet.GetSystemValByVarId("dcm_in_out") == "1";
            if (isArea && !string.IsNullOrEmpty(areaNo))
            {
                // An area operator may only use warehouses whose branch_clsno begins with the area
                // number.
                if (warehouse.branch_clsno.Trim().Substring(0, areaNo.Trim().Length) != areaNo.Trim())
                {
                    message = string.Format("仓库【{0}】不存在或没有权限！", dBranchNo);
                    return false;
                }
            }
            else if (loginBranch.Substring(0, 4) != "0000" || dcm_in_out == false)
            {
                // Other operators need the warehouse number to start with the first 4 characters
                // of their login branch; only a login branch starting "0000" with "dcm_in_out" set
                // to "1" skips this. For example, login "0101" and warehouse "020101" are
                // rejected.
                if (!dBranchNo.StartsWith(loginBranch.Substring(0, 4)))
                {
                    message = string.Format("仓库【{0}】不存在或没有权限！", dBranchNo);
                    return false;
                }
            }

            //门店属于总部，只能调总部，门店属于加盟总部，只能调加盟总部
            if (mOnlyBranch.trade_type != "1" && mOnlyBranch.branch_header == "0000")
            {
                // A receiving branch under header "0000" that is not trade type "1" may only deal
                // with a sending branch whose header is also "0000".
                if (branch.branch_header.Trim() != "0000")
                {
                    message = string.Format("仓库【{0}】属于总部或下属店【{1}】，不允许与加盟总部下属店【{2}】发生业务！", dBranchNo, mOnlyBranch.branch_no, branch.branch_no);
                    return false;
                }
            }
            if (mOnlyBranch.branch_header.Trim() != "0000" && branch.trade_type != "1")
            {
                // A receiving branch under another header may not deal with a sending branch under
                // "0000", unless the sending branch is trade type "1".
                if (branch.branch_header.Trim() == "0000")
                {
                    message = string.Format("仓库【{0}】属于加盟总部下属店【{1}】，不允许与总部或下属店【{2}】发生业务！", dBranchNo, mOnlyBranch.branch_no, branch.branch_no);
                    return false;
                }
            }
            if (mOnlyBranch.trade_type == "1" && mOnlyBranch.trade_type == branch.trade_type)
            {
                // When both sides are trade type "1", they must be the same branch.
                if (mOnlyBranch.branch_no.Trim() != branch.branch_no.Trim())
                {
                    message = string.Format("仓库【{0}】属于加盟总部【{1}】，不允许与加盟总部【{2}】发生业务！", dBranchNo, mOnlyBranch.branch_no, branch.branch_no);
                    return false;
                }
            }
            //加盟店A与加盟总部B，不允许！（加盟店A与总部B下属店C是可以的）
            if ((mOnlyBranch.trade_type == "1" && (branch.trade_type == "3" || branch.trade_type == "8") && branch.branch_header.Trim() == "0000")
                || (branch.trade_type == "1" && (mOnlyBranch.trade_type == "3" || mOnlyBranch.trade_type == "8") && mOnlyBranch.branch_header.Trim() == "0000")
                )
            {
                // One side is trade type "1" and the other is type "3" or "8" under header "0000";
                // the message depends on which side is type "1".
                if (mOnlyBranch.trade_type == "1")
                {
                    message = string.Format("仓库【{0}】属于加盟总部【{1}】，不允许与总部下属店【{2}】发生业务！", dBranchNo, mOnlyBranch.branch_no, branch.branch_no);
                }
                else
                {
                    message = string.Format("仓库【{0}】属于总部下属店【{1}】，不允许与加盟总部【{2}】发生业务！", dBranchNo, mOnlyBranch.branch_no, branch.branch_no);
                }
                return false;
            }
            //加盟店A与加盟总部B下属店C，不允许（加盟店A与总部B是可以的）
            if (("3,8".IndexOf(mOnlyBranch.trade_type) != -1 && "3,8".IndexOf(branch.trade_type) != -1) && mOnlyBranch.branch_header.Trim() != branch.branch_header.Trim()
                 && mOnlyBranch.branch_header.Trim() != "0000" && branch.branch_header.Trim() != "0000")
            {
                // Both sides are trade type "3" or "8" under different headers, neither of which
                // is "0000", so the transfer is rejected.
                message = string.Format("仓库【{0}】属于加盟总部【{1}】，不允许与加盟总部【{2}】下属店【{3}】发生业务！", dBranchNo, mOnlyBranch.branch_header, branch.branch_header, BranchNo);
                return false;
            }
            //门店属于加盟总部，不允许与总部或总部下属店！
            if (mOnlyBranch.trade_type == "3" || mOnlyBranch.trade_type == "8")
            {
                // A receiving branch of type "3" or "8" with its own header may only deal with a
                // type "1" sending branch when that branch is its header.
                if (mOnlyBranch.branch_header.Trim() != branch.branch_no.Trim() && mOnlyBranch.branch_header.Trim() != "0000" && branch.trade_type == "1")
                {
                    message = string.Format("仓库【{0}】属于加盟总部【{1}】，不允许与加盟总部【{2}】发生业务！", dBranchNo, mOnlyBranch.branch_header, branch.branch_no);
                    return false;
                }
            }
            // Reached only when every branch, warehouse and permission rule above passed.
            return true;
        }

        /// <summary>
        /// 验证操作员是否存在
        /// </summary>
        /// <param name="manNo"></param>
        /// <returns></returns>
        private bool CheckOrderMan(string manNo, ref string message)
        {
            // An empty or null receiver number is allowed, so the receiver is optional.
            if (string.IsNullOrWhiteSpace(manNo))
                return true;

            // The trimmed receiver number must match an existing operator who is not blocked.
            var man = _operSrv.GetOperator(manNo.Trim());
            if (man == null)
            {
                message = string.Format("收货人【{0}】不存在!", manNo.Trim());
                return false;
            }
            // An operator who exists but is blocked still fails the check.
            if (_operSrv.CheckIsBlockUp(man))
            {
                message = string.Format("收货人【{0}】已停用！", manNo.Trim());
                return false;
            }
            return true;
        }

        /// <summary>
        /// 验证主供应商
        /// </summary>
        /// <param name="master"></param>
        /// <param name="details"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool ValidateMainSupply(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err)
        {
            var supDetail = from d in details
                            join i in _rep.t_bd_item_info on d.item_no equals i.item_no
                            select new { d, i } into a
                            join s in _rep.t_bd_supcust_info on a.i.main_supcust equals s.supcust_no
                            where s.supcust_flag == "S" && s.supcust_no != master.supcust_no.Trim()
                            select new { a.d.item_no };

            var supList = supDetail.ToList();
            if (supList != null && supList.Count > 0)
            {
                string itemNoStr = "";
                foreach (var sItem in supList)
                {
                    itemNoStr += sItem.item_no + ",";
                }
                err = string.Format("商品[{0}]的主供应商与选择的供应商不一致!", itemNoStr.Trim(new char[] { ',' }));
                return false;
            }
            return true;
        }

        /// <summary>
        /// 判断商品有没有通过系统-》》商品无怨赖控制
        /// </summary>
        /// <param name="master"></param>
        /// <param name="details"></param>
        /// <param name="focus"></param>
        /// <returns></returns>
        private bool IsHaveInvalidItemNo(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err, EVMETOR.ESHOP5.Domain.Core.FocusHelper focus = null)
        {
            // Unlike the other checks, true here means invalid items were found. Any non-null,
            // non-empty voucher number, even whitespace, skips the check and reports none.
            if (!string.IsNullOrEmpty(master.voucher_no))
                return false;
            // Item validity is checked first against branch_flag and then against branch_no; the
            // first check that reports a problem ends the search with its message in err.
            if (CheckValidateItemNo(master.branch_flag, details, ref err, focus))
                return true;
            if (CheckValidateItemNo(master.branch_no, details, ref err, focus))
                return true;
            return false;
        }

        /// <summary>
        /// 计算商品数量
        /// </summary>
        private class PODetailInfo
        {
            public t_bd_item_info combsplit { get; set; }
            public string sale_flag { get; set; }
            public decimal item_qty { get; set; }
        }
    }
}
