/*
 * Report-query result holder that starts out successful with an empty row list; Fail builds a
 * failed result carrying only a message.
 */
using System.Collections.Generic;

namespace EVMETOR.ESHOP5.Application.Core
{
    /// <summary>
    /// 报表查询结果：一页数据行、合计行与总记录数；失败时 IsSuccess 为 false，原因在 Message
    /// </summary>
    public class ResultResponse<TDTO>
    {
        /// <summary>
        /// Fail creates its result through this constructor too, so a failed result still has a
        /// non-null, empty Rows.
        /// </summary>
        public ResultResponse()
        {
            this.IsSuccess = true;
            this.Rows = new List<TDTO>();
        }

        public bool IsSuccess { get; set; }
        public string Message { get; set; }
        public List<TDTO> Rows { get; set; }
        public TDTO Summary { get; set; }
        public int Total { get; set; }

        /// <summary>
        /// On failure Summary keeps its default value and Total stays 0.
        /// </summary>
        public static ResultResponse<TDTO> Fail(string message)
        {
            return new ResultResponse<TDTO> { IsSuccess = false, Message = message };
        }
    }
}
