/*
 * Checks sheets that move stock from an out-warehouse (branch_no) to a receiving branch
 * (d_branch_no) before a new save, an update save and approval, and returns false with a message
 * at the first stage that fails. Each entry point calls ValidateMaster, then CheckVoucherSheet,
 * and only then the base validator. Approval also runs ValidateStockTarget and
 * ValidateWhenStockZero in between. The service and repository fields are created with each
 * validator instance and shared by every check.
 */
using EVMETOR.ESHOP5.Common;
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
using System.Collections;
using System.Linq;
using System.Text;

namespace EVMETOR.ESHOP5.Domain.DCM.Implement
{
    public partial class MDValidator : BaseFSBusinessValidator<t_im_sheet_master, t_im_sheet_detail>, IMDValidator
    {
        private ISupplyService _supSrv = new SupplyService();
        private IOperService _operSrv = new OperService();
        private IBranchService _branchSrv = new BranchService();
        private IPOSetting _poSetSrv = new POSetting();
        private IMDSetting _mdSetSrv = new MDSetting();
        /// <summary>
        /// Repository used for the referenced-sheet lookups, the stock-target query and the
        /// main-supplier joins below.
        /// </summary>
        private EvmetorRepository _rep = new EvmetorRepository();

        /// <summary>
        /// The base check runs only after the master and referenced-sheet checks pass, so err holds
        /// the message of the first stage that failed.
        /// </summary>
        public override bool ValidateBeforeNewSave(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err, FocusHelper focus)
        {
            if (!this.ValidateMaster(master, ref err))
            {
                return false;
            }
            //单据引用
            if (!CheckVoucherSheet(master, ref err))
            {
                return false;
            }
            return base.ValidateBeforeNewSave(master, details, ref err, focus);
        }

        /// <summary>
        /// Same order as a new save; the added, updated and deleted detail lists are only passed on
        /// to the base validator.
        /// </summary>
        public override bool ValidateBeforeUpdateSave(t_im_sheet_master master, IList<t_im_sheet_detail> details, IList<t_im_sheet_detail> addedDetails, IList<t_im_sheet_detail> updatedDetails, IList<t_im_sheet_detail> deletedDetails, ref string err, FocusHelper focus)
        {
            if (!this.ValidateMaster(master, ref err))
            {
                return false;
            }

            //单据引用
            if (!CheckVoucherSheet(master, ref err))
            {
                return false;
            }

            return base.ValidateBeforeUpdateSave(master, details, addedDetails, updatedDetails, deletedDetails, ref err, focus);
        }

        /// <summary>
        /// Approval checks the stock target against the out-warehouse, then the zero-stock rules on
        /// the details, after the checks that saving also runs.
        /// </summary>
        public override bool ValidateBeforeApprove(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err, FocusHelper focus)
        {
            if (!this.ValidateMaster(master, ref err))
            {
                return false;
            }
            //单据引用
            if (!CheckVoucherSheet(master, ref err))
            {
                return false;
            }

            if (!ValidateStockTarget(master, master.branch_no, ref err))
            {
                return false;
            }

            //零库存检查
            if (!this.ValidateWhenStockZero(master, details, ref err))
            {
                return false;
            }

            return base.ValidateBeforeApprove(master, details, ref err, focus);
        }

        /// <summary>
        /// 验证主表
        /// </summary>
        /// <param name="model"></param>
        public override bool ValidateMaster(t_im_sheet_master model, ref string message)
        {
            // Both checks run even when the first one fails, and each failure message goes on its
            // own line, so the user sees warehouse and shipper problems together. message is left
            // unchanged on success.
            StringBuilder strbErr = new StringBuilder();
            string err = "";
            if (!CheckStock(model, ref err))
            {
                strbErr.AppendLine(err);
            }
            if (!CheckOrderMan(model.order_man, ref err))
            {
                strbErr.AppendLine(err);
            }
            if (strbErr.Length > 0)
            {
                message = strbErr.ToString();
                return false;
            }
            else
            {
                return true;
            }

        }

