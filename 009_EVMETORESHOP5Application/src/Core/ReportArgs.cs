/*
 * Bundles the search parameters a client submitted with the operator, branch, trade type and area
 * login of the request, for GetReportSql to read.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace EVMETOR.ESHOP5.Application.Core
{
    /// <summary>
    /// 报表查询的条件：客户端提交的查询参数与当前操作员、机构
    /// </summary>
    public class ReportArgs
    {
        public Dictionary<string, JToken> SearchParas { get; set; }
        public string OperId { get; set; }
        public string BranchNo { get; set; }
        public string TradeType { get; set; }
        public bool IsAreaLogin { get; set; }
        public string AreaNo { get; set; }

        /// <summary>
        /// 查询所用的当前时间
        /// </summary>
        public DateTime Now { get; set; }
    }
}
