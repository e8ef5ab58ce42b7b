/*
 * Keeps a logged-in operator's GlobalVar for the current ASP.NET request in three stores: the
 * session under one key, a multi-value cookie, and a static cache. In the cookie each field is
 * URL-encoded in the configured text encoding. The cache holds the item brand and item class grant
 * strings, keyed by operator id. SetContext writes all three after login. The Gvar getter reads
 * the session first; when that is empty it rebuilds the object from the cookie and refills the
 * grant strings from the cache, as long as the TimeOut cookie is not older than the configured
 * minutes. RemoveContext clears session entries, expires both cookies and drops the cached grants,
 * so all of this needs HttpContext.Current with session state enabled.
 */
using EVMETOR.ESHOP5.Infrastructure.Cache;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Text;
using System.Web;

namespace EVMETOR.ESHOP5.PublicComponent
{
    public class GlobalContext
    {
        /// <summary>
        /// Static, so one instance serves every request and user in the application; its entries
        /// are keyed by operator id and outlive any single session.
        /// </summary>
        static readonly ICache Cache = new EVMETOR.ESHOP5.Infrastructure.Cache.Cache();
        private GlobalContext()
        {

        }

        /// <summary>
        /// Static, so the value is shared by all users and requests rather than kept per session;
        /// the same holds for the token property below.
        /// </summary>
        public static bool EnableWeiXinLogin { get; set; }

        /// <summary>
        /// 公用shopCode值
        /// </summary>
        public static string PublicShopCodeToken { get; set; }

        /// <summary>
        /// 获取当前库网站虚拟路径
        /// </summary>
        /// <returns></returns>
        private static string CurrentLib
        {
            get
            {
                string rurl = HttpContext.Current.Request.RawUrl;
                var start = rurl.IndexOf("/");
                var result = string.Empty;
                if (rurl.Count(t => t == '/') > 1)
                {
                    var end = rurl.IndexOf("/", (start + 1));
                    result = rurl.Substring((start + 1), end - start - 1);

                }

                return result;
            }
        }
        /// <summary>
        /// Session存储值
        /// </summary>
        private static string GvarKey
        {
            // Session key used by SetSession, Gvar, GetUserGvar and RemoveSession; it is a
            // different string from the cookie name below.
            get { return "GlobarVar"; }
        }

        /// <summary>
        /// Cookie存储值
        /// </summary>
        private static string CookieKey
        {
            // Name of the multi-value cookie that SetCookie writes and that Gvar and
            // RemoveUserPermissionDataCache read back.
            get { return "SessionVar"; }
        }

