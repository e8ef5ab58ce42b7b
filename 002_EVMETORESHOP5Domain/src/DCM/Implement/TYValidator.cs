/*
 * Validates stock-issue sheets drawn from a sample warehouse for a branch before they are saved as
 * new, saved as an update, or approved. Each of these three entry points first runs ValidateMaster
 * and only then hands over to the base validator's checks. ValidateMaster checks the header's
 * source warehouse, target branch and receiver through the branch and operator services. Header
 * errors are gathered into one multi-line message that is returned through the ref string. Private
 * helpers query the shared repository for stock targets and for items whose main supplier differs
 * from the sheet's supplier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EVMETOR.ESHOP5.Domain.Bas.Contract;
using EVMETOR.ESHOP5.Domain.Bas.Implement;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Domain.DCM.Contract;
using EVMETOR.ESHOP5.Domain.Pur.Contract;
using EVMETOR.ESHOP5.Domain.Pur.Implement;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using EVMETOR.ESHOP5.PublicComponent;
using EVMETOR.ESHOP5.Domain.Admin.Contract;
using EVMETOR.ESHOP5.Domain.Admin.Implement;

namespace EVMETOR.ESHOP5.Domain.DCM.Implement
{
    /// <summary>
    /// Binds the generic base validator to the sheet master and detail entities; the overrides
    /// below add header checks in front of the base checks.
    /// </summary>
    public class TYValidator : BaseBusinessValidator<t_im_sheet_master, t_im_sheet_detail>, ITYValidator
    {
        #region 通用成员与私有类型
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


        public TYValidator() { }

        /// <summary>
        /// Each validator instance creates its own service objects and repository when it is
        /// constructed; the header checks use the branch and operator services, and the repository
        /// serves the query helpers.
        /// </summary>
        private ISupplyService _supSrv = new SupplyService();
        private IOperService _operSrv = new OperService();
        private IBranchService _branchSrv = new BranchService();
        private IPOSetting _poSetSrv = new POSetting();
        private IDOSetting _doSetSrv = new DOSetting();

        private EvmetorRepository _rep = new EvmetorRepository();
        #endregion

        #region 基类方法重载

        #region 保存验证方法

        public override bool ValidateBeforeNewSave(t_im_sheet_master master, System.Collections.Generic.IList<t_im_sheet_detail> details, ref string err, FocusHelper focus)
        {
            // The header is checked before the base rules, so a header failure returns at once
            // with its message in err and the base checks never run.
            if (!this.ValidateMaster(master, ref err)) { return false; }
            if (!base.ValidateBeforeNewSave(master, details, ref err, focus)) { return false; }
            return true;
        }

        public override bool ValidateBeforeUpdateSave(t_im_sheet_master master, System.Collections.Generic.IList<t_im_sheet_detail> details, System.Collections.Generic.IList<t_im_sheet_detail> addedDetails, System.Collections.Generic.IList<t_im_sheet_detail> updatedDetails, System.Collections.Generic.IList<t_im_sheet_detail> deletedDetails, ref string err, FocusHelper focus)
        {
            // As with new saves, a header failure stops the update before any base check on the
            // added, updated or deleted detail lists.
            if (!this.ValidateMaster(master, ref err)) { return false; }
            if (!base.ValidateBeforeUpdateSave(master, details, addedDetails, updatedDetails, deletedDetails, ref err, focus)) { return false; }
            return true;
        }

        #endregion

        #region 审批验证方法

        public override bool ValidateBeforeApprove(t_im_sheet_master master, System.Collections.Generic.IList<t_im_sheet_detail> details, ref string err, FocusHelper focus)
        {
            // Approval repeats the header check against current data, so a warehouse, branch or
            // receiver that is closed or disabled by approval time blocks the sheet even if it
            // passed when saved.
            if (!this.ValidateMaster(master, ref err)) { return false; }
            if (!base.ValidateBeforeApprove(master, details, ref err, focus)) { return false; }
            return true;
        }

        #endregion

        #region 表头验证

        /// <summary>
        /// 验证出入库表头
        /// </summary>
        /// <param name="model">表头</param>
        /// <param name="message">返回验证信息</param>
        /// <returns>通过返回true，否则false</returns>
        public override bool ValidateMaster(t_im_sheet_master model, ref string message)
        {
            // Both checks always run, so a sheet with a bad warehouse and a bad receiver reports
            // both problems, one per line; err is shared between them but is only read right after
            // a failing check.
            StringBuilder strMessage = new StringBuilder();
            string err = "";
            if (!this.CheckStock(model, ref err))
            {
                strMessage.AppendLine(err);
            }
            if (!this.CheckOrderMan(model.order_man, ref err))
            {
                strMessage.AppendLine(err);
            }

            // Any appended text means failure; when both checks pass, message is left untouched.
            if (strMessage.Length > 0)
            {
                message = strMessage.ToString();
                return false;
            }
            return true;
        }
        #endregion

        #region 批量添加验证

        public override bool ValidateBeforeBatchInputDetails(Dictionary<string, object> param, ref string err)
        {
            string dyNo = param.ContainsKey("dBranchNo") ? (dynamic)param["dBranchNo"] : "";
            string branchNo = param.ContainsKey("branchNo") ? (dynamic)param["branchNo"] : "";
            // Batch input validation relies entirely on the base class, so the result and err both
            // come from it.
            if (!base.ValidateBeforeBatchInputDetails(param, ref err))
            {
                return false;
            }
            return true;
        }

        #endregion


        #region 获取试用仓商品信息

        /// <summary>
        /// 获取试用仓商品信息
        /// </summary>
        /// <param name="itemNos">商品集合</param>
        /// <param name="branchNo">仓库编号</param>
        /// <returns>商品信息集合</returns>
        private IQueryable<t_im_stock_target> GetItemsStockTarget(List<string> itemNos, string branchNo)
        {
            // The query is returned unexecuted; the item-number list becomes a membership test on
            // the stock target table, limited to one branch, and it runs only when the caller
            // enumerates the result.
            return _rep.t_im_stock_target.Where(p => itemNos.Contains(p.item_no)
                && p.branch_no == branchNo);
        }
        #endregion
        #endregion

        #region 私有方法

        #region 表头验证

        /// <summary>
        /// 验证出入库表头的领用仓库与发放分店
        /// </summary>
        /// <param name="master">表头</param>
        /// <param name="message">返回错误信息</param>
        /// <returns>验证成功返回true，否则false</returns>
        private bool CheckStock(t_im_sheet_master master, ref string message)
        {
            // Checks run in a fixed order and stop at the first failure: both numbers present,
            // then the source warehouse exists, is open and is flagged as a sample warehouse, then
            // the target branch exists and is open.
            string branchNo = master.branch_no;
            string sourceBranchNo = master.d_branch_no;
            if (string.IsNullOrWhiteSpace(sourceBranchNo))
            {
                message = "领用仓库编号为空!";
                return false;
            }
            if (string.IsNullOrWhiteSpace(branchNo))
            {
                message = "发放分店编号为空!";
                return false;
            }
            // Numbers are trimmed before lookup, so a padded code such as " 001 " is looked up as
            // "001".
            t_bd_branch_info sourceBranch = this._branchSrv.GetBranch(sourceBranchNo.Trim());
            if (sourceBranch == null)
            {
                message = string.Format("领用仓库【{0}】不存在!", sourceBranchNo.Trim());
                return false;
            }
            if (_branchSrv.CheckIsClose(sourceBranch))
            {
                message = string.Format("领用仓库【{0}】已关闭，禁止发生业务!", sourceBranchNo);
                return false;
            }
            if (!_branchSrv.CheckIsSampleBranch(sourceBranch))
            {
                message = string.Format("领用仓库【{0}】不是试用品仓库，禁止发生业务!", sourceBranchNo);
                return false;
            }
            t_bd_branch_info targetBranch = this._branchSrv.GetOnlyBranch(branchNo.Trim());
            if (targetBranch == null)
            {
                message = string.Format("分店【{0}】不存在!", branchNo.Trim());
                return false;
            }
            if (_branchSrv.CheckIsClose(targetBranch))
            {
                message = string.Format("分店【{0}】已关闭，禁止发生业务!", targetBranch.branch_no);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 验证收货人
        /// </summary>
        /// <param name="manNo">收货人编号</param>
        /// <param name="message">返回错误信息</param>
        /// <returns>验证成功返回true，否则false</returns>
        private bool CheckOrderMan(string manNo, ref string message)
        {
            // The receiver is optional: a blank or whitespace-only number passes without any
            // lookup, and message is not set.
            if (String.IsNullOrWhiteSpace(manNo))
            {
                return true;
            }
            t_sys_operator oper = this._operSrv.GetOperator(manNo.Trim());
            if (oper == null)
            {
                message = string.Format("收货人【{0}】不存在!", manNo.Trim());
                return false;
            }
            // An operator that exists but is disabled is rejected as well.
            if (_operSrv.CheckIsBlockUp(oper))
            {
                message = string.Format("收货人【{0}】已停用！", manNo.Trim());
                return false;
            }
            return true;
        }
        #endregion

        #region 批量添加验证

        /// <summary>
        /// 验证主供应商与选择的供应商是否一致
        /// 一致则返回true，否则返回false
        /// </summary>
        private bool ValidateMainSupply(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err)
        {
            // Detail lines are joined to their item records, and each item's main supplier to the
            // supplier table. Only supplier records with flag S whose number differs from the
            // sheet's trimmed supplier produce a row. Items with no item record or no matching
            // supplier drop out of the join and so pass. The sheet's supplier number must not be
            // null once any row reaches the filter, because Trim is called on it.
            var result = from d in details
                         join i in _rep.t_bd_item_info
                         on d.item_no equals i.item_no
                         select new { d, i }
                             into a
                             join s in _rep.t_bd_supcust_info
                             on a.i.main_supcust equals s.supcust_no
                             where s.supcust_flag == "S" && s.supcust_no != master.supcust_no.Trim()
                             select new { item_no = a.d.item_no };
            var item = result.ToList();
            if (item != null && item.Count > 0)
            {
                string items = "";
                // Each item number is followed by a comma, and the trailing comma is trimmed
                // afterwards: items A1 and B2 give "A1,B2," and then "A1,B2". A detail line
                // repeated for one item lists that item twice.
                foreach (var item2 in item)
                {
                    items += item2.item_no + ",";
                }
                err = string.Format("商品[{0}]的主供应商与选择的供应商不一致!", items.Trim(new char[] { ',' }));
                return false;
            }
            return true;
        }
        #endregion

        #endregion
    }
}
