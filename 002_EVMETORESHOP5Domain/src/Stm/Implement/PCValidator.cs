/*
 * Checks price-flow sheets before they are saved new, saved after edits, or approved, and reports
 * the first failure through the ref error string. Every path starts with the master check, which
 * validates the branch against BranchService data and the logged-in user's context. Updates and
 * approvals also require a sheet number and at least one detail row unless the sheet is flagged as
 * imported. They then re-read the stored sheet to reject deleted or already approved ones. Finally
 * they reject detail rows whose items are discontinued, setting the focus to the first such item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Domain.Stm.Contract;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.PublicComponent;
using EVMETOR.ESHOP5.Domain.Bas.Contract;
using EVMETOR.ESHOP5.Domain.Bas.Implement;

namespace EVMETOR.ESHOP5.Domain.Stm.Implement {
    public class PCValidator:BaseBusinessValidator<t_pc_price_flow_master,t_pc_price_flow_detail>,IPCValidator {

        /// <summary>
        /// Provides the branch lookup and closed-state test that checkCustomer relies on.
        /// </summary>
        private IBranchService _cusSrv = new BranchService();
        private EvmetorRepository _rep = new EvmetorRepository();
        /// <summary>
        /// New sheets only get the branch check; no detail, stored-sheet or item checks run here.
        /// </summary>
        public override bool ValidateBeforeNewSave(t_pc_price_flow_master master, IList<t_pc_price_flow_detail> details, ref string err, FocusHelper focus) {
            //验证主表
            if (!ValidateMaster(master, ref err)) return false;
            return true;
        }
       
        public override bool ValidateBeforeUpdateSave(t_pc_price_flow_master master, IList<t_pc_price_flow_detail> details, IList<t_pc_price_flow_detail> addedDetails, IList<t_pc_price_flow_detail> updatedDetails, IList<t_pc_price_flow_detail> deletedDetails, ref string err, FocusHelper focus) {
            //验证主表
            if (!ValidateMaster(master, ref err)) return false;
          
            if (string.IsNullOrEmpty(master.sheet_no)) {
                err = "单据号为空！"; return false;
            }
            // Detail rows may be empty only when import_flag is exactly "1"; null, empty or any
            // other value requires at least one row.
            if (string.IsNullOrEmpty(master.import_flag) || master.import_flag != "1") {
                if (details.Count <= 0) {
                    err = "明细数据不能为空，请输入！";
                    return false;
                }
            }
            // Re-reads the stored master by sheet number, so a sheet that was deleted or approved
            // after it was opened is rejected before any detail checks.
            var maysheet = this._rep.Query<t_pc_price_flow_master, string>(e => e.sheet_no == master.sheet_no, e => e.sheet_no, true).FirstOrDefault();
            if (maysheet == null) { err = "单据已被删除，请刷新！"; return false; }
            if (maysheet.approve_flag == "1") { err = "单据已被审核，请重新打开单据！"; return false; }
         
            var lstDic = new List<t_pc_price_flow_detail>();
          
            // Updated rows go through CheckDeletedDetails first and then the discontinued-item
            // check; the first failure ends validation.
            if (updatedDetails != null && updatedDetails.Count > 0) {
                if (!CheckDeletedDetails(master.sheet_no, updatedDetails.ToList<t_pc_price_flow_detail>(), out lstDic, ref err, focus)) return false;
                //验证商品
                if (!this.CheckValidateItemNo(master, updatedDetails, ref err, focus)) return false;
            }
            // All current rows are checked for discontinued items as well, so a row present in
            // both lists is checked twice.
            if (details != null && details.Count > 0) {
                //验证商品
                if (!this.CheckValidateItemNo(master, details, ref err, focus)) return false;
            }
            return true;
        }
       
        /// <summary>
        /// Approval repeats the update checks but passes all detail rows, not just updated ones, to
        /// CheckDeletedDetails.
        /// </summary>
        public override bool ValidateBeforeApprove(t_pc_price_flow_master master, IList<t_pc_price_flow_detail> details, ref string err, FocusHelper focus) {
            //验证主表
            if (!ValidateMaster(master, ref err)) return false;
            if (string.IsNullOrEmpty(master.sheet_no)) {
                err = "单据号为空！"; return false;
            }
            if (string.IsNullOrEmpty(master.import_flag) || master.import_flag != "1") {
                if (details.Count <= 0) {
                    err = "明细数据不能为空，请输入！";
                    return false;
                }
            }
            var maysheet = this._rep.Query<t_pc_price_flow_master, string>(e => e.sheet_no == master.sheet_no, e => e.sheet_no, true).FirstOrDefault();
            if (maysheet == null) { err = "单据已被删除，请刷新！"; return false; }
            if (maysheet.approve_flag == "1") { err = "单据已被审核，请重新打开单据！"; return false; }
            var lstDic = new List<t_pc_price_flow_detail>();
            if (details != null && details.Count > 0) {
                if (!CheckDeletedDetails(master.sheet_no, details.ToList<t_pc_price_flow_detail>(), out lstDic, ref err, focus)) return false; 
            }
            if (!this.CheckValidateItemNo(master, details, ref err, focus)) return false;
            return true;
        }

        /// <summary>
        /// Failures are gathered line by line in a StringBuilder, so message ends with a line break
        /// when it is set.
        /// </summary>
        public override bool ValidateMaster(t_pc_price_flow_master master, ref string message) {
            var sb = new StringBuilder();
            string err = "";
            if (!this.checkCustomer(master.branch_no, ref err)) {
                sb.AppendLine(err);
            }
            if (sb.Length > 0) {
                message = sb.ToString();
                return false;
            }
            return true;
        }

        private bool checkCustomer(string branch_no, ref string err) {
            // A whitespace-only branch number counts as empty, so no lookup is attempted.
            if (string.IsNullOrWhiteSpace(branch_no)) {
                err = "分店编号为空!";
                return false;
            }
            var customerMap = this._cusSrv.GetBranchInfo(branch_no);
            if (customerMap == null) {
                err = string.Format("分店[{0}]不存在!", branch_no.Trim());
                return false;
            }
            if (this._cusSrv.CheckIsClose(customerMap)) {
                err = string.Format("分店【{0}】已关闭，禁止发生任何业务！", customerMap.branch_no);
                return false;
            }
            // trade_type is accepted when it occurs anywhere in "0|1|2|3|8": for example "3" is
            // found at index 6 and passes, while "5" gives -1 and fails.
            if ("0|1|2|3|8".IndexOf(customerMap.trade_type) == -1) {
                err = string.Format("分店【{0}】不存在或没有权限！", customerMap.branch_no);
                return false;
            }
            //分店权限验证
            var curUserBranchNo = GlobalContext.Gvar.LoginBranchNo;
            bool isAreaOper = GlobalContext.Gvar.IsAreaOper;
            string areaNo = GlobalContext.Gvar.CBranchAearNo;
            string curUserHeader = GlobalContext.Gvar.BranchHeader;
            string curUserTradeType = GlobalContext.Gvar.TradeType;
            // For example, areaNo "01" admits a branch whose trimmed class number is "0103" but
            // rejects "0203".
            if (isAreaOper && !string.IsNullOrEmpty(areaNo)) {
                // Substring throws if the trimmed class number is shorter than the area number;
                // the comparison is against the trimmed areaNo.
                if (customerMap.branch_clsno.Trim().Substring(0, areaNo.Trim().Length) != areaNo.Trim()) {
                    err = string.Format("分店【{0}】不存在或没有权限！", customerMap.branch_no);
                    return false;
                }
            } else {
                // Login branch "0000" skips the check. Otherwise && binds before ||, so the branch
                // fails if its number does not start with the first four characters of the login
                // branch number. It also fails if the user's trade type is "1" and the branch
                // headers differ. For example, login "0012" admits branch "001205" only when that
                // header condition holds.
                if (curUserBranchNo != "0000") {
                    if (curUserTradeType == "1" && customerMap.branch_header != curUserHeader || !customerMap.branch_no.StartsWith(curUserBranchNo.Substring(0, 4))) {
                        err = string.Format("分店【{0}】不存在或没有权限！", customerMap.branch_no);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 校验单品(淘汰)：按商品档案（t_bd_item_info）的 sale_flag 判断，"2" 为淘汰。
        /// 没有淘汰商品返回 true；有则返回 false，err 列出淘汰的商品
        /// </summary>
        private bool CheckValidateItemNo(t_pc_price_flow_master master, IList<t_pc_price_flow_detail> details, ref string err, FocusHelper focus) {
            // Duplicate item numbers in the details don't repeat results, because the list is used
            // only as a Contains filter.
            var itemNos = details.Select(d => d.item_no).ToList();
            // Item numbers with no row in t_bd_item_info are not matched and so are not reported
            // here.
            var saleoutItem = _rep.t_bd_item_info.Where(i => itemNos.Contains(i.item_no) && i.sale_flag == "2").Select(i => i.item_no).ToList();
            if (saleoutItem.Count == 0) {
                return true;
            }
            err = string.Format("商品【{0}】已淘汰,禁止发生业务！", string.Join(",", saleoutItem.ToArray()));
            if (focus != null) {
                // Only the first discontinued item found is given focus, although the message
                // names all of them.
                focus.key = new Dictionary<string, string>() { { "item_no", saleoutItem[0] } };
                focus.field = "item_no";
            }
            return false;
        }
    }
}
