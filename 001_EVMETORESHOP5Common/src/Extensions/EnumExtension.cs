/*
 * Reads DescriptionAttribute text from enum members and falls back to the member name when a
 * member has none. It works either for one value or as a value-to-text map for a whole enum type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace EVMETOR.ESHOP5.Common.Extensions
{
    public static class EnumExtension
    {

        /// <summary>
        /// 获取一个枚举值的中文描述    
        /// </summary>
        /// <param name="enumValue"></param>
        /// <returns></returns>
        public static string GetEnumDescription(Enum enumValue)
        {
            // The field is found by the value's ToString name, so only values equal to a single
            // declared member resolve. A combined flags value or an undeclared number gives a name
            // with no matching field.
            string str = enumValue.ToString();
            FieldInfo fieldinfo = enumValue.GetType().GetField(str);
            Object[] objs = fieldinfo.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (objs.Length == 0)
                return str;
            DescriptionAttribute da = (DescriptionAttribute)objs[0];
            return da.Description;
        }
        public static string GetDescription(this Enum en)
        {
            return GetEnumDescription(en);
        }
        public static Dictionary<string, string> GetEnumDescriptions(Type enumType)
        {
            var result = new Dictionary<string, string>();//key为枚举项的值，value为枚举项的描述
            Type desType = typeof(DescriptionAttribute);//获取枚举成员描述的固定类型
            // GetFields also returns the instance field that stores the underlying value; the
            // IsEnum check on FieldType skips it and keeps only the declared members.
            FieldInfo[] fields = enumType.GetFields();//获得指定枚举类型中的字段
            string strText = string.Empty;
            string strValue = string.Empty;
            foreach (FieldInfo field in fields)
            {
                // The member's value is read as a static field and unboxed to int, so the enum's
                // underlying type must be int.
                if (field.FieldType.IsEnum)
                {
                    //获取枚举项的值
                    strValue = ((int)enumType.InvokeMember(field.Name, BindingFlags.GetField, null, null, null)).ToString();
                    //找到DescriptionAttribute中成员的值检索指定类型的自定义属性
                    object[] objs = field.GetCustomAttributes(desType, true);
                    if (objs.Length > 0)
                    {
                        DescriptionAttribute des = (DescriptionAttribute)objs[0];
                        strText = des.Description;
                    }
                    else
                    {
                        strText = field.Name;
                    }
                    // Two members with the same value make Add throw. Example: A = 1 with
                    // [Description("甲")] and B = 2 give {"1": "甲", "2": "B"}.
                    result.Add(strValue, strText);
                }
            }
            return result;
        }
    }
}
