using EVMETOR.ESHOP5.Common;

namespace RM.Common
{
    /// <summary>
    /// 缓存：与 CacheManager 共用同一进程内缓存
    /// </summary>
    public static class CacheHelper
    {
        /// <summary>
        /// 清除键以 prefix 开头的缓存项
        /// </summary>
        public static void ClearCache(string prefix)
        {
            CacheManager.ClearCache(prefix);
        }
    }
}
