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
        /// 转为整数，不能转换时为 0
        /// </summary>
        public static int TryInt(object value)
        {
            return SIConverter.TryInt(value);
        }

        /// <summary>
        /// 全角转半角：全角空格为半角空格，其余全角字符（！到～）为对应的半角字符
        /// </summary>
        public static string ToDBC(string input)
        {
            char[] c = (input ?? "").ToCharArray();
            for (int i = 0; i < c.Length; i++)
            {
                if (c[i] == 12288)
                {
                    c[i] = (char)32;
                }
                else if (c[i] > 65280 && c[i] < 65375)
                {
                    c[i] = (char)(c[i] - 65248);
                }
            }
            return new string(c);
        }
    }
}
