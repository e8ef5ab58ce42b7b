/*
 * Reads named rows from the system settings through ConfigManager and turns them into switches for
 * transfer, distribution, requisition and batch features. Most members fetch a t_sys_system row
 * through QueryByVarId and return true only when the row exists and its sys_var_value is exactly
 * "1", so a missing row, "0", " 1" or "true" all give false. The rest go through QueryValByVarId
 * with a fallback string: NoPriceWarning and DoCheck compare it with "1", and StockageBoundOut
 * parses it as an int. PromptZero and PromptZeroOnlyHQ instead return the stored text as it is.
 * This class caches no values, so every call goes back to ConfigManager, and the methods can be
 * called in any order.
 */
using EVMETOR.ESHOP5.Common;

using EVMETOR.ESHOP5.Domain.Core;

using EVMETOR.ESHOP5.Entity;

using EVMETOR.ESHOP5.Infrastructure.Repositories;



using System.Data.Entity.SqlServer;





namespace EVMETOR.ESHOP5.Domain.DCM.Implement
{
    public class DOSetting : EVMETOR.ESHOP5.Domain.DCM.Contract.IDOSetting
    {

        /// <summary>
        /// Each DOSetting object creates and owns its own repository in the constructor.
        /// </summary>
        private EvmetorRepository _rep;

        /// <summary>

        /// 构造函数

        /// </summary>        

        public DOSetting()

        {

            this._rep = new EvmetorRepository();

        }

        #region 配置

        /// <summary>

        /// 中心发起调货申请才可以生成调货单(默认1开启)true:区加盟商发起申请才可以生成调货单 false:不区分

        /// </summary>

        /// <returns></returns>

        public bool TransApprArea()

        {

            // The null test runs first, so a missing row counts as off and sys_var_value is never
            // read on null.
            t_sys_system systemDo = QueryByVarId("trans_appr_area");

            if (systemDo != null && systemDo.sys_var_value == "1")

            {

                return true;

            }

            return false;

        }

        public bool AreaDcmInOut()
        {

            t_sys_system systemDo = QueryByVarId("area_dcm_inout");

            // Same rule as the other switches, written as one expression. The && short-circuits,
            // so a missing row returns false before its value is read.
            return systemDo != null && systemDo.sys_var_value == "1";
        }

        /// <summary>

        /// 总店发起调货申请才可以生成调货单(默认1开启)true:区加盟商发起申请才可以生成调货单 false:不区分

        /// </summary>

        /// <returns></returns>

        public bool TransApprHQ()

        {

            t_sys_system systemDo = QueryByVarId("trans_appr_hq");

            if (systemDo != null && systemDo.sys_var_value == "1")

            {

                return true;

            }

            return false;

        }

        /// <summary>

        /// 调货单上是否显示当前库存(默认1开启)1:显示 0:不显示

        /// </summary>

        /// <returns></returns>

        public bool CurStockDisplay()

        {

            // The key differs from the method name. The lookup needs the stored key string exactly
            // as written here.
            t_sys_system systemDo = QueryByVarId("my_stock_display");

            if (systemDo != null && systemDo.sys_var_value == "1")

            {

                return true;

            }

            return false;

        }


        /// <summary>

        /// 调入方必须先发货,才能对调货单进行出库 (默认1开启)1:调出方发货以后(IS_SX=4),才允许调出方出库 0:不需发货可直接出库

        /// </summary>

        /// <returns></returns>

        public bool TransOutBySend()

        {

            t_sys_system systemDo = QueryByVarId("trans_out_by_send");

            if (systemDo != null && systemDo.sys_var_value == "1")

            {

                return true;

            }

            return false;

        }

        /// <summary>

        /// 货源单位根据申请明细单位调整 or 调整为上次调动单位

        /// </summary>

        /// <returns>Default:开 (1 开 / 0 关)</returns>

        public bool TransOutBySheet()

        {

            t_sys_system systemDo = QueryByVarId("trans_out_by_sheet");

            if (systemDo != null && systemDo.sys_var_value == "1")

            {

                return true;

            }

            return false;

        }

        public bool TransOutType()

        {

            // Only the exact text "1" gives true. Any other stored value, or no row at all, gives
            // false.
            t_sys_system systemDo = QueryByVarId("trans_out_type");

            if (systemDo != null && systemDo.sys_var_value == "1")

            {

                return true;

            }

            return false;

        }

        /// <summary>

        /// 调出方在对方运营商库存内，显示提库商品对方运营商的库存(默认1开启)1:显示 0:不显示

