/*
 * Category report for purchase returns. It has the same shape as the receipt version, but passes
 * Return and writes its sums to ret_qty and ret_amt.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Pur
{
    /// <summary>
    /// 采购退货查询[类别]的一行
    /// </summary>
    public class RptPurchaseROItemQueryClassDTO
    {
        public string item_clsno { get; set; }
        public string item_clsname { get; set; }
        public decimal? ret_qty { get; set; }
        public decimal? ret_amt { get; set; }
    }

    /// <summary>
    /// 采购退货查询[类别]
    /// </summary>
    public class RptPurchaseROItemQueryClassAppService : PurSheetReportAppService<RptPurchaseROItemQueryClassDTO>
    {
        /// <summary>
        /// 已审核的采购退货单（RO）按商品类别（商品的 item_clsno）合计数量（real_qty）与金额（sub_amt）；条件见 PurSheetReportAppService
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            // Grouping is on the item's full class code, so each sub-class is its own row. c joins
            // on that exact code, so a class missing from t_bd_item_cls gives a NULL name.
            return Build(args, new[] { Return },
                "i.item_clsno AS item_clsno, MAX(c.item_clsname) AS item_clsname,"
                + " SUM(d.real_qty) AS ret_qty, SUM(d.sub_amt) AS ret_amt",
                "i.item_clsno", "t.[item_clsno]");
        }
    }
}
