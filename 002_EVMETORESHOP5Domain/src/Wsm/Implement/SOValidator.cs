/*
 * Checks wholesale sales and return sheets (a master record plus its detail lines) before
 * approval, before a first save and before an update save. Each entry point runs its checks in a
 * fixed order and stops at the first failure, leaving a Chinese message in err for the caller. The
 * checks cover the customer's state, the member card, header data, the warehouse and the login's
 * right to use it, and the referenced voucher's status. They also check whether another unapproved
 * sheet already uses the same voucher, discontinued items and packing multiples. Approval calls
 * the base validator first, while both save paths call it last, after their own checks pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using EVMETOR.ESHOP5.Domain.Wsm.Contract;
using EVMETOR.ESHOP5.Domain.Bas.Contract;
using EVMETOR.ESHOP5.Domain.Bas.Implement;
using EVMETOR.ESHOP5.Domain.Vip.Implement;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.PublicComponent;

namespace EVMETOR.ESHOP5.Domain.Wsm.Implement
{
    public partial class SOValidator : BaseFSBusinessValidator<t_wm_sheet_master, t_wm_sheet_detail>, ISOValidator
    {

        /// <summary>
        /// Shared by every query in this class; one repository is created per validator instance
        /// and kept for its lifetime.
        /// </summary>
        private EvmetorRepository _rep = new EvmetorRepository();
        private ICustomerValidator custValid = new CustomerValidator();
        private WM_Valid_Helper validHelp = new WM_Valid_Helper();
        private IBranchService _branchSrv = new BranchService();

        /// <summary>
        /// Runs the base checks first, then the referenced voucher's state, then the customer's
        /// frozen and credit status, and finally the two stock-related checks from the other part
        /// of this partial class.
        /// </summary>
        public override bool ValidateBeforeApprove(t_wm_sheet_master master, IList<t_wm_sheet_detail> details, ref string err, FocusHelper focus)
        {
            if (!base.ValidateBeforeApprove(master, details, ref err, focus))
            {
                return false;
            }

            if (!ValidateVoucherSheetState(master, ref err))
            {
                return false;
            }

            // 验证客户的冻结状态和信誉额度
            if (custValid.ValidFrozenOrder(master.supcust_no))
            {
                err = string.Format("客户[{0}]已冻结业务！", master.supcust_no);
                return false;
            }

            // Here a true result from the credit check means the customer is over the limit, so
            // the sheet is rejected.
            if (custValid.ValidOverCredit(master.supcust_no))
            {
                err = string.Format("客户[{0}]信誉额度不足！", master.supcust_no);
                return false;
            }

            if (!UnApproveWhenOutOfStock(master, details, ref err))
            {
                return false;
            }
            if (!ValidateWhenStockZero(master, details, ref err))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The order matters for the message a user sees: customer and member first, then header
        /// and payment, then the voucher checks, the warehouse and the lines. DetailsValid runs
        /// only on this path, not on the update path.
        /// </summary>
        public override bool ValidateBeforeNewSave(t_wm_sheet_master master, IList<t_wm_sheet_detail> details, ref string err, FocusHelper focus)
        {
            // 验证客户
            if (!custValid.ValidActiveCustom(master.supcust_no))
            {
                err = string.Format("客户[{0}]不存在或无效!", master.supcust_no);
                return false;
            }
            // 验证会员
            if (!string.IsNullOrWhiteSpace(master.car_id))
            {
                // The card number is trimmed for the lookup, but the error shows the value as
                // entered.
                var vip = new VipMemberValidator().IsExisits(master.car_id.Trim());
                if (!vip)
                {
                    err = string.Format("会员[{0}]不存在或无效！", master.car_id);
                    return false;
                }
            }
            // 验证单头基础资料
            if (!validHelp.ValidMasterTitleInfo(master, ref err))
            {
                return false;
            }

            if (!validHelp.ValidPayWay(master, ref err))
            {
                return false;
            }
            // Checks that no other unapproved sheet already uses this voucher number, before
            // checking the voucher's own status.
            if (!ValidateVoucherNo(master, ref err))
            {
                return false;
            }

            //验证当前登录仓库
            if (!CheckStock(master, ref err))
            {
                return false;
            }

            if (!ValidateVoucherSheetState(master, ref err))
            {
                return false;
            }
            if (!ValidateForCombineSta(master, details, ref err))
            {
                return false;
            }

            // 验证单身
            if (!DetailsValid(details, ref err))
            {
                return false;
            }

            if (!ValidateForAutoProcess(master, details, ref err))
            {
                return false;
            }

            //商品包装率
            if (!CheckPackageRatio(details, ref err))
            {
                return false;
            }

            return base.ValidateBeforeNewSave(master, details, ref err, focus);
        }

        //验证商品是否已停售
        private bool DetailsValid(IList<t_wm_sheet_detail> details, ref string err)
        {
            //判断商品是否被修改成停售
            var itemNos = details.Select(d => d.item_no).ToArray();
            // Selects the item master rows for the sheet's item numbers that have sale_flag "1";
            // the error below treats such items as no longer on sale.
            var itmes = _rep.t_bd_item_info.Where(i => itemNos.Contains(i.item_no) && i.sale_flag == "1");
            var itemlist = itmes.ToList();
            if (itemlist.Count > 0)
            {
                // Aggregate joins the numbers with commas, so items A01 and B02 give "A01,B02".
                // The Count check above ensures the list is not empty, so Aggregate has at least
                // one element.
                err = string.Format("保存失败，商品[{0}]已停售！", itemlist.Select(c => c.item_no).Aggregate((s1, s2) => s1 + "," + s2));
                return false;
            }
            return true;
        }

        //商品包装率
        private bool CheckPackageRatio(IList<t_wm_sheet_detail> details, ref string err)
        {
            // Returns the first line whose quantity is not a whole multiple of its packing size. A
            // ratio of 1 is skipped, since every quantity is a multiple of 1. Example: quantity 25
            // with ratio 12 fails, 24 passes. A ratio of 0 is not set and is skipped.
            var itemQtyBeyond = details.FirstOrDefault(p => p.package_ratio != 0 && p.real_qty % p.package_ratio != 0 && p.package_ratio != 1);
            if (itemQtyBeyond != null)
            {
                // Only the first failing line is reported, even if several lines break the rule.
                err = "保存失败，商品" + itemQtyBeyond.item_no + "的数量【" + itemQtyBeyond.real_qty + "】不是其包装率【" + itemQtyBeyond.package_ratio + "】的倍数！";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the same checks as a new save except the discontinued-item check. The added,
        /// updated and deleted line lists are only passed on to the base validator.
        /// </summary>
        public override bool ValidateBeforeUpdateSave(t_wm_sheet_master master, IList<t_wm_sheet_detail> details, IList<t_wm_sheet_detail> addedDetails, IList<t_wm_sheet_detail> updatedDetails, IList<t_wm_sheet_detail> deletedDetails, ref string err, FocusHelper focus)
        {
            // 验证客户
            if (!custValid.ValidActiveCustom(master.supcust_no))
            {
                err = string.Format("客户[{0}]不存在或无效!", master.supcust_no);
                return false;
            }
            // 验证会员
            if (!string.IsNullOrWhiteSpace(master.car_id))
            {
                var vip = new VipMemberValidator().IsExisits(master.car_id.Trim());
                if (!vip)
                {
                    err = string.Format("会员[{0}]不存在或无效！", master.car_id);
                    return false;
                }
            }

            // 验证单头基础资料
            if (!validHelp.ValidMasterTitleInfo(master, ref err))
            {
                return false;
            }
            if (!validHelp.ValidPayWay(master, ref err))
            {
                return false;
            }
            if (!ValidateVoucherNo(master, ref err))
            {
                return false;
            }
            //验证当前登录仓库
            if (!CheckStock(master, ref err))
            {
                return false;
            }
            if (!ValidateVoucherSheetState(master, ref err))
            {
                return false;
            }
            if (!ValidateForCombineSta(master, details, ref err))
            {
                return false;
            }
            if (!ValidateForAutoProcess(master, details, ref err))
            {
                return false;
            }
            //商品包装率
            if (!CheckPackageRatio(details, ref err))
            {
                return false;
            }

            return base.ValidateBeforeUpdateSave(master, details, addedDetails, updatedDetails, deletedDetails, ref err, focus);
        }

        ///<summary>
        /// 判断引用的单据是否已被其他未审核单据引入
        /// </summary>
        public bool ValidateVoucherNo(t_wm_sheet_master master, ref string err)
        {
            // A blank or null voucher number skips the check and passes.
            if (!string.IsNullOrEmpty(master.voucher_no))
            {
                //销售订单
                var relSheet = _rep.t_wm_sheet_master.FirstOrDefault(t => t.sheet_no != master.sheet_no && t.voucher_no.Trim() == master.voucher_no.Trim() && t.approve_flag != "1");
                if (relSheet != null)
                {
                    var message1 = "";
                    var message2 = "";
                    // The labels depend on the sheet type; any type other than SO or RI leaves
                    // both labels empty in the message.
                    switch (master.trans_no)
                    {
                        case "SO":
                            message1 = "批发销售单";
                            // For SO sheets, a voucher number containing "SS" picks one
                            // source-order label, and any other number picks the second label.
                            if (master.voucher_no.Contains("SS")) { message2 = "批发订单"; }
                            else { message2 = "微店订单"; }
                            break;
                        case "RI":
                            message1 = "批发退货单";
                            message2 = "批发销售单";
                            break;
                    }
                    // Placeholder 2 is the shared voucher number and placeholder 3 is the other
                    // sheet holding it.
                    err = string.Format("{0}[{2}]已被其他{1}[{3}]引入，请先审核该单据！", message2, message1, master.voucher_no, relSheet.sheet_no);
                    return false;
                }

            }
            return true;
        }

        //验证是当前登录仓库
        public bool CheckStock(t_wm_sheet_master master, ref string err)
        {
            if (String.IsNullOrEmpty(master.branch_no))
            {
                err = "仓库不能为空!";
                return false;
            }

            // Warehouses with IsClose "1" are filtered out here and reported as missing.
            // SingleOrDefault throws if more than one row matches.
            var branch = _rep.t_bd_branch_info.SingleOrDefault(t => t.branch_no == master.branch_no && t.IsClose != "1");
            if (branch == null)
            {
                err = string.Format("仓库[{0}]不存在或无效！", master.branch_no);
                return false;
            }

            if (_branchSrv.CheckIsClose(branch))
            {
                err = string.Format("仓库【{0}】已关闭，禁止发生业务!", branch.branch_no); return false;
            }

            //试用品仓库禁止发生业务
            if (_branchSrv.CheckIsSampleBranch(branch))
            {
                err = string.Format("仓库【{0}】是试用品仓库，禁止发生业务!", branch.branch_no); return false;
            }

            // These values come from the logged-in session and decide which warehouses this user
            // may use.
            var _LoginBranchNo = GlobalContext.Gvar.LoginBranchNo;
            var _isOper = GlobalContext.Gvar.IsAreaOper;
            var _cBranchAearNo = GlobalContext.Gvar.CBranchAearNo;
            if (_isOper && !String.IsNullOrEmpty(_cBranchAearNo))
            {
                // For an area operator, the warehouse class number must begin with the trimmed
                // area code. For example, code "01" allows class "0103" and rejects "0201".
                if (!branch.branch_clsno.Trim().Substring(0, _cBranchAearNo.Trim().Length).Equals(_cBranchAearNo.Trim()))
                {
                    err = string.Format("仓库【{0}】不存在或没有权限！", branch.branch_no); return false;
                }
            }
            else
            {
                // Otherwise the first four characters of the login branch must prefix either the
                // warehouse number or its header. For example, login "1001" allows warehouse
                // "1001A".
                if (!branch.branch_no.StartsWith(_LoginBranchNo.Substring(0, 4)) && !branch.branch_header.StartsWith(_LoginBranchNo.Substring(0, 4)))
                {
                    err = string.Format("仓库【{0}】不存在或没有权限！", branch.branch_no); return false;
                }
            }
            return true;
        }

        ///<summary>
        /// 判断单据状态是否可以提交
        /// </summary>
        public bool ValidateVoucherSheetState(t_wm_sheet_master master, ref string err)
        {
            // The voucher number is looked up as a sheet number, first among sales sheets and then
            // among the order_bill_weixin orders.
            if (!string.IsNullOrEmpty(master.voucher_no))
            {
                //销售订单
                var relSheet = _rep.t_wm_sheet_master.FirstOrDefault(t => t.sheet_no == master.voucher_no.Trim());
                if (relSheet != null)
                {
                    // Status "2" means the referenced sheet is completed and "3" means it is
                    // terminated; each blocks the submission.
                    if (relSheet.order_status == "2") { err = "您所引用的单据" + relSheet.sheet_no + "已经完成！"; return false; }
                    if (relSheet.order_status == "3") { err = "您所引用的单据" + relSheet.sheet_no + "已经终止！"; return false; }
                }
                else
                {
                    var relSheet2 = _rep.t_order_bill_weixin.FirstOrDefault(t => t.sheet_no == master.voucher_no.Trim());
                    if (relSheet2 != null)
                    {
                        // Order rows are checked only when ver is "2"; rows with any other ver
                        // pass.
                        if (relSheet2.ver == "2")
                        {
                            // A blank IsDownload is set to "0" on the loaded row and then passes
                            // both checks below.
                            if (string.IsNullOrWhiteSpace(relSheet2.IsDownload)) { relSheet2.IsDownload = "0"; }

                            // IsDownload "1" means the order has already been taken into another
                            // sheet, and "2" means it has been cancelled.
                            if (relSheet2.IsDownload == "1") { err = "您所引用的单据" + relSheet2.sheet_no + "已经被引入！"; return false; }
                            if (relSheet2.IsDownload == "2") { err = "您所引用的单据" + relSheet2.sheet_no + "已经取消！"; return false; }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 根据系统变量ID查询对应系统设置
        /// </summary>
        private t_sys_system QueryByVarId(string varId)
        {
            // Reads a setting by its variable id through ConfigManager and returns the whole
            // setting row.
            return ConfigManager.GetConfig(varId, false);
        }

        /// <summary>
        /// 根据系统变量ID查询对应系统设置
        /// </summary>
        private string GetSystemValByVarId(string varId, string defaultVal = null)
        {
            // Reads the setting's value as a string and returns defaultVal when ConfigManager has
            // no value for the id.
            return ConfigManager.GetDBConfig<string>(varId, defaultVal);
        }

        private class C1
        {
            public string item_no { get; set; }
            public string comb_item_no { get; set; }
            public string item_barcode { get; set; }
            public decimal out_qty { get; set; }
            public decimal s_qty { get; set; }
            public decimal bs_qty { get; set; }
        }

        private class PODetailInfo
        {
            public t_bd_item_info combsplit;
            public string sale_flag;
            public decimal item_qty;
        }

    }
}
