/*
 * Checks a store replenishment sheet (a t_im_sheet_master header with t_im_sheet_detail lines)
 * before it is saved as new, saved after edits, or approved. It returns false with a message in
 * the ref string to stop the operation. Each entry point runs the header check first, then
 * ValidateForAutoProcess, then (for the two saves only) the item-validity check. It hands over to
 * the base validator only when every earlier step has passed, so the first failing step decides
 * the message. The header check looks up both branches and the requester through branch and
 * operator services held in fields, and the supplier check queries item and supplier tables
 * through the repository.
 */
using EVMETOR.ESHOP5.Domain.Admin.Contract;
using EVMETOR.ESHOP5.Domain.Bas.Contract;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Domain.DCM.Contract;
using EVMETOR.ESHOP5.Domain.Pur.Contract;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace EVMETOR.ESHOP5.Domain.DCM.Implement
{
    /// <summary>
    /// 门店要货-校验
    /// </summary>
    public partial class APValidator : BaseFSBusinessValidator<t_im_sheet_master, t_im_sheet_detail>, IAPValidator
    {
        #region 变量定义
        /// <summary>
        /// 供应商接口
        /// </summary>
        ISupplyService _supSrv = new Pur.Implement.SupplyService();
        /// <summary>
        /// 操作员接口
        /// </summary>
        IOperService _operSrv = new Admin.Implement.OperService();
        /// <summary>
        /// 门店接口
        /// </summary>
        IBranchService _branchSrv = new Bas.Implement.BranchService();
        /// <summary>
        /// 采购设置
        /// </summary>
        IPOSetting _poSetSrv = new Pur.Implement.POSetting();
        /// <summary>
        /// 资源库
        /// </summary>
        EvmetorRepository _rep = new EvmetorRepository();
        /// <summary>
        /// 门店要货设置
        /// </summary>
        IAPSetting _apSetSrv = new APSetting();
        #endregion

        #region 保存数据之前校验
        /// <summary>
        /// 新增单据保存前校验数据
        /// </summary>
        /// <param name="master">单据主信息</param>
        /// <param name="details">单据明细数据</param>
        /// <param name="err">错误信息</param>
        /// <param name="focus">错误记录</param>
        /// <returns>结果</returns>
        public override bool ValidateBeforeNewSave(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err, FocusHelper focus)
        {
            // Order matters: the header is checked before any later step, and a failure here
            // returns at once, leaving err holding the header messages.
            if (!ValidateMaster(master, ref err))
                return false;
            if (!ValidateForAutoProcess(master, details, ref err))
                return false;
            // Unlike the other steps, IsHaveInvalidItemNo returns true on failure, so the sense of
            // the test is inverted here; focus is not passed on, so the item checks run with a
            // null focus.
            if (IsHaveInvalidItemNo(master, details, ref err))
                return false;
            return base.ValidateBeforeNewSave(master, details, ref err, focus);
        }

        /// <summary>
        /// 修改单据保存前校验数据
        /// </summary>
        /// <param name="master">单据主信息</param>
        /// <param name="details">单据明细数据</param>
        /// <param name="addedDetails">新增数据</param>
        /// <param name="updatedDetails">修改数据</param>
        /// <param name="deletedDetails">删除数据</param>
        /// <param name="err">错误信息</param>
        /// <param name="focus">错误记录</param>
        /// <returns>结果</returns>
        public override bool ValidateBeforeUpdateSave(t_im_sheet_master master, IList<t_im_sheet_detail> details, IList<t_im_sheet_detail> addedDetails, IList<t_im_sheet_detail> updatedDetails, IList<t_im_sheet_detail> deletedDetails, ref string err, FocusHelper focus)
        {
            if (!ValidateMaster(master, ref err))
                return false;
            if (!ValidateForAutoProcess(master, details, ref err))
                return false;
            // Same sequence as for a new sheet; the added, updated and deleted line lists are used
            // only by the base call, while the custom checks look at the full details list.
            if (IsHaveInvalidItemNo(master, details, ref err))
                return false;
            return base.ValidateBeforeUpdateSave(master, details, addedDetails, updatedDetails, deletedDetails, ref err, focus);
        }

        /// <summary>
        /// 审核单据保存前校验数据
        /// </summary>
        /// <param name="master">单据主信息</param>
        /// <param name="details">单据明细数据</param>
        /// <param name="err">错误信息</param>
        /// <param name="focus">错误记录</param>
        /// <returns>结果</returns>
        public override bool ValidateBeforeApprove(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err, FocusHelper focus)
        {
            if (!ValidateMaster(master, ref err))
                return false;
            if (!ValidateForAutoProcess(master, details, ref err))
                return false;
            // Approval repeats the header and ValidateForAutoProcess checks but not the
            // item-validity check that runs on save.
            return base.ValidateBeforeApprove(master, details, ref err, focus);
        }
        #endregion

        #region 校验单据头
        /// <summary>
        /// 校验单据头
        /// </summary>
        /// <param name="model">单据头对象</param>
        /// <param name="message">验证信息</param>
        /// <returns>结果</returns>
        public override bool ValidateMaster(t_im_sheet_master model, ref string message)
        {
            // Both header checks run even after the first one fails, so the caller can receive
            // both problems at once, one per line.
            var sb = new StringBuilder();
            // smsg is shared by the two checks; it is appended only when the check that just ran
            // returned false, so a message left over from CheckStock is never reported a second
            // time for CheckOrderMan.
            var smsg = "";
            //校验发货分店和申请分店
            if (!CheckStock(model, ref smsg))
                sb.AppendLine(smsg);
            //校验申请人
            if (!CheckOrderMan(model.order_man, ref smsg))
                sb.AppendLine(smsg);
            // message is left unchanged when the header is valid.
            if (sb.Length > 0)
            {
                message = sb.ToString();
                return false;
            }
            return true;
        }

        /// <summary>
        /// 批量录入明细前校验
        /// </summary>
        /// <param name="param">参数</param>
        /// <param name="err">错误信息</param>
        /// <returns>结果</returns>
        public override bool ValidateBeforeBatchInputDetails(Dictionary<string, object> param, ref string err)
        {
            string dBranchNo = (dynamic)(param.ContainsKey("dBranchNo") ? param["dBranchNo"] : "");
            string branchNo = (dynamic)(param.ContainsKey("branchNo") ? param["branchNo"] : "");
            // The result depends only on the base check; the two branch numbers read above do not
            // affect it.
            if (!base.ValidateBeforeBatchInputDetails(param, ref err))
            {
                return false;
            }
            return true;
        }
        #endregion

        #region 内部方法
        /// <summary>
        /// 校验发货分店和申请分店
        /// </summary>
        /// <param name="master">单据头</param>
        /// <param name="message">提示信息</param>
        /// <returns>结果</returns>
        bool CheckStock(t_im_sheet_master master, ref string message)
        {
            // The messages report branch_no as 发货分店 and d_branch_no as 申请分店; every check below
            // returns at its first failure, so only one message comes back from this method.
            var brNo = master.branch_no;
            var dBrNo = master.d_branch_no;
            #region 申请分店
            #region 申请分店非空校验
            if (string.IsNullOrWhiteSpace(brNo))
            {
                message = "发货分店编号为空!";
                return false;
            }
            // Length is measured after trimming: "0012 " passes with 4 characters, while "00123"
            // fails with 5.
            if (brNo.Trim().Length > 4)
            {
                message = "发货分店不对!";
                return false;
            }
            #endregion
            #region 发货分店非空校验
            if (string.IsNullOrWhiteSpace(dBrNo))
            {
                message = "申请分店编号为空!";
                return false;
            }
            #endregion
            #region 发货分店和申请分店相同校验
            // The comparison ignores surrounding spaces, so "001" and " 001 " count as the same
            // branch and are rejected.
            if (dBrNo.Trim() == brNo.Trim())
            {
                message = "申请分店和发货分店不能相同!";
                return false;
            }
            #endregion
            #region 如果申请分店和发货分店均为加盟店则进行校验
            // From here branch_no must resolve to an existing branch that is open, is not a sample
            // branch, and has a trade_type of "3" or "8"; any other value, including null, fails.
            var dbBranch = _branchSrv.GetOnlyBranch(brNo.Trim());
            if (dbBranch == null)
            {
                message = string.Format("分店【{0}】不存在!", brNo.Trim());
                return false;
            }
            if (_branchSrv.CheckIsClose(dbBranch))
            {
                message = string.Format("分店【{0}】已关闭，禁止发生业务!", dbBranch.branch_no);
                return false;
            }
            if (_branchSrv.CheckIsSampleBranch(dbBranch))
            {
                message = string.Format("分店【{0}】是试用品分店，禁止发生业务!", dbBranch.branch_no);
                return false;
            }
            if (dbBranch.trade_type != "3" && dbBranch.trade_type != "8")
            {
                message = "申请分店必须是自营店和加盟店!";
                return false;
            }
            #endregion
            #endregion
            #region 发货分店
            var dbAppBranch = _branchSrv.GetOnlyBranch(dBrNo.Trim());
            if (dbAppBranch == null)
            {
                message = string.Format("分店【{0}】不存在!", dBrNo.Trim());
                return false;
            }
            //参数允许连锁门店之间进行店间直调
            var para_TransferInChainStores = _apSetSrv.TransferInChainStores();
            // This rule applies only when both branches have trade_type "8" and
            // TransferInChainStores returns false; a pair of "3" branches, or a "3" with an "8",
            // is not affected. It runs before d_branch_no's own trade_type is checked, so a
            // failing "8" pair gets this message rather than the generic one.
            if (dbAppBranch.trade_type == dbBranch.trade_type && dbBranch.trade_type == "8" && para_TransferInChainStores == false)
            {
                message = "加盟店之间不能进行店间直调!";
                return false;
            }
            if (dbAppBranch.trade_type != "3" && dbAppBranch.trade_type != "8")
            {
                message = "发货分店必须是自营店和加盟店!";
                return false;
            }
            if (_branchSrv.CheckIsClose(dbAppBranch))
            {
                message = string.Format("分店【{0}】已关闭，禁止发生业务!", dbAppBranch.branch_no);
                return false;
            }
            if (_branchSrv.CheckIsSampleBranch(dbAppBranch))
            {
                message = string.Format("分店【{0}】是试用品分店，禁止发生业务!", dbAppBranch.branch_no);
                return false;
            }
            #endregion
            return true;
        }
        /// <summary>
        /// 校验申请人
        /// </summary>
        /// <param name="manNo">操作员编号</param>
        /// <param name="message">提示信息</param>
        /// <returns>结果</returns>
        bool CheckOrderMan(string manNo, ref string message)
        {
            // A blank or all-space operator number is accepted without a lookup, so the requester
            // is optional; only a filled-in value must name an existing operator who is not
            // blocked.
            if (string.IsNullOrEmpty(manNo) || string.IsNullOrEmpty(manNo.Trim()))
            {
                return true;
            }
            var dbOper = _operSrv.GetOperator(manNo.Trim());
            if (dbOper == null)
            {
                message = string.Format("申请人【{0}】不存在!", manNo.Trim());
                return false;
            }
            if (_operSrv.CheckIsBlockUp(dbOper))
            {
                message = string.Format("申请人【{0}】已停用！", manNo.Trim());
                return false;
            }
            return true;
        }
        /// <summary>
        /// 校验主供应商
        /// </summary>
        /// <param name="master">单据主信息</param>
        /// <param name="details">单据明细</param>
        /// <param name="err">错误信息</param>
        /// <returns>结果</returns>
        bool ValidateMainSupply(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err)
        {
            // These are inner joins: detail lines whose item_no has no row in t_bd_item_info, or
            // whose item's main_supcust has no row in t_bd_supcust_info, drop out and so never
            // cause a failure.
            var dbSup = from d in details
                        join i in _rep.t_bd_item_info on d.item_no equals i.item_no
                        select new { d, i };
            // A line fails only when its item's main supplier record has supcust_flag "S" and a
            // number different from the trimmed header supcust_no; records with other flags are
            // ignored.
            var list = dbSup.Join(_rep.t_bd_supcust_info, a => a.i.main_supcust, s => s.supcust_no, (a, s) => new { a, s })
                .Where(a => a.s.supcust_flag == "S" && a.s.supcust_no != master.supcust_no.Trim())
                .Select(cxz => new { itemNo = cxz.a.d.item_no })
                .ToList();
            if (list != null && list.Count > 0)
            {
                string itemNo = "";
                // Builds a comma list of the failing item numbers. For example, items A and B give
                // "A,B,", and Trim(',') below removes the trailing comma to give "A,B"; an item
                // that appears on two lines is listed twice.
                foreach (var data in list)
                {
                    itemNo = itemNo + data.itemNo + ",";
                }
                err = string.Format("商品[{0}]的主供应商与选择的供应商不一致!", itemNo.Trim(','));
                return false;
            }
            return true;
        }

        /// <summary>
        /// 判断商品是否有效
        /// </summary>
        /// <param name="master">单据头</param>
        /// <param name="details">单据明细</param>
        /// <param name="err">错误信息</param>
        /// <param name="focus">错误记录</param>
        /// <returns>结果</returns>
        bool IsHaveInvalidItemNo(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err, FocusHelper focus = null)
        {
            // Runs CheckValidateItemNo twice over the same lines, first with branch_no and then
            // with branch_flag. The second call runs only if the first returned false, and a true
            // from either call makes this method return true.
            if (CheckValidateItemNo(master.branch_no, details, ref err, focus: focus))
            {
                return true;
            }
            if (CheckValidateItemNo(master.branch_flag, details, ref err, focus: focus))
            {
                return true;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Plain data holder with public fields and no behaviour: an item record, a string flag and
        /// a decimal quantity.
        /// </summary>
        private class PODetailInfo
        {
            /// <summary>
            /// 组合商品
            /// </summary>
            public t_bd_item_info combsplit;
            /// <summary>
            /// 特价标识
            /// </summary>
            public string sale_flag;
            /// <summary>
            /// 数量
            /// </summary>
            public decimal item_qty;
        }
    }
}
