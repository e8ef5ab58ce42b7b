/*
 * String and Guid helpers: checking whether text parses as a date, validating and converting
 * decimal strings with a regular expression, and writing the current date and time into a Guid's
 * last six bytes so generated values follow time order in those bytes.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace EVMETOR.ESHOP5.Common
{
    /// <summary>
    /// 一些功能的扩展
    /// </summary>
    public static class FrameworkExtensions
    {
        /// <summary>
        /// 验证字符串是否是日期类型
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static bool IsDateTime(this string input)
        {
            if (String.IsNullOrWhiteSpace(input)) return false;
            var reslut = false;
            var compareDateTime = DateTime.MinValue;
            // TryParse uses the current culture, so the same text can pass on one machine and fail
            // on another.
            reslut = DateTime.TryParse(input, out compareDateTime);
            return reslut;
        }

        /// <summary>
        /// 转小数decimal 类型
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static decimal? ToDecimal(this string input)
        {
            // Only plain digits with an optional leading minus and an optional fraction are
            // converted; "1e5", "+1", ".5" and "1,000" return null.
            if (input.IsDecimal(true))
            {
                return Convert.ToDecimal(input);
            }
            return null;
        }

        /// <summary>
        /// 验证字符串是否为数字（小数：decimal 类型） 
        /// </summary>
        /// <param name="text"></param>
        /// <param name="allowMinus">是否允许负数（-1.2）</param>
        /// <returns>
        /// true if matched, otherwise false
        /// </returns>
        public static bool IsDecimal(this string text, bool allowMinus)
        {
            if (string.IsNullOrEmpty(text)) return false;

            var result = false;
            if (allowMinus)
            {
                result = Regex.IsMatch(text, @"^(-?\d+)(\.\d+)?$");
            }
            else
            {
                result = Regex.IsMatch(text, @"^\d+(\.\d+)?$");
            }

            return result;
        }

        /// <summary>
        /// 生成顺序GUID：
        /// （1）传入空Guid时先生成新的Guid
        /// （2）距1900-01-01的天数写入第10-11字节
        /// （3）当天已过的时间（约3.33毫秒为单位）写入第12-15字节
        /// </summary>
        /// <returns></returns>
        public static Guid SequentialGUID(this Guid guid)
        {
            if (guid == Guid.Empty)
            {
                guid = Guid.NewGuid();
            }

            // Bytes 0–9 come from the given or new Guid. Bytes 10–11 get the low 16 bits of the
            // day count and bytes 12–15 the low 32 bits of the time-of-day count, both written
            // big-endian after Array.Reverse on a little-endian machine.
            byte[] s = guid.ToByteArray();
            DateTime dt = new DateTime(1900, 1, 1);
            DateTime now = DateTime.Now;
            TimeSpan d = new TimeSpan(now.Ticks - dt.Ticks);
            TimeSpan ms = now.TimeOfDay;
            byte[] bDay = BitConverter.GetBytes(d.Days);
            // Example: at 12:00:00 TotalMilliseconds is 43,200,000; divided by 3.333333 and
            // truncated, it gives 12,960,001.
            byte[] bMS = BitConverter.GetBytes((long)(ms.TotalMilliseconds / 3.333333));
            Array.Reverse(bDay);
            Array.Reverse(bMS);
            Array.Copy(bDay, bDay.Length - 2, s, s.Length - 6, 2);
            Array.Copy(bMS, bMS.Length - 4, s, s.Length - 4, 4);
            Guid gg = new Guid(s);

            return gg;
        }
    }
}
