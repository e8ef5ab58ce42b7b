/*
 * Lists period sales and current stock per item, with class and brand names. StockSaleReport adds
 * signed sales to branch stock per branch and item, keeps the nonzero pairs, and groups them
 * across branches by the item columns. The DTO's property names match the SELECT aliases.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 销售与库存统计[货号]的一行
    /// </summary>
    public class RptSalesAndStockAnalysisGoodsDTO
    {
        public string item_no { get; set; }
        public string item_name { get; set; }
        public string item_subno { get; set; }
        public string unit_no { get; set; }
        public string item_size { get; set; }
        public string item_clsno { get; set; }
        public string item_clsname { get; set; }
        public string item_brand { get; set; }
        public string item_brandname { get; set; }
        /// <summary>期间销量（退货记负）</summary>
        public decimal? sale_qty { get; set; }
        /// <summary>期间销售金额</summary>
        public decimal? sale_amt { get; set; }
        /// <summary>当前库存</summary>
        public decimal? stock_qty { get; set; }
        /// <summary>当前库存金额（库存 × 成本价）</summary>
        public decimal? stock_amt { get; set; }
    }

    /// <summary>
    /// 销售与库存统计[货号]：每个商品一行，start_date..end_date 的销售（t_rm_saleflow）与各机构当前库存
    /// （t_im_branch_stock）；只列有销售或有库存的商品。条件：start_date、end_date（必填）、branch_no、item_clsno、
    /// item_brand、supcust_no、item_no。
    /// </summary>
    public class RptSalesAndStockAnalysisGoodsAppService : RptStockReportAppService<RptSalesAndStockAnalysisGoodsDTO>
    {
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            // Sales are net of returns. An item sold 5 times and returned 2 times shows sale_qty
            // 3. An item with zero stock that sold 2 and had 2 returned at a different price still
            // appears, because its sale_amt is nonzero. Stock_amt is the sum over branches of
            // stock times cost price.
            return StockSaleReport(args, false, false,
                "i.item_no, i.item_name, i.item_subno, i.unit_no, i.item_size,"
                + " i.item_clsno, c.item_clsname, i.item_brand, b.item_brandname,"
                + " SUM(x.sale_qty) AS sale_qty, SUM(x.sale_amt) AS sale_amt, SUM(x.stock_qty) AS stock_qty, SUM(x.stock_amt) AS stock_amt",
                "i.item_no, i.item_name, i.item_subno, i.unit_no, i.item_size,"
                + " i.item_clsno, c.item_clsname, i.item_brand, b.item_brandname",
                "t.[sale_amt] DESC, t.[item_no]");
        }
    }
}
