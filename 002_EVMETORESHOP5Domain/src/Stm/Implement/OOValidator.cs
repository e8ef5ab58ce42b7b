/*
 * Checks outbound stock sheets before they are saved as new, saved as an update, or approved. Each
 * of the three entry points runs the same checks in order and stops at the first failure, leaving
 * the reason in err: first the master's warehouse and handler, then items flagged as discontinued,
 * then the combination check, and finally the base validator. Approval adds a stock shortfall
 * check, but only for sheets whose db_no is "-". The warehouse rule in checkBranchStock is also
 * applied before batch detail input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Domain.Stm.Contract;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using Newtonsoft.Json;
using static EVMETOR.ESHOP5.PublicComponent.GlobalContext;
using EVMETOR.ESHOP5.Domain.Pur.Contract;
using EVMETOR.ESHOP5.Domain.Pur.Implement;
using EVMETOR.ESHOP5.Domain.Admin.Contract;
using EVMETOR.ESHOP5.Domain.Admin.Implement;
using EVMETOR.ESHOP5.Domain.Bas.Contract;
using EVMETOR.ESHOP5.Domain.Bas.Implement;

namespace EVMETOR.ESHOP5.Domain.Stm.Implement
{
    /// <summary>
    /// 出库单校验
    /// </summary>
    public partial class OOValidator : BaseFSBusinessValidator<t_im_sheet_master, t_im_sheet_detail>, IOOValidator
    {
        /// <summary>
        /// Each validator instance creates its own service and repository objects, and every query
        /// below reads through this one repository.
        /// </summary>
        private ISupplyService _supSrv = new SupplyService();
        private IOperService _operSrv = new OperService();
        private IBranchService _branchSrv = new BranchService();
        private IPOSetting _poSetSrv = new POSetting();
        private EvmetorRepository _rep = new EvmetorRepository();

        /// <summary>
        /// The master is checked before the details, so a bad warehouse or handler is reported
        /// before any lookup by item.
        /// </summary>
        public override bool ValidateBeforeNewSave(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err, FocusHelper focus)
        {
            if (!ValidateMaster(master, ref err))
                return false;

            if (!ValidateIsOrNotOutItems(master, details, ref err))
            { return false; }

            if (!ValidateForCombineSta(master, details, ref err)) return false;
            return base.ValidateBeforeNewSave(master, details, ref err, focus);
        }

        public override bool ValidateBeforeUpdateSave(t_im_sheet_master master, IList<t_im_sheet_detail> details, IList<t_im_sheet_detail> addedDetails, IList<t_im_sheet_detail> updatedDetails, IList<t_im_sheet_detail> deletedDetails, ref string err, FocusHelper focus)
        {
            if (!ValidateMaster(master, ref err))
                return false;
            if (!ValidateIsOrNotOutItems(master, details, ref err))
            { return false; }
            if (!ValidateForCombineSta(master, details, ref err)) return false;
            return base.ValidateBeforeUpdateSave(master, details, addedDetails, updatedDetails, deletedDetails, ref err, focus);
        }

        public override bool ValidateBeforeApprove(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err, FocusHelper focus)
        {
            if (!ValidateMaster(master, ref err))
                return false;
            if (!ValidateIsOrNotOutItems(master, details, ref err))
            { return false; }
            if (!ValidateForCombineSta(master, details, ref err)) return false;
            //验证是否有零库存发货的单据
            if (master.db_no == "-" && !ValidateWhenStockZero(master, details, ref err))
                return false;
            // The stock check runs only after all the common checks have passed, so a sheet with
            // an invalid master never gets as far as the stock query.
            return base.ValidateBeforeApprove(master, details, ref err, focus);
        }

        /// <summary>
        /// A PromptZero setting of "0" skips the check entirely. Otherwise each barcode quantity on
        /// this sheet is compared with the stock row for the same barcode in the master's branch.
        /// When some barcodes are short, err is set, and the setting decides the result: "1" lets
        /// the sheet pass and keeps the message as a warning, while "2" blocks it. With
        /// PromptZeroOnlyHQ set to "1", "2" blocks only branches whose number starts with "0000".
        /// Any other setting value passes with the message set.
        /// </summary>
        protected virtual bool ValidateWhenStockZero(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err)
        {
            string PromptZero = _poSetSrv.PromptZero();
            if (PromptZero != "0")
            {
                StringBuilder err1 = new StringBuilder();
                StringBuilder err2 = new StringBuilder();
                bool err3 = false;//存在库存不足的商品
                var IPSED = _rep.t_im_sheet_barcode_qty.Where(t => t.sheet_no == master.sheet_no);
                var branStk = _rep.t_im_barcode_stock.Where(p => p.branch_no == master.branch_no);
                // The join is a left join, so barcodes with no stock row in this branch are kept
                // with a null s and count as zero stock.
                var res = IPSED.GroupJoin(branStk, d => d.item_barcode, s => s.item_barcode, (d, ss) => new { d, ss })
                    .SelectMany(g => g.ss.DefaultIfEmpty(), (g, s) => new { g.d, s })
                    .Where(a => (a.d.qty ?? 0) > (a.s == null ? 0 : a.s.stock_qty ?? 0))
                    .Select(p => new { item_barcode = p.d.item_barcode, qty = p.d.qty })
                    .ToList();

                foreach (var p in res)
                {
                    // Only shortfalls with a positive requested quantity are listed. For example,
                    // a quantity of -1 against a stock of -5 passes the filter above but is not
                    // reported.
                    if (p.qty > 0 && p.qty != null)
                    {
                        err1.Append("商品[" + p.item_barcode + "]");
                        err1.AppendLine();
                        err3 = true;
                    }
                }
                if (err2.Length > 0)
                {
                    err2.Insert(0, "【系统设置】-【单据设置】开启负库存不允许出库,");
                    err2.Append("不存在,不允许出库！");
                    err = err2.ToString();
                    return false;
                }
                if (err3)
                {
                    err1.Append("库存不足！");
                    err = err1.ToString();
                    if (PromptZero == "1")
                    {
                        return true;
                    }
                    else if (PromptZero == "2")
                    {
                        // Example: with PromptZero "2" and OnlyHQ "1", branch "00001" is blocked,
                        // but branch "00101" returns true while err still holds the shortage text.
                        if (_poSetSrv.PromptZeroOnlyHQ() == "1")
                        {
                            if (master.branch_no.Substring(0, 4) == "0000")
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        #region 私有方法

        private class PODetailInfo
        {
            public t_bd_item_info combsplit;
            public string sale_flag;
            public decimal item_qty;
        }

        //验证数据合法性
        public override bool ValidateMaster(t_im_sheet_master model, ref string message)
        {

            // Both checks write into sb, so a sheet with a bad warehouse and a bad handler reports
            // both lines together rather than just the first.
            StringBuilder sb = new StringBuilder();
            string err = "";
            //出库仓库
            if (!CheckStock(model, ref err))
                sb.AppendLine(err);
            //经手人
            if (!CheckOrderMan(model.order_man, ref err))
                sb.AppendLine(err);

            if (sb.Length > 0)
            {
                message = sb.ToString();
                return false;
            }
            return true;
        }

        public override bool ValidateBeforeBatchInputDetails(Dictionary<string, object> param, ref string err)
        {
            // A missing "branchNo" key turns into an empty string, so the check below still runs
            // and fails with a message instead of skipping the warehouse check.
            var branchNo = (string)(param.ContainsKey("branchNo") ? param["branchNo"] : "");
            //仓库校验
            if (!checkBranchStock(branchNo, ref err))
            {
                return false;
            }
            if (!base.ValidateBeforeBatchInputDetails(param, ref err))
            {
                return false;
            }
            return true;
        }

        private bool checkBranchStock(string branchNo, ref string message)
        {
            // The branch must exist, be open, not be a sample branch, and have trade_type "5", and
            // these are tested in that order. The user's scope is checked last.
            t_bd_branch_info stock = _branchSrv.GetBranch(branchNo.Trim());
            if (stock == null)
            {
                message = string.Format("仓库【{0}】不存在!", branchNo.Trim());
                return false;
            }
            if (_branchSrv.CheckIsClose(stock))
            {
                message = string.Format("仓库【{0}】已关闭，禁止发生业务!", stock.branch_no);
                return false;
            }
            if (_branchSrv.CheckIsSampleBranch(stock))
            {
                message = string.Format("仓库【{0}】是试用品仓库，禁止发生业务!", stock.branch_no);
                return false;
            }
            //仓库权限
            string userStk = Gvar.LoginBranchNo;
            bool outFlag = Gvar.IsAreaOper;
            string outStk = Gvar.CBranchAearNo;
            if (stock.trade_type != "5")
            {
                message = string.Format("仓库【{0}】不存在或没有权限！", branchNo);
                return false;
            }
            else
            {
                // An area operator with an area code may only use branches whose class number
                // begins with that code. Any other user whose login branch does not start with
                // "0000" is limited to branch numbers that share the first four characters of the
                // login branch. For example, login "00120001" allows "00125" but not "00135".
                if (outFlag == true && !string.IsNullOrEmpty(outStk))
                {
                    if (stock.branch_clsno.Trim().Substring(0, outStk.Trim().Length) != outStk)
                    {
                        message = string.Format("仓库【{0}】不存在或没有权限！", branchNo);
                        return false;
                    }
                }
                else if (userStk.Substring(0, 4) != "0000" && !branchNo.StartsWith(userStk.Substring(0, 4)))
                {
                    message = string.Format("仓库【{0}】不存在或没有权限！", branchNo);
                    return false;
                }
            }
            return true;
        }
        private bool CheckStock(t_im_sheet_master master, ref string message)
        {
            string branch_no = master.branch_no;

            // The empty check comes before the lookup, so a blank branch produces "warehouse code
            // is empty" rather than "does not exist".
            if (String.IsNullOrEmpty(branch_no))
            {
                message = "仓库编码为空!";
                return false;
            }
            if (!checkBranchStock(branch_no, ref message))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 校验经手人
        /// </summary>
        /// <param name="manNo"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private bool CheckOrderMan(string manNo, ref string message)
        {
            // A blank or all-space handler is accepted, because the handler is optional. Only a
            // filled-in number has to exist and not be blocked.
            if (string.IsNullOrEmpty(manNo) || string.IsNullOrEmpty(manNo.Trim()))
            {
                return true;
            }
            var oper = _operSrv.GetOperator(manNo.Trim());
            if (oper == null)
            {
                message = string.Format("经手人【{0}】不存在!", manNo.Trim());
                return false;
            }
            if (_operSrv.CheckIsBlockUp(oper))
            {
                message = string.Format("经手人【{0}】已停用！", manNo.Trim());
                return false;
            }
            return true;
        }

        /// <summary>
        /// 检测日期
        /// </summary>
        /// <param name="date"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private bool CheckPayDate(DateTime date, ref string message)
        {
            // Only the date parts are compared, so any time today passes and any time yesterday
            // fails.
            DateTime pdate = date.Date;
            if (pdate.CompareTo(DateTime.Now.Date) < 0)
            {
                message = "付款日期不能早于当前日期！";
                return false;
            }
            return true;

        }

        /// <summary>
        /// 检测是否存在淘汰商品
        /// </summary>
        /// <returns></returns>
        private bool ValidateIsOrNotOutItems(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err)
        {
            var branchNo = master.branch_no;
            var itemNos = details.Select(c => c.item_no).ToList();
            // Price rows whose sale_flag is "2" count as discontinued for every branch sharing the
            // sheet branch's first four characters. So an item flagged in branch "00015" blocks a
            // sheet for branch "00012".
            var query = _rep.t_pc_branch_price.Where(c => c.sale_flag == "2" &&
                     c.branch_no.Substring(0, 4) == branchNo.Substring(0, 4) && itemNos.Contains(c.item_no));
            if (query.Count() > 0)
            {
                string noSales = "";
                foreach (var p in query)
                {
                    // One entry is added for each matching price row, so an item flagged in two
                    // branches of the same prefix appears twice in the list.
                    noSales += p.item_no + ",";
                }
                // The text is appended to err instead of replacing it, so anything already in err
                // stays in front of it.
                err += "存在淘汰商品（款号：" + noSales.TrimEnd(',') + "），不能保存";
                return false;
            }
            return true;
        }

        private bool ValidateMainSupply(t_im_sheet_master master, IList<t_im_sheet_detail> details, ref string err)
        {
            // Both joins are inner joins, so a detail with no item record, or an item whose main
            // supplier has no supplier record, is never reported.
            var detail = from d in details
                         join i in _rep.t_bd_item_info on d.item_no equals i.item_no
                         select new { d, i };

            var query = from a in detail
                        join s in _rep.t_bd_supcust_info on a.i.main_supcust equals s.supcust_no
                        select new { a, s };
            // Only suppliers flagged "S" are compared, and they are compared with the master's
            // supplier number after trimming. An item whose main supplier differs from the sheet's
            // supplier is listed once for each detail line it appears on.
            var itemnos = query.Where(a => a.s.supcust_flag == "S" && a.s.supcust_no != master.supcust_no.Trim()).Select(a => new { itemNo = a.a.d.item_no }).ToList();
            if (itemnos != null && itemnos.Count > 0)
            {
                string message = "";
                foreach (var p in itemnos)
                {
                    message = message + p.itemNo + ",";
                }
                err = string.Format("商品[{0}]的主供应商与选择的供应商不一致!", message.Trim(','));
                return false;
            }
            return true;
        }
        #endregion

    }
}