        /// </summary>

        /// <returns></returns>

        public bool TargetStockDisplay()

        {

            // The key here is "other_stock_display", not a form of the method name. Renaming one
            // side breaks the lookup.
            t_sys_system systemDo = QueryByVarId("other_stock_display");

            if (systemDo != null && systemDo.sys_var_value == "1")

            {

                return true;

            }

            return false;

        }

        /// <summary>

        /// 申请调入单打印时,是否只输出一页(默认1开启) 1:只打印一份 0:打印2份

        /// </summary>

        /// <returns></returns>

        public bool InOnlyOne()

        {

            // The key "trans_sheet_app" controls the single-copy print switch. It must match the
            // stored row's key exactly.
            t_sys_system systemDo = QueryByVarId("trans_sheet_app");

            if (systemDo != null && systemDo.sys_var_value == "1")

            {

                return true;

            }

            return false;


        }

        #region  领用单配置

        /// <summary>

        /// 领用单是否启用盘点单 1 开 0 关

        /// </summary>

        /// <returns>true:开启 false:停用</returns>

        public bool DcmInOut()

        {

            t_sys_system systemDo = QueryByVarId("dcm_in_out");

            if (systemDo != null && systemDo.sys_var_value == "1")

            {

                return true;

            }

            return false;

        }

        /// <summary>

        /// 开启快速领用单功能 and 开启盘点单功能

        /// </summary>

        /// <returns>true:开启 false:关闭</returns>

        public bool DcmFastIn()

        {

            t_sys_system systemDo = QueryByVarId("dcm_fast_in");

            if (systemDo != null && systemDo.sys_var_value == "1")

            {

                return true;

            }

            return false;

        }

        #endregion



        #region 要货设置

        /// <summary>

        /// 必订品货源参考主配销仓库存(默认1开启) 1:开 0:关

        /// </summary>

        /// <returns>有效值 0 or 1</returns>

        public int StockageBoundOut()

        {

            // "0" is passed as the fallback, so a missing setting is meant to read as off.
            string varValue = QueryValByVarId("stockage_bound_out", "0");



            int val = 0;

            // The result of TryParse is ignored. A null or non-numeric value leaves val at 0, for
            // example "abc" gives 0. A numeric value passes through unclamped, for example "1"
            // gives 1 and "2" gives 2.
            int.TryParse(varValue, out val);

            return val;

        }

        /// <summary>

        /// 配销申请单显示库存成立但配销到其他物流中心(默认0不开启)1:开启 0:关闭

        /// </summary>

        /// <returns> true:开启 false:关闭</returns>

        public bool DOSheetISList()

        {

            // The key is mixed case ("DO_sheet_ISList"). The string must match the stored row
            // exactly.
            t_sys_system systemDo = QueryByVarId("DO_sheet_ISList");

            if (systemDo != null && systemDo.sys_var_value == "1")

            {

                return true;

            }

            return false;

        }



        /// <summary>

        /// 配销申请单参照产品的VIP价格来进行成本价计算 (默认0不开启)1:开启 0:关闭

        /// </summary>

        /// <returns> true:开启 false:关闭</returns>



        public bool DoSheetVipprice()

        {

            t_sys_system systemDo = QueryByVarId("do_sheet_vipprice");

            if (systemDo != null && systemDo.sys_var_value == "1")

            {

                return true;

            }

            return false;

        }

        #endregion

        #region 单据通用提示 and 总部配销单警告

        /// <summary>

        /// 调货/要货/配销/发货配置项，输入数量(含打包量)大于申请数量时的提示配置

        /// </summary>

        /// <returns> 1:弹窗提示 2:确定提示  0 关闭</returns>

        public string PromptZero()

        {

            // The stored text is returned unchanged, so callers must handle "1", "2", "0" and any
            // other string themselves. "0" is produced here only when no row exists.
            t_sys_system systemDo = QueryByVarId("prompt_zero");

            if (systemDo != null)

            {

                // An empty or unexpected sys_var_value is passed through and not mapped to "0".
                return systemDo.sys_var_value;

            }

            else

            {

                return "0";

            }

        }

        /// <summary>

        /// 要货/配销ung中心且中心没有库存，该商品将无法要货/配销，系统值catalog='PROMPT_ZERO'

        /// 需要处理单据的时候系统进行提示1：打开，0：关闭

        /// </summary>

        /// <returns>1:弹窗提示 2:确定提示  0 关闭</returns>

        public string PromptZeroOnlyHQ()

