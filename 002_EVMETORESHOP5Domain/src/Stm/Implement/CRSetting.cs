/*
 * Answers yes/no settings by reading system variables through ConfigManager.GetConfig, each public
 * method using its own fixed variable id. A setting is on only when the stored value is exactly
 * "1"; a missing variable or any other value, such as "0" or "true", gives false.
 */
using EVMETOR.ESHOP5.Domain.Stm.Contract;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Domain.Core;
namespace EVMETOR.ESHOP5.Domain.Stm.Implement {
    public class CRSetting:ICRSetting {
        private EvmetorRepository _rep;
        public CRSetting() {
            this._rep = new EvmetorRepository();
        }
        public bool CRRepeatItemAllowed() {
            var sysvar = this.QueryByVarId("cr_repeat_item_y");
            if (sysvar != null) return sysvar.sys_var_value == "1";
            return false;
        }
        public bool CRBracodeDefaultZero() {
            var sysvar = this.QueryByVarId("cr_barcode_default_zero");
            if (sysvar != null) return sysvar.sys_var_value == "1";
            return false;
        }

        public bool CRShowStandard() {
            var sysvar = this.QueryByVarId("cr_show_standard");
            if (sysvar != null) return sysvar.sys_var_value == "1";
            return false;
        }

        public bool CRCheckBarcode() {
            var sysvar = this.QueryByVarId("cr_check_barcode");
            if (sysvar != null) return sysvar.sys_var_value == "1";
            return false;
        }
        public bool YPOneRef() {
            var sysvar = this.QueryByVarId("yp_one_ref");
            if (sysvar != null) return sysvar.sys_var_value == "1";
            return false;
        }
        /// <summary>
        /// Passes false as the second argument to GetConfig; the public methods read a null result
        /// as the setting being off.
        /// </summary>
        private t_sys_system QueryByVarId(string varId) {
            return ConfigManager.GetConfig(varId, false);
        }
    }
}
