/*
 * Keeps every row of t_sys_system in one cached dictionary keyed by trimmed, upper-cased
 * sys_var_id, loading it on first use or whenever the cache entry is gone. GetConfig reads from
 * that dictionary and converts the value; ClearDBConfigCache drops related cache entries and
 * reloads at once.
 */
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EVMETOR.ESHOP5.Domain.Core
{
    internal class ConfigDBContext
    {
        private const string ConfigStoreKey = "ConfigStore";

        public static T GetConfig<T>(string key, T defaultValue = default)
                where T : IConvertible
        {
            Dictionary<string, string> conf = CacheManager.Get<Dictionary<string, string>>(ConfigStoreKey);
            if (conf == null)
            {
                conf = LoadAllConfig();
            }
            // Lookups ignore case because both sides are upper-cased, but spaces around the
            // requested key are not trimmed.
            key = key.ToUpper();
            if (conf.ContainsKey(key))
            {
                var value = conf[key];
                return Converter.Get<T>(value);
            }
            else if (typeof(T).ToString() == "System.String" && (string)Convert.ChangeType(defaultValue, typeof(string)) == null)
            {
                // For a string result with a null default, a missing key yields an empty string;
                // any other default is returned unchanged below.
                return (T)Convert.ChangeType("", typeof(T));
            }

            return defaultValue;
        }

        private static Dictionary<string, string> LoadAllConfig()
        {
            var dbConfig = new Dictionary<string, string>();

            try
            {
                using (EvmetorRepository rep = new EvmetorRepository())
                {
                    List<t_sys_system> listConfig = rep.QueryReadUncommitted<t_sys_system>("select * from t_sys_system");
                    if (listConfig != null && listConfig.Count > 0)
                    {
                        foreach (var item in listConfig)
                        {
                            // When two rows share a key after trimming and upper-casing, the first
                            // row read wins.
                            if (!dbConfig.ContainsKey(item.sys_var_id.Trim().ToUpper()))
                            {
                                dbConfig.Add(item.sys_var_id.Trim().ToUpper(), item.sys_var_value);
                            }
                        }

                        // The dictionary is cached only when rows were returned. An empty result
                        // throws, and that exception, like any other from the query, is rethrown
                        // wrapped with the same message.
                        CacheManager.Set(ConfigStoreKey, dbConfig);
                    }
                    else
                    {
                        throw new Exception("加载数据库系统参数异常");
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("加载数据库系统参数异常", ex);
            }

            return dbConfig;
        }

        public static void ClearDBConfigCache()
        {
            CacheManager.ClearCache("SystemSetting_");
            CacheManager.ClearCache("QuerySystemSetting_");

            CacheManager.Remove(ConfigStoreKey);

            // Reloading immediately refills the ConfigStore entry before the next read.
            LoadAllConfig();
        }
    }
}
