/*
 * Implements ICache on the process-wide HttpRuntime.Cache, so every instance and CacheManager see
 * the same entries. The Add overloads keep an existing entry and return it, while the Insert
 * overloads overwrite it. Each overload sets at most one of absolute or sliding expiration.
 * ClearCache collects the matching keys first and removes them after the enumeration ends.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Caching;

namespace EVMETOR.ESHOP5.Infrastructure.Cache
{
    /// <summary>
    /// ICache 的进程内实现，存于 HttpRuntime.Cache
    /// </summary>
    public class Cache : ICache
    {
        /// <summary>
        /// HttpRuntime.Cache is available even when there is no current HttpContext.
        /// </summary>
        private static System.Web.Caching.Cache Store
        {
            get { return HttpRuntime.Cache; }
        }

        public int Count
        {
            get { return Store.Count; }
        }

        public object this[string key]
        {
            get { return Store[key]; }
            set { Store[key] = value; }
        }

        public object Get(string key)
        {
            return Store.Get(key);
        }

        /// <summary>
        /// Returns the entry already stored under the key and leaves it unchanged, or null when the
        /// new value was added.
        /// </summary>
        public object Add(string key, object value)
        {
            return Store.Add(key, value, null, System.Web.Caching.Cache.NoAbsoluteExpiration, System.Web.Caching.Cache.NoSlidingExpiration, CacheItemPriority.Normal, null);
        }

        public object Add(string key, object value, DateTime absoluteExpiration)
        {
            return Store.Add(key, value, null, absoluteExpiration, System.Web.Caching.Cache.NoSlidingExpiration, CacheItemPriority.Normal, null);
        }

        public object Add(string key, object value, TimeSpan slidingExpiration)
        {
            return Store.Add(key, value, null, System.Web.Caching.Cache.NoAbsoluteExpiration, slidingExpiration, CacheItemPriority.Normal, null);
        }

        public void Insert(string key, object value)
        {
            Store.Insert(key, value);
        }

        public void Insert(string key, object value, DateTime absoluteExpiration)
        {
            Store.Insert(key, value, null, absoluteExpiration, System.Web.Caching.Cache.NoSlidingExpiration);
        }

        public void Insert(string key, object value, TimeSpan slidingExpiration)
        {
            Store.Insert(key, value, null, System.Web.Caching.Cache.NoAbsoluteExpiration, slidingExpiration);
        }

        public object Remove(string key)
        {
            return Store.Remove(key);
        }

        public void ClearCache(string prefix)
        {
            // Keys are copied to a list first, so removal happens after the enumeration finishes
            // rather than during it.
            var keys = new List<string>();
            var e = Store.GetEnumerator();
            while (e.MoveNext())
            {
                var key = (string)e.Key;
                // StartsWith is case-sensitive, so prefix "Item_" removes "Item_01" but not
                // "item_01"; a null prefix throws.
                if (key.StartsWith(prefix))
                    keys.Add(key);
            }
            foreach (var key in keys)
                Store.Remove(key);
        }

        public void ClearAllCache()
        {
            // An empty prefix matches every key, so all entries are removed.
            ClearCache(string.Empty);
        }
    }
}
