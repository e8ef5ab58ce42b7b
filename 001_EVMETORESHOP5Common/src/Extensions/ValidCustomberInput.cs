/*
 * Checks an object's properties against RequiredValid and LengthValid attributes. The first
 * failure is reported through a message that uses the property's DisplayName, or its name when it
 * has none. A second method counts a string's characters into two buckets.
 */
using EVMETOR.ESHOP5.Common.Attributes;
using System;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Reflection;

namespace EVMETOR.ESHOP5.Common.Extensions
{
    public class ValidCustomberInput<T>
    {
        public static bool ValidateInput<T0>(T0 entity, ref string message)
        {
            bool ret = true;
            Type type = typeof(T0);
            // Properties are checked in reflection order, and validation stops at the first
            // failing rule, so message describes only that rule.
            foreach (var prop in type.GetProperties())
            {
                var dn = prop.GetCustomAttribute<DisplayNameAttribute>();
                string propName = dn == null ? prop.Name : dn.DisplayName;

                foreach (var item in prop.GetCustomAttributes(true))
                {
                    // The value is read once for each attribute on the property, including
                    // attributes that are neither rule.
                    object value = prop.GetValue(entity, null);
                    // 是否验证
                    if (item is RequiredValid && (item as RequiredValid)._isRquired)
                    {
                        // A required value fails when it is null or its ToString is empty or
                        // whitespace.
                        if ((value == null) || (string.IsNullOrWhiteSpace(value.ToString())))
                        {
                            message = string.Format(Message.ArgNull, propName);
                            return false;
                        }
                    }

                    // 长度范围
                    if (item is LengthValid)
                    {
                        var length = item as LengthValid;
                        // A null or blank value skips the length rule, so an optional field may be
                        // empty; continue moves on to the property's next attribute.
                        if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
                        {
                            continue;
                        }
                        else
                        {
                            // Both bounds are inclusive and are measured in chars of ToString:
                            // with min 2 and max 5, "abcde" passes and "abcdef" fails.
                            if ((value.ToString().Length > length._maxLength) || (value.ToString().Length < length._minLength))
                            {
                                message = string.Format(Message.LengthArangeString, propName, length._minLength, length._maxLength);
                                return false;
                            }
                        }
                    }
                }
            }

            // ret is never changed, so reaching this line means every rule passed.
            return ret;
        }

        /// <summary>
        /// 获取字符串 数字和字母个数
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static StrCharLenModel GetStrCharLenModel(string str)
        {
            // Only characters in the range U+4E00–U+9FFF add to LeterCount; digits, whitespace,
            // letters and every other character add to DigitCount. Example: "ab 1中" gives
            // DigitCount 4 and LeterCount 1. A null or empty string gives two zeros.
            StrCharLenModel strData = new StrCharLenModel();
            strData.DigitCount = 0;//数字
            strData.LeterCount = 0;//字母
            if (!string.IsNullOrEmpty(str))
            {
                for (int i = 0; i < str.Length; i++)
                {
                    if (Char.IsDigit(str, i))//是数字
                    {
                        strData.DigitCount = strData.DigitCount + 1;
                    }
                    else if (Char.IsWhiteSpace(str, i))//空白
                    {
                        strData.DigitCount = strData.DigitCount + 1;
                    }
                    else if (str[i] >= Convert.ToInt32("4e00", 16) && str[i] <= Convert.ToInt32("9fff", 16))//中文
                    {
                        strData.LeterCount = strData.LeterCount + 1;
                    }
                    else if (Char.IsLetter(str, i))//字母
                    {
                        strData.DigitCount = strData.DigitCount + 1;
                    }
                    else
                    {
                        strData.DigitCount = strData.DigitCount + 1;
                    }
                }
            }

            return strData;
        }



    }
    /// <summary>
    /// 字符统计model
    /// </summary>
    public class StrCharLenModel
    {
        public int DigitCount { set; get; }

        public int LeterCount { set; get; }
    }
}
