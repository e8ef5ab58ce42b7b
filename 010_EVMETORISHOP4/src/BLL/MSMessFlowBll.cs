/*
 * Stores SMS send records and turns SMS supplier return codes into error text, where an empty
 * string means success. The text overload parses numeric codes and passes them on to the int
 * overload. Non-numeric text is returned as the error itself.
 */
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 短信发送记录（t_ms_mess_flow）与短信服务商返回码的说明
    /// </summary>
    public class MSMessFlowBll
    {
        private readonly MSMessFlowDAL _dal = new MSMessFlowDAL();

        /// <summary>
        /// 记一条短信，返回新增的行数
        /// </summary>
        public int Insert(t_ms_mess_flow model)
        {
            return _dal.Insert(model);
        }

        /// <summary>
        /// 服务商返回码 code 的失败说明，成功时为空串：三三得玖以 200 为成功（界面以 200 代表其 OK: 应答）；
        /// 其余服务商返回正数（发出的条数或短信编号）为成功，0 与负数为失败
        /// </summary>
        public string getErrMessage(int code, string supplier)
        {
            // One supplier name is matched exactly, and for it only 200 succeeds. For every other
            // supplier any positive code succeeds, so 5 is success while 0 and -3 produce error
            // text.
            bool ok = supplier == "三三得玖" ? code == 200 : code > 0;
            return ok ? string.Empty : "服务商返回错误代码 " + code;
        }

        /// <summary>
        /// 文本形式的返回码：是整数时同 getErrMessage(int, string)；否则即服务商的失败说明，空应答为“服务商无应答”
        /// </summary>
        public string getErrMessage(string code, string supplier)
        {
            long number;
            string text = (code ?? "").Trim();
            if (long.TryParse(text, out number))
            {
                // Numbers above int.MaxValue count as success. Numbers below int.MinValue are
                // clamped to it, so they fail.
                return number > int.MaxValue ? string.Empty : getErrMessage((int)System.Math.Max(number, int.MinValue), supplier);
            }
            return text == "" ? "服务商无应答" : text;
        }
    }
}
