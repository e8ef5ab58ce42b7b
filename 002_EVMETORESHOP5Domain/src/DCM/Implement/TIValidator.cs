/*
 * Checks a sheet master and its details before a new save, an update save or an approval, then
 * passes control to the matching base-validator check. Both save paths first run the TOValidator
 * voucher-number and voucher-branch checks, then ValidateMaster. They stop at the first failure,
 * leaving its text in err. Approval runs only ValidateMaster before the base check. ValidateMaster
 * combines the branch checks in CheckStock with the order_man check in CheckOrderMan, so one call
 * can report both problems. Branch and operator lookups go through service objects that each
 * validator instance creates as fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EVMETOR.ESHOP5.Entity;
using Newtonsoft.Json;
using EVMETOR.ESHOP5.Domain.DCM.Contract;
using EVMETOR.ESHOP5.Domain.Pur.Contract;
using EVMETOR.ESHOP5.Domain.Admin.Contract;
using EVMETOR.ESHOP5.Domain.Bas.Contract;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.Domain.Core;
using System.Data.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;

namespace EVMETOR.ESHOP5.Domain.DCM.Implement
{
    public class TIValidator : BaseBusinessValidator<t_im_sheet_master, t_im_sheet_detail>, ITIValidator
    {
        private ISupplyService _supSrv = new Pur.Implement.SupplyService();
        /// <summary>
        /// Operator lookups for CheckOrderMan: existence and the blocked-up check.
        /// </summary>
        private IOperService _operSrv = new Admin.Implement.OperService();
        /// <summary>
        /// Branch lookups for CheckStock: GetBranch for the receiving side, GetOnlyBranch for the
        /// sending side, plus the closed and sample-branch checks.
        /// </summary>
        private IBranchService _branchSrv = new Bas.Implement.BranchService();
        private IPOSetting _poSetSrv = new Pur.Implement.POSetting();
        private IDOSetting _doSetSrv = new DOSetting();
        private EvmetorRepository _rep = new EvmetorRepository();
        /// <summary>
        /// Shared with this validator so voucher-number and voucher-branch rules come from
        /// TOValidator rather than being repeated here.
        /// </summary>
        private TOValidator toValid = new TOValidator();

        /// <summary>
        /// 验证后保存前的方法
        /// </summary>
        /// <param name="master">主表对象</param>
        /// <param name="details">明细对象</param>
        /// <returns></returns>
        public override bool ValidateBeforeNewSave(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err, FocusHelper focus)
        {
            // Cheapest rejections come first: a bad voucher number returns before any branch or
            // operator lookup runs, and its message is what the caller sees.
            if (!toValid.ValidateVoucherNo(master, ref err))
            {
                return false;
            }
            if (!toValid.ValidateBranchForVoucher(master, ref err))
            {
                return false;
            }
            if (!ValidateMaster(master, ref err))
            {
                return false;
            }
            // The base check runs only when every check above passed, so its message never
            // overwrites one set here.
            return base.ValidateBeforeNewSave(master, details, ref err,focus);
        }

        /// <summary>
        /// 验证后修改前的方法
        /// </summary>
        /// <param name="master">主表对象</param>
        /// <param name="details">明细对象</param>
        /// <returns></returns>
        public override bool ValidateBeforeUpdateSave(
            t_im_sheet_master master, IList<t_im_sheet_detail> details,
            IList<t_im_sheet_detail> addedDetails,
            IList<t_im_sheet_detail> updatedDetails,
            IList<t_im_sheet_detail> deletedDetails,
            ref string err,
            FocusHelper focus)
        {
            // Same order as the new-save path, so an edited sheet must meet the same header rules
            // before the added, updated and deleted detail lists reach the base check.
            if (!toValid.ValidateVoucherNo(master, ref err))
            {
                return false;
            }
            if (!toValid.ValidateBranchForVoucher(master, ref err))
            {
                return false;
            }
            if (!ValidateMaster(master, ref err))
            {
                return false;
            }
            
            return base.ValidateBeforeUpdateSave(master, details, addedDetails, updatedDetails, deletedDetails, ref err,focus);
        }

        /// <summary>
        /// 验证后审核前的方法
        /// </summary>
        /// <param name="master">主表对象</param>
        /// <param name="details">明细对象</param>
        /// <returns></returns>
        public override bool ValidateBeforeApprove(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err, FocusHelper focus)
        {
            // Approval skips the voucher-number and voucher-branch checks and re-runs only the
            // header rules. A branch closed or an operator blocked since the last save still stops
            // approval.
            if (!ValidateMaster(master, ref err))
            {
                return false;
            }
            return base.ValidateBeforeApprove(master, details, ref err,focus);
        }

        /// <summary>
        /// 验证表头
        /// </summary>
        /// <param name="model">表头</param>
        /// <param name="message"></param>
        /// <returns></returns>
        public override bool ValidateMaster(t_im_sheet_master model, ref string message)
        {
            // Messages are gathered rather than returned at once. For example, a closed receiving
            // branch plus an unknown order_man gives two lines in message.
            var sb = new StringBuilder();
            var tip = "";
            // The same tip variable is reused. Each check writes it only when it fails, so a stale
            // message is never appended.
            if(!CheckStock(model,ref tip))
            {
                sb.AppendLine(tip);
            }
            if (!CheckOrderMan(model.order_man, ref tip))
            {
                sb.AppendLine(tip);
            }
            // Any appended text means failure; message is left unchanged when validation succeeds.
            if (sb.Length > 0)
            {
                message = sb.ToString();
                return false;
            }
            return true;
        }

        #region   批量导入前验证

        /// <summary>
        /// 批量导入前验证
        /// </summary>
        /// <param name="param"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        public override bool ValidateBeforeBatchInputDetails(Dictionary<string, object> param, ref string err)
        {
            // The result comes entirely from the base check; err carries whatever the base wrote.
            if (!base.ValidateBeforeBatchInputDetails(param, ref err))
            {
                return false;
            }
            return true;
        }
        #endregion

        /// <summary>
        /// 取得最新库存
        /// </summary>
        /// <param name="itemNos"></param>
        /// <param name="branchNo"></param>
        /// <returns></returns>
        private IQueryable<t_im_stock_target> GetItemsStockTarget(List<string> itemNos,string branchNo)
        {
            var qs = _rep.t_im_stock_target.Where(p => itemNos.Contains(p.item_no) && p.branch_no == branchNo);
            return qs;
        }

        #region 私有方法
        /// <summary>
        /// 验证库存台帐数据
        /// </summary>
        /// <param name="master"></param>
        /// <returns></returns>
        private bool CheckStock(t_im_sheet_master master, ref string message)
        {
            var outBranch = master.branch_no;
            var inBranch = master.d_branch_no;
            // A null, empty or whitespace-only branch number gets the message.
            if (string.IsNullOrEmpty(outBranch) || string.IsNullOrEmpty(outBranch.Trim()))
            {
                message = "调出仓库编号为空!";
                return false;
            }
            if (string.IsNullOrEmpty(inBranch) || string.IsNullOrEmpty(inBranch.Trim()))
            {
                message = "收货分店编号为空!";
                return false;
            }
            // The receiving branch is checked in full before the sending branch, so when both are
            // wrong only the receiving-side message is reported.
            var inBranchInfo = _branchSrv.GetBranch(inBranch.Trim());
            if (inBranchInfo == null)
            {
                message = string.Format("仓库【{0}】不存在!", inBranch.Trim());
                return false;
            }
            if (_branchSrv.CheckIsClose(inBranchInfo))
            {
                message = string.Format("仓库【{0}】已关闭，禁止发生业务!",inBranchInfo.branch_no);
                return false;
            }
            // The receiving side must be a sample branch; the sending side has no such
            // requirement.
            if (!_branchSrv.CheckIsSampleBranch(inBranchInfo))
            {
                message = string.Format("仓库【{0}】不是试用品仓库，禁止发生业务!", inBranchInfo.branch_no);
                return false;
            }

            // The sending side is looked up with GetOnlyBranch, while the receiving side uses
            // GetBranch; the two lookups are not interchangeable here.
            var outBranchInfo = _branchSrv.GetOnlyBranch(outBranch.Trim());
            if (outBranchInfo == null)
            {
                message = string.Format("分店【{0}】不存在!",outBranch.Trim());
                return false;
            }
            if (_branchSrv.CheckIsClose(outBranchInfo))
            {
                message = string.Format("分店【{0}】已关闭，禁止发生业务!",outBranchInfo.branch_no);
                return false;
            }

            // Only the combination is rejected: one side with trade_type "8" and the other with
            // any other value passes.
            if (outBranchInfo.trade_type == "8" && inBranchInfo.trade_type == "8")
            {
                message = "加盟店之间不能进行直调出库!"; 
                return false;
            }
            return true;
        }

        /// <summary>
        /// 验证收货人，SISSDEV-28836去掉必须收货才有出库单号,支持批量出库收发货人是否为必填
        /// </summary>
        /// <param name="manNo"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private bool CheckOrderMan(string manNo, ref string message)
        {
            // order_man is optional: null, empty or whitespace returns true without touching
            // message, so ValidateMaster adds no line for it.
            if (string.IsNullOrEmpty(manNo) || string.IsNullOrEmpty(manNo.Trim()))
            {
                return true;
            }
            // The trimmed number is used for the lookup and in both messages, so surrounding
            // spaces in the stored value do not cause a false "not found".
            var operMan = _operSrv.GetOperator(manNo.Trim());
            if (operMan == null)
            {
                message = string.Format("收货人【{0}】不存在!",manNo.Trim());
                return false;
            }
            // An operator that exists but is blocked up still fails, with its own message.
            if (_operSrv.CheckIsBlockUp(operMan))
            {
                message = string.Format("收货人【{0}】已停用！",manNo.Trim());
                return false;
            }
            return true;
        }

        private bool ValidateMainSupply(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err)
        {
            var q = from d in details
                    join i in _rep.t_bd_item_info on d.item_no equals i.item_no
                    select new { d, i } into a
                    join s in _rep.t_bd_supcust_info on a.i.main_supcust equals s.supcust_no
                    select new
                    {
                        a,
                        s
                    } into x
                    where x.s.supcust_flag == "S" && x.s.supcust_no != master.supcust_no.Trim()
                    select new { itemNo = x.a.d.item_no };
            var lst = q.ToList();
            if (lst != null && lst.Count > 0)
            {
                var itemnos = "";
                foreach (var item in lst)
                {
                    itemnos = itemnos + item.itemNo + ",";
                }
                err = string.Format("商品[{0}]的主供应商与选择的供应商不一致!", itemnos.Trim(','));
                return false;
            }
            return true;
        }
        #endregion

        #region  自定义类

        class PODetailInfo
        {
            /// <summary>
            /// 组合拆分的商品
            /// </summary>
            public t_bd_item_info combsplit;

            public string sale_flag;

            public decimal item_qty;
        }

        /// <summary>
        /// 中央库存台帐统计用
        /// </summary>
        class ItemQtyModel
        {
            public string item_no { get; set; }

            public decimal? real_qty { get; set; }
        }

        #endregion

    }
}
