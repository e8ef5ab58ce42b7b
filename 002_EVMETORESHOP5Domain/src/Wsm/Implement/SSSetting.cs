/*
 * Reads wholesale and retail sheet settings by variable id through ConfigManager and turns each
 * into a typed value.
 */
using EVMETOR.ESHOP5.Domain.Wsm.Contract;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using Ds = EVMETOR.ESHOP5.Domain.Core.ConfigManager;
using Sc = EVMETOR.ESHOP5.Common.SIConverter;

namespace EVMETOR.ESHOP5.Domain.Wsm.Implement
{
    public class SSSetting : ISSSetting
    {
        EvmetorRepository _rep = null;

        public SSSetting()
        {
            _rep = new EvmetorRepository();
        }

        private t_sys_system GetSystemSettingByVarId(string varId)
        {
            return Ds.GetConfig(varId);
        }

        private string GetSystemValByVarId(string varId, string defaultVal = null)
        {
            return Ds.GetDBConfig<string>(varId, defaultVal);
        }

        /// <summary>
        /// The stored value is read without a default and converted with Sc.TryInt, with 30 passed
        /// in alongside it.
        /// </summary>
        public int SSValidDay()
        {
            return Sc.TryInt(GetSystemValByVarId("ws_order_validity"), 30);
        }

        /// <summary>
        /// Each flag compares the text to "1" exactly, so "0", "true", " 1" or null all read as
        /// off.
        /// </summary>
        public bool IsWSPOSPrintSpec()
        {
            return GetSystemValByVarId("WS_POS_Print_Spec") == "1";
        }

        public bool PromptPriceBelowCost()
        {
            return GetSystemValByVarId("wm_lowsale_tip") =="1";
        }

        public bool SOBySS()
        {
            return GetSystemValByVarId("ws_by_order", "0") == "1";
        }

        public bool RIBySO()
        {
            return GetSystemValByVarId("ws_back_by_order","0") == "1";
        }

        public bool SODisplayPresale()
        {
            return GetSystemValByVarId("col_presell_qty", "0") == "1";
        }

        public bool PayAfterApprove()
        {
            return GetSystemValByVarId("pay_atonce", "0") == "1";
        }

        public bool AutoCalcPrice()
        {
            return GetSystemValByVarId("sso_auto_calc_price", "0") == "1";
        }

        public bool IgnoreItemBatch()
        {
            return GetSystemValByVarId("ignore_item_batch") == "1";
        }

        /// <summary>
        /// Returns the raw text, not a flag, so callers see any stored code; "0" is passed as the
        /// default.
        /// </summary>
        public string VipManageByArea()
        {
            return GetSystemValByVarId("vip_manage_by_area", "0");
        }

        public bool Iswmusevip()
        {
            return GetSystemValByVarId("wmusevip") == "1";
        }
    }
}
