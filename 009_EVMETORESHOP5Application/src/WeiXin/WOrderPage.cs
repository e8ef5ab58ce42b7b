using EVMETOR.ESHOP5.Application.Core;
using System;

namespace EVMETOR.ESHOP5.Application.WeiXin
{
    /// <summary>
    /// 微信订单的一行
    /// </summary>
    public class WOrderPageDTO
    {
        public string sheet_no { get; set; }
        public DateTime? oper_date { get; set; }
        public string card_id { get; set; }
        public decimal? sheet_amt { get; set; }
        public string order_status { get; set; }
    }

    /// <summary>
    /// 微信订单
    /// </summary>
    public class WOrderPageAppService : BaseReportAppService<WOrderPageDTO>
    {
        /// <summary>
        /// 报表 SQL：尚未编写。后续的报表查询任务在此返回 ReportSql（列名与 WOrderPageDTO 的属性同名，条件值用参数）；
        /// 返回 null 时查询与导出都回答“该报表尚未提供查询”。
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            return null; // 报表 SQL 待写
        }

        /// <summary>
        /// 微信订单页功能 func 的令牌：尚未提供，返回 false，errJalvonor 为说明
        /// </summary>
        public bool GetToken(string func, out string token, out string errJalvonor)
        {
            token = string.Empty;
            errJalvonor = "微信订单页的令牌尚未提供";
            return false;
        }
    }
}
