/*
 * Reads one database setting that says whether trial-goods sales need headquarters approval, and
 * returns it as a flag.
 */
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Domain.DCM.Contract;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.Domain.Bas.Contract;
using EVMETOR.ESHOP5.Domain.Bas.Implement;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using EVMETOR.ESHOP5.PublicComponent;

namespace EVMETOR.ESHOP5.Domain.DCM.Implement
{
    public class TASetting : ITASetting
    {
        public bool SaleToTryApprHQ()
        {
            // The result is true only when the stored value is exactly "1". The default passed in
            // is "0", so any other text, such as "true" or " 1", gives false.
            return GetSystemValByVarId("saleToTry_appr_hq", "0") == "1";
        }

        private t_sys_system GetSystemSettingByVarId(string varId)
        {
            return ConfigManager.GetConfig(varId, false);
        }

        private string GetSystemValByVarId(string varId, string defaultVal = null)
        {
            return ConfigManager.GetDBConfig<string>(varId, defaultVal);
        }

        private EvmetorRepository _rep = new EvmetorRepository();
    }
}
