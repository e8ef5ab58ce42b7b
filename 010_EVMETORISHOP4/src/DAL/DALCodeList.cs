/*
 * Turns a caller's code-list text into separate codes, and a list of codes into numbered
 * SqlParameters, so an in (...) filter can be built with its values passed as parameters.
 */
using System.Collections.Generic;
using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 编码列表转为 SQL 参数：逗号分隔的列表（"01,02"），或带括号、引号的列表（"('01','02')"，引号内 '' 为 '）
    /// </summary>
    internal static class DALCodeList
    {
        /// <summary>
        /// 列表中的编码；"ALL" 与空串为不限，返回 null
        /// </summary>
        public static List<string> Parse(string list)
        {
            string text = (list ?? "").Trim();
            if (text.StartsWith("(") && text.EndsWith(")"))
            {
                // One outer pair of parentheses is stripped before the ALL and empty checks, so
                // "(ALL)" and "()" also mean no limit.
                text = text.Substring(1, text.Length - 2);
            }
            if (text == "" || text.ToUpper() == "ALL")
            {
                return null;
            }
            List<string> codes = new List<string>();
            foreach (string part in text.Split(','))
            {
                string code = part.Trim();
                if (code.Length >= 2 && code.StartsWith("'") && code.EndsWith("'"))
                {
                    // Example: 'O''K' becomes O'K.
                    code = code.Substring(1, code.Length - 2).Replace("''", "'");
                }
                if (code != "")
                {
                    codes.Add(code.Trim());
                }
            }
            // A list holding only commas or blanks yields no codes and, like "ALL", returns null.
            return codes.Count == 0 ? null : codes;
        }

        /// <summary>
        /// 每个编码一个参数（@prefix0、@prefix1 ...）加入 parameters，返回参数名，以逗号分隔（用于 in (...)）
        /// </summary>
        public static string InList(List<string> codes, string prefix, List<SqlParameter> parameters)
        {
            List<string> names = new List<string>();
            foreach (string code in codes)
            {
                // Numbering restarts at 0 on every call: ["A","B"] with prefix "code" gives
                // "@code0, @code1". Two calls that add to the same parameters list therefore need
                // different prefixes.
                string name = "@" + prefix + names.Count;
                names.Add(name);
                parameters.Add(new SqlParameter(name, code));
            }
            return string.Join(", ", names);
        }
    }
}
