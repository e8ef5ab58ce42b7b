/*
 * Reads order and requisition settings from the system configuration and turns them into typed
 * values for callers. Most members fetch a t_sys_system entry through QueryByVarId and compare its
 * sys_var_value with a fixed string, so a missing entry gives a fixed default. DySheetBoundIn
 * reads through the database config instead. BranchCreditAmt queries t_bd_branch_info directly
 * through the repository created in the constructor.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Domain.DCM.Contract;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;

namespace EVMETOR.ESHOP5.Domain.DCM.Implement
{
    /// <summary>
    /// 订要货的参数设置接口实现
    /// </summary>
    public class DYSetting : IDYSetting
    {
        /// <summary>
        /// Repository whose Database runs the raw SQL in BranchCreditAmt; each DYSetting instance
        /// creates its own.
        /// </summary>
        private EvmetorRepository _rep;

        #region ======= Constructor ========
        public DYSetting()
        {
            _rep = new EvmetorRepository();
        }
        #endregion

        #region ======= 参数设置 ========

        /// <summary>
        /// 查询库存显示
        /// </summary>
        /// <returns></returns>
        public bool CurStockDisplay()
        {
            // Only the exact value "1" turns this on; a missing entry or any other value,
            // including " 1" with a space, returns false.
            var entity = QueryByVarId("my_stock_display");
            return entity != null && entity.sys_var_value == "1";
        }

        /// <summary>
        /// 查询可定库存显示
        /// </summary>
        /// <returns></returns>
        public bool TargetStockDisplay()
        {
            var entity = QueryByVarId("other_stock_display");
            return entity != null && entity.sys_var_value == "1";
        }

        /// <summary>
        /// Same rule as the stock display flags: true only when change_dysheet_price exists and
        /// equals "1".
        /// </summary>
        public bool ChangeSheetPrice()
        {
            var entity = QueryByVarId("change_dysheet_price");
            return entity != null && entity.sys_var_value == "1";
        }
        /// <summary>
        /// 查询变量
        /// </summary>
        /// <param name="varId"></param>
        /// <returns></returns>
        private t_sys_system QueryByVarId(string varId)
        {
            // The false argument is passed through to ConfigManager.GetConfig; every caller in
            // this class treats a null result as not configured.
            return EVMETOR.ESHOP5.Domain.Core.ConfigManager.GetConfig(varId, false);
        }

        /// <summary>
        /// 查询日期范围配置
        /// </summary>
        /// <returns></returns>
        public int QueryDayRange()
        {
            // Falls back to 30 days when the entry is missing; 30 is also handed to
            // SIConverter.TryInt as its fallback value.
            var entity = QueryByVarId("Query_Day");
            if (entity != null)
            {
                return SIConverter.TryInt(entity.sys_var_value, 30);
            }
            return 30;
        }

        /// <summary>
        /// 用于标识订单中是否只显示 加盟内部的机构（配送中心，加盟驿站）
        /// </summary>
        /// <returns></returns>
        public bool OnlyShowAreaBranch()
        {
            var entity = QueryByVarId("only_show_areabranch");
            return entity != null && entity.sys_var_value == "1";
        }

        /// <summary>
        /// 订要货单是否显示规格型号
        /// </summary>
        /// <returns></returns>
        public bool DYqty()
        {
            var entity = QueryByVarId("DYqty");
            return entity != null && entity.sys_var_value == "1";
        }

        /// <summary>
        ///配送总部是否允许手工要货
        /// </summary>
        /// <returns></returns>
        public bool AllowBranchDeliveryHeaderSBuying()
        {
            // Inverted default: a missing entry or "0" allows manual requisitions, and any other
            // value, such as "1", disallows them.
            var entity = QueryByVarId("nallow_stopbuying");
            return entity == null || entity.sys_var_value == "0";
        }

        /// <summary>
        ///加盟商总部是否允许手工要货
        /// </summary>
        /// <returns></returns>
        public bool AllowBranchHeaderSBuying()
        {
            var entity = QueryByVarId("ballow_stopbuying");
            return entity == null || entity.sys_var_value == "0";
        }

        public decimal? BranchCreditAmt(string branch_no)
        {
            // Takes the first branch row with ubranch_type '2'; isnull turns a null other2 into 0,
            // so a found row with no credit yields "0", not null.
            var strsql = @" SELECT TOP 1 isnull(other2,0) as branch_credit from t_bd_branch_info 
where 1=1 AND branch_no=@branch_no AND ubranch_type='2'";
            // A null branch_no is sent as DBNull; branch_no = NULL matches no row, so
            // FirstOrDefault returns null and the method returns null.
            var obj = _rep.Database.SqlQuery<string>(strsql, new SqlParameter("@branch_no", (object)branch_no ?? DBNull.Value)).FirstOrDefault();
            if (string.IsNullOrWhiteSpace(obj))
                return null;
            return SIConverter.TryDec(obj);
        }

        private string QueryValByVarId(string varId, string defVal = null)
        {
            return EVMETOR.ESHOP5.Domain.Core.ConfigManager.GetDBConfig<string>(varId, defVal);
        }

        /// <summary>
        /// 订要货单是否允许限制自动完整性单据
        /// </summary>
        /// <returns>0不限制，1只【不完整性单据】，2只【火箭配送完整性单据】，3只【小驿站完整性单据】，4只【小驿站非标准完整性单据】，10只【加盟店非标准完整性单据】</returns>
        public int DySheetBoundIn()
        {
            // Reads through GetDBConfig with "0" as the default; a value int.TryParse rejects,
            // e.g. "abc", leaves val at 0, the no-restriction case.
            var res = QueryValByVarId("dysheet_bound_in", "0");
            int val = 0;
            int.TryParse(res, out val);
            return val;
        }

        # endregion
    }
}
