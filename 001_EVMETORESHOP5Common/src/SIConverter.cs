/*
 * Lenient parsing helpers. Each numeric Try method turns the value into text with TryStr, trims it
 * and parses it with the current culture. When parsing fails it returns the given default.
 */
using System;

namespace EVMETOR.ESHOP5.Common
{
    /// <summary>
    /// 安全类型转换：null、DBNull 或无法转换的值返回默认值
    /// </summary>
    public static partial class SIConverter
    {
        /// <summary>
        /// Declared as an extension, so value.TryStr() works on any object; the numeric helpers are
        /// plain static calls.
        /// </summary>
        public static string TryStr(this object value)
        {
            return value == null || value is DBNull ? string.Empty : value.ToString();
        }

        public static int TryInt(object value, int defaultValue = 0)
        {
            int result;
            // Example: " 12 " gives 12, while "12.5" and "abc" give defaultValue, since
            // int.TryParse accepts no fraction.
            return int.TryParse(TryStr(value).Trim(), out result) ? result : defaultValue;
        }

        public static decimal TryDec(object value, decimal defaultValue = 0)
        {
            decimal result;
            return decimal.TryParse(TryStr(value).Trim(), out result) ? result : defaultValue;
        }

        public static double TryDou(object value, double defaultValue = 0)
        {
            double result;
            return double.TryParse(TryStr(value).Trim(), out result) ? result : defaultValue;
        }

        /// <summary>
        /// 无法转换时返回 null
        /// </summary>
        public static DateTime? TryDateTime(object value)
        {
            // A DateTime passes through directly, so there is no text round trip and its
            // milliseconds are kept.
            if (value is DateTime)
                return (DateTime)value;
            DateTime result;
            return DateTime.TryParse(TryStr(value).Trim(), out result) ? result : (DateTime?)null;
        }
    }
}
