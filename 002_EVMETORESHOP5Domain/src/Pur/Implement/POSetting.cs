/*
 * Answers purchasing questions (validity days, price and quantity checks, label padding, fresh PLU
 * prefix) from system settings looked up by fixed key strings. Each public method passes its key
 * to QueryByVarId, which asks Core.ConfigManager for a t_sys_system row. The method then turns
 * that row's string value into a bool, an int or a string. There is no caching or shared mutable
 * state in the shown methods, so each call does a fresh lookup, and the methods can be called in
 * any order.
 */
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.Domain.Pur.Contract;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using EVMETOR.ESHOP5.PublicComponent;

namespace EVMETOR.ESHOP5.Domain.Pur.Implement
{
    public class POSetting:IPOSetting
    {
        private EvmetorRepository _rep;

        /// <summary>
        /// Builds the repository eagerly, so each POSetting instance gets its own
        /// EvmetorRepository.
        /// </summary>
        public POSetting()
        {
            _rep = new EvmetorRepository();
        }

        /// <summary>
        /// 采购退供单有效期
        /// </summary>
        public int POValidDay()
        {
            // The value 30 is used twice: as the fallback given to SIConverter.TryInt when a row
            // exists, and as the direct return when no row is found.
            t_sys_system system = QueryByVarId("Order_Valid_Day");
            if (system != null)
            {
                return SIConverter.TryInt(system.sys_var_value, 30);
            }
            return 30;
        }


        /// <summary>
        /// 自动计算供应商的价格
        /// </summary>
        public bool UseMainSupply()
        {
            t_sys_system system = QueryByVarId("supitem_ctrl");

            // Only the exact, case-sensitive string "1" enables the flag. A missing row, a null
            // value, "0", " 1" or "true" all give false. Most bool methods below follow this same
            // rule with their own key.
            return ((system != null) && (system.sys_var_value == "1"));
        }


        /// <summary>
        /// 入库价超过成本提示
        /// </summary>
        public bool PromptInPriceLargerCost()
        {
            t_sys_system system = QueryByVarId("Prompt_in_avg");

            return ((system != null) && (system.sys_var_value == "1"));
        }


        /// <summary>
        /// 销售价低于成本提示
        /// </summary>
        public bool PromptReturnPriceLowerCost()
        {
            t_sys_system system = QueryByVarId("Prompt_out_avg");
            return ((system != null) && (system.sys_var_value == "1"));
        }


        /// <summary>
        /// 提示进货超过基价
        /// </summary>
        public bool PromptInPriceLargerInfoIn()
        {
            t_sys_system system = QueryByVarId("Prompt_ar_inprc");

            return ((system != null) && (system.sys_var_value == "1"));
        }

        /// <summary>
        /// 付款单有效期
        /// </summary>
        public int PayValidDay()
        {
            // Same shape as POValidDay, but reads the "external_acc" key. A missing row returns 30
            // without calling TryInt.
            t_sys_system system = QueryByVarId("external_acc");
            if (system != null)
            {
                return SIConverter.TryInt(system.sys_var_value, 30);
            }
            return 30;
        }


        /// <summary>
        /// 全部订单完成
        /// </summary>
        public bool MustOrder()
        {
            t_sys_system system = QueryByVarId("must_order");
            return ((system != null) && (system.sys_var_value == "1"));
        }

        /// <summary>
        /// 开启退货单必须为退厂单
        /// </summary>
        public bool ReturnBySheet()
        {
            t_sys_system system = QueryByVarId("rtn_by_sheet");

            return ((system != null) && (system.sys_var_value == "1"));
        }


        /// <summary>
        /// 审核后自动产生付款单
        /// </summary>
        public bool PromptPayAfterApprove()
        {
            t_sys_system system = QueryByVarId("Purchase_atuo_pay");

            // The semicolon on the next line only ends this return statement; the logic matches
            // the other "1" flags.
            return ((system != null) && (system.sys_var_value == "1"))
;
        }


