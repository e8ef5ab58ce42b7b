/*
 * Reads the cashier payment (缴款) alert settings and a salesperson commission setting from system
 * variables and returns each as an int. Each public method looks up one fixed variable id through
 * QueryByVarId, which hands it to ConfigManager.GetConfig. When a record comes back, the method
 * converts its string value; when none does, it returns its own default. The percentage, mode and
 * commission settings start at 0 and are read as integers, while the two amount thresholds start
 * at 1 and are read as decimals, then cut to int.
 */
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using EVMETOR.ESHOP5.Domain.Rtm.Contract;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Domain.Vip;
using EVMETOR.ESHOP5.Infrastructure;
using System.Data.Entity;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.Domain.Core;
using System.Web;
using EVMETOR.ESHOP5.PublicComponent;

namespace EVMETOR.ESHOP5.Domain.Rtm.Implement
{
    public class SaleSettingService : ISaleSettingService
    {
        private EvmetorRepository _rep;

        public SaleSettingService()
        {
            _rep = new EvmetorRepository();
        }
                
        /// <summary>
        /// 上缴款超过百分比提示
        /// </summary>
        /// <returns></returns>
        public int JKUpAlert()
        {
            // Returned as is when no jk_up_alert record is found; 0 is also the fallback given to
            // TryInt.
            int upAlert = 0;
            var sysModel = QueryByVarId("jk_up_alert");
            if (sysModel != null)
            {
                upAlert = SIConverter.TryInt(sysModel.sys_var_value, 0);
            }
            return upAlert;
        }

        /// <summary>
        /// 上缴款低于百分比提示
        /// </summary>
        /// <returns></returns>
        public int JKDownAlert()
        {
            // Same flow as JKUpAlert but reads jk_down_alert, with the same default of 0.
            int downAlert = 0;
            var sysModel = QueryByVarId("jk_down_alert");
            if (sysModel != null)
            {
                downAlert = SIConverter.TryInt(sysModel.sys_var_value, 0);
            }
            return downAlert;
        }

        /// <summary>
        /// 上缴款低于金额提示
        /// </summary>
        /// <returns></returns>
        public int JKDownAmt()
        {
            // The amount thresholds fall back to 1, not 0, both when the variable is missing and
            // when its value is not a number; the sale settings page stores them as amounts ("50.00").
            int jk_down_amt = 1;
            var sysModel = QueryByVarId("jk_down_amt");
            if (sysModel != null)
            {
                // The cast from decimal to int truncates toward zero, so a stored 50.75 gives 50
                // and 0.5 gives 0; a value beyond the int range makes the cast throw
                // OverflowException.
                jk_down_amt = (int)SIConverter.TryDec(sysModel.sys_var_value, 1);
            }
            return jk_down_amt;
        }

        /// <summary>
        /// 上缴款超过金额提示
        /// </summary>
        /// <returns></returns>
        public int JKUpAmt()
        {
            int jk_up_amt = 1;
            var sysModel = QueryByVarId("jk_up_amt");
            if (sysModel != null)
            {
                // Same truncation as JKDownAmt, so a stored 99.99 gives 99.
                jk_up_amt = (int)SIConverter.TryDec(sysModel.sys_var_value, 1);
            }
            return jk_up_amt;
        }

        /// <summary>
        /// 上缴款金额方式
        /// </summary>
        /// <returns></returns>
        public int JKAmtFs()
        {
            // Read with TryInt, unlike the amount thresholds, so the value is parsed as an integer
            // rather than a decimal.
            int jk_amt_fs = 0;
            var sysModel = QueryByVarId("jk_amt_fs");
            if (sysModel != null)
            {
                jk_amt_fs = SIConverter.TryInt(sysModel.sys_var_value, 0);
            }
            return jk_amt_fs;
        }

        /// <summary>
        /// 营业员销售提成
        /// </summary>
        /// <returns></returns>
        public int RptSalemanProfit()
        {
            // Stays 0 when the rpt_saleman_profit variable is absent.
            int rpt_saleman_profit = 0;
            var sysModel = QueryByVarId("rpt_saleman_profit");
            if (sysModel != null)
            {
                rpt_saleman_profit = SIConverter.TryInt(sysModel.sys_var_value, 0);
            }
            return rpt_saleman_profit;
        }

        /// <summary>
        /// 提取变量
        /// </summary>
        /// <param name="varId"></param>
        /// <returns></returns>
        private t_sys_system QueryByVarId(string varId)
        {
            // All six public getters go through this method, so a change here affects every
            // setting the class returns; the second argument is always false.
            return ConfigManager.GetConfig(varId, false);
        }
    }
}
