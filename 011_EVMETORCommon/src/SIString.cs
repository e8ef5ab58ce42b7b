/*
 * Gives older EVMETOR.Common callers string and number helpers. The conversion and encryption
 * methods forward to SIConverter, adding at most a default value or a blank check. The
 * byte-length, full-width and sheet-number helpers work locally. GetString and GetByteLength both
 * count bytes in code page 936, so a truncated value and its measured length agree.
 */
using System;
using System.Text;
using EVMETOR.ESHOP5.Common;

namespace EVMETOR.Common
{
    /// <summary>
    /// 字符串/数值安全转换（旧 EVMETOR.Common 程序集），转换交给 EVMETOR.ESHOP5.Common.SIConverter
    /// </summary>
    public static class SIString
    {
        /// <summary>
        /// null、DBNull 返回空串，其余返回 ToString()
        /// </summary>
        public static string TryStr(object value)
        {
            return SIConverter.TryStr(value);
        }

        /// <summary>
        /// null、DBNull 或空白时返回 defaultValue，其余返回 ToString()
        /// </summary>
        public static string TryStr(object value, string defaultValue)
        {
            string str = SIConverter.TryStr(value);
            // Blank means whitespace only after trimming, so "  " gives defaultValue, but a
            // non-blank value comes back untrimmed: " a " is returned as " a ".
            return str.Trim().Length == 0 ? defaultValue : str;
        }

        /// <summary>
        /// 转为 decimal；null、DBNull 或无法转换时返回 defaultValue（可作扩展方法：x.TryDec()）
        /// </summary>
        public static decimal TryDec(this object value, decimal defaultValue = 0)
        {
            return SIConverter.TryDec(value, defaultValue);
        }

        /// <summary>
        /// 转为 int；null、DBNull 或无法转换时返回 defaultValue（可作扩展方法：x.TryInt()）
        /// </summary>
        public static int TryInt(this object value, int defaultValue = 0)
        {
            return SIConverter.TryInt(value, defaultValue);
        }

        /// <summary>
        /// 转为日期时间；无法转换时返回 null
        /// </summary>
        public static DateTime? TryDateTime(object value)
        {
            return SIConverter.TryDateTime(value);
        }

        /// <summary>
        /// 转为日期时间；无法转换时返回 defaultValue
        /// </summary>
        public static DateTime TryDateTime(object value, DateTime defaultValue)
        {
            // The default is used only when SIConverter gives null, so a date that parses is never
            // replaced.
            return SIConverter.TryDateTime(value) ?? defaultValue;
        }

        /// <summary>
        /// 按数据库字节长度截取：取不超过 byteLength 个字节（GBK，汉字占 2 字节）的最长前缀，不截断汉字
        /// </summary>
        public static string GetString(string value, int byteLength)
        {
            if (string.IsNullOrEmpty(value))
                return string.Empty;
            Encoding gbk = Encoding.GetEncoding(936);
            int bytes = 0;
            for (int i = 0; i < value.Length; i++)
            {
                // Bytes are summed one char at a time, so the cut falls just before the first char
                // that overflows; for "ab中" with byteLength 3 the running count is 1, 2, then 4,
                // and the result is "ab".
                bytes += gbk.GetByteCount(value.ToCharArray(i, 1));
                if (bytes > byteLength)
                    return value.Substring(0, i);
            }
            // Reached only when the whole string fits within byteLength.
            return value;
        }

        /// <summary>
        /// 字符串的数据库字节长度（GBK，汉字占 2 字节）；null 为 0（可作扩展方法：s.GetByteLength()）
        /// </summary>
        public static int GetByteLength(this string value)
        {
            return string.IsNullOrEmpty(value) ? 0 : Encoding.GetEncoding(936).GetByteCount(value);
        }

        /// <summary>
        /// 操作员密码的存储格式（与登录比较 t_sys_operator.oper_pw 用的 SIConverter.Encrypt 相同）
        /// </summary>
        public static string Encrypt(string plain)
        {
            return SIConverter.Encrypt(plain);
        }

        /// <summary>
        /// Encrypt 的逆运算；不是 Encrypt 得到的字符串时返回空串
        /// </summary>
        public static string Decrypt(string cipher)
        {
            return SIConverter.Decrypt(cipher);
        }

        /// <summary>
        /// 许可证号（增值功能许可证、特殊注册信息）的解密。密钥由许可证发放方持有，不在本程序中，
        /// 所以任何输入都解不出，返回空串：调用方据此判为无效许可证号，许可检查保持有效
        /// </summary>
        public static string DESDecrypt(string cipher, string key)
        {
            return string.Empty;
        }

        /// <summary>
        /// 全角转半角：全角空格转为空格，全角字符 ！到 ～ 转为对应的半角字符；null 为空串
        /// </summary>
        public static string ToDBC(string value)
        {
            if (string.IsNullOrEmpty(value))
                return string.Empty;
            char[] chars = value.ToCharArray();
            // Each full-width char from FF01 to FF5E sits 0xFEE0 above its ASCII counterpart, so
            // FF21 minus FEE0 gives 0041, 'A'; all other chars are left unchanged.
            for (int i = 0; i < chars.Length; i++)
            {
                // The ideographic space lies outside the FF01–FF5E block, so it needs its own
                // mapping.
                if (chars[i] == '\u3000')
                    chars[i] = ' ';
                else if (chars[i] >= '\uFF01' && chars[i] <= '\uFF5E')
                    chars[i] = (char)(chars[i] - 0xFEE0);
            }
            return new string(chars);
        }

        /// <summary>
        /// 单号的显示形式：去掉定长字段补的空格；null 为空串（可作扩展方法：x.FormatSheetNo()）
        /// </summary>
        public static string FormatSheetNo(this string sheetNo)
        {
            // Only leading and trailing spaces are removed; spaces inside a sheet number are kept.
            return (sheetNo ?? string.Empty).Trim();
        }
    }
}
