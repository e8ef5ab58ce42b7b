/*
 * Public entry point to the cached system parameters; each call is forwarded to ConfigDBContext.
 */
using EVMETOR.ESHOP5.Entity;
using System;

namespace EVMETOR.ESHOP5.Domain.Core
{
    public class ConfigManager
    {
        public static T GetDBConfig<T>(string key, T defaultValue = default)
                    where T : IConvertible
        {
            return ConfigDBContext.GetConfig<T>(key, defaultValue);
        }

        /// <summary>
        /// Returns null for a missing or empty value unless IsReturnModelIfNull is true; in that
        /// case the model carries the key as passed and an empty value.
        /// </summary>
        public static t_sys_system GetConfig(string key, bool IsReturnModelIfNull = false)
        {
            var val = ConfigDBContext.GetConfig<string>(key);
            if (string.IsNullOrEmpty(val))
            {
                if (!IsReturnModelIfNull)
                    return null;
                else
                    return new t_sys_system() { sys_var_id = key, sys_var_value = ""};
            }
            else
            {
                return new t_sys_system() { sys_var_id = key, sys_var_value = val };
            }
        }

        public static void ClearDBConfigCache()
        {
            ConfigDBContext.ClearDBConfigCache();
        }
    }
}
