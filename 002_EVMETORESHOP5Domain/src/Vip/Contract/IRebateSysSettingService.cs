/*
 * Reads rebate settings keyed by a varId string, either as a whole t_vip_rebate_system_set row or
 * as a single value. defaultVal is null when omitted.
 */
using EVMETOR.ESHOP5.Entity;

namespace EVMETOR.ESHOP5.Domain.Vip.Contract
{
    public interface IRebateSysSettingService
    {
        /// <summary>
        /// 返回全表
        /// </summary>
        t_vip_rebate_system_set GetSysteItemByVarId(string varId);

        /// <summary>
        /// 获取值
        /// </summary>
        string GetSystemValByVarId(string varId, string defaultVal = null);

        void UpdateOrAddSystemValByVarId(t_vip_rebate_system_set s);
    }
}
