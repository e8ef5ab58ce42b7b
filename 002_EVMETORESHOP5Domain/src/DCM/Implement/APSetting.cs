/*
 * Exposes on/off system settings as booleans, each read by variable id through
 * ConfigManager.GetConfig with false as the second argument. A setting counts as on only when its
 * t_sys_system record exists and sys_var_value is exactly "1". A missing record, any other value,
 * or "1" with surrounding spaces all read as off.
 */
using EVMETOR.ESHOP5.Domain.DCM.Contract;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Domain.Core;

namespace EVMETOR.ESHOP5.Domain.DCM.Implement
{
    public class APSetting : IAPSetting
    {
        private EvmetorRepository _rep;
        public APSetting()
        {
            _rep = new EvmetorRepository();
        }
        /// <summary>
        /// 是否配送到店
        /// </summary>
        /// <returns></returns>
        public bool TransApprArea()
        {
            t_sys_system item = QueryByVarId("trans_appr_area");
            return item != null && item.sys_var_value == "1";
        }
        /// <summary>
        /// 是否配送到总部
        /// </summary>
        /// <returns></returns>
        public bool TransApprHQ()
        {
            t_sys_system item = QueryByVarId("trans_appr_hq");
            return item != null && item.sys_var_value == "1";
        }
        /// <summary>
        /// 是否跨连锁体系调拨
        /// </summary>
        /// <returns></returns>
        public bool TransferInChainStores()
        {
            t_sys_system item = QueryByVarId("trans_in_chainstores");
            return item != null && item.sys_var_value == "1";
        }

        public bool OnlyShowAreaBranch()
        {
            t_sys_system item = QueryByVarId("only_show_areabranch");
            return item != null && item.sys_var_value == "1";
        }

        /// <summary>
        /// This is the single lookup path shared by all four flags, so any change to how settings
        /// are read belongs here.
        /// </summary>
        private t_sys_system QueryByVarId(string varId)
        {
            return ConfigManager.GetConfig(varId, false);
        }
    }
}
