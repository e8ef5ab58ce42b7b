/*
 * Supplies the quantities used to build distribution and request sheets, and saves the sheets once
 * built. The three quantity queries share one shape. An inner subquery x yields branch_no,
 * item_no, item_barcode and qty. It is joined to item, supplier, barcode, colour and size through
 * ItemJoins, filtered by ItemWhere, and returned with ItemColumns. Saving takes two steps:
 * AddSheetCommands appends parameterized inserts to a list the caller owns, then Execute runs the
 * whole list in one transaction. The two order lists page over sheet numbers parsed by
 * DALCodeList.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 配送向导（直调出库单 DO：t_im_sheet_master / t_im_sheet_detail）与要货向导（分店要货单 DY：t_pm_sheet_master / t_pm_sheet_detail）的取数与保存。
    /// 类别、品牌、机构条件是界面拼好的 SQL 片段（如 " like '01%' or item_clsno like '02%' "、" in ('0001','0002') "），接在
    /// item_clsno、item_brand 与机构编码之后
    /// </summary>
    public class SendGuideDAL
    {
        /// <summary>
        /// 取数结果中商品部分的列（别名 i 为 t_bd_item_info，b 为条码，c 颜色，z 尺码）
        /// </summary>
        private const string ItemColumns = "i.item_no, i.item_name, i.unit_no, i.item_size, b.color_id, c.color_name, b.size_id, z.size_name, " +
            "isnull(i.main_supcust, '') as main_supcusts, isnull(s.sup_name, '') as main_supcust, " +
            "case when isnull(i.purchase_spec, 0) = 0 then 1 else i.purchase_spec end as item_spec, " +
            "isnull(i.scheme_price, 0) as valid_price, isnull(i.sale_tax, 0) as tax, isnull(i.sale_price, 0) as sale_price";

        /// <summary>
        /// 商品、主供应商、条码（t_bd_item_barcode，条码列为 item_barcode 的别名 x）、颜色、尺码的连接
        /// </summary>
        private const string ItemJoins = " inner join t_bd_item_info i on i.item_no = x.item_no " +
            "left join t_bd_supcust_info s on s.supcust_no = i.main_supcust and s.supcust_flag = 'S' " +
            "left join t_bd_item_barcode b on b.item_no = x.item_no and b.item_barcode = x.item_barcode " +
            "left join t_bd_color_code c on c.color_id = b.color_id left join t_bd_size_code z on z.size_id = b.size_id ";

        /// <summary>
        /// 各机构的存量指标缺口：仓库（t_im_stock_target.branch_no）库存低于下限的商品，数量为上限减库存。
        /// 列 branch_no（仓库）、item_barcode（商品的第一个条码，没有条码时为货号）、qty 及 ItemColumns；仓库前四位满足 branchSql
        /// （为 null 时等于 branchNo 的前四位），商品满足类别、品牌片段，mainSupCust 不为空时限主供应商
        /// </summary>
        public DataTable GetTargetShortage(string branchSql, string branchNo, string clsSql, string brandSql, string mainSupCust)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // Must run before the SQL is built. It may add @branch4, and it returns the text
            // placed after left(t.branch_no, 4).
            branchSql = BranchCondition(branchSql, branchNo, parameters);
            // qty is max_qty minus current stock, and a row is kept only when stock is below
            // min_qty and qty is positive. Example: min 10, max 50, stock 8 gives qty 42, which is
            // kept. Stock 12 is dropped even though qty would be 38. Missing stock counts as 0.
            // The barcode is the item's smallest barcode, or its item number when it has none.
            string sql = "select x.branch_no, x.item_barcode, x.qty, " + ItemColumns + " from (" +
                "select t.branch_no, t.item_no, isnull((select min(g.item_barcode) from t_bd_item_barcode g where g.item_no = t.item_no), t.item_no) as item_barcode, " +
                "isnull(t.max_qty, 0) - isnull((select sum(k.stock_qty) from t_im_branch_stock k where k.branch_no = t.branch_no and k.item_no = t.item_no), 0) as qty, " +
                "isnull((select sum(k.stock_qty) from t_im_branch_stock k where k.branch_no = t.branch_no and k.item_no = t.item_no), 0) as stock_now, " +
                "isnull(t.min_qty, 0) as min_qty from t_im_stock_target t where left(t.branch_no, 4) " + branchSql + ") x " + ItemJoins +
                "where x.stock_now < x.min_qty and x.qty > 0" + ItemWhere(clsSql, brandSql, mainSupCust, parameters);
            // By now the list may also hold @branch4 and @main_supcust, both added while the SQL
            // was built.
            return DbHelperSQL.Query(sql + " order by x.branch_no, x.item_no", parameters.ToArray());
        }

        /// <summary>
        /// 已审核、制单时间在 [begin, end) 的分店要货单（DY）的要货数量，按要货机构（branch_no）与条码合计；要货机构前四位满足 branchSql，
        /// 发货机构（d_branch_no）以 sendBranchNo 开头。列 branch_no、item_barcode、qty 及 ItemColumns
        /// </summary>
        public DataTable GetRequestQty(string branchSql, string clsSql, string brandSql, string sendBranchNo, DateTime begin, DateTime end)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // branchSql is placed directly after left(m.branch_no, 4) and does not go through
            // BranchCondition. The supplier argument to ItemWhere is "", so there is no supplier
            // filter. A detail line with a null barcode is reported under its item number.
            string sql = "select x.branch_no, x.item_barcode, x.qty, " + ItemColumns + " from (" +
                "select m.branch_no, d.item_no, isnull(d.item_barcode, d.item_no) as item_barcode, sum(isnull(d.real_qty, 0)) as qty " +
                "from t_pm_sheet_master m inner join t_pm_sheet_detail d on d.sheet_no = m.sheet_no " +
                "where m.trans_no = 'DY' and m.approve_flag = '1' and isnull(m.d_branch_no, '') like @send_branch and m.oper_date >= @begin and m.oper_date < @end " +
                "and left(m.branch_no, 4) " + branchSql + " group by m.branch_no, d.item_no, d.item_barcode) x " + ItemJoins +
                "where x.qty > 0" + ItemWhere(clsSql, brandSql, "", parameters);
            // The parameters are added after the SQL text because they are matched by name. A
            // blank sendBranchNo becomes "%", which matches every sending branch, including sheets
            // whose d_branch_no is null (isnull turns it into '').
            parameters.Add(new SqlParameter("@send_branch", (sendBranchNo ?? "").Trim() + "%"));
            parameters.Add(new SqlParameter("@begin", begin));
            parameters.Add(new SqlParameter("@end", end));
            return DbHelperSQL.Query(sql + " order by x.branch_no, x.item_no", parameters.ToArray());
        }

        /// <summary>
        /// 销售时间在 [begin, end) 的零售销量（退货为负），按门店与条码合计；门店前四位满足 branchSql（为 null 时等于 branchNo 的前四位），
        /// mainSupCust 不为空时限主供应商。列 branch_no、item_barcode、qty 及 ItemColumns
        /// </summary>
        public DataTable GetSalesQty(string branchSql, string branchNo, string clsSql, string brandSql, string mainSupCust, DateTime begin, DateTime end)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            branchSql = BranchCondition(branchSql, branchNo, parameters);
            // Rows with sell_way 'B' subtract. Example: sales of 5 and one return of 2 give qty 3.
            // A store whose net quantity is zero or negative is dropped by x.qty > 0.
            string sql = "select x.branch_no, x.item_barcode, x.qty, " + ItemColumns + " from (" +
                "select f.branch_no, f.item_no, isnull(f.item_barcode, f.item_no) as item_barcode, " +
                "sum(case when f.sell_way = 'B' then -isnull(f.sale_qnty, 0) else isnull(f.sale_qnty, 0) end) as qty " +
                "from t_rm_saleflow f where f.oper_date >= @begin and f.oper_date < @end and left(f.branch_no, 4) " + branchSql +
                " group by f.branch_no, f.item_no, f.item_barcode) x " + ItemJoins +
                "where x.qty > 0" + ItemWhere(clsSql, brandSql, mainSupCust, parameters);
            parameters.Add(new SqlParameter("@begin", begin));
            parameters.Add(new SqlParameter("@end", end));
            return DbHelperSQL.Query(sql + " order by x.branch_no, x.item_no", parameters.ToArray());
        }

        /// <summary>
        /// 商品在编码以 branchNo 开头的仓库中的库存合计：item_no、stock_qty
        /// </summary>
        public DataTable GetStockOfBranch(string branchNo)
        {
            // Prefix match on the trimmed number: "0101" covers 0101 and 010101, and a null or
            // blank branchNo sums every branch.
            return DbHelperSQL.Query("select item_no, sum(isnull(stock_qty, 0)) as stock_qty from t_im_branch_stock where branch_no like @branch_no group by item_no",
                new SqlParameter("@branch_no", (branchNo ?? "").Trim() + "%"));
        }

        /// <summary>
        /// 一张单据的表头、明细与条码数量的插入语句（加入 commands）：master 为表头列与值，details 为明细各行的列与值，
        /// barcodes 为条码数量（item_no、item_barcode、qty、line_no）
        /// </summary>
        public void AddSheetCommands(List<SqlCommandInfo> commands, string masterTable, string detailTable, Dictionary<string, object> master,
            List<Dictionary<string, object>> details, List<Dictionary<string, object>> barcodes)
        {
            // The master insert comes first, then the details in list order, then the barcode
            // rows. Barcode rows always go to t_im_sheet_barcode_qty, whatever masterTable is.
            // Nothing runs until Execute.
            commands.Add(Insert(masterTable, master));
            foreach (Dictionary<string, object> detail in details)
            {
                commands.Add(Insert(detailTable, detail));
            }
            foreach (Dictionary<string, object> barcode in barcodes)
            {
                commands.Add(Insert("t_im_sheet_barcode_qty", barcode));
            }
        }

        /// <summary>
        /// 在一个事务中执行，全部成功时返回 true
        /// </summary>
        public bool Execute(List<SqlCommandInfo> commands)
        {
            // Commands built by Insert carry MustAffect set to true.
            return DbHelperSQL.ExecuteSqlTran(commands.ToArray());
        }

        /// <summary>
        /// 单号列表（逗号分隔，可带引号）中的直调出库单：SHEET_NO、branch_no（出货仓库）、d_branch_no（收货机构）、d_branch_name、
        /// sheet_amt、oper_id、oper_date、approve_flag、memo，缺省按单号
        /// </summary>
        public PagingBase GetDOOrderList(string sheetNos, PagingBase pageModel)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // When Parse returns null, a single empty code is used instead, so the in () list is
            // never empty.
            List<string> codes = DALCodeList.Parse(sheetNos) ?? new List<string> { "" };
            string sql = "select m.sheet_no as SHEET_NO, m.branch_no, m.d_branch_no, b.branch_name as d_branch_name, m.sheet_amt, m.oper_id, m.oper_date, " +
                "m.approve_flag, m.memo from t_im_sheet_master m left join t_bd_branch_info b on b.branch_no = m.d_branch_no " +
                "where m.trans_no = 'DO' and m.sheet_no in (" + DALCodeList.InList(codes, "sheet", parameters) + ")";
            // SHEET_NO, the alias given in the select, is the key column passed to QueryPaging.
            return DbHelperSQL.QueryPaging(sql, "SHEET_NO", pageModel, parameters.ToArray());
        }

        /// <summary>
        /// 单号列表中的分店要货单：SHEET_NO、branch_no（要货机构）、d_branch_no（发货机构）、d_branch_name、sheet_amt、valid_date、
        /// oper_id、oper_date、approve_flag，缺省按单号
        /// </summary>
        public PagingBase GetDYOrderList(string sheetNos, PagingBase pageModel)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            List<string> codes = DALCodeList.Parse(sheetNos) ?? new List<string> { "" };
            string sql = "select m.sheet_no as SHEET_NO, m.branch_no, m.d_branch_no, b.branch_name as d_branch_name, m.sheet_amt, m.valid_date, m.oper_id, " +
                "m.oper_date, m.approve_flag from t_pm_sheet_master m left join t_bd_branch_info b on b.branch_no = m.d_branch_no " +
                "where m.trans_no = 'DY' and m.sheet_no in (" + DALCodeList.InList(codes, "sheet", parameters) + ")";
            return DbHelperSQL.QueryPaging(sql, "SHEET_NO", pageModel, parameters.ToArray());
        }

        /// <summary>
        /// 单号为 sheetNo 的配送类单据（t_im_sheet_master）是否存在
        /// </summary>
        public bool ExistsSheet(string sheetNo)
        {
            // sheetNo is trimmed, and null is treated as "".
            return Convert.ToInt32(DbHelperSQL.GetSingle("select count(1) from t_im_sheet_master where sheet_no = @sheet_no",
                new SqlParameter("@sheet_no", (sheetNo ?? "").Trim()))) > 0;
        }

        /// <summary>
        /// 机构条件：界面的片段 branchSql；为 null 时为等于 branchNo 的前四位（参数）
        /// </summary>
        private static string BranchCondition(string branchSql, string branchNo, List<SqlParameter> parameters)
        {
            // A non-null fragment, even an empty one, is used as given. Only null switches to the
            // parameter form.
            if (branchSql != null)
            {
                return branchSql;
            }
            string branch = (branchNo ?? "").Trim();
            // Example: "010203" gives @branch4 "0102". A code of four characters or fewer is used
            // whole.
            parameters.Add(new SqlParameter("@branch4", branch.Length > 4 ? branch.Substring(0, 4) : branch));
            return " = @branch4 ";
        }

        /// <summary>
        /// 商品条件：类别、品牌为界面的 SQL 片段（没有类别、品牌的商品按空串比较）；mainSupCust 不为空时限主供应商
        /// </summary>
        private static string ItemWhere(string clsSql, string brandSql, string mainSupCust, List<SqlParameter> parameters)
        {
            // Each fragment is wrapped in parentheses, so an "or" inside it stays within its own
            // condition. Items with no class or brand compare as ''.
            string sql = " and (isnull(i.item_clsno, '') " + clsSql + ") and (isnull(i.item_brand, '') " + brandSql + ")";
            // A whitespace-only supplier passes this check and is trimmed to "", which matches
            // items whose main_supcust is empty.
            if (!string.IsNullOrEmpty(mainSupCust))
            {
                sql += " and i.main_supcust = @main_supcust";
                parameters.Add(new SqlParameter("@main_supcust", mainSupCust.Trim()));
            }
            return sql;
        }

        private static SqlCommandInfo Insert(string table, Dictionary<string, object> values)
        {
            // Dictionary keys serve as both column names and parameter names, and null values
            // become DBNull. Example: {sheet_no, oper_date} becomes "insert into T (sheet_no,
            // oper_date) values (@sheet_no, @oper_date)".
            List<string> columns = new List<string>(values.Keys);
            List<SqlParameter> parameters = new List<SqlParameter>();
            foreach (string column in columns)
            {
                parameters.Add(new SqlParameter("@" + column, values[column] ?? DBNull.Value));
            }
            // The true argument sets MustAffect on the command.
            return new SqlCommandInfo("insert into " + table + " (" + string.Join(", ", columns) + ") values (@" + string.Join(", @", columns) + ")", true,
                parameters.ToArray());
        }
    }
}
