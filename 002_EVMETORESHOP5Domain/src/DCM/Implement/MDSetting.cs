/*
 * Reads system settings by key through ConfigManager and turns each into a flag, a number or a raw
 * string. Most flag methods fetch the whole setting record with QueryByVarId and return true only
 * when a record comes back and its value is exactly "1". StockageBoundOut and NoPriceWarning
 * instead read just the value with QueryValByVarId, which passes a default value into the lookup.
 */
using EVMETOR.ESHOP5.Domain.DCM.Contract;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using EVMETOR.ESHOP5.Domain.Core;

namespace EVMETOR.ESHOP5.Domain.DCM.Implement
{
    public class MDSetting : IMDSetting
    {
        #region [  初始化 Init  ]
        EvmetorRepository _rep;
        public MDSetting()
        {
            _rep = new EvmetorRepository();
        }
        #endregion

        /// <summary>
        /// Any value other than exactly "1" gives false, so "0", "true" or " 1" all read as off, as
        /// does a null record.
        /// </summary>
        public bool TransApprArea()
        {
            var config = QueryByVarId("trans_appr_area");
            return config != null && config.sys_var_value == "1";
        }

        public bool TransApprHQ()
        {
            var config = QueryByVarId("trans_appr_hq");
            return config != null && config.sys_var_value == "1";
        }

        public bool CurStockDisplay()
        {
            var config = QueryByVarId("my_stock_display");
            return config != null && config.sys_var_value == "1";
        }

        public bool TargetStockDisplay()
        {
            var config = QueryByVarId("other_stock_display");
            return config != null && config.sys_var_value == "1";
        }

        public bool InOnlyOne()
        {
            var config = QueryByVarId("trans_sheet_app");
            return config != null && config.sys_var_value == "1";
        }

        public bool DcmInOut()
        {
            var config = QueryByVarId("dcm_in_out");
            return config != null && config.sys_var_value == "1";
        }

        public bool DcmFastIn()
        {
            var config = QueryByVarId("dcm_fast_in");
            return config != null && config.sys_var_value == "1";
        }

        /// <summary>
        /// "0" is passed as the default value; a stored value of "15" returns 15, while "abc" makes
        /// TryParse fail and set number to 0.
        /// </summary>
        public int StockageBoundOut()
        {
            string value = QueryValByVarId("stockage_bound_out", "0");
            int number = 0;
            int.TryParse(value, out number);
            return number;
        }

        public bool DOSheetISList()
        {
            var config = QueryByVarId("DO_sheet_ISList");
            return config != null && config.sys_var_value == "1";
        }

        public bool DoSheetVipprice()
        {
            var config = QueryByVarId("do_sheet_vipprice");
            return config != null && config.sys_var_value == "1";
        }

        /// <summary>
        /// Returns the raw stored string rather than a flag, falling back to "0" when no record is
        /// found, so callers compare strings themselves.
        /// </summary>
        public string PromptZero()
        {
            var config = QueryByVarId("prompt_zero");
            return config != null ? config.sys_var_value : "0";
        }

        public string PromptZeroOnlyHQ()
        {
            var config = QueryByVarId("prompt_zero_OnlyHQ");
            return config != null ? config.sys_var_value : "0";
        }

        public bool ItemBatch()
        {
            var config = QueryByVarId("item_batch");
            return config != null && config.sys_var_value == "1";
        }

        /// <summary>
        /// Unlike the record-based flags, which read as off when no record exists, this passes "1"
        /// as the default value into the lookup.
        /// </summary>
        public bool NoPriceWarning()
        {
            return QueryValByVarId("no_price_warming", "1") == "1";
        }

        /// <summary>
        /// The false argument is passed through to ConfigManager.GetConfig unchanged.
        /// </summary>
        t_sys_system QueryByVarId(string varId)
        {
            return ConfigManager.GetConfig(varId, false);
        }
        string QueryValByVarId(string varId, string defVal = null)
        {
            return ConfigManager.GetDBConfig<string>(varId, defVal);
        }
    }
}
