/*
 * Adds database-backed business checks on top of BaseSheetValidator for sheets whose master and
 * detail types derive from BaseBusinessMaster and BaseBusinessDetail. Every query goes through the
 * single repository held in _rep, and system parameters are read through ConfigManager. Checks
 * report a problem by returning false (or, for CheckValidateItemNo, true) and writing a message
 * into the ref err or message argument; some also fill a FocusHelper so the caller can point at
 * the offending item_no. The stock checks share one path: SumQtyByItem totals quantities per
 * trimmed item_no, GetStockQty reads branch stock, and the two are compared item by item.
 */
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EVMETOR.ESHOP5.Domain.Core
{
    public class BaseBusinessValidator<TMaster, TDetail> : BaseSheetValidator<TMaster, TDetail>, IBusinessValidator<TMaster, TDetail>
       where TMaster : BaseBusinessMaster
       where TDetail : BaseBusinessDetail
    {
        /// <summary>
        /// One repository instance is created with the validator and used by every query in this
        /// class; it is protected, so subclasses can use it too.
        /// </summary>
        protected EvmetorRepository _rep = new EvmetorRepository();

        /// <summary>
        /// Deletion is rejected when the sheet number is empty, when no master row with that number
        /// exists any more, or when its approve_flag equals ApproveFlag.Approved. Only after these
        /// pass does the base class decide, and by default it accepts.
        /// </summary>
        public override bool ValidateBeforeDelete(string sheetNo, ref string err)
        {
            if (string.IsNullOrEmpty(sheetNo))
            {
                err = "单据号为空！";
                return false;
            }

            TMaster master = _rep.Query<TMaster, string>(e => e.sheet_no == sheetNo, e => e.sheet_no, true).FirstOrDefault();
            if (master == null)
            {
                err = "单据已被删除，请刷新！";
                return false;
            }

            if (master.approve_flag == ApproveFlag.Approved)
            {
                err = "单据已被审核，不允许删除该单据！";
                return false;
            }

            return base.ValidateBeforeDelete(sheetNo, ref err);
        }

        /// <summary>
        /// Returns false when any submitted line no longer exists in the database by flow_id; those
        /// lines are returned in deletdDetails and named in message.
        /// </summary>
        protected virtual bool CheckDeletedDetails(string sheetNo, List<TDetail> details, out List<TDetail> deletdDetails, ref string message, FocusHelper focus = null)
        {
            deletdDetails = new List<TDetail>();
            var ids = details.Select(e => e.flow_id).ToList();

            // The stored detail rows for all submitted flow_id values are loaded in one call.
            var existDetails = _rep.Query<TDetail, decimal?>(e => ids.Contains(e.flow_id), e => e.row_id, true).ToList();

            // A submitted line counts as deleted when no stored row has its flow_id.
            var notExistDetails = details.Where(d => !existDetails.Any(e => e.flow_id == d.flow_id)).ToList();
            // item_no values can repeat here when several missing lines carry the same item.
            var arr = notExistDetails.Select(e => e.item_no).ToArray();

            if (arr.Length > 0)
            {
                message = string.Format("商品【{0}】数据已被删除，请刷新！", string.Join(",", arr));
                deletdDetails.AddRange(notExistDetails);
                // Focus points at the first missing item only, even when several are listed in
                // message.
                if (focus != null)
                {
                    focus.key = new Dictionary<string, string>() { { "item_no", arr[0] } };
                    focus.field = "item_no";
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Default hook for batch detail input; it accepts everything unless a subclass overrides
        /// it.
        /// </summary>
        public virtual bool ValidateBeforeBatchInputDetails(Dictionary<string, object> param, ref string err)
        {
            return true;
        }

        private class ItemInfo
        {
            public string ItemNo { get; set; }
            public string SaleFlag { get; set; }
            public string MainSupply { get; set; }
        }

        private List<ItemInfo> GetItemInfo(List<string> itemNos)
        {
            List<ItemInfo> list = new List<ItemInfo>();

            var query = _rep.t_bd_item_info.Where(info => itemNos.Contains(info.item_no));
            var lq = query.Select(info => new ItemInfo() { ItemNo = info.item_no, SaleFlag = info.sale_flag, MainSupply = info.main_supcust });

            list = lq.ToList();
            return list;
        }

        /// <summary>
        /// Returns null when the parameter is missing or its value is empty, because
        /// ConfigManager.GetConfig is called without IsReturnModelIfNull.
        /// </summary>
        protected t_sys_system QueryByVarId(string varId)
        {
            return ConfigManager.GetConfig(varId);
        }

        /// <summary>
        /// When the parameter is absent and defaultVal is null, the result is an empty string
        /// rather than null, because ConfigDBContext.GetConfig substitutes it.
        /// </summary>
        protected string GetSystemValByVarId(string varId, string defaultVal = null)
        {
            return ConfigManager.GetDBConfig(varId, defaultVal);
        }

        /// <summary>
        /// Returns true and fills err when at least one detail item has sale_flag "2" in the branch
        /// price table for branchNo, and returns false when none does, so callers must treat true
        /// as the failing case. Items with no branch price row for that branch are never reported.
        /// Example: items A and B with only B at "2" give err naming B and focus on B.
        /// </summary>
        public bool CheckValidateItemNo(string branchNo,IList<TDetail> details, ref string err, FocusHelper focus = null)
        {
            //校验单品(淘汰) 
            var itemNos = details.Select(c => c.item_no).ToList();
            var infos = GetItemInfo(itemNos, branchNo);

            var saleoutItem = infos.Where(i => i.SaleFlag == "2").Select(e => e.ItemNo).ToList();
            if (saleoutItem.Count == 0)
            {
                return false;
            }

            var items = string.Join(",", saleoutItem.ToArray());
            err = string.Format("商品【{0}】已淘汰,禁止发生业务！", items);
            if (focus != null)
            {
                focus.key = new Dictionary<string, string>() { { "item_no", saleoutItem[0] } };
                focus.field = "item_no";
            }
            return true;
        }

        /// <summary>
        /// Reads sale_flag per item from t_pc_branch_price for a single branch; MainSupply is left
        /// null in this overload.
        /// </summary>
        private List<ItemInfo> GetItemInfo(List<string> itemNos, string branchNo)
        {
            List<ItemInfo> list = new List<ItemInfo>();

            var query = _rep.t_pc_branch_price.Where(info => itemNos.Contains(info.item_no) && info.branch_no == branchNo);
            var lq = query.Select(info => new ItemInfo() { ItemNo = info.item_no, SaleFlag = info.sale_flag});

            list = lq.ToList();
            return list;
        }
        
        /// <summary>
        /// 零库存检查（系统参数 prompt_zero）：0 关闭；1 库存不足只提示（err 有信息但返回 true）；
        /// 2 库存不足不允许通过，若 prompt_zero_OnlyHQ 为 "1" 则只对总部仓库（编号以 "0000" 开头）禁止
        /// </summary>
        public virtual bool ValidateWhenStockZero(TMaster master, IList<TDetail> details, ref string err)
        {
            string promptZero = ConfigManager.GetDBConfig("prompt_zero", "0");
            if (promptZero == "0")
            {
                return true;
            }
            var shortItems = GetOutOfStockItems(master.branch_no, details);
            if (shortItems.Count == 0)
            {
                return true;
            }
            err = string.Format("商品【{0}】库存不足！", string.Join(",", shortItems));
            // Example: with prompt_zero "2", prompt_zero_OnlyHQ "1" and branch "0101", a shortage
            // sets err but the method still returns true; a branch starting with "0000" returns
            // false.
            if (promptZero == "2")
            {
                // A null branch_no is treated as empty, so when the head-office-only switch is on,
                // such a sheet is never blocked.
                if (ConfigManager.GetDBConfig("prompt_zero_OnlyHQ", "0") != "1" || (master.branch_no ?? "").StartsWith("0000"))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 库存目标检查：取单据已保存的明细，按商品合计数量，与仓库 branchNo 的库存目标比较。
        /// branchNo 是单据的仓库（branch_no）时为出库，出库后库存不能低于库存目标下限；
        /// 否则为入库，入库后库存不能超过库存目标上限。下限、上限不大于 0 表示不控制
        /// </summary>
        public virtual bool ValidateStockTarget(TMaster master, string branchNo, ref string err)
        {
            // A sheet with no branch or an empty sheet_no passes without any check.
            if (string.IsNullOrEmpty(branchNo) || string.IsNullOrEmpty(master.sheet_no))
            {
                return true;
            }
            branchNo = branchNo.Trim();
            // Quantities come from the detail rows already stored for this sheet, not from
            // in-memory lines, so edits that have not been saved are not counted.
            var details = _rep.Query<TDetail, decimal?>(e => e.sheet_no == master.sheet_no, e => e.row_id, true).ToList();
            var qtys = SumQtyByItem(details);
            if (qtys.Count == 0)
            {
                return true;
            }
            var itemNos = qtys.Keys.ToList();
            var targets = _rep.t_im_stock_target.Where(t => t.branch_no == branchNo && itemNos.Contains(t.item_no)).ToList();
            if (targets.Count == 0)
            {
                return true;
            }
            var stocks = GetStockQty(branchNo, itemNos);
            // The direction is chosen by comparing branchNo with the sheet's own branch_no after
            // both are trimmed: if they are equal, stock leaves branchNo; otherwise it arrives
            // there.
            bool isOut = master.branch_no != null && master.branch_no.Trim() == branchNo;
            var overItems = new List<string>();
            foreach (var target in targets)
            {
                string itemNo = target.item_no.Trim();
                if (!qtys.ContainsKey(itemNo))
                {
                    continue;
                }
                decimal stock = stocks.ContainsKey(itemNo) ? stocks[itemNo] : 0;
                // Outbound example: stock 10, sheet quantity 8 and min_qty 5 give 10 - 8 = 2 < 5,
                // so the item is listed. Inbound example: stock 90, quantity 20 and max_qty 100
                // give 110 > 100. A null or non-positive limit skips the item, and missing stock
                // counts as 0.
                if (isOut && (target.min_qty ?? 0) > 0 && stock - qtys[itemNo] < target.min_qty)
                {
                    overItems.Add(itemNo);
                }
                else if (!isOut && (target.max_qty ?? 0) > 0 && stock + qtys[itemNo] > target.max_qty)
                {
                    overItems.Add(itemNo);
                }
            }
            if (overItems.Count > 0)
            {
                // Each call checks only one direction, so the message names either the lower or
                // the upper limit.
                err = isOut
                    ? string.Format("商品【{0}】出库后仓库【{1}】的库存低于库存目标下限！", string.Join(",", overItems), branchNo)
                    : string.Format("商品【{0}】入库后仓库【{1}】的库存超过库存目标上限！", string.Join(",", overItems), branchNo);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 明细数量按商品合计后大于仓库 branchNo 当前库存的商品；只算管理库存（item_stock 为 "1"）
        /// 且合计数量大于 0 的商品，没有库存记录的按 0 算
        /// </summary>
        protected List<string> GetOutOfStockItems(string branchNo, IList<TDetail> details)
        {
            var shortItems = new List<string>();
            var qtys = SumQtyByItem(details);
            if (string.IsNullOrEmpty(branchNo) || qtys.Count == 0)
            {
                return shortItems;
            }
            branchNo = branchNo.Trim();
            var itemNos = qtys.Keys.ToList();
            // Only items with item_stock "1" are candidates; the stored numbers are trimmed so
            // they match the trimmed keys from SumQtyByItem.
            var stockItems = _rep.t_bd_item_info.Where(i => itemNos.Contains(i.item_no) && i.item_stock == "1")
                .Select(i => i.item_no).ToList().Select(n => n.Trim()).ToList();
            var stocks = GetStockQty(branchNo, itemNos);
            foreach (var qty in qtys)
            {
                decimal stock = stocks.ContainsKey(qty.Key) ? stocks[qty.Key] : 0;
                // Example: a total of 5 against stock 3 is short; a total of 0 or less is never
                // short, whatever the stock.
                if (stockItems.Contains(qty.Key) && qty.Value > 0 && qty.Value > stock)
                {
                    shortItems.Add(qty.Key);
                }
            }
            return shortItems;
        }

        /// <summary>
        /// 按商品合计明细数量（real_qty 为空按 0）
        /// </summary>
        private static Dictionary<string, decimal> SumQtyByItem(IEnumerable<TDetail> details)
        {
            // Lines with a blank item_no are dropped, and lines for the same trimmed item are
            // added together; for example, two lines of A with 2 and 3 give A = 5.
            return details.Where(d => !string.IsNullOrWhiteSpace(d.item_no))
                .GroupBy(d => d.item_no.Trim())
                .ToDictionary(g => g.Key, g => g.Sum(d => d.real_qty ?? 0));
        }

        /// <summary>
        /// 仓库 branchNo 中各商品的当前库存（t_im_branch_stock）
        /// </summary>
        private Dictionary<string, decimal> GetStockQty(string branchNo, List<string> itemNos)
        {
            var rows = _rep.t_im_branch_stock.Where(s => s.branch_no == branchNo && itemNos.Contains(s.item_no))
                .Select(s => new { s.item_no, s.stock_qty }).ToList();
            // Several stock rows for the same trimmed item are summed. Items with no stock row are
            // absent from the dictionary, and callers use 0 for them.
            return rows.GroupBy(s => s.item_no.Trim())
                .ToDictionary(g => g.Key, g => g.Sum(s => s.stock_qty ?? 0));
        }
    }
}