        {

            // Same return rule as PromptZero, but it reads the separate key "prompt_zero_OnlyHQ".
            t_sys_system systemDo = QueryByVarId("prompt_zero_OnlyHQ");

            if (systemDo != null)

            {

                return systemDo.sys_var_value;

            }

            else

            {

                return "0";

            }

        }

        #endregion

        #region 配销单自动生成出货单配置
        /// <summary>

        /// 总部配销单自动生成出货单的配置 默认1开启

        /// </summary>

        /// <returns>true:开启 false:关闭</returns>

        public bool DySheetOne()

        {

            // Off unless the row holds exactly "1", so a missing row gives false.
            t_sys_system systemDo = QueryByVarId("dy_sheet_one");

            if (systemDo != null && systemDo.sys_var_value == "1")
            {
                return true;
            }

            return false;

        }

        #endregion

        #region 开启商品批次

        /// <summary>

        /// 开启商品批次

        /// </summary>

        /// <returns>true:开启 false:关闭</returns>

        public bool ItemBatch()

        {

            t_sys_system systemDo = QueryByVarId("item_batch");

            if (systemDo != null && systemDo.sys_var_value == "1")

            {

                return true;

            }

            return false;

        }

        /// <summary>

        /// 无价格商品显示预警

        /// </summary>

        /// <returns>true:开启 false:关闭</returns>



        public bool NoPriceWarning()

        {

            // Unlike the QueryByVarId switches, this passes "1" as the fallback. When the fallback
            // is used, the warning counts as on. The key is spelled "no_price_warming" and must
            // match the stored row.
            return QueryValByVarId("no_price_warming", "1") == "1";

        }

        /// <summary>

        /// 忽略商品批次

        /// </summary>

        /// <returns>true:开启 false:关闭</returns>

        public bool IgnoreItemBatch()

        {

            // Only the exact text "1" gives true, and a missing row counts as off.
            t_sys_system systemDo = QueryByVarId("ignore_item_batch");

            if (systemDo != null && systemDo.sys_var_value == "1")

            {

                return true;

            }

            return false;

        }

        #endregion

        #endregion

        /// <summary>

        /// 获取系统参数Entity

        /// </summary>

        /// <param name="varId"></param>

        /// <returns></returns>

        private t_sys_system QueryByVarId(string varId)

        {

            // Shared lookup for the bool switches and the prompt strings. Callers treat a null
            // result as "setting absent", and the false argument is passed through to
            // ConfigManager as is.
            return ConfigManager.GetConfig(varId, false);

        }



        /// <summary>
        /// defVal is forwarded as the fallback for GetDBConfig. When a caller omits it, null is
        /// sent.
        /// </summary>
        private string QueryValByVarId(string varId, string defVal = null)

        {

            // The value is requested as a string, so each caller does its own comparison or
            // parsing.
            return ConfigManager.GetDBConfig<string>(varId, defVal);

        }

        #region 易掌柜相关

        /// <summary>

        /// 配置项： DO_CHECK（开启配销审核）1:开启审核 0：关闭

        /// </summary>

        /// <returns>true:开启 false:关闭</returns>

        public bool DoCheck()


        {

            // The fallback "1" makes review count as on when the fallback applies. Only an
            // explicit value other than "1" turns it off.
            return QueryValByVarId("do_check", "1") == "1";

        }

        /// <summary>

        /// 配销实物单自动计算成本价

        /// </summary>

        /// <returns>true:开启 false:关闭</returns>

        public bool AutoCalcPrice()

        {

            // Only the exact text "1" gives true, and a missing row counts as off.
            t_sys_system systemDo = QueryByVarId("do_auto_calc_price");

            if (systemDo != null && systemDo.sys_var_value == "1")

            {

                return true;

            }

            return false;

        }

        /// <summary>

        /// 期初单上是否显示此字段

        /// </summary>

        /// <returns>true:开启 false:关闭</returns> 

        public bool DOCanStopSheet()

        {

            // The key is "DOCanStopSheet" in mixed case. The lookup uses this exact string.
            t_sys_system systemDo = QueryByVarId("DOCanStopSheet");

            if (systemDo != null && systemDo.sys_var_value == "1")

            {

                return true;

            }

            return false;

        }

        #endregion



        public bool TransferInChainStores()

        {

            // Reads "trans_in_chainstores" with the same presence-and-"1" rule as the other
            // switches.
            t_sys_system systemDo = QueryByVarId("trans_in_chainstores");

            if (systemDo != null && systemDo.sys_var_value == "1")

            {

                return true;

            }

            return false;

        }

    }

}
