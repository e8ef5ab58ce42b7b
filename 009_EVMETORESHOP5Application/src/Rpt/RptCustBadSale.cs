/*
 * Lists active members who made no purchase between the start and end dates. One subquery
 * summarises each card's sale flow before the end date into a last sale time and a signed amount
 * total. The where clause keeps members whose last sale is missing or earlier than the start date.
 */
using EVMETOR.ESHOP5.Application.Core;
using System;
using System.Text;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 会员滞销的一行
    /// </summary>
    public class RptCustBadSaleDTO
    {
        public string card_id { get; set; }
        public string card_no { get; set; }
        public string vip_name { get; set; }
        public string mobile { get; set; }
        public string card_type { get; set; }
        public string type_name { get; set; }
        /// <summary>发卡机构</summary>
        public string branch_no { get; set; }
        public string branch_name { get; set; }
        /// <summary>最后一次消费的时间（从未消费为空）</summary>
        public DateTime? last_sale_date { get; set; }
        /// <summary>开始日期前的累计消费金额（退货记负）</summary>
        public decimal? sale_amt { get; set; }
    }

    /// <summary>
    /// 会员滞销：start_date..end_date 内没有消费的正常会员（card_status 为 '0' 或空、结束日期前已发卡），
    /// 列出最后消费时间与此前的累计消费。条件：start_date、end_date（必填）、branch_no（发卡机构）、card_type 会员类型。
    /// </summary>
    public class RptCustBadSaleAppService : RptStockReportAppService<RptCustBadSaleDTO>
    {
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            // The biggest past spenders come first.
            var report = new ReportSql { DefaultOrderBy = "t.[sale_amt] DESC, t.[card_id]" };
            AddDateRange(report, args);
            // The history stops at @end_date, so a last sale before @start_date means nothing was
            // bought in the period. A card_status of '0' or null counts as active, and members
            // with a null oper_date are kept along with those dated before the end date.
            var where = new StringBuilder("(h.last_sale_date IS NULL OR h.last_sale_date < @start_date)"
                + " AND (v.card_status IS NULL OR v.card_status = '0')"
                + " AND (v.oper_date IS NULL OR v.oper_date < @end_date)");
            // The branch and card type filters apply to the member's own record, not to where the
            // sales happened.
            AddBranchFilter(where, report, args, "v.branch_no");
            AddEqual(where, report, args, "card_type", "v.card_type");

            // Because of the where clause, any summed amount covers only sales before start_date.
            // Members who never bought anything have no h row, so ISNULL shows their amount as 0.
            report.Sql = "SELECT v.card_id, v.card_no, v.vip_name, v.mobile, v.card_type, vt.type_name, v.branch_no, br.branch_name,"
                + " h.last_sale_date, ISNULL(h.sale_amt, 0) AS sale_amt"
                + " FROM t_rm_vip_info v"
                + " LEFT JOIN t_rm_vip_type vt ON vt.type_id = v.card_type"
                + " LEFT JOIN t_bd_branch_info br ON br.branch_no = v.branch_no"
                + " LEFT JOIN (SELECT f.card_id, MAX(f.oper_date) AS last_sale_date, SUM(" + SignedSaleAmt + ") AS sale_amt"
                + " FROM t_rm_saleflow f WHERE f.card_id IS NOT NULL AND f.oper_date < @end_date GROUP BY f.card_id) h"
                + " ON h.card_id = v.card_id"
                + " WHERE " + where;
            return report;
        }
    }
}
