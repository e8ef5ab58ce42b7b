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
        /// null、DBNull 或空串时返回 defaultValue，其余返回 ToString()
        /// </summary>
        public static string TryStr(object value, string defaultValue)
        {
            string s = SIConverter.TryStr(value);
            return string.IsNullOrEmpty(s) ? defaultValue : s;
        }
    }
}
