/*
 * Adds one approval check. The sheet's system parameter decides whether the check runs; if it
 * does, the shared GetOutOfStockItems comparison against the master's branch decides whether
 * approval is refused.
 */
using EVMETOR.ESHOP5.Entity;
using System.Collections.Generic;

namespace EVMETOR.ESHOP5.Domain.Core
{
    /// <summary>
    /// Adds the out-of-stock approval check (UnApproveWhenOutOfStock) to BaseBusinessValidator.
    /// </summary>
    public class BaseFSBusinessValidator<TMaster, TDetail> : BaseBusinessValidator<TMaster, TDetail>
        where TMaster : BaseBusinessMaster
       where TDetail : BaseBusinessDetail
    {
        /// <summary>
        /// 库存不足时不允许审核：批发单据（t_wm_sheet_master）看系统参数 wm_stock_num，其他单据看
        /// do_stock_num；参数为 "1" 时，仓库（branch_no）库存不足的商品不允许审核
        /// </summary>
        public virtual bool UnApproveWhenOutOfStock(TMaster master, IList<TDetail> details, ref string err)
        {
            // Only a t_wm_sheet_master reads wm_stock_num, and every other master type reads
            // do_stock_num; any value other than "1" skips the check.
            string varId = master is t_wm_sheet_master ? "wm_stock_num" : "do_stock_num";
            if (ConfigManager.GetDBConfig(varId, "0") != "1")
            {
                return true;
            }
            var shortItems = GetOutOfStockItems(master.branch_no, details);
            if (shortItems.Count > 0)
            {
                err = string.Format("商品【{0}】库存不足，不允许审核！", string.Join(",", shortItems));
                return false;
            }
            return true;
        }
    }
}