        /// <summary>
        /// 获取全局变量
        /// </summary>
        public static GlobalVar Gvar
        {
            get
            {
                // A session hit returns the stored object at once; only a miss, such as a new or
                // expired session, falls through to rebuilding from the cookie.
                if (HttpContext.Current.Session[GvarKey] == null)
                {
                    //判断cookie是否过期
                    int timeOut = Convert.ToInt32(ConfigurationSettings.AppSettings["TimeOut"].ToString());
                    // If the TimeOut cookie is missing, the stamp stays at now, the elapsed time
                    // is zero and the age check passes, so only the session cookie then decides.
                    DateTime opertionDate = DateTime.Now;
                    if (HttpContext.Current.Request.Cookies["TimeOut"] != null)
                    {
                        // Parsed under the current culture; SetCookie writes this value as
                        // yyyy-MM-dd HH:mm:ss.
                        opertionDate = Convert.ToDateTime(HttpContext.Current.Request.Cookies["TimeOut"].Value);
                    }
                    TimeSpan ts = DateTime.Now - opertionDate;
                    var minute = ts.TotalMinutes;
                    // Example: with a TimeOut setting of 30 and a stamp 45 minutes old, 45 > 30,
                    // so null is returned and the caller sees no logged-in operator; at exactly 30
                    // minutes the check still passes.
                    if (minute > timeOut)
                        return null;
                    GlobalVar gvar = new GlobalVar();
                    HttpCookie Cookie = HttpContext.Current.Request.Cookies[CookieKey];
                    // Without the data cookie there is nothing to rebuild from, so the getter also
                    // returns null here.
                    if (Cookie == null)
                        return null;
                    // This must resolve to the same encoding that SetCookie used; otherwise
                    // non-ASCII values such as OperName decode to different text.
                    Encoding encoding = Encoding.GetEncoding(ConfigurationSettings.AppSettings["TextEncoding"].ToString());
                    gvar.OperId = HttpUtility.UrlDecode(Cookie.Values["OperId"], encoding);
                    gvar.OperName = HttpUtility.UrlDecode(Cookie.Values["OperName"], encoding);
                    gvar.LoginBranchNo = HttpUtility.UrlDecode(Cookie.Values["LoginBranchNo"], encoding);
                    gvar.LoginBranchName = HttpUtility.UrlDecode(Cookie.Values["LoginBranchName"], encoding);
                    gvar.BranchHeader = HttpUtility.UrlDecode(Cookie.Values["BranchHeader"], encoding);
                    // Flags travel as "1" or "0"; any other text, including a missing value,
                    // becomes false.
                    gvar.IsBranchLeague = HttpUtility.UrlDecode(Cookie.Values["IsBranchLeague"], encoding) == "1";
                    gvar.OperMobile = HttpUtility.UrlDecode(Cookie.Values["OperMobile"], encoding);
                    gvar.StockNo = HttpUtility.UrlDecode(Cookie.Values["StockNo"], encoding);
                    gvar.IsSupVisible = HttpUtility.UrlDecode(Cookie.Values["IsSupVisible"], encoding) == "1";
                    // A missing key decodes to null, and this line turns it into an empty string.
                    gvar.Sale_id = HttpUtility.UrlDecode(Cookie.Values["Sale_id"], encoding) ?? "";
                    gvar.Sale_flag = HttpUtility.UrlDecode(Cookie.Values["Sale_flag"], encoding) == "1";
                    gvar.TradeType = HttpUtility.UrlDecode(Cookie.Values["TradeType"], encoding);
                    gvar.CashierFlag = HttpUtility.UrlDecode(Cookie.Values["CashierFlag"], encoding);
                    string rightDiscountRate = HttpUtility.UrlDecode(Cookie.Values["RightDiscountRate"], encoding);
                    // Empty text gives a rate of 1. Other text is parsed with decimal.Parse under
                    // the current culture, matching the ToString that SetCookie wrote.
                    gvar.RightDiscountRate = rightDiscountRate != "" ? decimal.Parse(rightDiscountRate) : 1;
                    gvar.CBranchAearNo = HttpUtility.UrlDecode(Cookie.Values["CBranchAearNo"], encoding);
                    gvar.CBranchAearName = HttpUtility.UrlDecode(Cookie.Values["CBranchAearName"], encoding);
                    gvar.PriceRight = HttpUtility.UrlDecode(Cookie.Values["PriceRight"], encoding);
                    gvar.IsAreaOper = HttpUtility.UrlDecode(Cookie.Values["IsAreaOper"], encoding) == "1";
                    gvar.Cus_Name = HttpUtility.UrlDecode(Cookie.Values["Cus_Name"], encoding);
                    gvar.Cus_Address = HttpUtility.UrlDecode(Cookie.Values["Cus_Address"], encoding);
                    gvar.OperGuid = HttpUtility.UrlDecode(Cookie.Values["OperGuid"], encoding);
                    gvar.IsDemo = HttpUtility.UrlDecode(Cookie.Values["IsDemo"], encoding) == "1";
                    gvar.IsNoneDog = HttpUtility.UrlDecode(Cookie.Values["IsNoneDog"], encoding) == "1";
                    gvar.LockUserMessage = HttpUtility.UrlDecode(Cookie.Values["LockUserMessage"], encoding);
                    gvar.ServerIP = HttpUtility.UrlDecode(Cookie.Values["ServerIP"], encoding);
                    gvar.LockKey = HttpUtility.UrlDecode(Cookie.Values["LockKey"], encoding);
                    gvar.DynamicKey = HttpUtility.UrlEncode(Cookie.Values["DynamicKey"], encoding);
                    // For these five fields, a missing cookie value keeps the constructor default.
                    // For example, IsVipOnly stays "0" and MobileRight stays "0000000".
                    gvar.IsVipOnly = HttpUtility.UrlDecode(Cookie.Values["IsVipOnly"], encoding) ?? gvar.IsVipOnly;
                    gvar.DataGrantType = HttpUtility.UrlDecode(Cookie.Values["DataGrantType"], encoding) ?? gvar.DataGrantType;
                    gvar.ConType = HttpUtility.UrlDecode(Cookie.Values["ConType"], encoding) ?? gvar.ConType;
                    gvar.TradeVersion = HttpUtility.UrlDecode(Cookie.Values["TradeVersion"], encoding) ?? gvar.TradeVersion;
                    gvar.MobileRight = HttpUtility.UrlDecode(Cookie.Values["MobileRight"], encoding) ?? gvar.MobileRight;
                    gvar.IsAppLogin = HttpUtility.UrlDecode(Cookie.Values["IsAppLogin"], encoding) == "1";

                    gvar.WxSysCode = HttpUtility.UrlDecode(Cookie.Values["WxSysCode"], encoding);
                    // An empty or missing user code or user state becomes null rather than an
                    // empty string. This reverses SetCookie, which writes null as an empty string.
                    var key = Cookie.Values["WxUserCode"]; gvar.WxUserCode = string.IsNullOrEmpty(key) ? null : HttpUtility.UrlDecode(key, encoding);
                    var Userstate = Cookie.Values["WxUserState"]; gvar.WxUserState = string.IsNullOrEmpty(Userstate) ? null : HttpUtility.UrlDecode(Userstate, encoding);


                    // The grant strings are not in the cookie; they are looked up in the shared
                    // cache by operator id and come back empty when the entry is gone.
                    gvar.ItemBrandDataGrant = GetPermissionDataForItemBrand(gvar.OperId);
                    gvar.ItemClsDataGrant = GetPermissionDataForItemClass(gvar.OperId);

                    // Storing the object means later reads in the same session skip the cookie
                    // path.
                    HttpContext.Current.Session[GvarKey] = gvar;
                    return HttpContext.Current.Session[GvarKey] as GlobalVar;
                }
                else
                    return HttpContext.Current.Session[GvarKey] as GlobalVar;
            }
        }

