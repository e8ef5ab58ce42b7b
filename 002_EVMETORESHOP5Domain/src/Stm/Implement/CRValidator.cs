/*
 * Validates a stock-check sheet (a t_im_check_master header with its t_im_check_detail lines)
 * before a new save, an update save, an approval or a delete. Each check reports failure by
 * returning false and putting the reason text in the ref err or message argument. The save and
 * approve paths run the same header checks first. These require the sheet's warehouse branch to
 * exist and be open, and, when a voucher number is set and _crSetSrv.YPOneRef() is true, that no
 * other sheet already holds that voucher. They then run the combine checks and stop at the first
 * failing stage. The base validation runs last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EVMETOR.ESHOP5.Entity;
using System.Linq.Expressions;
using System.Data.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Domain.Stm.Contract;
using EVMETOR.ESHOP5.PublicComponent;

namespace EVMETOR.ESHOP5.Domain.Stm.Implement
{
    public class CRValidator : BaseSheetValidator<t_im_check_master, t_im_check_detail>, ICRValidator
    {
        private Pur.Contract.ISupplyService _supSrv = new Pur.Implement.SupplyService();
        private Admin.Contract.IOperService _operSrv = new Admin.Implement.OperService();
        /// <summary>
        /// Branch lookups and the closed-state test behind every warehouse check go through this
        /// service.
        /// </summary>
        private Bas.Contract.IBranchService _branchSrv = new Bas.Implement.BranchService();
        /// <summary>
        /// Only its YPOneRef() switch is read, to decide whether ValidateMaster runs the
        /// voucher-reference check.
        /// </summary>
        private ICRSetting _crSetSrv = new CRSetting();
        /// <summary>
        /// Answers the delete-time header lookup and the voucher-reference query.
        /// </summary>
        EvmetorRepository _rep = new EvmetorRepository();

        public override bool ValidateBeforeNewSave(t_im_check_master master, IList<t_im_check_detail> details, ref string err, FocusHelper focus)
        {
            if (!ValidateMaster(master, ref err))
                return false;

            // Runs only after the header checks pass, so err holds the message of the first stage
            // that failed.
            if (!this.ValidateForCombineSta(master, details, ref err))
                return false;

            if (!this.ValidateForAutoProcess(master, details, ref err))
                return false;

            // The base rules run last, only when every check specific to this sheet has passed.
            var result = base.ValidateBeforeNewSave(master, details, ref err, focus);
            return result;

        }
        /// <summary>
        /// 修改前数据验证
        /// </summary>
        /// <param name="master"></param>
        /// <param name="details"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        public override bool ValidateBeforeUpdateSave(t_im_check_master master, IList<t_im_check_detail> details, IList<t_im_check_detail> addedDetails, IList<t_im_check_detail> updatedDetails, IList<t_im_check_detail> deletedDetails, ref string err, FocusHelper focus)
        {
            ////数据验证
            if (!ValidateMaster(master, ref err))
                return false;

            if (!this.ValidateForCombineSta(master, details, ref err))
                return false;
            // The auto-process check receives the full details list; the added, updated and
            // deleted lists go only to the base validation.
            if (!this.ValidateForAutoProcess(master, details, ref err))
                return false;
            var result = base.ValidateBeforeUpdateSave(master, details, addedDetails, updatedDetails, deletedDetails, ref err, focus);
            return result;
        }

        /// <summary>
        /// Approval runs the same chain as saving but leaves out the auto-process check.
        /// </summary>
        public override bool ValidateBeforeApprove(t_im_check_master master, IList<t_im_check_detail> details, ref string err, Core.FocusHelper focus)
        {
            if (!ValidateMaster(master, ref err))
                return false;
            if (!this.ValidateForCombineSta(master, details, ref err))
                return false;

            var result = base.ValidateBeforeApprove(master, details, ref err, focus);
            return result;
        }

        public override bool ValidateBeforeDelete(string sheetNo, ref string err)
        {
            //删除校验
            if (string.IsNullOrEmpty(sheetNo))
            {
                err = "单据号为空！";
                return false;
            }

            t_im_check_master masterData;
            // The lookup matches sheetNo exactly, without trimming. FirstOrDefault yields null
            // when no row matches, which the next test reports as an already deleted sheet.
            masterData = _rep.Query<t_im_check_master, string>(m => m.sheet_no == sheetNo, m => m.sheet_no, true).FirstOrDefault();
            if (masterData == null)
            {
                err = "单据已被删除，请刷新！";
                return false;
            }
            else
            {
                // Only the value "1" blocks the delete; any other approve_flag, null included,
                // goes on to the base check.
                if (masterData.approve_flag == "1")
                {
                    err = "单据已被审核，不允许删除该单据！";
                    return false;
                }
            }

            bool flag = base.ValidateBeforeDelete(sheetNo, ref err);
            return flag;
        }

        /// <summary>
        /// Unlike the callers, this collects every failure on its own line before returning, so message
        /// can list several problems at once.
        /// </summary>
        public override bool ValidateMaster(t_im_check_master model, ref string message)
        {
            StringBuilder errInfo = new StringBuilder();
            // Both checks share this buffer. A failing check overwrites it before its text is
            // appended, so a stale message is never added.
            string isValidateErr = "";
            //盘点仓库
            if (!CheckStock(model, ref isValidateErr))
            {
                errInfo.AppendLine(isValidateErr);
            }

            //如果盘点方式一的情况下要判断盘点单有没被引用
            if (!string.IsNullOrEmpty(model.voucher_no) && _crSetSrv.YPOneRef() && !ValidateRefYPSheet(model, ref isValidateErr))
            {
                errInfo.AppendLine(isValidateErr);
            }
            // If both checks fail, message receives two newline-terminated lines. On success,
            // message is left untouched.
            if (errInfo.Length > 0)
            {
                message = errInfo.ToString();
                return false;
            }

            return true;

        }

        public bool ValidateBeforeBatchInputDetails(Dictionary<string, object> param, ref string err)
        {
            // A missing key becomes "", which checkBranchStock rejects as an empty warehouse. The
            // value is converted to string at runtime through dynamic, so it must hold a string or
            // null.
            string branchNo = (dynamic)(param.ContainsKey("branchNo") ? param["branchNo"] : "");
            //机构仓库不存在或机构仓库已关闭
            if (!checkBranchStock(branchNo, true, ref err))
            {
                return false;
            }
            return true;
        }

        #region 内部方法
        /// <summary>
        /// Applies three checks in order: a non-empty number, an existing branch, and a branch that
        /// is not closed. The first failure sets message and returns false.
        /// </summary>
        private bool checkBranchStock(string branchNo, bool isBranchNo, ref string message)
        {
            //仓库
            if (string.IsNullOrEmpty(branchNo))
            {
                message = "盘点仓库不能为空!";
                return false;
            }
            // The empty test runs on the raw value, while the lookup and the error text use the
            // trimmed number.
            var branchInfo = _branchSrv.GetBranch(branchNo.Trim());
            //机构仓库不存在或机构仓库已关闭
            if (branchInfo == null)
            {
                message = string.Format("盘点仓库【{0}】不存在!", branchNo.Trim());
                return false;
            }
            if (_branchSrv.CheckIsClose(branchInfo))
            {
                // This message quotes the stored branch_no rather than the caller's input.
                message = string.Format("盘点仓库【{0}】已关闭，禁止发生业务!", branchInfo.branch_no);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 校验盘点仓库
        /// 校验仓库的合法性，仓库是否被关闭
        /// </summary>
        /// <param name="master">主表信息</param>
        /// <param name="message">错误信息</param>
        /// <returns>true成功，false失败</returns>
        private bool CheckStock(t_im_check_master master, ref string message)
        {
            // The check reads only the header's branch_no; the detail lines play no part in it.
            string stock = master.branch_no;
            //机构仓库不存在或机构仓库已关闭
            if (!checkBranchStock(stock, true, ref message))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 校验付款日期
        /// </summary>
        /// <param name="date">付款日期</param>
        /// <param name="message">错误信息</param>
        /// <returns>true成功，false失败</returns>
        private bool CheckPayDate(DateTime date, ref string message)
        {
            var nowDate = date.Date;
            //业务验证：付款日期不早于当前日期
            if (nowDate.CompareTo(DateTime.Now.Date) < 0)
            {
                message = "付款日期不能早于当前日期！";
                return false;
            }
            return true;
        }

        /// <summary>
        /// 校验主供应商倒扣
        /// </summary>
        /// <param name="master"></param>
        /// <param name="details"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool ValidateMainSupply(t_im_check_master master, IList<t_im_check_detail> details, ref string err)
        {
            var result = (from d in details
                          join i in _rep.t_bd_item_info on d.item_no equals i.item_no
                          join s in _rep.t_bd_supcust_info on i.main_supcust equals s.supcust_no
                          select new { itemNo = d.item_no }).ToList();
            if (result != null && result.Count > 0)
            {
                string itemNos = "";
                foreach (var obj in result)
                {
                    itemNos += obj.itemNo + ",";
                }
                err = string.Format("商品[{0}]的主供应商与选择的供应商不一致!", itemNos.Trim(','));
                return false;
            }
            return true;
        }

        /// <summary>
        /// 检验预盘单有没被引用
        /// </summary>
        /// <param name="master"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool ValidateRefYPSheet(t_im_check_master master, ref string err)
        {
            // The query excludes the sheet's own number, so re-saving an existing sheet does not
            // count as referencing itself. The first other sheet found is named in the error.
            var result = _rep.t_im_check_master.Where(m => m.voucher_no == master.voucher_no && m.sheet_no != master.sheet_no).FirstOrDefault();
            if (result != null)
            {
                err = string.Format("预盘单已被盘点单【{0}】引用！", result.sheet_no);
                return false;
            }
            return true;
        }

        private class PODetailInfo
        {
            public t_bd_item_info combsplit;
            public string sale_flag;
            public decimal item_qty;
        }
        #endregion
    }
}
