/*
 * Checks sheets that pair a normal-stock warehouse (branch_no) with a trial-product warehouse
 * (d_branch_no) before a new save, an update save, approval and batch item entry. Each of the
 * three sheet hooks runs ValidateMaster first and calls the base validator only if it passes.
 * ValidateMaster checks the two warehouses through the branch service and the applicant through
 * the operator service. Errors come back in a ref string, and a false return stops the chain.
 * Private helpers query the repository for item stock targets and for items whose main supplier
 * differs from the sheet's supplier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EVMETOR.ESHOP5.Domain.DCM.Contract;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Domain.Bas.Contract;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.Domain.Admin.Contract;
using EVMETOR.ESHOP5.Domain.Admin.Implement;
using EVMETOR.ESHOP5.Domain.Bas.Implement;
using EVMETOR.ESHOP5.Domain.Pur.Implement;
using EVMETOR.ESHOP5.Domain.Pur.Contract;
using Newtonsoft.Json;
using EVMETOR.ESHOP5.Infrastructure.Repositories;

namespace EVMETOR.ESHOP5.Domain.DCM.Implement
{
    /// <summary>
    /// TA验证器
    /// </summary>
    public class TAValidator : BaseBusinessValidator<t_im_sheet_master, t_im_sheet_detail>, ITAValidator
    {
        /// <summary>
        /// 供应链服务
        /// </summary>
        private ISupplyService _supSrv = new SupplyService();
        /// <summary>
        /// 操作员服务
        /// </summary>
        private IOperService _operSrv = new OperService();
        /// <summary>
        /// 仓库服务
        /// </summary>
        private IBranchService _branchSrv = new BranchService();
        /// <summary>
        /// PO设置服务
        /// </summary>
        private IPOSetting _poSetSrv = new POSetting();
        /// <summary>
        /// DO设置
        /// </summary>
        private IDOSetting _doSetSrv = new DOSetting();
        /// <summary>
        /// 仓储基类
        /// </summary>
        private EvmetorRepository _rep = new EvmetorRepository();
        /// <summary>
        /// 定义单据保存前验证
        /// </summary>
        /// <param name="master"></param>
        /// <param name="details"></param>
        /// <returns></returns>
        public override bool ValidateBeforeNewSave(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err, FocusHelper focus)
        {
            // Master checks come first. If they fail, err holds the master messages and the base
            // check is skipped, so the details of a sheet with a bad warehouse or applicant are
            // never examined.
            if (!ValidateMaster(master, ref err))
            {
                return false;
            }
            // Reached only when the master passes. The base rules get the details and the focus
            // helper, which ValidateMaster does not use.
            if (!base.ValidateBeforeNewSave(master, details, ref err, focus))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 定义单据修改保存前的验证
        /// </summary>
        /// <param name="master"></param>
        /// <param name="details"></param>
        /// <param name="addedDetails"></param>
        /// <param name="updatedDetails"></param>
        /// <param name="deletedDetails"></param>
        /// <returns></returns>
        public override bool ValidateBeforeUpdateSave(t_im_sheet_master master, IList<t_im_sheet_detail> details, IList<t_im_sheet_detail> addedDetails, IList<t_im_sheet_detail> updatedDetails, IList<t_im_sheet_detail> deletedDetails, ref string err, FocusHelper focus)
        {
            // 主表验证
            if (!ValidateMaster(master, ref err))
            {
                return false;
            }
            // The added, updated and deleted detail lists go only to the base check. The master
            // check before it is the same one used for new sheets.
            if (!base.ValidateBeforeUpdateSave(master, details, addedDetails, updatedDetails, deletedDetails, ref err, focus))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 定义单据提交审核前的验证
        /// </summary>
        /// <param name="master"></param>
        /// <param name="details"></param>
        /// <returns></returns>
        public override bool ValidateBeforeApprove(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err, FocusHelper focus)
        {
            // Approval runs the master check again against what the branch and operator services
            // return now. For example, a warehouse that has been closed since the sheet was saved
            // blocks approval.
            if (!ValidateMaster(master, ref err))
            {
                return false;
            }
            if (!base.ValidateBeforeApprove(master, details, ref err, focus))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 验证单据主表
        /// </summary>
        /// <param name="model"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public override bool ValidateMaster(t_im_sheet_master model, ref string message)
        {
            // Both checks always run, even when the first fails, so the user sees every master
            // error at once. Each message goes on its own line. errMessage is reused between them, so
            // it holds the latest failure only.
            StringBuilder sb = new StringBuilder();
            string errMessage = "";

            #region 验证【发货和退货仓】
            // CheckStock returns at its first failure, so this adds at most one warehouse message.
            if (!CheckStock(model, ref errMessage))
            {
                sb.AppendLine(errMessage);
            }
            #endregion
            #region 验证【申请人】
            // A blank applicant passes, so this adds a message only when the operator is not found
            // or CheckIsBlockUp reports it.
            if (!CheckOrderMan(model.order_man, ref errMessage))
            {
                sb.AppendLine(errMessage);
            }
            #endregion
            // message is written only on failure. On success the caller's value is left as it was.
            if (sb.Length > 0)
            {
                // AppendLine leaves a trailing line break after the last message.
                message = sb.ToString();
                return false;
            }

            return true;
        }

        /// <summary>
        /// 批量录入商品前的验证
        /// </summary>
        /// <param name="param"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        public override bool ValidateBeforeBatchInputDetails(Dictionary<string, dynamic> param, ref string err)
        {
            // 业务仓
            string branchNo = param.ContainsKey("dBranchNo") ? param["dBranchNo"] : "";
            string branchNo1 = param.ContainsKey("branchNo") ? param["branchNo"] : "";
           
            // The result is the base check's result, unchanged.
            if (!base.ValidateBeforeBatchInputDetails(param, ref err))
            {
                return false;
            }
            return true;
        }

        #region 私有方法
        /// <summary>
        /// 获取商品的库存目标
        /// </summary>
        /// <param name="itemNos"></param>
        /// <param name="branchNo"></param>
        /// <returns></returns>
        private IQueryable<t_im_stock_target> GetItemsStockTarget(List<string> itemNos, string branchNo)
        {
            IQueryable<t_im_stock_target> stocktgts = null;
            // The query is deferred and runs only when the caller enumerates it. It keeps rows of
            // the given branch whose item_no is in itemNos, so an empty itemNos list yields no
            // rows.
            stocktgts = (from p in _rep.t_im_stock_target
                         where itemNos.Contains(p.item_no) && p.branch_no == branchNo
                         select p);
            return stocktgts;
        }
              
        #region 验证方法
        /// <summary>
        /// 正品仓和试用品仓验证
        /// </summary>
        /// <param name="master"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private bool CheckStock(t_im_sheet_master master, ref string message)
        {
            // Both codes are read as stored. The blank checks use IsNullOrWhiteSpace, and every
            // later comparison and lookup uses the trimmed value.
            string STKCode = master.branch_no;
            string NewSTKCode = master.d_branch_no;
            if (String.IsNullOrWhiteSpace(STKCode))
            {
                message = "正品仓库编号为空!";
                return false;
            }
            if (String.IsNullOrWhiteSpace(NewSTKCode))
            {
                message = "试用品仓编号为空!";
                return false;
            }
            // Codes are compared after trimming, so " W01" and "W01 " count as the same warehouse
            // and are rejected.
            if (NewSTKCode.Trim() == STKCode.Trim())
            {
                message = "正品仓库和试用品仓不能相同!";
                return false;
            }
            // The normal-stock warehouse must exist, be open and not be a sample branch, checked
            // in that order. The first failure sets message and returns.
            t_bd_branch_info chuk = _branchSrv.GetBranch(STKCode.Trim());
            if (chuk == null)
            {
                // Not-found messages show the trimmed input code. The later messages show
                // branch_no from the loaded record.
                message = string.Format("仓库【{0}】不存在!", STKCode.Trim());
                return false;
            }
            if (_branchSrv.CheckIsClose(chuk))
            {
                message = string.Format("仓库【{0}】已关闭，禁止发生业务!", chuk.branch_no);
                return false;
            }
            if (_branchSrv.CheckIsSampleBranch(chuk))
            {
                message = string.Format("你所选择的正品仓库【{0}】是试用品仓库，禁止发生业务!", chuk.branch_no);
                return false;
            }

            // The trial warehouse goes through the same existence and closed checks, but it must
            // be a sample branch, the reverse of the rule above.
            t_bd_branch_info sample = _branchSrv.GetBranch(NewSTKCode.Trim());
            if (sample == null)
            {
                message = string.Format("仓库【{0}】不存在!", NewSTKCode.Trim());
                return false;
            }
            if (_branchSrv.CheckIsClose(sample))
            {
                message = string.Format("仓库【{0}】已关闭，禁止发生业务!", sample.branch_no);
                return false;
            }
            if (!_branchSrv.CheckIsSampleBranch(sample))
            {
                message = string.Format("你所选择的仓库【{0}】不是试用品仓，禁止发生业务!", sample.branch_no);
                return false;
            }

            return true;

        }

        /// <summary>
        /// 申请人验证
        /// </summary>
        /// <param name="manNo"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private bool CheckOrderMan(string manNo, ref string message)
        {
            // The applicant is optional. A blank value returns true and leaves message untouched.
            if (string.IsNullOrWhiteSpace(manNo)) return true;
            // The operator is looked up by the trimmed code, and the messages below show that
            // trimmed code.
            t_sys_operator man = _operSrv.GetOperator(manNo.Trim());
            if (man == null)
            {
                message = string.Format("申请人【{0}】不存在!", manNo.Trim());
                return false;
            }
            if (_operSrv.CheckIsBlockUp(man))
            {
                message = string.Format("申请人【{0}】已停用！", manNo.Trim());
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
            // The in-memory details are joined to item info and then to the supplier table on the
            // item's main_supcust. A detail is kept only when that main supplier has flag "S" and
            // its code differs from the trimmed supplier code on the sheet. Items with no matching
            // item or supplier row drop out and never cause an error.
            var q = from d in details
                    join i in _rep.t_bd_item_info on d.item_no equals i.item_no
                    join s in _rep.t_bd_supcust_info on i.main_supcust equals s.supcust_no
                    where s.supcust_flag == "S" && s.supcust_no != master.supcust_no.Trim()
                    select new { itemNo = d.item_no };
            var list = q.ToList();
            if (list != null && list.Count > 0)
            {
                var m = "";
                foreach (var item in list)
                {
                    // This builds a comma list. For example, matches A01 and B02 give "A01,B02,",
                    // and Trim(',') below removes the trailing comma.
                    m += item.itemNo + ",";
                }
                // An item that appears on several detail lines is listed once per line. Any match
                // fails the whole check.
                err = string.Format("商品[{0}]的主供应商与选择的供应商不一致!", m.Trim(','));

                return false;
            }
            return true;
        }
        #endregion
        private class ItemQtyModel
        {
            public string item_no { get; set; }
            public decimal? real_qty { get; set; }
        }
        /// <summary>
        /// 送货采购订单商品信息
        /// </summary>
        private class PODetailInfo
        {
            public t_bd_item_info combsplit;
            public string sale_flag;
            /// <summary>
            /// po单上订货数量，将发送给 供应商的数量
            /// </summary>
            public decimal item_qty;
        }
        #endregion
    }
}
