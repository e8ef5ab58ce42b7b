/*
 * Static facade over one shared Cache instance, and through it HttpRuntime.Cache, offering typed
 * reads, overwriting writes without expiration, removal and prefix clearing.
 */
using EVMETOR.ESHOP5.Infrastructure.Cache;

namespace EVMETOR.ESHOP5.Common
{
    /// <summary>
    /// 静态缓存入口，与 ICache 共用同一进程内缓存；ClearCache 按键前缀清除
    /// </summary>
    public static class CacheManager
    {
        private static readonly ICache Store = new EVMETOR.ESHOP5.Infrastructure.Cache.Cache();

        public static T Get<T>(string key) where T : class
        {
            // The as-cast yields null both for a missing key and for an entry of another type.
            return Store.Get(key) as T;
        }

        public static void Set(string key, object value)
        {
            Store.Insert(key, value);
        }

        public static void Remove(string key)
        {
            Store.Remove(key);
        }

        public static void ClearCache(string prefix)
        {
            Store.ClearCache(prefix);
        }
    }
}
