/*
 * Gathers the data a purchase guide needs, and marks the branch requests it has consumed. The
 * stock target, branch request, retail sale and wholesale order queries share one filter pipeline.
 * BranchFilter limits a branch column by its first four characters, and AppendItemFilter adds item
 * conditions on alias i; both append their SqlParameters to the caller's list. Lookups by item
 * list go through QueryByItems, which splits the codes with Chunks and merges the results.
 * UpdateRequestsDone reruns the request conditions, keeps sheets whose items appear in the given
 * orders, then sets com_flag chunk by chunk.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 采购类单据（t_pm_sheet_master / t_pm_sheet_detail：采购订单 PO、分店要货单 DY 等）与采购向导取数
    /// </summary>
    public class PMSheetMasterDAL
    {
        /// <summary>
        /// 一次 in (...) 中最多的参数个数
        /// </summary>
        private const int ChunkSize = 500;

        /// <summary>
        /// 仓库（t_im_stock_target.branch_no）的存量指标及该仓库的库存：branch_no、item_no、min_qty、max_qty、stock_qty；
        /// 仓库编码前四位（机构）在 branches 中（null 为不限），商品按类别、品牌、供应商、季节、年份筛选（见 AppendItemFilter）
        /// </summary>
        public DataTable GetStockTargets(List<string> branches, List<string> classes, List<string> brands, string supNo, string season, string year)
        {
            // The query starts from where 1 = 1 so that each filter can be appended as a plain "
            // and ..." fragment, whichever filters are present.
            List<SqlParameter> parameters = new List<SqlParameter>();
            // stock_qty is a correlated subquery that sums all stock rows of the same warehouse
            // and item. isnull yields 0 where the item has no stock row there.
            string sql = "select t.branch_no, t.item_no, isnull(t.min_qty, 0) as min_qty, isnull(t.max_qty, 0) as max_qty, " +
                "isnull((select sum(s.stock_qty) from t_im_branch_stock s where s.branch_no = t.branch_no and s.item_no = t.item_no), 0) as stock_qty " +
                "from t_im_stock_target t inner join t_bd_item_info i on i.item_no = t.item_no where 1 = 1";
            // Both filter helpers add parameters to the same list, so they must run before
            // parameters.ToArray() is taken.
            sql += BranchFilter("t.branch_no", branches, parameters);
            sql += AppendItemFilter(classes, brands, supNo, season, year, parameters);
            return DbHelperSQL.Query(sql + " order by t.branch_no, t.item_no", parameters.ToArray());
        }

        /// <summary>
        /// 已审核、未生成采购订单（com_flag 不为 1）、制单时间在 [begin, end) 的分店要货单（DY）的要货数量，按发货机构 d_branch_no、
        /// 商品与条码合计：d_branch_no、item_no、item_barcode、qty；要货机构编码前四位在 branches 中（null 为不限），商品筛选同上
        /// </summary>
        public DataTable GetBranchRequests(List<string> branches, List<string> classes, List<string> brands, string supNo, string season, string year,
            DateTime begin, DateTime end)
        {
            // RequestWhere supplies both the where text and its parameters (@begin, @end, branch
            // and item filters) in one call. UpdateRequestsDone reuses it, so the two methods
            // select the same requests.
            List<SqlParameter> parameters = new List<SqlParameter>();
            string sql = "select m.d_branch_no, d.item_no, isnull(d.item_barcode, '') as item_barcode, sum(isnull(d.real_qty, 0)) as qty " +
                "from t_pm_sheet_master m inner join t_pm_sheet_detail d on d.sheet_no = m.sheet_no inner join t_bd_item_info i on i.item_no = d.item_no " +
                RequestWhere(branches, classes, brands, supNo, season, year, begin, end, parameters);
            // Grouping by d_branch_no files each quantity under the branch that ships it. The
            // branch filter applies to the requesting branch, m.branch_no.
            return DbHelperSQL.Query(sql + " group by m.d_branch_no, d.item_no, d.item_barcode order by m.d_branch_no, d.item_no", parameters.ToArray());
        }

        /// <summary>
        /// 把与 GetBranchRequests 条件相同、有商品进了采购订单 orders（发货机构的仓库的订单：仓库编码前四位为机构编码）的分店要货单
        /// 标为已生成采购订单（com_flag = 1），返回标记的单据数；orders 为 null 时不标记
        /// </summary>
        public int UpdateRequestsDone(List<string> branches, List<string> classes, List<string> brands, string supNo, string season, string year,
            DateTime begin, DateTime end, List<string> orders)
        {
            // A null orders list means there is nothing to match against, so no query runs and 0
            // is returned.
            if (orders == null)
            {
                return 0;
            }
            List<SqlParameter> parameters = new List<SqlParameter>();
            // The exists clause keeps a request only if some sheet in orders holds the same item
            // and that sheet's branch_no shares its first four characters with the request's
            // shipping branch. distinct collapses several matching detail lines into one sheet
            // number.
            DataTable sheets = DbHelperSQL.Query("select distinct m.sheet_no from t_pm_sheet_master m inner join t_pm_sheet_detail d on d.sheet_no = m.sheet_no " +
                "inner join t_bd_item_info i on i.item_no = d.item_no " + RequestWhere(branches, classes, brands, supNo, season, year, begin, end, parameters) +
                " and exists (select 1 from t_pm_sheet_master o inner join t_pm_sheet_detail od on od.sheet_no = o.sheet_no where o.sheet_no in (" +
                DALCodeList.InList(orders, "order", parameters) + ") and od.item_no = d.item_no and left(o.branch_no, 4) = left(m.d_branch_no, 4))",
                parameters.ToArray());
            List<string> sheetNos = new List<string>();
            foreach (DataRow row in sheets.Rows)
            {
                sheetNos.Add(row["sheet_no"].ToString());
            }
            int count = 0;
            // Updates run per chunk so no in list exceeds ChunkSize codes, with a fresh parameter
            // list each time and the row counts added up. For example, 1200 sheets give three
            // updates of 500, 500 and 200 sheets. An empty result runs no update and returns 0.
            foreach (List<string> chunk in Chunks(sheetNos))
            {
                List<SqlParameter> ps = new List<SqlParameter>();
                count += DbHelperSQL.ExecuteSql("update t_pm_sheet_master set com_flag = '1' where sheet_no in (" + DALCodeList.InList(chunk, "sheet", ps) + ")",
                    ps.ToArray());
            }
            return count;
        }

        /// <summary>
        /// 销售时间在 [begin, end) 的零售销售数量（退货 sell_way B 为负），按门店、商品与条码合计：branch_no、item_no、item_barcode、qty；
        /// 门店编码前四位在 branches 中（null 为不限），商品筛选同上
        /// </summary>
        public DataTable GetBranchSales(List<string> branches, List<string> classes, List<string> brands, string supNo, string season, string year,
            DateTime begin, DateTime end)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // Returns (sell_way 'B') are subtracted. For example, 5 sold and 2 returned for the
            // same store, item and barcode give qty 3.
            string sql = "select f.branch_no, f.item_no, isnull(f.item_barcode, '') as item_barcode, " +
                "sum(case when f.sell_way = 'B' then -isnull(f.sale_qnty, 0) else isnull(f.sale_qnty, 0) end) as qty " +
                "from t_rm_saleflow f inner join t_bd_item_info i on i.item_no = f.item_no where f.oper_date >= @begin and f.oper_date < @end";
            parameters.Add(new SqlParameter("@begin", begin));
            parameters.Add(new SqlParameter("@end", end));
            sql += BranchFilter("f.branch_no", branches, parameters);
            sql += AppendItemFilter(classes, brands, supNo, season, year, parameters);
            return DbHelperSQL.Query(sql + " group by f.branch_no, f.item_no, f.item_barcode order by f.branch_no, f.item_no", parameters.ToArray());
        }

        /// <summary>
        /// 已审核、制单时间在 [begin, end) 的批发订单（t_wm_sheet_master，SO）的订货数量，按仓库与商品合计：branch_no、item_no、qty；
        /// 仓库编码前四位在 branches 中（null 为不限），商品筛选同上
        /// </summary>
        public DataTable GetWholesaleOrders(List<string> branches, List<string> classes, List<string> brands, string supNo, string season, string year,
            DateTime begin, DateTime end)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // Only approved sheets with trans_no 'SO' inside the half-open date range count. Rows
            // are grouped by warehouse and item, without barcode.
            string sql = "select m.branch_no, d.item_no, sum(isnull(d.real_qty, 0)) as qty " +
                "from t_wm_sheet_master m inner join t_wm_sheet_detail d on d.sheet_no = m.sheet_no inner join t_bd_item_info i on i.item_no = d.item_no " +
                "where m.trans_no = 'SO' and m.approve_flag = '1' and m.oper_date >= @begin and m.oper_date < @end";
            parameters.Add(new SqlParameter("@begin", begin));
            parameters.Add(new SqlParameter("@end", end));
            sql += BranchFilter("m.branch_no", branches, parameters);
            sql += AppendItemFilter(classes, brands, supNo, season, year, parameters);
            return DbHelperSQL.Query(sql + " group by m.branch_no, d.item_no order by m.branch_no, d.item_no", parameters.ToArray());
        }

        /// <summary>
        /// 商品资料及其主供应商：item_no、item_name、unit_no、item_size、main_supcust、sup_name、purchase_spec、price（进价）、sale_price、
        /// sup_po_cycle（供应商订货周期）、item_po_cycle（商品订货周期），空值为 0
        /// </summary>
        public DataTable GetGuideItems(List<string> itemNos)
        {
            // The supplier join is a left join restricted to supcust_flag 'S'. An item without
            // such a supplier still appears, with an empty sup_name and a sup_po_cycle of 0.
            return QueryByItems("select i.item_no, i.item_name, i.unit_no, i.item_size, isnull(i.main_supcust, '') as main_supcust, isnull(s.sup_name, '') as sup_name, " +
                "isnull(i.purchase_spec, 0) as purchase_spec, isnull(i.price, 0) as price, isnull(i.sale_price, 0) as sale_price, " +
                "isnull(s.po_cycle, 0) as sup_po_cycle, isnull(i.po_cycle, 0) as item_po_cycle " +
                "from t_bd_item_info i left join t_bd_supcust_info s on s.supcust_no = i.main_supcust and s.supcust_flag = 'S' where i.item_no in ({0})", itemNos);
        }

        /// <summary>
        /// 商品的条码及颜色、尺码：item_no、item_barcode、color_id、color_name、size_id、size_name，按商品、条码
        /// </summary>
        public DataTable GetGuideBarcodes(List<string> itemNos)
        {
            // Colors and sizes are left-joined, so a barcode whose color or size id has no name
            // row still appears, with a null name.
            return QueryByItems("select b.item_no, b.item_barcode, b.color_id, c.color_name, b.size_id, z.size_name from t_bd_item_barcode b " +
                "left join t_bd_color_code c on c.color_id = b.color_id left join t_bd_size_code z on z.size_id = b.size_id " +
                "where b.item_no in ({0}) order by b.item_no, b.item_barcode", itemNos);
        }

        /// <summary>
        /// 商品在各仓库的库存：branch_no、item_no、stock_qty
        /// </summary>
        public DataTable GetGuideStocks(List<string> itemNos)
        {
            // Stock is summed per full warehouse code and item. GetGuideSales instead rolls store
            // codes up to their first four characters.
            return QueryByItems("select branch_no, item_no, sum(isnull(stock_qty, 0)) as stock_qty from t_im_branch_stock where item_no in ({0}) " +
                "group by branch_no, item_no", itemNos);
        }

        /// <summary>
        /// 商品在 [begin, end) 的零售销售数量（退货为负），按机构（门店编码前四位）合计：branch_no、item_no、qty
        /// </summary>
        public DataTable GetGuideSales(List<string> itemNos, DateTime begin, DateTime end)
        {
            // @begin and @end go in as extra parameters, which QueryByItems copies for every
            // chunk. Store codes are cut to four characters, so all stores of one institution add
            // up into one row per item.
            return QueryByItems("select left(branch_no, 4) as branch_no, item_no, sum(case when sell_way = 'B' then -isnull(sale_qnty, 0) else isnull(sale_qnty, 0) end) as qty " +
                "from t_rm_saleflow where item_no in ({0}) and oper_date >= @begin and oper_date < @end group by left(branch_no, 4), item_no", itemNos,
                new SqlParameter("@begin", begin), new SqlParameter("@end", end));
        }

        /// <summary>
        /// 单号列表（逗号分隔，可带引号，如 'PO1','PO2'）中的采购订单：SHEET_NO、branch_no、branch_name、supcust_no、sup_name、
        /// sheet_amt、valid_date、oper_id、oper_date、approve_flag，缺省按单号
        /// </summary>
        public PagingBase GetOrderList(string sheetNos, PagingBase pageModel)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // When DALCodeList.Parse returns null, a one-element list replaces it so InList always
            // receives at least one code.
            List<string> codes = DALCodeList.Parse(sheetNos) ?? new List<string> { "" };
            string sql = "select m.sheet_no as SHEET_NO, m.branch_no, b.branch_name, m.supcust_no, s.sup_name, m.sheet_amt, m.valid_date, m.oper_id, m.oper_date, " +
                "m.approve_flag from t_pm_sheet_master m left join t_bd_branch_info b on b.branch_no = m.branch_no " +
                "left join t_bd_supcust_info s on s.supcust_no = m.supcust_no and s.supcust_flag = 'S' " +
                "where m.sheet_no in (" + DALCodeList.InList(codes, "sheet", parameters) + ")";
            // DbHelperSQL.QueryPaging does the paging with SHEET_NO as its key, and the upper-case
            // alias in the select matches that name.
            return DbHelperSQL.QueryPaging(sql, "SHEET_NO", pageModel, parameters.ToArray());
        }

        /// <summary>
        /// 单号为 sheetNo 的采购类单据是否存在
        /// </summary>
        public bool Exists(string sheetNo)
        {
            // count(1) is converted to int, and any positive count means a sheet with the trimmed
            // number exists.
            return Convert.ToInt32(DbHelperSQL.GetSingle("select count(1) from t_pm_sheet_master where sheet_no = @sheet_no",
                new SqlParameter("@sheet_no", (sheetNo ?? "").Trim()))) > 0;
        }

        /// <summary>
        /// 分店要货单的条件：已审核、未生成采购订单、制单时间、要货机构与商品筛选
        /// </summary>
        private static string RequestWhere(List<string> branches, List<string> classes, List<string> brands, string supNo, string season, string year,
            DateTime begin, DateTime end, List<SqlParameter> parameters)
        {
            // A null com_flag is read as '0', so requests whose flag was never set stay open. The
            // date range includes begin and excludes end.
            string sql = "where m.trans_no = 'DY' and m.approve_flag = '1' and isnull(m.com_flag, '0') <> '1' and m.oper_date >= @begin and m.oper_date < @end";
            parameters.Add(new SqlParameter("@begin", begin));
            parameters.Add(new SqlParameter("@end", end));
            sql += BranchFilter("m.branch_no", branches, parameters);
            return sql + AppendItemFilter(classes, brands, supNo, season, year, parameters);
        }

        /// <summary>
        /// 机构条件：column 的前四位在 branches 中；branches 为 null 时不限
        /// </summary>
        private static string BranchFilter(string column, List<string> branches, List<SqlParameter> parameters)
        {
            // A null list leaves the column unrestricted and adds no parameter.
            if (branches == null)
            {
                return "";
            }
            // Only the column's first four characters are compared, so the codes in branches are
            // matched as prefixes. For example, a code 000101 matches the entry 0001.
            return " and left(" + column + ", 4) in (" + DALCodeList.InList(branches, "branch", parameters) + ")";
        }

        /// <summary>
        /// 商品（别名 i）条件：类别编码以 classes 之一开头，品牌编码以 brands 之一开头（null 为不限），主供应商 supNo、季节 season、
        /// 年份 year（空为不限）
        /// </summary>
        private static string AppendItemFilter(List<string> classes, List<string> brands, string supNo, string season, string year, List<SqlParameter> parameters)
        {
            // Each non-null list becomes one or-group of prefix like tests, and each non-empty
            // scalar adds an equality test; all of them are joined with and.
            string sql = "";
            if (classes != null)
            {
                List<string> terms = new List<string>();
                foreach (string cls in classes)
                {
                    // terms.Count is read before the add for the SQL text and after it, minus 1,
                    // for the parameter, so both get the same index. For classes ['01', '02'] this
                    // yields (i.item_clsno like @cls0 or i.item_clsno like @cls1), with @cls0 =
                    // '01%' and @cls1 = '02%'.
                    terms.Add("i.item_clsno like @cls" + terms.Count);
                    parameters.Add(new SqlParameter("@cls" + (terms.Count - 1), cls + "%"));
                }
                sql += " and (" + string.Join(" or ", terms) + ")";
            }
            if (brands != null)
            {
                List<string> terms = new List<string>();
                foreach (string brand in brands)
                {
                    terms.Add("i.item_brand like @brand" + terms.Count);
                    parameters.Add(new SqlParameter("@brand" + (terms.Count - 1), brand + "%"));
                }
                sql += " and (" + string.Join(" or ", terms) + ")";
            }
            // supNo, season and year are skipped when null or empty and are bound without
            // trimming.
            if (!string.IsNullOrEmpty(supNo))
            {
                sql += " and i.main_supcust = @sup_no";
                parameters.Add(new SqlParameter("@sup_no", supNo));
            }
            if (!string.IsNullOrEmpty(season))
            {
                sql += " and i.season_no = @season";
                parameters.Add(new SqlParameter("@season", season));
            }
            if (!string.IsNullOrEmpty(year))
            {
                sql += " and i.year_no = @year";
                parameters.Add(new SqlParameter("@year", year));
            }
            return sql;
        }

        /// <summary>
        /// 按商品列表查询：sql 中的 {0} 换成货号参数列表，商品多时分批查询后合并
        /// </summary>
        private static DataTable QueryByItems(string sql, List<string> itemNos, params SqlParameter[] extra)
        {
            // result stays null until the first chunk, whose table becomes the base; later chunks
            // are merged into it. Rows are therefore ordered only within each chunk, not across
            // the whole result.
            DataTable result = null;
            foreach (List<string> chunk in Chunks(itemNos))
            {
                List<SqlParameter> parameters = new List<SqlParameter>();
                // A SqlParameter can belong to only one SqlParameterCollection at a time, so each
                // chunk's query gets its own copies of the extra parameters.
                foreach (SqlParameter p in extra)
                {
                    parameters.Add(new SqlParameter(p.ParameterName, p.Value));
                }
                // string.Format puts the chunk's parameter list in place of {0}, so the SQL
                // template must contain no other braces.
                DataTable dt = DbHelperSQL.Query(string.Format(sql, DALCodeList.InList(chunk, "item", parameters)), parameters.ToArray());
                if (result == null)
                {
                    result = dt;
                }
                else
                {
                    result.Merge(dt);
                }
            }
            // An empty item list produces no chunk, so one query is run with an in list of ''
            // instead. The caller then gets a table with the query's columns rather than null.
            // CopyOf supplies fresh parameter objects for that query.
            return result ?? DbHelperSQL.Query(string.Format(sql, "''"), CopyOf(extra));
        }

        /// <summary>
        /// Builds new SqlParameter objects with the same names and values, for the same
        /// one-collection reason as the per-chunk copies in QueryByItems.
        /// </summary>
        private static SqlParameter[] CopyOf(SqlParameter[] parameters)
        {
            SqlParameter[] copy = new SqlParameter[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                copy[i] = new SqlParameter(parameters[i].ParameterName, parameters[i].Value);
            }
            return copy;
        }

        /// <summary>
        /// Yields consecutive slices of at most ChunkSize codes, computed lazily as the caller
        /// iterates. An empty list yields nothing, so callers that loop over it run no query.
        /// </summary>
        private static IEnumerable<List<string>> Chunks(List<string> codes)
        {
            for (int i = 0; i < codes.Count; i += ChunkSize)
            {
                yield return codes.GetRange(i, Math.Min(ChunkSize, codes.Count - i));
            }
        }
    }
}
