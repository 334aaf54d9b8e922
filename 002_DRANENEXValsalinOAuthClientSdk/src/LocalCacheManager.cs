/*
 * Wraps the ASP.NET process-wide HttpRuntime.Cache in static get, insert and remove helpers, so
 * every caller in the process shares one string-keyed store. No instance state is kept; each call
 * fetches HttpRuntime.Cache afresh.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Caching;

namespace DRANENEX.Valsalin.OAuth.ClientSdk
{
    public class LocalCacheManager
    {
        public static Object GetCache(string cacheKey)
        {
            System.Web.Caching.Cache objCache = HttpRuntime.Cache;
            // Returns null when the key is absent or the entry has expired, which callers treat as
            // a cache miss.
            return objCache[cacheKey] ;
        }
        public static void SetCache(string cacheKey, object objObject)
        {
            System.Web.Caching.Cache objCache = HttpRuntime.Cache;
            // Insert replaces any existing entry under the same key; this overload sets no
            // expiration.
            objCache.Insert(cacheKey, objObject);
        }
        public static void SetCache(string cacheKey, object objObject, TimeSpan timeout)
        {
            System.Web.Caching.Cache objCache = HttpRuntime.Cache;
            // Sliding expiration only: the entry lives until timeout passes without access, and
            // NotRemovable keeps it from eviction under memory pressure.
            objCache.Insert(cacheKey, objObject, null, System.DateTime.MaxValue, timeout, System.Web.Caching.CacheItemPriority.NotRemovable, null);
        }
        public static void SetCache(string cacheKey, object objObject, DateTime absoluteExpiration, TimeSpan slidingExpiration)
        {
            System.Web.Caching.Cache objCache = HttpRuntime.Cache;
            // The entry expires at the given absolute time.
            objCache.Insert(cacheKey, objObject, null, absoluteExpiration, System.Web.Caching.Cache.NoSlidingExpiration);
        }
        public static void RemoveAllCache(string cacheKey)
        {
            System.Web.Caching.Cache cache = HttpRuntime.Cache;
            // Removes just the entry under cacheKey; a missing key is ignored.
            cache.Remove(cacheKey);
        }
        public static void RemoveAllCache()
        {
            System.Web.Caching.Cache cache = HttpRuntime.Cache;
            System.Collections.IDictionaryEnumerator CacheEnum = cache.GetEnumerator();
            while (CacheEnum.MoveNext())
            {
                cache.Remove(CacheEnum.Key.ToString());
            }
        }
    }
}