        /// <summary>
        /// 批量录入明细前验证
        /// </summary>
        /// <param name="param"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        public override bool ValidateBeforeBatchInputDetails(Dictionary<string, object> param, ref string err)
        {
            // A missing key gives an empty string; a value that is present but not a string would
            // make the cast throw.
            string qStockNo = (string)(param.ContainsKey("dBranchNo") ? param["dBranchNo"] : "");
            string branchNo = (string)(param.ContainsKey("branchNo") ? param["branchNo"] : "");

            // The result rests on the base validator alone.
            if (!base.ValidateBeforeBatchInputDetails(param, ref err))
            {
                return false;
            }

            return true;
        }

        #region 库存验证方法集

        /// <summary>
        /// Returns a deferred query that runs only when enumerated; an empty itemNos list matches
        /// no rows.
        /// </summary>
        private IQueryable<t_im_stock_target> GetItemsStockTarget(List<string> itemNos, string branchNo)
        {
            return from p in _rep.t_im_stock_target
                   where itemNos.Contains(p.item_no) && p.branch_no == branchNo
                   select p;
        }

        #endregion

        #region 私有函数集
        /// <summary>
        /// 验证出入仓库
        /// </summary>
        private bool CheckStock(t_im_sheet_master master, ref string message)
        {
            // pStockNo is the out-warehouse code and qStockNo is the receiving branch code; both
            // must be non-blank.
            string pStockNo = master.branch_no;
            string qStockNo = master.d_branch_no;
            if (string.IsNullOrWhiteSpace(pStockNo))
            {
                message = "调出仓库编号为空!";
                return false;
            }
            if (string.IsNullOrWhiteSpace(qStockNo))
            {
                message = "收货分店编号为空!";
                return false;
            }
            // The first four characters of a warehouse code are compared with the branch code. For
            // example, warehouse "0001A" with receiving branch "0001" is rejected. Warehouse codes
            // shorter than four characters skip this check.
            if (pStockNo.Trim() != null && pStockNo.Trim().Length >= 4)
            {
                if (qStockNo.Trim() == pStockNo.Trim().Substring(0, 4))
                {
                    message = "调出仓库所在分店和收货分店不能相同!";
                    return false;
                }
            }
            // The warehouse is looked up with GetBranch and the receiving branch with
            // GetOnlyBranch. Codes are trimmed before every lookup and in every message.
            t_bd_branch_info pBranch = _branchSrv.GetBranch(pStockNo.Trim());
            if (pBranch == null)
            {
                message = string.Format("仓库【{0}】不存在!", pStockNo.Trim());
                return false;
            }
            // The warehouse is rejected if it is closed or is a sample-goods warehouse before the
            // receiving branch is loaded.
            if (_branchSrv.CheckIsClose(pBranch))
            {
                message = string.Format("仓库【{0}】已关闭，禁止发生业务!", pBranch.branch_no);
                return false;
            }

            if (_branchSrv.CheckIsSampleBranch(pBranch))
            {
                message = string.Format("仓库【{0}】是试用品仓库，禁止发生业务!", pBranch.branch_no);
                return false;
            }
            t_bd_branch_info qBranch = _branchSrv.GetOnlyBranch(qStockNo.Trim());
            if (qBranch == null)
            {
                message = string.Format("分店【{0}】不存在!", qStockNo.Trim());
                return false;
            }

            // Going by the message, trade_type "8" marks franchise branches. The transfer is
            // refused only when both sides have it.
            if (qBranch.trade_type == pBranch.trade_type && pBranch.trade_type == "8")
            {
                message = "加盟店之间不能进行直调出库!";
                return false;
            }

            if (_branchSrv.CheckIsClose(qBranch))
            {
                message = string.Format("分店【{0}】已关闭，禁止发生业务!", qBranch.branch_no);
                return false;
            }
            if (_branchSrv.CheckIsSampleBranch(qBranch))
            {
                message = string.Format("分店【{0}】是试用品分店，禁止发生业务!", qBranch.branch_no);
                return false;
            }

            return true;
        }
        /// <summary>
        /// 发货人
        /// </summary>
        /// <param name="manNo"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private bool CheckOrderMan(string manNo, ref string message)
        {
            // A blank shipper is accepted, so the field is optional. A shipper that is given must
            // exist and must not be blocked.
            if (String.IsNullOrWhiteSpace(manNo))
            {
                return true;
            }
            t_sys_operator qEmp = _operSrv.GetOperator(manNo.Trim());
            if (qEmp == null)
            {
                message = string.Format("发货人【{0}】不存在!", manNo.Trim());
                return false;
            }

            if (_operSrv.CheckIsBlockUp(qEmp))
            {
                message = string.Format("发货人【{0}】已停用！", manNo.Trim());
                return false;
            }
            return true;
        }

