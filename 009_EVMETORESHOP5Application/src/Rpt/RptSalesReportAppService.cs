using EVMETOR.ESHOP5.Application.Core;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 销售类报表（销售汇总、ABC 分类、区域销售、营业员付款方式）的基类。查询条件（请求 JSON 的属性）：
    /// <list type="bullet">
    /// <item>start_date、end_date（必填，yyyy-MM-dd，含两端的整天）</item>
    /// <item>branch_no 门店/仓库，branch_clsno 区域（含下级区域）</item>
    /// <item>item_clsno 类别（含下级类别），item_brand 品牌，supcust_no 主供应商，item_no 商品（货号或自编码）</item>
    /// </list>
    /// 登录机构不是总部（前四位不为 0000）时只取该机构（前四位相同）的数据；区域操作员只取其区域的门店。
    /// 销售流水 t_rm_saleflow 的数量、金额按正数存放，sell_way 为 'B'（退货）的行按负数计。
    /// </summary>
    public abstract class RptSalesReportAppService<TDTO> : DateRangeReportAppService<TDTO> where TDTO : new()
    {
        /// <summary>销售报表的文本条件中，日期值的写法</summary>
        private const string TextDateFormat = "yyyy-MM-dd";

        /// <summary>销售流水 s 一行的数量（退货为负）</summary>
        protected const string FlowQty = "(CASE WHEN s.sell_way = 'B' THEN -ISNULL(s.sale_qnty, 0) ELSE ISNULL(s.sale_qnty, 0) END)";

        /// <summary>销售流水 s 一行的金额（退货为负）</summary>
        protected const string FlowAmt = "(CASE WHEN s.sell_way = 'B' THEN -ISNULL(s.sale_money, 0) ELSE ISNULL(s.sale_money, 0) END)";

        /// <summary>销售流水 s 一行的毛利：金额减数量乘成本价</summary>
        protected const string FlowProfit = "(CASE WHEN s.sell_way = 'B' THEN -1 ELSE 1 END * (ISNULL(s.sale_money, 0) - ISNULL(s.sale_qnty, 0) * ISNULL(s.cost_price, 0)))";

        /// <summary>日汇总 d 一行的销售数量：批发加零售</summary>
        protected const string DaysumQty = "(ISNULL(d.wholesale_qty, 0) + ISNULL(d.retail_qty, 0))";

        /// <summary>日汇总 d 一行的销售金额：批发加零售</summary>
        protected const string DaysumAmt = "(ISNULL(d.wholesale_amt, 0) + ISNULL(d.retail_amt, 0))";

        /// <summary>日汇总 d 一行的毛利</summary>
        protected const string DaysumProfit = "ISNULL(d.avg_profit_amt, 0)";

        /// <summary>
        /// 新的查询条件：dateColumn 在起止日期内（含结束日的整天）。条件检查（CheckFilter）不通过时抛出 ArgumentException
        /// （Query 等已先检查）。
        /// </summary>
        protected SqlFilter DateFilter(ReportArgs args, string dateColumn)
        {
            string err = CheckFilter(args.SearchParas);
            if (err != null)
            {
                throw new ArgumentException(err);
            }
            var f = new SqlFilter();
            AddDateFilter(f, args, dateColumn);
            return f;
        }

        /// <summary>
        /// 机构条件：登录机构、区域操作员的范围，branch_no 与 branch_clsno。branchColumn 为数据的机构列，
        /// areaColumn 为其机构档案（t_bd_branch_info）的区域列。
        /// </summary>
        protected static void AddBranchFilters(SqlFilter f, ReportArgs args, string branchColumn, string areaColumn)
        {
            AddLoginBranchScope(f, args, branchColumn);
            string loginArea = LoginArea(args);
            if (loginArea != null)
            {
                f.Add(areaColumn + " LIKE @login_area", "@login_area", loginArea + "%");
            }
            AddEqual(f, args, "branch_no", branchColumn, TextDateFormat);
            AddPrefix(f, args, "branch_clsno", areaColumn, TextDateFormat);
        }

        /// <summary>
        /// 商品条件：item_clsno（含下级类别）、item_brand、supcust_no（主供应商）、item_no（货号或自编码）。
        /// itemColumn 为数据的货号列，i 为其商品档案（t_bd_item_info）。
        /// </summary>
        protected static void AddItemFilters(SqlFilter f, ReportArgs args, string itemColumn)
        {
            AddItemFilters(f, args, itemColumn, TextDateFormat);
        }

        /// <summary>文本条件（去掉首尾空白）；缺少或为空时返回 null。日期值写作 yyyy-MM-dd。</summary>
        protected static new string Text(Dictionary<string, JToken> searchParas, string name)
        {
            return Text(searchParas, name, TextDateFormat);
        }
    }
}
