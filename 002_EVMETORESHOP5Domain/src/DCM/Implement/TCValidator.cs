/*
 * Validates trial-goods outbound sheets before a new save, an update save and an approval. Each of
 * these three entry points runs the master checks first and calls the base validator only if those
 * checks pass. The master checks look at two things. The warehouse must exist, be open and be a
 * trial-goods (sample) warehouse. The registering operator must exist and must not be disabled.
 * Every failure message is collected, so the user sees all of them together. The private helpers
 * query stock records and item supplier data through the shared repository.
 */
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Domain.DCM.Contract;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.Domain.Admin.Contract;
using EVMETOR.ESHOP5.Domain.Admin.Implement;
using EVMETOR.ESHOP5.Domain.Bas.Contract;
using EVMETOR.ESHOP5.Domain.Bas.Implement;
using EVMETOR.ESHOP5.Domain.Pur.Contract;
using EVMETOR.ESHOP5.Domain.Pur.Implement;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using EVMETOR.ESHOP5.PublicComponent;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace EVMETOR.ESHOP5.Domain.DCM.Implement
{
    /// <summary>
    /// 试用品出库单验证器
    /// </summary>
    public class TCValidator : BaseBusinessValidator<t_im_sheet_master, t_im_sheet_detail>, ITCValidator
    {
        private ISupplyService _supSrv = new SupplyService();
        /// <summary>
        /// Used by CheckOrderMan to look up the operator and test whether that operator is
        /// disabled.
        /// </summary>
        private IOperService _operSrv = new OperService();
        /// <summary>
        /// Used by CheckStock for the warehouse lookup, the closed test and the sample-warehouse
        /// test.
        /// </summary>
        private IBranchService _branchSrv = new BranchService();
        private IPOSetting _poSetSrv = new POSetting();
        private IDOSetting _doSetSrv = new DOSetting();

        /// <summary>
        /// Supplies the LINQ tables that the stock-record and main-supplier helpers query.
        /// </summary>
        private EvmetorRepository _rep = new EvmetorRepository();

        /// <summary>
        /// The master checks run first. If they fail, their message is returned and the base
        /// validator's checks on the sheet and its details are skipped.
        /// </summary>
        public override bool ValidateBeforeNewSave(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err, FocusHelper focus)
        {
            if (!ValidateMaster(master, ref err))
            {
                return false;
            }
            return base.ValidateBeforeNewSave(master, details, ref err, focus);
        }

        public override bool ValidateBeforeUpdateSave(t_im_sheet_master master, IList<t_im_sheet_detail> details, IList<t_im_sheet_detail> addedDetails,
            IList<t_im_sheet_detail> updatedDetails, IList<t_im_sheet_detail> deletedDetails, ref string err, FocusHelper focus)
        {
            if (!ValidateMaster(master, ref err))
            {
                return false;
            }
            return base.ValidateBeforeUpdateSave(master, details, addedDetails, updatedDetails, deletedDetails, ref err, focus);
        }

        public override bool ValidateBeforeApprove(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err, FocusHelper focus)
        {
            if (!ValidateMaster(master, ref err))
            {
                return false;
            }
            return base.ValidateBeforeApprove(master, details, ref err, focus);
        }

        public override bool ValidateMaster(t_im_sheet_master model, ref string message)
        {
            StringBuilder sb = new StringBuilder();
            // One error variable serves both checks. Each check writes to it only when it fails,
            // and it is appended only on failure, so a message from the first check is never
            // appended twice.
            string err = "";

            // Both checks always run, even when the first one fails. A blank warehouse and an
            // unknown operator are therefore reported together.
            if (!CheckStock(model, ref err))
            {
                sb.AppendLine(err);
            }
            if (!CheckOrderMan(model.order_man, ref err))
            {
                sb.AppendLine(err);
            }

            // Each failure is added on its own line, so two failures give a two-line message in
            // message.
            if (sb.Length > 0)
            {
                // AppendLine ends each message with a newline, so the returned text ends with a
                // line break.
                message = sb.ToString();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds no checks of its own. The result is whatever the base validator returns.
        /// </summary>
        public override bool ValidateBeforeBatchInputDetails(Dictionary<string, object> param, ref string err)
        {
            if (!base.ValidateBeforeBatchInputDetails(param, ref err))
            {
                return false;
            }
            return true;
        }
        
        #region Private Methods

        class PODetailInfo
        {
            public t_bd_item_info combsplit;
            public string sale_flag;
            public decimal item_qty;
        }

        class ItemQtyModel
        {
            public string item_no { get; set; }
            public decimal? real_qty { get; set; }
        }

        /// <summary>
        /// 商品编号查找出库类流水
        /// </summary>
        private IQueryable<t_im_stock_target> GetItemsStockTarget(List<string> itemNos, string branchNo)
        {
            // Returns a query that has not yet run. It executes only when enumerated, and an empty
            // itemNos list matches no rows.
            return _rep.t_im_stock_target
            .Where(p => itemNos.Contains(p.item_no) && p.branch_no == branchNo);
        }

        /// <summary>
        /// 验证主供应商与供应商编号是否一致
        /// </summary>
        private bool ValidateMainSupply(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err)
        {
            // Joins the in-memory detail lines to the item and supplier tables. It keeps the lines
            // whose item's main supplier is flagged "S" and differs from the sheet's supplier
            // after trimming. Each matching detail line gives one row, so an item that appears on
            // two lines is listed twice.
            var groupData = (from d in details
                             join i in _rep.t_bd_item_info on d.item_no equals i.item_no
                             join s in _rep.t_bd_supcust_info on i.main_supcust equals s.supcust_no
                             where s.supcust_flag == "S" && s.supcust_no != master.supcust_no.Trim()   //只查找检查供应商（过滤客户）
                             select new { item_no = d.item_no }).ToList();

            if (groupData != null && groupData.Count > 0)
            {
                var strErr = "";
                // For example, items A1 and B2 build "A1,B2,", and Trim(',') turns that into
                // "A1,B2" in the message.
                foreach (var item in groupData)
                {
                    strErr += item.item_no + ",";
                }
                err = string.Format("商品[{0}]的主供应商与选择的供应商不一致!", strErr.Trim(','));
                return false;
            }
            return true;
        }

        private bool CheckStock(t_im_sheet_master master, ref string err)
        {
            // The checks run in a fixed order: blank, then missing, then closed, then not a sample
            // warehouse. The first failure sets err and returns.
            var branchNo = master.branch_no;

            if (string.IsNullOrWhiteSpace(branchNo))
            {
                err = "仓库编号为空!";
                return false;
            }
            t_bd_branch_info branch = _branchSrv.GetBranch(branchNo.Trim());
            if (branch == null)
            {
                err = string.Format("仓库【{0}】不存在!", branchNo.Trim());
                return false;
            }
            if (_branchSrv.CheckIsClose(branch))
            {
                // This message and the next use the branch_no stored on the record, not the
                // trimmed input.
                err = string.Format("仓库【{0}】已关闭，禁止发生业务!", branch.branch_no);
                return false;
            }
            if (!_branchSrv.CheckIsSampleBranch(branch))
            {
                err = string.Format("仓库【{0}】不是试用品仓库，禁止发生业务!", branch.branch_no);
                return false;
            }
            return true;
        }

        #region 验证操作用户

        private bool CheckOrderMan(string manNo, ref string err)
        {
            // A blank operator number is accepted without any error. Only a non-blank number is
            // looked up.
            if (string.IsNullOrWhiteSpace(manNo))
            {
                return true;
            }
            var operList = _operSrv.GetOperator(manNo.Trim());
            // A null result from the lookup means the operator is not found.
            if (operList == null)
            {
                err = string.Format("登记人【{0}】不存在!", manNo.Trim());
                return false;
            }
            if (_operSrv.CheckIsBlockUp(operList))
            {
                err = string.Format("登记人【{0}】已停用！", manNo.Trim());
                return false;
            }
            return true;
        }

        #endregion
        
        #endregion
    }
}
