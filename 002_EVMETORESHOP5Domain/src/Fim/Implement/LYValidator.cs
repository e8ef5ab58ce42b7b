/*
 * Validates rebate notice sheets (t_fm_recpay_ly) before a new save, an update save and approval.
 * Each path runs ValidateMaster, then checkDetails to confirm that every detail's operation date
 * lies in the sheet's statistics period, then the base validator. New saves first refuse a
 * supplier that already has an unapproved rebate sheet. Unlike the other validators,
 * ValidateMaster here runs both of its checks and reports every failure together, and a branch
 * number of "ALL" passes without a lookup.
 */
using System.Collections.Generic;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Domain.Pur.Contract;
using EVMETOR.ESHOP5.Domain.Pur.Implement;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using System;
using System.Linq;
using System.Text;
using EVMETOR.ESHOP5.Domain.Fim.Contract;
using EVMETOR.ESHOP5.Domain.Bas.Contract;
using EVMETOR.ESHOP5.Domain.Bas.Implement;

namespace EVMETOR.ESHOP5.Domain.Fim.Implement
{
    /// <summary>
    ///返利通知单验证器;
    /// </summary>
    public class LYValidator:BaseSheetValidator<t_fm_recpay_ly_master,t_fm_recpay_ly_detail>,ILYValidator
    {
        private ISupplyService _supSrv = new SupplyService();
        EvmetorRepository _rep = new EvmetorRepository();
        IBranchService _branchSrv = new BranchService();
        /// <summary>
        /// The order matters. ValidateMaster confirms sup_no is non-blank before the
        /// duplicate-sheet check trims it, and the base validation runs only after every local
        /// check passes.
        /// </summary>
        public override bool ValidateBeforeNewSave(t_fm_recpay_ly_master master, IList<t_fm_recpay_ly_detail> details, ref string err, FocusHelper focus)
        {
            if (!ValidateMaster(master, ref err))
            {
                return false;
            }

            String sheetNo = string.Empty;
            // sheetNo receives the number of the existing unapproved sheet, which the message
            // shows to the user.
            if (_supSrv.ExistsNotApproveLYSheet(master.sup_no,out sheetNo))
            {
                err = "当前供应商[" + master.sup_no.Trim() + "]存在单号为["+sheetNo+"]的未审核单据,请先审核或删除此单据再添加新单据！";
                return false;
            }


            //检查明细信息是否正确;
            if (!checkDetails(master, details, ref err))
            {
                return false;
            }

            var bl = base.ValidateBeforeNewSave(master, details, ref err, focus);
            return bl;
            

        }

        /// <summary>
        /// A detail passes when its oper_date falls between start_date and the last moment of the
        /// end_date day, inclusive at both ends.
        /// </summary>
        public bool checkDetails(t_fm_recpay_ly_master master, IList<t_fm_recpay_ly_detail> details, ref string err)
        {
            bool flag = true;
            try
            {
                // end_date goes through ToString and is then parsed back. Any exception from that
                // conversion, or from the filter evaluated inside the try, is reported as a
                // date-format error.
                var endTime = Convert.ToDateTime(master.end_date.ToString());
                // Pushes the bound to 23:59:59.997 on the end day, so a detail at 18:30 that day
                // passes, while one at 00:00 the next day fails.
                var t = new DateTime(endTime.Year, endTime.Month, endTime.Day, 23, 59, 59, 997);
                // start_date is compared as stored, including any time part, so a detail earlier
                // on the start day than that time is rejected.
                var cgy = details.Where(b => b.oper_date < master.start_date || b.oper_date > t);
                var items = cgy.Select(b => b.sheet_no).ToList();
                if (items != null && items.Count() > 0)
                {
                    err = "单据明细中，存在不属于统计时间范围内的数据，请核实";
                    flag = false;
                }
            }
            catch (Exception)
            {
                flag = false;
                err = "结束日期格式有异常，请核实";
            }
  
            return flag;
        }