        /// <summary>
        /// 初始化全局变量
        /// </summary>
        /// <param name="gvar"></param>
        /// <returns></returns>
        public static bool SetContext(GlobalVar gvar)
        {
            // Any exception from the three steps is swallowed and reported as false. Steps that
            // already ran are not undone, so the session can hold the object even when the cookie
            // write failed.
            try
            {
                //将Gvar设置到Session对象
                SetSession(gvar);
                //将Gvar设置到Cookie对象
                SetCookie(gvar);
                // Runs last; inside, nothing is cached when the operator id or either grant string
                // is null.
                SetUserPermissionDataCache(gvar.OperId, gvar.ItemBrandDataGrant, gvar.ItemClsDataGrant);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// 移除GlobalVar对象
        /// </summary>
        /// <returns></returns>
        public static bool RemoveContext()
        {
            try
            {
                // RemoveCookie only changes the expiry of the request cookie and copies it to the
                // response, so the later cache cleanup can still read OperId from the request
                // cookie.
                RemoveSession();
                RemoveCookie();
                RemoveUserPermissionDataCache();
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public static bool HaveLogIn(string operId)
        {
            bool isLogIn = false;
            HttpContext context = HttpContext.Current;
            HttpCookieCollection cookie = context.Request.Cookies;
            if (cookie[CookieKey] != null && cookie[CookieKey].Values["OperId"] != operId.Trim())
            {
                isLogIn = true;
            }
            return isLogIn;
        }
        #region "自定义方法"

        /// <summary>
        /// Session设置
        /// </summary>
        /// <param name="gvar"></param>
        private static void SetSession(GlobalVar gvar)
        {
            HttpContext context = HttpContext.Current;
            context.Session[GvarKey] = gvar;
        }

        /// <summary>
        /// Unlike Gvar, this reads only the session and never falls back to the cookie, so it
        /// returns null after the session ends even while the cookie is still valid.
        /// </summary>
        public static GlobalVar GetUserGvar()
        {
            HttpContext context = HttpContext.Current;
            object cache = context.Session[GvarKey];
            if (cache == null)
            {
                return null;
            }
            return cache as GlobalVar;
        }

        /// <summary>
        /// Cookie设置
        /// </summary>
        /// <param name="gvar"></param>
        private static void SetCookie(GlobalVar gvar)
        {
            // Every value below is URL-encoded with the configured TextEncoding, so that Gvar can
            // decode it with the same setting.
            Encoding encoding = Encoding.GetEncoding(ConfigurationSettings.AppSettings["TextEncoding"].ToString());
            // No Expires is set, so the browser keeps this cookie only for its own session.
            HttpCookie uCookie = new HttpCookie(CookieKey);
            uCookie.Values["OperId"] = HttpUtility.UrlEncode(gvar.OperId, encoding);
            // Trim is called on OperName and ToString on DynamicKey and OperMobile, so these three
            // must be non-null when SetContext is called.
            uCookie.Values["OperName"] = HttpUtility.UrlEncode(gvar.OperName.Trim(), encoding);
            uCookie.Values["LoginBranchName"] = HttpUtility.UrlEncode(gvar.LoginBranchName, encoding);
            uCookie.Values["LoginBranchNo"] = HttpUtility.UrlEncode(gvar.LoginBranchNo, encoding);
            uCookie.Values["BranchHeader"] = HttpUtility.UrlEncode(gvar.BranchHeader, encoding);
            // Booleans are written as "1" or "0", the exact text that Gvar compares against.
            uCookie.Values["IsBranchLeague"] = HttpUtility.UrlEncode(gvar.IsBranchLeague ? "1" : "0", encoding);
            uCookie.Values["IsSupVisible"] = HttpUtility.UrlEncode(gvar.IsSupVisible ? "1" : "0", encoding);
            uCookie.Values["Sale_flag"] = HttpUtility.UrlEncode(gvar.Sale_flag ? "1" : "0", encoding);
            uCookie.Values["Sale_id"] = HttpUtility.UrlEncode(gvar.Sale_id, encoding);
            uCookie.Values["TradeType"] = HttpUtility.UrlEncode(gvar.TradeType, encoding);
            uCookie.Values["IsVipOnly"] = HttpUtility.UrlEncode(gvar.IsVipOnly, encoding);
            uCookie.Values["CashierFlag"] = HttpUtility.UrlEncode(gvar.CashierFlag, encoding);
            // Written in the current culture's decimal format, for example 0.85 becomes "0.85";
            // Gvar parses it back with decimal.Parse.
            uCookie.Values["RightDiscountRate"] = HttpUtility.UrlEncode(gvar.RightDiscountRate.ToString(), encoding);
            uCookie.Values["CBranchAearNo"] = HttpUtility.UrlEncode(gvar.CBranchAearNo, encoding);
            uCookie.Values["CBranchAearName"] = HttpUtility.UrlEncode(gvar.CBranchAearName, encoding);
            uCookie.Values["PriceRight"] = HttpUtility.UrlEncode(gvar.PriceRight, encoding);
            uCookie.Values["IsAreaOper"] = HttpUtility.UrlEncode(gvar.IsAreaOper ? "1" : "0", encoding);
            uCookie.Values["Cus_Name"] = HttpUtility.UrlEncode(gvar.Cus_Name, encoding);
            uCookie.Values["Cus_Address"] = HttpUtility.UrlEncode(gvar.Cus_Address, encoding);
            uCookie.Values["DataGrantType"] = HttpUtility.UrlEncode(gvar.DataGrantType, encoding);
            uCookie.Values["StockNo"] = HttpUtility.UrlEncode(gvar.StockNo, encoding);
            uCookie.Values["OperGuid"] = HttpUtility.UrlEncode(gvar.OperGuid, encoding);
            uCookie.Values["IsDemo"] = HttpUtility.UrlEncode(gvar.IsDemo ? "1" : "0", encoding);
            uCookie.Values["IsNoneDog"] = HttpUtility.UrlEncode(gvar.IsNoneDog ? "1" : "0", encoding);
            uCookie.Values["LockUserMessage"] = HttpUtility.UrlEncode(gvar.LockUserMessage, encoding);
            uCookie.Values["ServerIP"] = HttpUtility.UrlEncode(gvar.ServerIP, encoding);
            uCookie.Values["LockKey"] = HttpUtility.UrlEncode(gvar.LockKey, encoding);
            uCookie.Values["DynamicKey"] = HttpUtility.UrlEncode(gvar.DynamicKey.ToString(), encoding);
            uCookie.Values["ConType"] = HttpUtility.UrlEncode(gvar.ConType, encoding);
            //企业版本的权限
            uCookie.Values["TradeVersion"] = HttpUtility.UrlEncode(gvar.TradeVersion, encoding);
            uCookie.Values["MobileRight"] = HttpUtility.UrlEncode(gvar.MobileRight, encoding);
            uCookie.Values["ConType"] = HttpUtility.UrlEncode(gvar.ConType, encoding);

            //微信SysCode
            uCookie.Values["WxUserCode"] = HttpUtility.UrlEncode(gvar.WxUserCode == null ? "" : gvar.WxUserCode, encoding);
            // Null values are stored as empty strings. Gvar maps an empty user code and user state
            // back to null, but it keeps an empty WxSysCode as it is.
            uCookie.Values["WxSysCode"] = HttpUtility.UrlEncode(gvar.WxSysCode == null ? "" : gvar.WxSysCode, encoding);
            uCookie.Values["WxUserState"] = HttpUtility.UrlEncode(gvar.WxUserState == null ? "" : gvar.WxUserState, encoding);

            uCookie.Values["OperMobile"] = HttpUtility.UrlEncode(gvar.OperMobile.ToString(), encoding);
            uCookie.Values["IsAppLogin"] = HttpUtility.UrlEncode(gvar.IsAppLogin ? "1" : "0", encoding); //是否是app来登录的

            // Gvar does not read OneKey back, so an object rebuilt from the cookie keeps the
            // constructor's empty value.
            uCookie.Values["OneKey"] = HttpUtility.UrlEncode(gvar.OneKey, encoding);

            HttpContext context = HttpContext.Current;
            // This only goes into the response; the request still carries the old values until the
            // browser returns the new cookie. The TimeOut line uses the response indexer, which
            // creates that cookie if absent and stamps it with the current time, restarting the
            // idle window that Gvar checks.
            context.Response.Cookies.Add(uCookie);

            //重置cookie失效时间
            context.Response.Cookies["TimeOut"].Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// 移除Session
        /// </summary>
        private static void RemoveSession()
        {
            HttpContext context = HttpContext.Current;
            // Clearing this entry makes the next Gvar read try the cookie, which RemoveCookie
            // expires in the same logout.
            context.Session[GvarKey] = null;

            // A session list of HttpRuntime.Cache keys for this user. Each key that is still
            // present is removed, then the list itself is dropped.
            var mylist = HttpContext.Current.Session["MyCache"] as List<string>;
            if (mylist != null)
            {
                mylist.ForEach(key =>
                {
                    if (HttpRuntime.Cache.Get(key) != null)
                        HttpRuntime.Cache.Remove(key);
                });
                HttpContext.Current.Session["MyCache"] = null;
            }

        }

        /// <summary>
        /// 移除Cookie
        /// </summary>
        private static void RemoveCookie()
        {
            HttpContext context = HttpContext.Current;
            HttpCookie uCookie = context.Request.Cookies[CookieKey];
            HttpCookie timeOut = context.Request.Cookies["TimeOut"];
            // Minus one day. Browsers delete a cookie whose expiry is in the past, so sending both
            // cookies back with this date clears them on the client.
            TimeSpan TS = new System.TimeSpan(-1, 0, 0, 0);
            // The null checks let logout proceed even when the browser no longer sends these
            // cookies.
            if (uCookie != null)
            {
                uCookie.Expires = DateTime.Now.Add(TS);
                context.Response.Cookies.Add(uCookie);
            }
            if (timeOut != null)
            {
                timeOut.Expires = DateTime.Now.Add(TS);
                context.Response.Cookies.Add(timeOut);
            }
        }

        private static void RemoveUserPermissionDataCache()
        {
            // The operator id comes from the cookie and not the session, so this still works after
            // RemoveSession has cleared the session entry.
            HttpCookie Cookie = HttpContext.Current.Request.Cookies[CookieKey];
            if (Cookie == null)
                return;
            Encoding encoding = Encoding.GetEncoding(ConfigurationSettings.AppSettings["TextEncoding"].ToString());

            GlobalVar gvar = new GlobalVar();
            gvar.OperId = HttpUtility.UrlDecode(Cookie.Values["OperId"], encoding);

            var operId = gvar.OperId;
            // A cookie without OperId decodes to null, and then nothing is removed.
            if (operId == null)
            {
                return;
            }
            Cache.Remove(GetUserPermissionDataForItemClassCacheKey(operId));
            Cache.Remove(GetUserPermissionDataForItemBrandCacheKey(operId));
        }

        private static void SetUserPermissionDataCache(string operId, string itemBrand, string itemClass)
        {
            // All three values must be non-null. A partial set is not cached at all, so a later
            // Gvar rebuild gets empty grants.
            if (operId == null || itemBrand == null || itemClass == null)
            {
                return;
            }
            // 缓存时间设置为不过期
            Cache.Insert(GetUserPermissionDataForItemBrandCacheKey(operId), itemBrand);
            Cache.Insert(GetUserPermissionDataForItemClassCacheKey(operId), itemClass);
        }

        /// <summary>
        /// Returns empty both for a null id and for a cache miss, so callers cannot tell "no
        /// grants" apart from "entry gone".
        /// </summary>
        private static string GetPermissionDataForItemBrand(string operId)
        {

            if (operId == null)
            {
                return string.Empty;
            }
            var data = Cache.Get(GetUserPermissionDataForItemBrandCacheKey(operId));
            if (data != null)
            {
                return data.ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Same lookup as for the brand grants, but against the class key.
        /// </summary>
        private static string GetPermissionDataForItemClass(string operId)
        {
            if (operId == null)
            {
                return string.Empty;
            }
            var data = Cache.Get(GetUserPermissionDataForItemClassCacheKey(operId));
            if (data != null)
            {
                return data.ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// The key is the operator id plus a fixed suffix, so operator "001" maps to "001itemClass"
        /// and "001itemBrand".
        /// </summary>
        private static string GetUserPermissionDataForItemClassCacheKey(string operId)
        {
            return operId + "itemClass";
        }

        /// <summary>
        /// Every cache write, read and removal builds its key through these two helpers, so
        /// changing a suffix here affects all of them together.
        /// </summary>
        private static string GetUserPermissionDataForItemBrandCacheKey(string operId)
        {
            return operId + "itemBrand";
        }

        #endregion
    }
}
