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
        /// 转为整数，不能转换时为 defaultValue
        /// </summary>
        public static int TryInt(object value, int defaultValue = 0)
        {
            return SIConverter.TryInt(value, defaultValue);
        }
    }
}