        public override bool ValidateBeforeUpdateSave(t_fm_recpay_ly_master master, IList<t_fm_recpay_ly_detail> details, IList<t_fm_recpay_ly_detail> addedDetails, IList<t_fm_recpay_ly_detail> updatedDetails, IList<t_fm_recpay_ly_detail> deletedDetails, ref string err, FocusHelper focus)
        {
            if (!ValidateMaster(master, ref err))
            {
                return false;
            }

            //检查明细信息是否正确;
            if (!checkDetails(master, details, ref err))
            {
                return false;
            }

            var bl = base.ValidateBeforeUpdateSave(master, details, addedDetails, updatedDetails, deletedDetails, ref err, focus);
            return bl;
        }

        /// <summary>
        /// Approval repeats the master and date checks, since master or details may have changed
        /// after saving.
        /// </summary>
        public override bool ValidateBeforeApprove(t_fm_recpay_ly_master master, IList<t_fm_recpay_ly_detail> details, ref string err, FocusHelper focus)
        {
            if (!ValidateMaster(master, ref err))
            {
                return false;
            }
            //检查明细信息是否正确;
            if (!checkDetails(master, details, ref err))
            {
                return false;
            }
            var bl = base.ValidateBeforeApprove(master, details, ref err, focus);
            return bl;
        }

        /// <summary>
        /// Unlike the KB validator, this one runs both checks and joins every failure into message, one
        /// per line.
        /// </summary>
        public override bool ValidateMaster(t_fm_recpay_ly_master master, ref string message)
        {
            StringBuilder sb = new StringBuilder();
            // cm is shared by both checks; each failing check overwrites it before it is appended,
            // so the earlier error is not lost.
            string cm = "";
            //供应商牌照检查
            if (!CheckSupply(master.sup_no, ref cm))
            {
                sb.AppendLine(cm);
                
            }
            //分店/部牌照检查
            if (!CheckBranch(master.branch_no, ref cm))
            {
                sb.AppendLine(cm);
            }

            // Any appended error makes validation fail, and the message holds one line per
            // failure.
            if(sb.Length>0)
            {
                message = sb.ToString();
                return false;
            }


            return true;
        }

        /// <summary>
        /// Unlike the KB supplier check, joint-venture suppliers are accepted here; only blank,
        /// unknown and frozen-capital suppliers fail.
        /// </summary>
        private bool CheckSupply(string supplyNo, ref string message)
        {
            if (string.IsNullOrWhiteSpace(supplyNo))
            {
                message = "供应商编号为空!";
                return false;
            }

            t_bd_supcust_info supModel = _supSrv.GetSupply(supplyNo.Trim());
            if ((supModel == null))
            {
                message = string.Format("供应商[{0}]不存在!", supplyNo.Trim());
                return false;
            }

           

            //冻结账款的供应商/客户禁止业务;
            if (_supSrv.CheckIsFrozenCapital(supModel))
            {
                message = string.Format("供应商[{0}]已被冻结账款，禁止发生任何业务！", supplyNo.Trim());
                return false;
            }
            return true;
        }


        /// <summary>
        /// Checks are short-circuited: blank fails, "ALL" passes, and any other value must name an
        /// existing branch that is neither closed nor a trial-goods branch.
        /// </summary>
        private bool CheckBranch(string branchNo, ref string message)
        {
            if (string.IsNullOrWhiteSpace(branchNo))
            {
                message = "分店编号为空!";
                return false;
            }
            else if (branchNo.Trim() == "ALL")
            {
                // Only the exact text "ALL" after trimming matches, case-sensitively. message is
                // cleared and no branch lookup is made.
                message = string.Empty;
                return true;
            }
            else
            {
                t_bd_branch_info branch = _branchSrv.GetOnlyBranch(branchNo.Trim());
                if ((branch == null))
                {
                    message = string.Format("分店【{0}】不存在!", branchNo.Trim());
                    return false;
                }
                if (_branchSrv.CheckIsClose(branch))
                {
                    message = string.Format("分店【{0}】已关闭，禁止发生业务!", branch.branch_no);
                    return false;
                }

                if (_branchSrv.CheckIsSampleBranch(branch))
                {
                    message = string.Format("分店【{0}】是试用品分店，禁止发生业务!", branch.branch_no);
                    return false;
                }
            }


            return true;
        }

    }
}
