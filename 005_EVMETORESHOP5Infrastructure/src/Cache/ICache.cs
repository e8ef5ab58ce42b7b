/*
 * Declares a string-keyed cache of objects, with add, insert and remove operations, optional
 * expiry, and clearing by key prefix or in full. Behaviour depends on each implementation.
 */
using System;

namespace EVMETOR.ESHOP5.Infrastructure.Cache
{
    public interface ICache
    {
        int Count { get; }

        object this[string key] { get; set; }

        object Get(string key);

        object Add(string key, object value);

        /// <summary>
        /// Absolute DateTime and sliding TimeSpan overloads let callers choose the expiry style per
        /// entry.
        /// </summary>
        object Add(string key, object value, DateTime absoluteExpiration);

        object Add(string key, object value, TimeSpan slidingExpiration);

        void Insert(string key, object value);

        void Insert(string key, object value, DateTime absoluteExpiration);

        void Insert(string key, object value, TimeSpan slidingExpiration);

        object Remove(string key);

        void ClearCache(string prefix);

        void ClearAllCache();
    }

}