        /// <summary>
        /// 自动计算订货进价
        /// </summary>
        public bool AutoCalcPrice()
        {
            t_sys_system system = QueryByVarId("ro_auto_calc_price");

            return ((system != null) && (system.sys_var_value == "1"))
;
        }

        /// <summary>
        /// 允许进货量为零
        /// </summary>
        public bool PiZero()
        {
            t_sys_system system = QueryByVarId("pi_zero");

            return ((system != null) && (system.sys_var_value == "1"));
        }

        /// <summary>
        /// 自动根据进价修改货品最新进价
        /// </summary>
        public bool PiUpdateInPrice()
        {
            t_sys_system system = QueryByVarId("pi_change_inprice");

            return ((system != null) && (system.sys_var_value == "1"));
        }


        /// <summary>
        /// 自动根据进价修改供应商进价
        /// </summary>
        public bool PiUpdateSupply()
        {
            t_sys_system system = QueryByVarId("auto_update_supp");

            return ((system != null) && (system.sys_var_value == "1"));
        }

        /// <summary>
        /// 一次性输入门店实收数量
        /// </summary>
        public bool InOnlyOne()
        {
            // The key contains a hyphen and is passed to the lookup exactly as written.
            t_sys_system system = QueryByVarId("PO_stock_one-off");

            return ((system != null) && (system.sys_var_value == "1"));

        }

        /// <summary>
        /// 入库时货品数量不能超过订单货品数量
        /// </summary>
        public bool PiQtyLimitByOrder()
        {
            t_sys_system system = QueryByVarId("PI_QtyLimit_ByOrder");

            return ((system != null) && (system.sys_var_value == "1"));
        }

        /// <summary>
        /// 未退货数量为一次性录入
        /// </summary>
        public bool ReturnBySheetOnlyOne()
        {
            t_sys_system system = QueryByVarId("get_sheet");

            return ((system != null) && (system.sys_var_value == "1"));
        }

        /// <summary>
        /// 采购入库在总部统一操作
        /// </summary>
        public bool BranchInOutByCenter()
        {
            t_sys_system system = QueryByVarId("pur_in_out");

            return ((system != null) && (system.sys_var_value == "1"));
        }

        /// <summary>
        /// 标签左边距离附加(mm)
        /// </summary>
        public string PosPrintLeftPad()
        {
            // When a row exists, its value is returned unchanged, even if it is null or empty.
            // "-7" is returned only when there is no row at all, so callers that parse this as
            // millimetres must handle non-numeric text themselves.
            t_sys_system system = QueryByVarId("pos_printleftpad");
            if (system != null)
            {
                return system.sys_var_value;
            }
            return "-7";
        }

        /// <summary>
        /// 提示零货品明细
        /// </summary>
        public string PromptZero()
        {
            // Returns the stored text rather than a bool, so callers decide how to read values
            // other than "0". The default "0" applies only when the row is missing.
            t_sys_system system = QueryByVarId("prompt_zero");
            if (system != null)
            {
                return system.sys_var_value;
            }
            return "0";
        }

        /// <summary>
        /// 提示零货品明细只对总部员工
        /// </summary>
        public string PromptZeroOnlyHQ()
        {
            // Same missing-row default of "0" as PromptZero, but under its own key, so the two
            // settings can differ.
            t_sys_system system = QueryByVarId("prompt_zero_OnlyHQ");
            if (system != null)
            {
                return system.sys_var_value;
            }
            return "0";
        }

        /// <summary>
        /// 开启零售批号功能
        /// </summary>
        public bool ItemBatch()
        {
            t_sys_system system = QueryByVarId("item_batch");

            return ((system != null) && (system.sys_var_value == "1"));

        }

