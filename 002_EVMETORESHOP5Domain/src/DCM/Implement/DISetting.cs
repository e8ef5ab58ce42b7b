/*
 * Reads inbound parameters from the system configuration through ConfigManager. Each boolean
 * method looks up one variable by its id and returns true only when the variable exists and its
 * value is exactly "1". StockageBoundIn instead reads a string value and turns it into an int. The
 * _rep field is created in the constructor, but none of the methods shown here use it.
 */
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using EVMETOR.ESHOP5.Domain.DCM.Contract;
using EVMETOR.ESHOP5.PublicComponent;
using EVMETOR.ESHOP5.Domain.Core;

namespace EVMETOR.ESHOP5.Domain.DCM.Implement
{
    /// <summary>
    /// 入库参数实现
    /// </summary>
    public class DISetting : IDISetting
    {
        private EvmetorRepository _rep;

        public DISetting()
        {
            _rep = new EvmetorRepository();
        }

        /// <summary>
        /// 采购入库单 转配送入库单，审批
        /// </summary>
        /// <returns></returns>
        public bool TransApprArea()
        {
            // A missing variable, or any value other than "1" such as "0", "" or " 1", gives
            // false.
            t_sys_system var = QueryByVarId("trans_appr_area");
            return var != null && var.sys_var_value == "1";
        }

        /// <summary>
        /// 采购入库单 转配送入库单，刷入登记
        /// </summary>
        /// <returns></returns>
        public bool TransApprHQ()
        {
            t_sys_system var = QueryByVarId("trans_appr_hq");
            return var != null && var.sys_var_value == "1";
        }

        /// <summary>
        /// 调拨入库参数
        /// </summary>
        /// <returns></returns>
        public bool TransInBySheet()
        {
            t_sys_system var = QueryByVarId("trans_in_by_sheet");
            return var != null && var.sys_var_value == "1";
        }

        /// <summary>
        /// 检查账表一致的业务类型
        /// </summary>
        /// <returns></returns>
        public int StockageBoundIn()
        {
            // "0" is passed as the default value for this lookup.
            string val = QueryValByVarId("stockage_bound_in", "0");
            int ret = 0;
            // If parsing fails, ret stays 0. For example, "abc" gives 0 and "3" gives 3.
            int.TryParse(val, out ret);
            return ret;
        }

        /// <summary>
        /// 调拨入库参数
        /// </summary>
        /// <returns></returns>
        public bool TransInBySend()
        {
            t_sys_system var = QueryByVarId("trans_in_by_send");
            return var != null && var.sys_var_value == "1";
        }

        /// <summary>
        /// 调拨入库参数
        /// </summary>
        /// <returns></returns>
        public bool TransSheetApp()
        {
            t_sys_system var = QueryByVarId("trans_sheet_app");
            return var != null && var.sys_var_value == "1";
        }

        /// <summary>
        /// 产品入库差额参数
        /// </summary>
        /// <returns></returns>
        public bool TransInProduceDifference()
        {
            t_sys_system var = QueryByVarId("di_difference");
            return var != null && var.sys_var_value == "1";
        }

        /// <summary>
        /// 忽略批次信息
        /// </summary>
        /// <returns></returns>
        public bool IgnoreItemBatch()
        {
            t_sys_system var = QueryByVarId("ignore_item_batch");
            return var != null && var.sys_var_value == "1";
        }

        /// <summary>
        /// 其他入库参数差额参数
        /// </summary>
        /// <returns></returns>
        public bool TransInProduceDifferenceForOther()
        {
            t_sys_system var = QueryByVarId("di_difference_other");
            return var != null && var.sys_var_value == "1";
        }

        private t_sys_system QueryByVarId(string varId)
        {
            // All boolean parameter methods go through this helper, and each treats a null result
            // as an unset parameter.
            return ConfigManager.GetConfig(varId, false);
        }

        private string QueryValByVarId(string varId, string defVal = null)
        {
            // The default value is handed to ConfigManager.GetDBConfig unchanged.
            return ConfigManager.GetDBConfig<string>(varId, defVal);
        }
    }
}
