/*
 * Reads and writes system parameters stored as var-id/value rows in t_sys_system, plus per-branch
 * rows in t_wx_alipay_set. Most getters pass a fixed var id to QueryByVarId, which delegates to
 * ConfigManager. They then return the stored text, compare it with "1" for an on/off flag, or hand
 * it to SIConverter with a fallback number; a missing row yields a hard-coded default. Writers
 * save through the repository and then either remove the ASP.NET runtime cache entry under the
 * bare var id or write the service's own ICache under a prefixed key, depending on the method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Entity;
using EVMETOR.ESHOP5.Domain.Admin.Contract;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure;
using EVMETOR.ESHOP5.Infrastructure.Cache;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using System.Web;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.Domain.Core;

namespace EVMETOR.ESHOP5.Domain.Admin.Implement
{
    public class SysSettingService : ISysSettingService
    {
        private const string CACHE_PREFIX = "Model_";
        /// <summary>
        /// Prefix for keys that SetSystemValByVarId(string, string, bool) writes to _cache; var id
        /// RateMask becomes Model_Item_RateMask.
        /// </summary>
        private const string CACHE_ITEM_PREFIX = "Model_Item_";

        private EvmetorRepository _rep;
        private ICache _cache;

        public SysSettingService()
        {
            // Each instance builds its own repository and cache object, so repository state is not
            // shared between service instances.
            _rep = new EvmetorRepository();
            _cache = new Cache();
        }

        public string GetDateFormat()
        {
            // DateMaskHidden takes priority over DateMask. If only DateMask exists with
            // yyyy-MM-dd, that is returned; with neither row, yyyy/MM/dd. A row that exists is
            // returned as is, even if its value is empty.
            t_sys_system sys;
            //2016/03/04 增加 隐藏时分秒格式的显示
            sys = QueryByVarId("DateMaskHidden");
            if (sys != null)
            {
                return sys.sys_var_value;
            }
            //2016/03/04 end
            sys = QueryByVarId("DateMask");
            if (sys != null)
            {
                return sys.sys_var_value;
            }
            return "yyyy/MM/dd";
        }

        public void UpdateSystemValByVarId(string varId, string newVal)
        {
            // varId must name an existing row, because a null result here makes the next line
            // throw; the row is marked with Update before SaveChanges.
            t_sys_system systems = QueryByVarId(varId);
            systems.sys_var_value = newVal;
            _rep.Update<t_sys_system>(systems);
            _rep.SaveChanges();
            // Removal uses the bare var id as the key, unlike the Model_Item_ prefix used for
            // _cache writes, and runs only if the save did not throw.
            HttpRuntime.Cache.Remove(varId);
        }

        public string GetPriceFormat()
        {
            t_sys_system sys;
            // Stored format strings are returned unchecked. The fallbacks here and in the amount,
            // quantity and rate getters are numeric patterns with digit grouping and 2, 2, 0 and 4
            // decimal places respectively.
            sys = QueryByVarId("PriceMask");
            if (sys != null)
            {
                return sys.sys_var_value;
            }
            return "#,###,###,##0.00";
        }

        public string GetAmountFormat()
        {
            t_sys_system sys;
            sys = QueryByVarId("MoneyMask");
            if (sys != null)
            {
                return sys.sys_var_value;
            }
            return "#,###,###,##0.00";
        }

        public string GetQtyFormat()
        {
            t_sys_system sys;
            sys = QueryByVarId("NumberMask");
            if (sys != null)
            {
                return sys.sys_var_value;
            }
            return "#,###,###,##0";
        }

        public string GetRateFormat()
        {
            t_sys_system sys;
            sys = QueryByVarId("RateMask");
            if (sys != null)
            {
                return sys.sys_var_value;
            }
            return "#,###,###,##0.0000";
        }

        public string GetIsReportShowImg()
        {
            t_sys_system sys;
            // Returns the raw string rather than a bool, so callers compare it themselves; a
            // missing row gives "0".
            sys = QueryByVarId("isReportShowImg");
            if (sys != null)
            {
                return sys.sys_var_value;
            }
            return "0";
        }

        public string GetIsStockQueryBigClassGroup()
        {
            t_sys_system sys;
            sys = QueryByVarId("stock_quey_bigclass_calc");
            if (sys != null)
            {
                return sys.sys_var_value;
            }
            return "0";
        }

        public bool UsePriceDataAuthorization()
        {
            t_sys_system sys = QueryByVarId("price_data_grant");
            // Flag getters like this one are true only when a row exists and its value is exactly
            // "1"; "true", " 1" or a missing row all give false.
            return sys != null && sys.sys_var_value == "1";
        }

        /// <summary>
        /// 查询单据天数范围
        /// </summary>
        /// <returns></returns>
        public int SheetQueryDayRange()
        {
            t_sys_system sys = QueryByVarId("Query_Day");//值随便取个名字,实际是指天数
            if (sys != null)
            {
                // Example: a stored "45" is passed to SIConverter.TryInt with 30 as the fallback
                // argument; when no row exists, 30 is returned directly.
                return SIConverter.TryInt(sys.sys_var_value, 30);
            }
            return 30;
        }

        /// <summary>
        /// 获取 报表条件统计查询的天数
        /// </summary>
        /// <returns></returns>
        public int ReportQueryDayRange()
        {
            t_sys_system sys = QueryByVarId("Report_Query_day");
            if (sys != null)
            {
                return SIConverter.TryInt(sys.sys_var_value, 30);
            }
            return 30;
        }

        public bool IsCheckPeekSheeting()
        {
            t_sys_system sys = QueryByVarId("is_check_peek_sheeting");
            return sys != null && sys.sys_var_value == "1";
        }

        /// <summary>
        /// 开开关启用订货超订验证，不允许超过进货量订货
        /// </summary>
        /// <returns></returns>
        public bool IsCheckOverOrderIn()
        {
            t_sys_system sys = QueryByVarId("overorder_not_In");
            return sys != null && sys.sys_var_value == "1";
        }


        /// <summary>
        /// 保存后审核提示
        /// </summary>
        /// <returns></returns>
        public bool PromptApproveAfterSave()
        {
            t_sys_system sys = QueryByVarId("Prompt_approve");
            return sys != null && sys.sys_var_value == "1";
        }

        /// <summary>
        /// 已审核是否允许打印
        /// </summary>
        /// <returns></returns>
        public bool PrintableAfterApprove()
        {
            t_sys_system sys = QueryByVarId("PrtAfterApprove");
            return sys != null && sys.sys_var_value == "1";
        }

        /// <summary>
        /// 系统参数统一配置 是否启用附件上传
        /// </summary>
        /// <returns></returns>
        public bool UploadFile()
        {
            t_sys_system sys = QueryByVarId("PBUploadFile");
            if(sys != null && sys.sys_var_value == "1")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 如果数量 金额超过8位 将不能保存
        /// </summary>
        /// <returns></returns>
        public bool CannotSaveOnLargeQtyPrice()
        {
            t_sys_system sys = QueryByVarId("sheet_qty_amt");
            return sys != null && sys.sys_var_value == "1";
        }

        /// <summary>
        /// 获取 打印时的单字号
        /// </summary>
        /// <returns></returns>
        public double PrintDetailFontSize()
        {
            t_sys_system sys = QueryByVarId("sheet_font_size");
            if (sys != null)
            {
                // Same pattern with a double: no row gives 13.0, otherwise SIConverter.TryDou is
                // called with 13 as the fallback.
                return SIConverter.TryDou(sys.sys_var_value, 13);
            }
            return 13.0;
        }

        /// <summary>
        /// 获取商品编码显示设置
        /// 0  全编码
        /// 1  短编码
        /// 2  简易编码
        /// </summary>
        /// <returns></returns>
        public int ItemNoSetting()
        {
            t_sys_system sys = QueryByVarId("itemselect_itemNo");
            if (sys != null)
            {
                // The doc comment lists codes 0 to 2, but the parsed number is returned without a
                // range check; a missing row gives 1.
                return SIConverter.TryInt(sys.sys_var_value, 1);
            }
            return 1;
        }

        /// <summary>
        /// 获取商品名称显示设置
        /// 0 全名
        /// 1 短名
        /// </summary>
        /// <returns></returns>
        public int ItemNameSetting()
        {
            t_sys_system sys = QueryByVarId("itemselect_itemName");
            if (sys != null)
            {
                return SIConverter.TryInt(sys.sys_var_value, 1);
            }
            return 1;
        }

        /// <summary>
        /// 获取条码显示设置
        /// 0 不显示
        /// 1 显示
        /// </summary>
        /// <returns></returns>
        public int ItemSubnoSetting()
        {
            t_sys_system sys = QueryByVarId("itemselect_itemSubNo");
            if (sys != null)
            {
                return SIConverter.TryInt(sys.sys_var_value, 1);
            }
            return 1;
        }

        /// <summary>
        /// 获取规格显示设置
        /// 0 不显示
        /// 1 显示
        /// </summary>
        /// <returns></returns>
        public int ItemSizeSetting()
        {
            t_sys_system sys = QueryByVarId("itemselect_itemSize");
            if (sys != null)
            {
                return SIConverter.TryInt(sys.sys_var_value, 1);
            }
            return 1;
        }

        /// <summary>
        /// 获取商品编码批量显示设置
        /// true 显示批次窗口
        /// false 显示单列商品信息
        /// </summary>
        /// <returns></returns>
        public bool ItemBatch()
        {
            // Constant false: no setting is read, so this method never chooses the batch window.
            return false;
        }

        public bool CPAfterDP()
        {
            t_sys_system sys = QueryByVarId("gx_dp_cp");
            return sys != null && sys.sys_var_value == "1";
        }


        /// <summary>
        /// 返回 该账套是否可以开分销的企业版功能
        /// </summary>
        /// <returns></returns>
        public string TradeVersions()
        {
            // Returned as a raw string; a missing row gives "1".
            t_sys_system sys = QueryByVarId("TradeVersions");
            if (sys != null)
            {
                return sys.sys_var_value;
            }
            return "1";
        }


        public string GetWxSystemValByVarId(string branchNo, string varId, string defaultVal = null)
        {
            // Reads a branch-scoped row straight from the repository on every call and does not go
            // through ConfigManager. A row with an empty value is treated like a missing one:
            // defaultVal is returned, or string.Empty when defaultVal is null or empty, so the
            // result is never null.
            t_wx_alipay_set alipaySetting = QueryWxSetByVarId(branchNo, varId);
            if (alipaySetting != null && !string.IsNullOrEmpty(alipaySetting.sys_var_value))
            {
                return alipaySetting.sys_var_value;
            }
            else
            {
                if (string.IsNullOrEmpty(defaultVal))
                {
                    return string.Empty;
                }
                else
                {
                    return defaultVal;
                }
            }
        }

        /// <summary>
        /// 获取设置值
        /// </summary>
        /// <param name="varId">变量ID</param>
        /// <param name="defaultVal">默认设置值</param>
        /// <param name="cache">是否需要从本地缓存获取</param>
        /// <returns></returns>
        public string GetSystemValByVarId(string varId, string defaultVal, bool cache = true)
        {
            // With cache true, ConfigManager handles the lookup and the direct query below is
            // skipped. With cache false, a missing row or an empty value falls back to defaultVal,
            // and a null or empty defaultVal becomes string.Empty.
            if (cache)
            {
                return ConfigManager.GetDBConfig<string>(varId, defaultVal);
            }

            t_sys_system sys = _rep.t_sys_system.FirstOrDefault(e => e.sys_var_id == varId);
            if (sys != null && !string.IsNullOrEmpty(sys.sys_var_value))
            {
                defaultVal = sys.sys_var_value;
            }
            else if (string.IsNullOrEmpty(defaultVal))
            {
                defaultVal = string.Empty;
            }
            
            return defaultVal;
        }

        /// <summary>
        /// 获取设置值
        /// </summary>
        /// <param name="varId">变量ID</param>
        /// <param name="defaultVal">默认设置值</param>
        /// <returns></returns>
        public string GetSystemValByVarId(string varId, string defaultVal = null)
        {  
            // A call with two string arguments binds to this overload rather than the one with the
            // cache flag, because C# prefers the candidate that needs no omitted optional
            // argument; both paths end in ConfigManager.GetDBConfig.
            return ConfigManager.GetDBConfig<string>(varId, defaultVal);
        }
        /// <summary>
        /// 标记表demo演示账套
        /// </summary>
        /// <returns></returns>
        public bool PrintDemoUse()
        {
            t_sys_system sys = QueryByVarId("print_demo_use");
            if (sys != null && sys.sys_var_value == "1")
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// 判断账套开关是否开启
        /// </summary>
        /// <param name="sysVarId"></param>
        /// <returns></returns>
        public bool ShowSysVarId(string sysVarId)
        {
            // Generic form of the flag getters: any var id, true only for a value of exactly "1".
            t_sys_system sys = QueryByVarId(sysVarId);
            if (sys != null && sys.sys_var_value == "1")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 按变量查找 t_sys_system 的记录    使用默认的前缀
        /// </summary>
        /// <param name="varId"></param>
        /// <returns></returns>
        private t_sys_system QueryByVarId(string varId)
        {
            //先取缓存对象
            return EVMETOR.ESHOP5.Domain.Core.ConfigManager.GetConfig(varId, false);
        }

        /// <summary>
        /// 按变量查找  t_wx_alipay_set 的记录    使用默认的前缀
        /// </summary>
        /// <param name="varId"></param>
        /// <returns></returns>
        private t_wx_alipay_set QueryWxSetByVarId(string branchNo, string varId)
        {
            // Branch number and var id must both match exactly; if duplicates exist, the first
            // match wins.
            return _rep.t_wx_alipay_set.FirstOrDefault(e => e.branch_no == branchNo && e.sys_var_id == varId);
        }

        /// <summary>
        /// 判断是否存在记录，存在则表示导入了商品品牌功能
        /// </summary>
        /// <returns></returns>
        public bool IsProCodeOpen()
        {
            // A prefix match counts every var id that starts with item_pro_code, and one such row
            // is enough for true. This reads t_sys_system directly, not through QueryByVarId.
            var ls = _rep.t_sys_system.Where(t => t.sys_var_id.StartsWith("item_pro_code"));
            return ls.Count() > 0;
        }

        public bool IsItemExactMatch()
        {
            t_sys_system sys = QueryByVarId("isItemExactMatch");
            return sys != null && sys.sys_var_value == "1";
        }

        /// <summary>
        /// 获取系统参数表设置的弹出窗口每页显示的条数
        /// </summary>
        /// <returns></returns>
        public int PopPageSizeSet()
        {
            t_sys_system sys = QueryByVarId("pop_pagesize_set");
            if (sys != null)
            {
                // Falls back to 200 rows per page: 200 is passed to SIConverter.TryInt and is
                // returned directly when no row exists.
                return SIConverter.TryInt(sys.sys_var_value, 200);
            }
            return 200;
        }

        /// <summary>
        /// 根据sys_var_id修改t_sys_system的sys_var_value值
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public void UpdateOrAddSystemValByVarId(t_sys_system s)
        {
            // The lookup trims the incoming var id, so s.sys_var_id must be non-null. When matches
            // exist, only the first one's value is overwritten; otherwise s itself is added as a
            // new row.
            List<t_sys_system> systemInfo = _rep.t_sys_system.Where(c => c.sys_var_id == s.sys_var_id.Trim()).ToList();
            if (systemInfo.Count > 0 && systemInfo != null && !string.IsNullOrEmpty(s.sys_var_id))
            {
                systemInfo[0].sys_var_value = s.sys_var_value;
            }
            else
            {
                _rep.Add<t_sys_system>(s);
            }
            _rep.SaveChanges();
            // Removes the runtime cache entry keyed by s.sys_var_id after the save.
            HttpRuntime.Cache.Remove(s.sys_var_id);
        }

        /// <summary>
        /// 判断dx功能是否启用
        /// </summary>
        /// <returns></returns>
        public bool IsDxFunctionOn()
        {
            t_sys_system sys = QueryByVarId("dx_flag");
            return sys != null && "1".Equals(sys.sys_var_value);
        }

        public bool SupcustAsyncVip()
        {
            t_sys_system sys = QueryByVarId("supcust_async_vip");
            return sys != null && "1".Equals(sys.sys_var_value);
        }

        /// <summary>
        /// 是否显示税额相关
        /// </summary>
        /// <returns></returns>
        public bool TaxShow()
        {
            t_sys_system sys = QueryByVarId("sys_tax_show");
            return sys != null && sys.sys_var_value == "1";
        }

        /// <summary>
        /// 外部接口设置值方法
        /// </summary>
        /// <param name="varId">参数名称</param>
        /// <param name="val">参数值</param>
        public void SetSystemValByVarId(string varId, string val)
        {
            // Any exception from the lookup, the save or the cache removal is swallowed, so
            // callers get no signal that the value was not stored.
            try
            {
                t_sys_system s = QueryByVarId(varId);
                if (s == null)
                {
                    // A missing row is created with sys_ver_flag set to "1"; the bool-returning
                    // overload below sets only the id and the value.
                    s = new t_sys_system();
                    s.sys_var_id = varId;
                    s.sys_var_value = val;
                    s.sys_ver_flag = "1";
                    _rep.t_sys_system.Add(s);
                }
                else
                {
                    s.sys_var_value = val;
                    _rep.Update<t_sys_system>(s);
                }
                _rep.SaveChanges();
                HttpRuntime.Cache.Remove(varId);
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// 设置系统参数
        /// </summary>
        /// <param name="varId"></param>
        /// <param name="value"></param>
        /// <param name="isCache"></param>
        /// <returns></returns>
        public bool SetSystemValByVarId(string varId, string value, bool isCache = true)
        {
            // A call with exactly two string arguments binds to the void overload above, since C#
            // prefers the candidate with no omitted optional argument. This overload is reached
            // only when the isCache argument is given explicitly.
            bool result = false;
            t_sys_system sys = _rep.t_sys_system.FirstOrDefault(p => p.sys_var_id == varId);
            if (sys != null && !string.IsNullOrWhiteSpace(sys.sys_var_id))
            {
                // Saves only when the stored value is blank or differs, and value must be
                // non-null. Example: stored "1" with value "1" skips the save, so result stays
                // false and _cache is not written.
                if (string.IsNullOrWhiteSpace(sys.sys_var_value) || !value.Equals(sys.sys_var_value))
                {
                    sys.sys_var_value = value;
                    if (_rep.SaveChanges() > 0)//返回受影响的行数, 0是没执行成功
                    {
                        result = true;
                    }
                }
            }
            else
            {
                sys = new t_sys_system() { sys_var_id = varId, sys_var_value = value };
                _rep.t_sys_system.Add(sys);
                if (_rep.SaveChanges() > 0) //返回受影响的行数, 0是没执行成功
                {
                    result = true;
                }
            }

            // The Model_Item_ cache write happens only after SaveChanges reported changed rows;
            // unlike the other writers, this method does not touch HttpRuntime.Cache.
            if (result)
            {
                // 写入缓存
                _cache.Add(CACHE_ITEM_PREFIX + varId, value);
            }
            return result;
        }

        public void ClearCache(string prefix)
        {
            // Delegates to the ICache created in the constructor; pass Model_Item_ to target the
            // entries that SetSystemValByVarId writes.
            _cache.ClearCache(prefix);
        }

        public void ClearAllCache()
        {
            _cache.ClearAllCache();
        }
    }
}