        /// <summary>
        /// 选择引用单据
        /// </summary>
        /// <param name="master"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private bool CheckVoucherSheet(t_im_sheet_master master, ref string message)
        {
            // An empty voucher number means no sheet is referenced, and the check passes.
            string voucherSheet = master.voucher_no.Trim();
            if (!string.IsNullOrEmpty(voucherSheet))
            {
                // The two-character prefix decides which table is searched. Any prefix other than
                // DY or AP passes without a lookup.
                string fix = voucherSheet.Substring(0, 2); //DY,AP
                switch (fix)
                {

                    case "DY"://请货单
                        // A DY voucher must still exist in t_pm_sheet_master. Going by the
                        // message, order_status "3" means it was terminated.
                        t_pm_sheet_master pm = this._rep.t_pm_sheet_master.FirstOrDefault(t => t.sheet_no == voucherSheet);
                        if (pm == null)
                        {
                            message = "引用要货单已被删除！";
                            return false;
                        }
                        else if (pm.order_status == "3")
                        {
                            message = "引用要货单已终止！";
                            return false;
                        }
                        break;
                    case "AP"://要货调剂
                        // An AP voucher is looked up among sheets of this same master type, with
                        // the same existence and status "3" rules.
                        t_im_sheet_master im = this._rep.t_im_sheet_master.FirstOrDefault(t => t.sheet_no == voucherSheet);
                        if (im == null)
                        {
                            message = "引用要货单已被删除！";
                            return false;
                        }
                        else if (im.order_status == "3")
                        {
                            message = "引用要货单已终止！";
                            return false;
                        }
                        break;

                }

            }
            return true;
        }

        /// <summary>
        /// Flags each detail item whose main supplier is an "S"-flagged supplier other than the
        /// master's supcust_no. Items with no item record, or whose main supplier is not flagged
        /// "S", pass.
        /// </summary>
        private bool ValidateMainSupply(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err)
        {
            var dd = from d in details
                     join i in _rep.t_bd_item_info on d.item_no equals i.item_no
                     select new { d, i };

            var ss = from a in dd
                     join s in _rep.t_bd_supcust_info on a.i.main_supcust equals s.supcust_no
                     where s.supcust_flag == "S" && s.supcust_no != master.supcust_no.Trim()
                     select new { itemNo = a.d.item_no };

            var gd = ss.ToList();

            if (gd != null && gd.Count > 0)
            {
                string itemNos = "";
                foreach (var g in gd)
                {
                    // For example, mismatched items A and B build "A,B," and the trailing comma is
                    // trimmed in the message.
                    itemNos = itemNos + g.itemNo + ",";
                }
                err = string.Format("商品[{0}]的主供应商与选择的供应商不一致!", itemNos.Trim(','));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Holds an item record with a sale flag and a quantity.
        /// </summary>
        private class PODetailInfo
        {
            public t_bd_item_info combsplit;

            public string sale_flag;

            public decimal item_qty;
        }
        /// <summary>
        /// Pairs an item number with a quantity that may be null.
        /// </summary>
        private class ItemQtyModel
        {
            public string item_no { get; set; }
            public decimal? real_qty { get; set; }
        }
        #endregion
    }
}
