/*
 * Validates trial-product issue sheets, a master record plus detail lines, before they are saved
 * as new, saved after edits or approved. Each entry point runs sheet-level checks in a fixed order
 * and returns false at the first failure, leaving that failure's text in the ref error string. The
 * sheet-level checks cover three things: another unapproved sheet already using the same
 * referenced voucher, the referenced sheet's status and branches, and the issuing warehouse,
 * receiving branch and dispatcher. Only when all of these pass is the base class's detail
 * validation run. The branch and operator services and the repository are created once per
 * validator instance and shared by its checks.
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
using System.Web;

namespace EVMETOR.ESHOP5.Domain.DCM.Implement
{
    public class TOValidator : BaseBusinessValidator<t_im_sheet_master, t_im_sheet_detail>, ITOValidator
    {
        /// <summary>
        /// Each validator builds its own service objects; the branch service backs CheckStock and
        /// the operator service backs CheckOrderMan.
        /// </summary>
        private ISupplyService _supSrv = new SupplyService();
        private IOperService _operSrv = new OperService();
        private IBranchService _branchSrv = new BranchService();
        private IPOSetting _poSetSrv = new POSetting();
        private IDOSetting _doSetSrv = new DOSetting();

        /// <summary>
        /// Queried directly by ValidateVoucherNo and ValidateBranchForVoucher to look up other
        /// sheets in the same master table.
        /// </summary>
        private EvmetorRepository _rep = new EvmetorRepository();
        /// <summary>
        /// Supplies the zero-stock check that only the approve path runs.
        /// </summary>
        private DOValidator doValid = new DOValidator();

        /// <summary>
        /// The checks are ordered from cheapest to broadest, and each returns at the first failure
        /// so that err holds one message. Detail lines are only examined by the base class once
        /// every master-level check has passed.
        /// </summary>
        public override bool ValidateBeforeNewSave(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err, FocusHelper focus)
        {
            //校验单据编号
            if (!ValidateVoucherNo(master, ref err))
                return false;
            //校验引用单据
            if (!ValidateBranchForVoucher(master, ref err))
                return false;
            //汇总数据校验
            if (!ValidateMaster(master, ref err))
                return false;
            //明细数据校验
            var bAcc = base.ValidateBeforeNewSave(master, details, ref err, focus);

            return bAcc;
        }

        /// <summary>
        /// Runs the same chain as a new save; the added, updated and deleted detail lists are
        /// passed through to the base class untouched.
        /// </summary>
        public override bool ValidateBeforeUpdateSave(t_im_sheet_master master, IList<t_im_sheet_detail> details, IList<t_im_sheet_detail> addedDetails, IList<t_im_sheet_detail> updatedDetails, IList<t_im_sheet_detail> deletedDetails, ref string err, FocusHelper focus)
        {
            //校验单据编号
            if (!ValidateVoucherNo(master, ref err))
                return false;
            //校验引用单据
            if (!ValidateBranchForVoucher(master, ref err))
                return false;
            //汇总数据校验
            if (!ValidateMaster(master, ref err))
                return false;

            //明细数据校验
            var bAcc = base.ValidateBeforeUpdateSave(master, details, addedDetails, updatedDetails, deletedDetails, ref err, focus);

            return bAcc;
        }

        /// <summary>
        /// Unlike the save paths, approval does not repeat the duplicate-voucher check. It adds a
        /// zero-stock check over the master and all details, which runs after the master checks and
        /// before the base detail checks.
        /// </summary>
        public override bool ValidateBeforeApprove(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err, FocusHelper focus)
        {
            //校验引用单据
            if (!ValidateBranchForVoucher(master, ref err))
                return false;
            //汇总数据校验
            if (!ValidateMaster(master, ref err))
                return false;
            if (!doValid.ValidateWhenStockZero(master, details, ref err))
                return false;
            //明细数据校验
            var bAcc = base.ValidateBeforeApprove(master, details, ref err, focus);

            return bAcc;
        }

        /// <summary>
        /// Unlike the entry points, this method does not stop at the first problem: both checks
        /// always run and each failure adds its own line. For example, an unknown receiving branch
        /// and a blocked dispatcher produce a two-line message.
        /// </summary>
        public override bool ValidateMaster(t_im_sheet_master model, ref string message)
        {
            StringBuilder sbMessage = new StringBuilder();
            string errMessage = "";
            #region 基本信息验证
            // errMessage is only overwritten when a check fails, so a stale message is never appended
            // by a later passing check.
            if (!CheckStock(model, ref errMessage))
            {
                sbMessage.AppendLine(errMessage);
            }
            if (!CheckOrderMan(model.order_man, ref errMessage))
            {
                sbMessage.AppendLine(errMessage);
            }
            #endregion
            // message is only assigned on failure, so a passing call leaves the caller's string as
            // it was.
            if (sbMessage.Length > 0)
            {
                message = sbMessage.ToString();
                return false;
            }
            else
                return true;
        }

        public override bool ValidateBeforeBatchInputDetails(Dictionary<string, object> param, ref string err)
        {
            string stockNo = param.ContainsKey("dBranchNo") ? (string)param["dBranchNo"] : "";
            string branchNo = param.ContainsKey("branchNo") ? (string)param["branchNo"] : "";
            if (!base.ValidateBeforeBatchInputDetails(param, ref err))
                return false;
            return true;
        }

        private IQueryable<t_im_stock_target> GetItemsStockTarget(List<string> itemNos, string branchNo)
        {

            IQueryable<t_im_stock_target> query = _rep.t_im_stock_target.Where(p => itemNos.Contains(p.item_no) && p.branch_no == branchNo);
            return query;
        }


        #region 内部方法

        /// <summary>
        /// 校验发放仓库和领用分店
        /// </summary>
        /// <param name="master"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private bool CheckStock(t_im_sheet_master master, ref string message)
        {
            // branch_no is treated as the issuing warehouse and d_branch_no as the receiving
            // branch, matching the messages below.
            string stockNo = master.branch_no;
            string branchNo = master.d_branch_no;
            // A null branch number is reported as empty; an all-space number also counts as empty.
            if (string.IsNullOrWhiteSpace(stockNo))
            {
                message = "发放仓库编号为空!";
                return false;
            }
            if (string.IsNullOrWhiteSpace(branchNo))
            {
                message = "领用分店编号为空!";
                return false;
            }

            //发放仓库
            var sto = _branchSrv.GetBranch(stockNo.Trim());
            if (sto == null)
            {
                message = string.Format("发放仓库【{0}】不存在!", stockNo.Trim());
                return false;
            }
            if (_branchSrv.CheckIsClose(sto))
            {
                // The closed message shows the number from the found record rather than the
                // trimmed input.
                message = string.Format("发放仓库【{0}】已关闭，禁止发生业务!", sto.branch_no);
                return false;
            }
            //领用分店
            var branch = _branchSrv.GetOnlyBranch(branchNo.Trim());
            if (branch == null)
            {
                message = string.Format("分店【{0}】不存在!", branchNo.Trim());
                return false;
            }
            if (_branchSrv.CheckIsClose(branch))
            {
                message = string.Format("分店【{0}】已关闭，禁止发生业务!", branch.branch_no);
                return false;
            }

            return true;
        }


        /// <summary>
        /// 校验发货人
        /// </summary>
        /// <param name="manNo"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private bool CheckOrderMan(string manNo, ref string message)
        {
            // The dispatcher is optional: a null, empty or all-space number passes.
            if (string.IsNullOrWhiteSpace(manNo))
                return true;

            //发货人
            var sto = _operSrv.GetOperator(manNo.Trim());
            if (sto == null)
            {
                message = string.Format("发货人【{0}】不存在!", manNo.Trim());
                return false;
            }
            if (_operSrv.CheckIsBlockUp(sto))
            {
                message = string.Format("发货人【{0}】已停用！", manNo.Trim());
                return false;
            }

            return true;
        }

        /// <summary>
        /// 校验引用单据是否已经被使用
        /// </summary>
        /// <param name="master"></param>
        /// <returns></returns>
        public bool ValidateVoucherNo(t_im_sheet_master master, ref string err)
        {
            // A null or empty voucher skips the check, but a whitespace-only voucher is still
            // compared after trimming.
            if (!string.IsNullOrEmpty(master.voucher_no))
            {
                // Looks for a different sheet (matched by sheet_no) that references the same
                // voucher after trimming and whose approve_flag is not "1". Only unapproved sheets
                // block, so once the other sheet is approved the voucher no longer conflicts here.
                t_im_sheet_master sheet = _rep.t_im_sheet_master.FirstOrDefault(t => t.sheet_no != master.sheet_no && t.voucher_no.Trim() == master.voucher_no.Trim() && t.approve_flag != "1");
                if (sheet != null)
                {
                    string sheetName = "", voucherName = "";
                    // The trans_no code only picks display names. Any other code leaves both names
                    // empty, but the error is still raised.
                    switch (master.trans_no)
                    {
                        case "TO":
                            sheetName = "试用品发放单"; voucherName = "试用品申请单";
                            break;
                        case "TI":
                            sheetName = "试用品领用单"; voucherName = "试用品发放单";
                            break;
                        case "TN":
                            sheetName = "正品转试用品单"; voucherName = "正品转试用品申请单";
                            break;
                    }
                    // The placeholders are out of order on purpose: {0} voucher name, {2} voucher
                    // number, {1} sheet name, {3} conflicting sheet. For a "TO" sheet citing
                    // voucher A that sheet B already uses, the message reads
                    // 试用品申请单[A]已被其他试用品发放单[B]引入….
                    err = string.Format("{0}[{2}]已被其他{1}[{3}]引入，请先审核该单据！", voucherName, sheetName, master.voucher_no, sheet.sheet_no);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 校验引用单据的机构
        /// </summary>
        /// <param name="master"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        public bool ValidateBranchForVoucher(t_im_sheet_master master, ref string err)
        {
            if (!string.IsNullOrEmpty(master.voucher_no))
            {
                // The referenced sheet is found by matching its sheet_no to the trimmed voucher
                // number. If no sheet matches, the check passes, and SingleOrDefault throws if
                // more than one row matches.
                var sheet = _rep.t_im_sheet_master.SingleOrDefault(t => t.sheet_no == master.voucher_no.Trim());
                if (sheet != null)
                {
                    // A referenced sheet whose trimmed order_status is "5" is reported as
                    // terminated and cannot be cited.
                    if (sheet.order_status.Trim() == "5")
                    {
                        err = string.Format("引用单据[{0}]已终止！", sheet.sheet_no);
                        return false;
                    }
                    // Only the first four characters of each branch number are compared. For
                    // example, "0001A" and "0001B" count as the same branch, while "0002A" and
                    // "0001A" fail.
                    if (sheet.branch_no.Substring(0, 4) != master.branch_no.Substring(0,4))
                    {
                        err = "发放分店与引用单据中的发放分店不同！";
                        return false;
                    }
                    // The same four-character prefix rule applies to the receiving branch, and it
                    // is checked only after the issuing branch matches.
                    if (sheet.d_branch_no.Substring(0, 4) != master.d_branch_no.Substring(0, 4))
                    {
                        err = "领用分店与引用单据中的领用分店不同！";
                        return false;
                    }
                }
            }
            return true;
        }

        private bool ValidateMainSupply(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err)
        {

            var badItems =
                from d in details
                join i in _rep.t_bd_item_info on d.item_no equals i.item_no
                join s in _rep.t_bd_supcust_info on i.main_supcust equals s.supcust_no
                where s.supcust_flag == "S" && s.supcust_no != master.supcust_no.Trim()
                select new { itemNo = d.item_no };

            var bList = badItems.ToList();
            if (bList != null && bList.Count > 0)
            {
                string errMessage = "";
                foreach (var item in bList)
                {
                    errMessage += item.itemNo + ",";
                }
                err = string.Format("商品[{0}]的主供应商与选择的供应商不一致!", errMessage.Trim(new char[] { ',' }));
                return false;
            }

            return true;
        }
        #endregion

        #region PODetailInfo
        class PODetailInfo
        {
            public t_bd_item_info combsplit;
            public string sale_flag;
            public decimal item_qty;
        }
        #endregion

        #region ItemQtyModel
        class ItemQtyModel
        {
            public string item_no { get; set; }
            public decimal? real_qty { get; set; }
        }
        #endregion
    }
}