        /// <summary>
        /// 采购入库超出采购管理限额时，系统不允许入库。
        /// </summary>
        public bool OverNotIn()
        {
            // Uses the common "1" test; any other value, including a missing row, allows the
            // receipt to proceed as far as this flag is concerned.
            t_sys_system system = QueryByVarId("over_not_In");

            return ((system != null) && (system.sys_var_value == "1"));

        }

        /// <summary>
        /// 忽略普通货品的批次
        /// </summary>
        public bool IgnoreItemBatch()
        {
            t_sys_system system = QueryByVarId("ignore_item_batch");

            return ((system != null) && (system.sys_var_value == "1"));
        }

        /// <summary>
        /// 采购单、退货单录入时不含税
        /// </summary>
        public bool PurTaxInput()
        {
            t_sys_system system = QueryByVarId("pur_tax_input");

            return ((system != null) && (system.sys_var_value == "1"));
        }


        /// <summary>
        /// 不允许进价大于基价
        /// </summary>
        public bool NoallowInp()
        {
            t_sys_system system = QueryByVarId("Noallow_ar_inprc");
            return ((system != null) && (system.sys_var_value == "1"));
        }

        /// <summary>
        /// 不允许订货进价小于成本
        /// </summary>
        public bool NoallowCost()
        {
            t_sys_system system = QueryByVarId("Noallow_in_avg");
            return ((system != null) && (system.sys_var_value == "1"));
        }

        /// <summary>
        /// 开启采购自动处理业务
        /// </summary>
        public bool IsOpenAutoProcess()
        {
            t_sys_system system = QueryByVarId("Open_Auto_Process");

            return ((system != null) && (system.sys_var_value == "1"));
        }

        /// <summary>
        /// Flag read from "isItemExactMatch" with the same exact-"1" rule as the other switches.
        /// </summary>
        public bool IsItemExactMatch()
        {
            t_sys_system system = QueryByVarId("isItemExactMatch");
            return ((system != null) && (system.sys_var_value == "1"));
        }
        /// <summary>
        /// 生鲜PLU维护规则前缀
        /// </summary>
        public string PosPluFreshNo()
        {
            // As with PosPrintLeftPad, an existing row's value is passed through as-is, so an
            // empty stored prefix is returned as empty rather than replaced by "22".
            t_sys_system system = QueryByVarId("pos_plu_freshno");
            if (system != null)
            {
                return system.sys_var_value;
            }
            return "22";
        }

        /// <summary>
        /// 订货数量不能超过供应商订单数量
        /// </summary>
        public bool RoQtyLimitByOrder()
        {
            t_sys_system system = QueryByVarId("ro_qtylimit_byorder");

            return ((system != null) && (system.sys_var_value == "1"));
        }

        /// <summary>
        /// 采购收货自动补充商品档案
        /// </summary>
        public int PurBuildDaysItem()
        {
            t_sys_system system = QueryByVarId("pi_build_days_item");
            // There are three layers of fallback to 0: a missing row, a null value (replaced with
            // "0" on the next line), and a failed parse.
            if (system == null)
                return 0;
            string s = system.sys_var_value ?? "0";
            int i = 0;
            // int.TryParse writes 0 to i on failure, so the earlier initialisation is not what
            // keeps the result at 0. For example, "15" gives 15, " 7" gives 7 (surrounding spaces
            // are allowed), while "abc", "1.5" and "99999999999" (overflow) all give 0. Negative
            // text such as "-3" parses to -3 and is returned as is.
            int.TryParse(s, out i);
            return i;
        }

        /// <summary>
        /// This is the single point through which every setting method in this class reads its
        /// value. Changing this lookup, or the false argument passed to GetConfig, changes the
        /// behaviour of all of them at once.
        /// </summary>
        private t_sys_system QueryByVarId(string varId)
        {
            // A null result from GetConfig is expected and handled by every caller, each of which
            // falls back to its own default.
            return Core.ConfigManager.GetConfig(varId,false);
        }
    }
}
