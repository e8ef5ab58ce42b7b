/*
 * Thin static wrapper around one log4net logger. Every message goes to whatever appenders the
 * configuration binds to that logger name.
 */
using System;
using log4net;

namespace EVMETOR.ESHOP5.Common
{
    /// <summary>
    /// 日志，写入 log4net（配置见网站的 l4n.config）
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// Messages follow the configuration for the logger named EVMETOR, or the root logger if
        /// that name has no entry.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("EVMETOR");

        public static void Info(string message)
        {
            Log.Info(message);
        }

        public static void Error(Exception ex)
        {
            Log.Error(ex.Message, ex);
        }

        public static void Fatal(string message)
        {
            Log.Fatal(message);
        }
    }
}
