/*
 * Sums sale-flow quantity and amount per branch area and per top-level item class within the date
 * range. Each flow line is matched to a class row whose code is a prefix of the item's class code
 * and which has no separate parent row. The lines are then grouped by area and by that class.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 区域销售查询[大类]的一行
    /// </summary>
    public class RptAreaSaleQueryBigClassDTO
    {
        public string branch_clsno { get; set; }
        public string branch_clsname { get; set; }
        public string item_clsno { get; set; }
        public string item_clsname { get; set; }
        public decimal? sale_qty { get; set; }
        public decimal? sale_amt { get; set; }
    }

    /// <summary>
    /// 区域销售查询[大类]
    /// </summary>
    public class RptAreaSaleQueryBigClassAppService : RptSalesReportAppService<RptAreaSaleQueryBigClassDTO>
    {
        /// <summary>
        /// 区域销售查询[大类]：销售流水 t_rm_saleflow 在起止日期内按门店所属区域与商品的大类（类别编码为商品类别前缀的最上级类别）汇总数量、金额
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            SqlFilter f = DateFilter(args, "s.oper_date");
            AddBranchFilters(f, args, "s.branch_no", "br.branch_clsno");
            AddItemFilters(f, args, "s.item_no");
            // A class counts as top level when no other class row has its cls_parent code, so a
            // class whose parent points to itself also qualifies. Example: item class 010203
            // matches top class 01 through '01%'. Items without a matching class land in a group
            // with a null item_clsno. MAX only carries the names next to the group keys.
            string sql = "SELECT br.branch_clsno, MAX(ba.branch_clsname) AS branch_clsname,"
                + " bc.item_clsno, MAX(bc.item_clsname) AS item_clsname,"
                + " SUM(" + FlowQty + ") AS sale_qty, SUM(" + FlowAmt + ") AS sale_amt"
                + " FROM t_rm_saleflow s"
                + " LEFT JOIN t_bd_item_info i ON i.item_no = s.item_no"
                + " LEFT JOIN t_bd_branch_info br ON br.branch_no = s.branch_no"
                + " LEFT JOIN t_bd_branch_area ba ON ba.branch_clsno = br.branch_clsno"
                + " LEFT JOIN t_bd_item_cls bc ON i.item_clsno LIKE bc.item_clsno + '%'"
                + " AND NOT EXISTS (SELECT 1 FROM t_bd_item_cls pc WHERE pc.item_clsno = bc.cls_parent AND pc.item_clsno <> bc.item_clsno)"
                + " WHERE " + f
                + " GROUP BY br.branch_clsno, bc.item_clsno";
            // Sorted by area, then by amount descending within each area, with the class code
            // breaking ties.
            return f.ToReport(sql, "t.[branch_clsno], t.[sale_amt] DESC, t.[item_clsno]");
        }
    }
}
