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
        /// 转为 decimal，null、空串或不是数字时返回 defaultValue
        /// </summary>
        public static decimal TryDec(object value, decimal defaultValue = 0)
        {
            return SIConverter.TryDec(value, defaultValue);
        }

        /// <summary>
        /// 转为 int，null、空串或不是整数时返回 defaultValue
        /// </summary>
        public static int TryInt(object value, int defaultValue = 0)
        {
            return SIConverter.TryInt(value, defaultValue);
        }
    }
}
