/*
 * Serves the query screens with filtered and paged reads, plus one delete of an online connection.
 * Each method builds its SQL text and adds a parameter in step with each optional condition, then
 * passes both to DbHelperSQL's QueryPaging, Query or ExecuteSql. Data-grant lists come in as
 * encoded strings: DALCodeList.Parse decodes them and DALCodeList.InList expands them into
 * numbered parameters. GetBranchStock first sums stock per branch and item, then fetches details
 * for only the items found, and turns the two results into one row per item with one column per
 * branch.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 查询界面的分页查询
    /// </summary>
    public class RptQueryDAL
    {
        /// <summary>
        /// 操作日志（t_sys_operator_log，带操作员与机构名称），按操作时间倒序。
        /// 操作员、机构、关键字为 like 模式（关键字匹配操作对象 oper_value），ModifyValue 为内容中含有的文字；
        /// SheetNo 为登录机构，不是总部（0000）时只取该机构的日志
        /// </summary>
        public PagingBase GetOperLog(RptQuery query, PagingBase pageModel)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            string sql = "select l.flow_id, l.oper_id, o.oper_name, l.branch_no, b.branch_name, l.oper_date, l.oper_module, l.oper_type, l.oper_value, l.oper_memo, l.table_name "
                + "from t_sys_operator_log l left join t_sys_operator o on o.oper_id = l.oper_id left join t_bd_branch_info b on b.branch_no = l.branch_no "
                + "where isnull(l.oper_id, '') like @oper_id and isnull(l.branch_no, '') like @branch_no and isnull(l.oper_value, '') like @tran_no";
            // An empty filter becomes "%", so the like matches every row, and isnull lets rows
            // with null columns match too. A non-empty value is used as given, so the caller must
            // add any wildcards itself.
            parameters.Add(new SqlParameter("@oper_id", string.IsNullOrEmpty(query.OperId) ? "%" : query.OperId));
            parameters.Add(new SqlParameter("@branch_no", string.IsNullOrEmpty(query.BranchNo) ? "%" : query.BranchNo));
            parameters.Add(new SqlParameter("@tran_no", string.IsNullOrEmpty(query.TranNo) ? "%" : query.TranNo));
            // ModifyValue is wrapped in % on both sides, so it matches anywhere in oper_memo.
            if (!string.IsNullOrEmpty(query.ModifyValue))
            {
                sql += " and l.oper_memo like @memo";
                parameters.Add(new SqlParameter("@memo", "%" + query.ModifyValue + "%"));
            }
            if (query.BeginDate.HasValue)
            {
                sql += " and l.oper_date >= @begin_date";
                parameters.Add(new SqlParameter("@begin_date", query.BeginDate.Value));
            }
            // The end bound includes its value and is compared against the full timestamp.
            if (query.EndDate.HasValue)
            {
                sql += " and l.oper_date <= @end_date";
                parameters.Add(new SqlParameter("@end_date", query.EndDate.Value));
            }
            // A null or empty SheetNo, or headquarters 0000, sees logs from all branches.
            if (!string.IsNullOrEmpty(query.SheetNo) && query.SheetNo.Trim() != "0000")
            {
                sql += " and l.branch_no = @login_branch";
                parameters.Add(new SqlParameter("@login_branch", query.SheetNo.Trim()));
            }
            // flow_id breaks ties between entries with the same oper_date, which keeps the page
            // order stable.
            return DbHelperSQL.QueryPaging(sql, "oper_date desc, flow_id desc", pageModel, parameters.ToArray());
        }
    

        /// <summary>
        /// 礼券（t_rm_gift_certificate，带券套说明、会员、发券人与门店名称）：发券时间 oper_date_start 起、oper_date_end 当天止，
        /// 状态 status（0 未使用、1 已使用、2 作废），发券人 oper_id，券号含 giftcert_no，发券门店限于 DataGrantBranch；按发券时间倒序
        /// </summary>
        public PagingBase GetGiftSum(PagingBase pageModel, Dictionary<string, string> conditions)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            string sql = "select g.giftcert_no, g.cert_code, c.memo as cert_memo, g.gift_money, g.card_id, v.vip_name, g.status, "
                + "case g.status when '0' then '未使用' when '1' then '已使用' when '2' then '作废' else g.status end as status_name, "
                + "g.begin_date, g.end_date, g.send_branch, b.branch_name as send_branch_name, g.oper_id, o.oper_name, g.oper_date, "
                + "g.use_branch, g.pay_date, g.flow_no "
                + "from t_rm_gift_certificate g left join t_rm_giftcert_baseinfo c on c.cert_code = g.cert_code "
                + "left join t_rm_vip_info v on v.card_id = g.card_id left join t_bd_branch_info b on b.branch_no = g.send_branch "
                + "left join t_sys_operator o on o.oper_id = g.oper_id where 1 = 1";
            DateTime date;
            string value;
            // A missing or unparseable date drops that filter without an error. The start is cut
            // to midnight, so the whole first day is included.
            if (conditions.TryGetValue("oper_date_start", out value) && DateTime.TryParse(value, out date))
            {
                sql += " and g.oper_date >= @oper_date_start";
                parameters.Add(new SqlParameter("@oper_date_start", date.Date));
            }
            // The end day is included by comparing below midnight of the next day. Example: an end
            // value of day D at 15:30 becomes D+1 at 00:00, so every issue made on day D passes.
            if (conditions.TryGetValue("oper_date_end", out value) && DateTime.TryParse(value, out date))
            {
                sql += " and g.oper_date < @oper_date_end";
                parameters.Add(new SqlParameter("@oper_date_end", date.Date.AddDays(1)));
            }
            // status and oper_id must match exactly after trimming, and an empty value skips the
            // filter.
            if (conditions.TryGetValue("status", out value) && !string.IsNullOrEmpty(value))
            {
                sql += " and g.status = @status";
                parameters.Add(new SqlParameter("@status", value.Trim()));
            }
            if (conditions.TryGetValue("oper_id", out value) && !string.IsNullOrEmpty(value))
            {
                sql += " and g.oper_id = @oper_id";
                parameters.Add(new SqlParameter("@oper_id", value.Trim()));
            }
            if (conditions.TryGetValue("giftcert_no", out value) && !string.IsNullOrEmpty(value))
            {
                // The certificate number matches as a substring.
                sql += " and g.giftcert_no like @giftcert_no";
                parameters.Add(new SqlParameter("@giftcert_no", "%" + value.Trim() + "%"));
            }
            // When the DataGrantBranch key is present, the filter always applies. If Parse gives
            // null, the list holds one empty code, so only rows with an empty send_branch could
            // match. Without the key, the issuing branch is not limited.
            if (conditions.TryGetValue("DataGrantBranch", out value))
            {
                List<string> branches = DALCodeList.Parse(value) ?? new List<string> { "" };
                sql += " and g.send_branch in (" + DALCodeList.InList(branches, "grant_branch", parameters) + ")";
            }
            // Within the same issue time, certificates are ordered by number.
            return DbHelperSQL.QueryPaging(sql, "oper_date desc, giftcert_no", pageModel, parameters.ToArray());
        }

        /// <summary>
        /// 在线连接（t_sys_connection，带操作员与机构名称），按登录时间倒序：operId 为空时不限操作员，IpAddr 为 like 模式
        /// </summary>
        public PagingBase GetOperOnLine(t_sys_connection query, PagingBase pageModel)
        {
            // A null or empty OperId matches every operator through @oper_id = ''. IpAddr is used
            // as a like pattern as given, and empty becomes %.
            string sql = "select c.oper_guid, c.oper_id, o.oper_name, c.branch_no, b.branch_name, c.ip_addr, c.login_time "
                + "from t_sys_connection c left join t_sys_operator o on o.oper_id = c.oper_id left join t_bd_branch_info b on b.branch_no = c.branch_no "
                + "where (@oper_id = '' or c.oper_id = @oper_id) and isnull(c.ip_addr, '') like @ip_addr";
            return DbHelperSQL.QueryPaging(sql, "login_time desc", pageModel,
                new SqlParameter("@oper_id", query.OperId ?? ""), new SqlParameter("@ip_addr", string.IsNullOrEmpty(query.IpAddr) ? "%" : query.IpAddr));
        }

        /// <summary>
        /// 删除会话 operGuid 的在线连接
        /// </summary>
        public int DeleteConnection(string operGuid)
        {
            // Returns the number of connection rows deleted.
            return DbHelperSQL.ExecuteSql("delete from t_sys_connection where oper_guid = @oper_guid", new SqlParameter("@oper_guid", operGuid));
        }

        /// <summary>
        /// 全部季节（t_bd_season_code）：season_id、season_name，按编码
        /// </summary>
        public System.Data.DataTable GetAllSeason()
        {
            return DbHelperSQL.Query("select season_id, season_name from t_bd_season_code order by season_id");
        }

        /// <summary>
        /// 门店库存分布（t_im_branch_stock 按商品、仓库合计），转成每个商品一行、每个仓库一列的表，列见 RptQueryBll.GetBranchStock
        /// </summary>
        public System.Data.DataTable GetBranchStock(Dictionary<string, string> conditions)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // The inner join drops stock rows whose item has no row in t_bd_item_info. The stock
            // quantity is summed per branch and item, with null counted as 0.
            string sql = "select s.branch_no, b.branch_name, s.item_no, sum(isnull(s.stock_qty, 0)) as stock_qty from t_im_branch_stock s " +
                "inner join t_bd_item_info i on i.item_no = s.item_no left join t_bd_branch_info b on b.branch_no = s.branch_no where 1 = 1";
            string value;
            // branch_no, item_clsno and branch_area match as prefixes (value + %). item_no,
            // item_subno, item_brand and sup_no must match exactly. A missing key or an all-blank
            // value skips the filter.
            if (conditions.TryGetValue("branch_no", out value) && value.Trim() != "")
            {
                sql += " and s.branch_no like @branch_no";
                parameters.Add(new SqlParameter("@branch_no", value.Trim() + "%"));
            }
            if (conditions.TryGetValue("item_no", out value) && value.Trim() != "")
            {
                sql += " and i.item_no = @item_no";
                parameters.Add(new SqlParameter("@item_no", value.Trim()));
            }
            if (conditions.TryGetValue("item_clsno", out value) && value.Trim() != "")
            {
                sql += " and i.item_clsno like @item_clsno";
                parameters.Add(new SqlParameter("@item_clsno", value.Trim() + "%"));
            }
            if (conditions.TryGetValue("item_subno", out value) && value.Trim() != "")
            {
                sql += " and i.item_subno = @item_subno";
                parameters.Add(new SqlParameter("@item_subno", value.Trim()));
            }
            if (conditions.TryGetValue("item_brand", out value) && value.Trim() != "")
            {
                sql += " and i.item_brand = @item_brand";
                parameters.Add(new SqlParameter("@item_brand", value.Trim()));
            }
            if (conditions.TryGetValue("sup_no", out value) && value.Trim() != "")
            {
                sql += " and i.main_supcust = @sup_no";
                parameters.Add(new SqlParameter("@sup_no", value.Trim()));
            }
            if (conditions.TryGetValue("branch_area", out value) && value.Trim() != "")
            {
                sql += " and isnull(b.branch_clsno, '') like @branch_area";
                parameters.Add(new SqlParameter("@branch_area", value.Trim() + "%"));
            }
            string login;
            conditions.TryGetValue("login_branch_no", out login);
            login = (login ?? "").Trim();
            // The login branch is trimmed and cut to four characters, then compared with the first
            // four characters of s.branch_no, so sub-branches roll up under their parent. Example:
            // login 010203 becomes 0102 and matches stock rows of branches 0102 and 010205.
            login = login.Length > 4 ? login.Substring(0, 4) : login;
            conditions.TryGetValue("trade_type", out value);
            // A trade_type of 1 allows the login branch and every branch whose branch_header is
            // the login branch. A trade_type of 0 adds no login limit. Any other value, or a
            // missing one, allows only the login branch's own prefix.
            if ((value ?? "").Trim() == "1")
            {
                sql += " and (left(s.branch_no, 4) = @login_branch or left(s.branch_no, 4) in (select h.branch_no from t_bd_branch_info h where h.branch_header = @login_branch))";
                parameters.Add(new SqlParameter("@login_branch", login));
            }
            else if ((value ?? "").Trim() != "0")
            {
                sql += " and left(s.branch_no, 4) = @login_branch";
                parameters.Add(new SqlParameter("@login_branch", login));
            }
            if (conditions.TryGetValue("DataGrantBranch", out value))
            {
                List<string> branches = DALCodeList.Parse(value) ?? new List<string> { "" };
                sql += " and left(s.branch_no, 4) in (" + DALCodeList.InList(branches, "grant_branch", parameters) + ")";
            }
            if (conditions.TryGetValue("ItemClsDataGrant", out value))
            {
                // Each class code becomes its own numbered like parameter (@grant_cls0,
                // @grant_cls1, ...), and the terms are joined with or. Reading terms.Count before
                // and after the Add keeps each term and its parameter on the same number. If Parse
                // gives null, classes are not limited, unlike the branch grant above.
                List<string> classes = DALCodeList.Parse(value);
                if (classes != null)
                {
                    List<string> terms = new List<string>();
                    foreach (string cls in classes)
                    {
                        terms.Add("i.item_clsno like @grant_cls" + terms.Count);
                        parameters.Add(new SqlParameter("@grant_cls" + (terms.Count - 1), cls + "%"));
                    }
                    sql += " and (" + string.Join(" or ", terms) + ")";
                }
            }
            if (conditions.TryGetValue("ItemBrandDataGrant", out value))
            {
                List<string> brands = DALCodeList.Parse(value);
                // If Parse gives null, brands are not limited.
                if (brands != null)
                {
                    sql += " and i.item_brand in (" + DALCodeList.InList(brands, "grant_brand", parameters) + ")";
                }
            }
            // Rows are ordered by item and then by branch, so itemNos below collects items in
            // item_no order.
            System.Data.DataTable stock = DbHelperSQL.Query(sql + " group by s.branch_no, b.branch_name, s.item_no order by s.item_no, s.branch_no", parameters.ToArray());

            System.Data.DataTable report = new System.Data.DataTable();
            foreach (string name in new[] { "货号", "自编码", "品名", "类别", "品牌", "单位" })
            {
                report.Columns.Add(name, typeof(string));
            }
            report.Columns.Add("进价", typeof(decimal));
            report.Columns.Add("零售价", typeof(decimal));
            // Keyed by trimmed branch_no, the SortedDictionary places the store columns in
            // branch-number order. Each value is the column caption, for example "[0101]" followed
            // by the branch name and 库存数量.
            SortedDictionary<string, string> stores = new SortedDictionary<string, string>();
            List<string> itemNos = new List<string>();
            foreach (System.Data.DataRow row in stock.Rows)
            {
                string store = row["branch_no"].ToString().Trim();
                stores[store] = "[" + store + "]" + row["branch_name"].ToString().Trim() + "库存数量";
                // The list keeps the first-seen order of items, with each item listed once.
                if (!itemNos.Contains(row["item_no"].ToString().Trim()))
                {
                    itemNos.Add(row["item_no"].ToString().Trim());
                }
            }
            foreach (string column in stores.Values)
            {
                report.Columns.Add(column, typeof(decimal));
            }
            report.Columns.Add("合计库存数量", typeof(decimal));
            // If no stock row matched, the table has only the fixed columns and the total column,
            // and no rows.
            if (itemNos.Count == 0)
            {
                return report;
            }
            // A separate parameter list is used, because the item query's numbered names must not
            // mix with the filter parameters above.
            List<SqlParameter> itemParameters = new List<SqlParameter>();
            System.Data.DataTable items = DbHelperSQL.Query("select i.item_no, i.item_subno, i.item_name, c.item_clsname, r.item_brandname, i.unit_no, " +
                "isnull(i.price, 0) as price, isnull(i.sale_price, 0) as sale_price from t_bd_item_info i left join t_bd_item_cls c on c.item_clsno = i.item_clsno " +
                "left join t_bd_item_brand r on r.item_brand = i.item_brand " +
                "where i.item_no in (" + DALCodeList.InList(itemNos, "item", itemParameters) + ")", itemParameters.ToArray());
            Dictionary<string, System.Data.DataRow> rows = new Dictionary<string, System.Data.DataRow>();
            foreach (System.Data.DataRow item in items.Rows)
            {
                System.Data.DataRow row = report.NewRow();
                row["货号"] = item["item_no"].ToString().Trim();
                row["自编码"] = item["item_subno"];
                row["品名"] = item["item_name"];
                row["类别"] = item["item_clsname"];
                row["品牌"] = item["item_brandname"];
                row["单位"] = item["unit_no"];
                row["进价"] = item["price"];
                row["零售价"] = item["sale_price"];
                foreach (string column in stores.Values)
                {
                    // Every store column starts at 0m, so a branch without stock shows 0 and not
                    // DBNull, and the (decimal) casts below always succeed.
                    row[column] = 0m;
                }
                row["合计库存数量"] = 0m;
                rows[item["item_no"].ToString().Trim()] = row;
            }
            // Each stock line is added to its branch column and to the total. Example: an item
            // with 5 in 0101 and 3 in 0102 ends with those two cells and a total of 8. Lines whose
            // item has no detail row are skipped.
            foreach (System.Data.DataRow line in stock.Rows)
            {
                System.Data.DataRow row;
                if (rows.TryGetValue(line["item_no"].ToString().Trim(), out row))
                {
                    string column = stores[line["branch_no"].ToString().Trim()];
                    row[column] = (decimal)row[column] + Convert.ToDecimal(line["stock_qty"]);
                    row["合计库存数量"] = (decimal)row["合计库存数量"] + Convert.ToDecimal(line["stock_qty"]);
                }
            }
            // Rows are added in the order of the stock query, not the item query, and items
            // without details are left out.
            foreach (string itemNo in itemNos)
            {
                if (rows.ContainsKey(itemNo))
                {
                    report.Rows.Add(rows[itemNo]);
                }
            }
            return report;
        }
    }
}
