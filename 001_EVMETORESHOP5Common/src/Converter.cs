/*
 * Converts any object to T with a fallback value. Null and DBNull return the fallback at once, and
 * values already of type T pass through. Everything else is trimmed to text and given to
 * Convert.ChangeType, with Nullable<T> unwrapped first.
 */
using System;

namespace EVMETOR.ESHOP5.Common
{
    /// <summary>
    /// 通用类型转换：null、DBNull、空串或无法转换的值返回默认值
    /// </summary>
    public static class Converter
    {
        public static T Get<T>(this object value, T defaultValue = default(T))
        {
            if (value == null || value is DBNull)
                return defaultValue;
            // A string value asked for as string returns here untrimmed. Only values of another
            // type are trimmed below.
            if (value is T)
                return (T)value;
            var text = value.ToString().Trim();
            // Blank text gives the default for every target type except string, where it becomes
            // the empty string.
            if (text.Length == 0 && typeof(T) != typeof(string))
                return defaultValue;
            try
            {
                // For T = int?, the text "12" converts to int 12, and the boxed result unboxes
                // into int?.
                var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                return (T)Convert.ChangeType(text, type);
            }
            catch (FormatException)
            {
                // For example, "abc" to int fails here, and "300" to byte fails with
                // OverflowException. Both return defaultValue.
                return defaultValue;
            }
            catch (InvalidCastException)
            {
                return defaultValue;
            }
            catch (OverflowException)
            {
                return defaultValue;
            }
        }
    }
}
