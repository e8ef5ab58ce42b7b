/*
 * Reads rebate settings from the system configuration through ConfigManager; BillSummaryMode is
 * true only when the bill_summary_mode variable exists and its value is exactly "1".
 */
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Domain.Fim.Contract;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;

namespace EVMETOR.ESHOP5.Domain.Fim.Implement
{
    /// <summary>
    /// 返利相关参数实现类
    /// </summary>
    public sealed class LYSetting : ILYSetting
    {
        EvmetorRepository _rep;

        public LYSetting()
        {
            _rep = new EvmetorRepository();
        }

        /// <summary>
        /// 是否按单据汇总;
        /// </summary>
        /// <returns></returns>
        public bool BillSummaryMode()
        {
            t_sys_system entity = QueryByVarId("bill_summary_mode");
            // A missing entry, or any other value such as "0" or " 1", gives false.
            return entity != null && entity.sys_var_value == "1";
        }

        t_sys_system QueryByVarId(string varId)
        {
            return ConfigManager.GetConfig(varId, false);
        }
    }
}
