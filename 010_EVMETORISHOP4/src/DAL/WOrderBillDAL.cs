/*
 * Queries and updates WeChat orders: a paged order list filtered by a condition dictionary, a
 * single-order header, amount totals, and paged or printable detail lines, plus status checks and
 * updates. StatusName and PayName are shared SQL case expressions that turn status and pay codes
 * into display text for the list and single-order queries. Filters are appended as SQL text while
 * their values go into SqlParameter lists passed to DbHelperSQL, and Value reads optional keys as
 * trimmed strings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 微信订单：主表 t_order_bill_weixin（状态 order_status：0 未处理，1 已处理，2 已取消，3 已完成；
    /// 付款状态 pay_type：0 未付款，1 已付款），明细 t_order_bill_weixin_detail（商品、数量、原价、实付金额）
    /// </summary>
    public class WOrderBillDAL
    {
        /// <summary>
        /// A null status counts as 0 (unprocessed); a code outside 0–3 is shown as stored.
        /// </summary>
        private const string StatusName = "case isnull(o.order_status, '0') when '0' then '未处理' when '1' then '已处理' " +
            "when '2' then '已取消' when '3' then '已完成' else o.order_status end";

        /// <summary>
        /// Only pay_type '1' reads as paid; null or any other value reads as unpaid.
        /// </summary>
        private const string PayName = "case isnull(o.pay_type, '0') when '1' then '已付款' else '未付款' end";

        /// <summary>
        /// 订单列表（分页），每单一行并带明细数量合计：sheet_no、oper_date、branch_no、branch_name、card_id、orderman、ordertel、
        /// send_address、order_status、status_name、pay_type、pay_name、total_qty、sheet_amt、memo、modify_oper、modify_date；
        /// 条件见 conditions（beginDate、endDate、sheet_no、status、branch_no、branch_clsno、item_no、orderman、ordertel、paystatus）。
        /// 不允许跨店查询（cross_branch 不为 1）且操作员无超级权限（super_grant_flag 不为 1）时，非总部只看登录机构的订单，
        /// 经营方式为 1 的机构另看其下属机构的订单；缺省新订单在前
        /// </summary>
        public PagingBase GetOrderListSumarry(PagingBase page, Dictionary<string, string> conditions)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // Detail quantities are summed per sheet in a derived table before the join, so each
            // order stays one row; an order with no detail lines shows total_qty 0.
            string sql = "select o.sheet_no, o.oper_date, o.branch_no, b.branch_name, o.card_id, o.orderman, o.ordertel, o.send_address, " +
                "o.order_status, " + StatusName + " as status_name, o.pay_type, " + PayName + " as pay_name, " +
                "isnull(d.total_qty, 0) as total_qty, isnull(o.sheet_amt, 0) as sheet_amt, o.memo, o.modify_oper, o.modify_date " +
                "from t_order_bill_weixin o left join t_bd_branch_info b on b.branch_no = o.branch_no " +
                "left join (select sheet_no, sum(real_qty) as total_qty from t_order_bill_weixin_detail group by sheet_no) d on d.sheet_no = o.sheet_no " +
                "where 1 = 1";
            string value;
            // Each filter applies whenever its key is present, whatever the value, and conditions
            // must be non-null because TryGetValue is called on it directly. An unparseable date
            // makes Convert.ToDateTime throw FormatException.
            if (conditions.TryGetValue("beginDate", out value))
            {
                sql += " and o.oper_date >= @begin_date";
                parameters.Add(new SqlParameter("@begin_date", Convert.ToDateTime(value).Date));
            }
            if (conditions.TryGetValue("endDate", out value))
            {
                sql += " and o.oper_date < @end_date";
                // Adding one day to the end date's midnight makes the bound exclusive while still
                // covering the whole end day.
                parameters.Add(new SqlParameter("@end_date", Convert.ToDateTime(value).Date.AddDays(1)));
            }
            if (conditions.TryGetValue("sheet_no", out value))
            {
                sql += " and o.sheet_no like @sheet_no";
                // sheet_no, orderman and ordertel are substring matches; an empty value becomes
                // '%%' and matches every non-null value.
                parameters.Add(new SqlParameter("@sheet_no", "%" + value + "%"));
            }
            if (conditions.TryGetValue("status", out value))
            {
                // isnull lets status 0 also find orders whose status is null, which matches how
                // StatusName labels them.
                sql += " and isnull(o.order_status, '0') = @status";
                parameters.Add(new SqlParameter("@status", value));
            }
            if (conditions.TryGetValue("branch_no", out value))
            {
                sql += " and o.branch_no = @branch_no";
                parameters.Add(new SqlParameter("@branch_no", value));
            }
            if (conditions.TryGetValue("branch_clsno", out value))
            {
                // Area filter by prefix on the class number of the order's branch; for example, 01
                // matches 0101.
                sql += " and b.branch_clsno like @branch_clsno";
                parameters.Add(new SqlParameter("@branch_clsno", value + "%"));
            }
            if (conditions.TryGetValue("item_no", out value))
            {
                // exists keeps one row per order even when several lines carry the item.
                sql += " and exists (select 1 from t_order_bill_weixin_detail x where x.sheet_no = o.sheet_no and x.item_no = @item_no)";
                parameters.Add(new SqlParameter("@item_no", value));
            }
            if (conditions.TryGetValue("orderman", out value))
            {
                sql += " and o.orderman like @orderman";
                parameters.Add(new SqlParameter("@orderman", "%" + value + "%"));
            }
            if (conditions.TryGetValue("ordertel", out value))
            {
                sql += " and o.ordertel like @ordertel";
                parameters.Add(new SqlParameter("@ordertel", "%" + value + "%"));
            }
            if (conditions.TryGetValue("paystatus", out value))
            {
                sql += " and isnull(o.pay_type, '0') = @pay_type";
                parameters.Add(new SqlParameter("@pay_type", value));
            }
            string loginBranch = Value(conditions, "LoginBranchNo");
            // The branch limit is skipped when cross-branch querying is allowed, the operator has
            // the super grant, no login branch is given, or the login branch is 0000.
            if (Value(conditions, "cross_branch") != "1" && Value(conditions, "super_grant_flag") != "1" && loginBranch != "" && loginBranch != "0000")
            {
                // With TradeType 1, the login branch also sees orders of branches whose
                // branch_header is the login branch. branch_header comes from the left-joined
                // branch table, so an order whose branch is not found there passes only on its own
                // branch_no.
                sql += Value(conditions, "TradeType") == "1"
                    ? " and (o.branch_no = @login_branch or b.branch_header = @login_branch)"
                    : " and o.branch_no = @login_branch";
                parameters.Add(new SqlParameter("@login_branch", loginBranch));
            }
            // Newest orders come first, and the sheet number breaks ties.
            return DbHelperSQL.QueryPaging(sql, "oper_date desc, sheet_no desc", page, parameters.ToArray());
        }

        /// <summary>
        /// 订单是否已处理、已取消或已完成（状态不是 0 未处理）
        /// </summary>
        public bool ValidStatus(string sheetNo)
        {
            // A missing order and an unprocessed order both count 0 and give false; a null sheetNo
            // is searched as ''.
            object obj = DbHelperSQL.GetSingle("select count(1) from t_order_bill_weixin o where o.sheet_no = @sheet_no and isnull(o.order_status, '0') <> '0'",
                new SqlParameter("@sheet_no", sheetNo ?? ""));
            return obj != null && Convert.ToInt32(obj) > 0;
        }

        /// <summary>
        /// 改订单状态，记处理人、处理时间与备注；订单存在时返回 true
        /// </summary>
        public bool UpdateStatus(t_order_bill_weixin model)
        {
            // status is written in its string form. The memo replaces any earlier memo, a null
            // memo or operator is stored as '', and the result is true when at least one row
            // matched.
            return DbHelperSQL.ExecuteSql("update t_order_bill_weixin set order_status = @status, modify_oper = @modify_oper, modify_date = getdate(), memo = @memo " +
                "where sheet_no = @sheet_no",
                new SqlParameter("@status", model.status.ToString()), new SqlParameter("@modify_oper", model.modify_oper ?? ""),
                new SqlParameter("@memo", model.memo ?? ""), new SqlParameter("@sheet_no", model.sheet_no ?? "")) > 0;
        }

        /// <summary>
        /// 一张订单的主表：oper_date、branch_no、status（状态名称）、orderman、ordertel、pay_type（付款状态名称）、send_address、
        /// modify_oper、memo
        /// </summary>
        public DataTable GetSingleOrder(string sheetNo)
        {
            return DbHelperSQL.Query("select o.sheet_no, o.oper_date, o.branch_no, " + StatusName + " as status, o.orderman, o.ordertel, " +
                PayName + " as pay_type, o.send_address, o.modify_oper, o.memo from t_order_bill_weixin o where o.sheet_no = @sheet_no",
                new SqlParameter("@sheet_no", sheetNo ?? ""));
        }

        /// <summary>
        /// 订单金额：tot_amt 原价金额（数量×原价），total_dav 优惠金额（原价金额 - 实付金额），total 实付金额；无明细时无行
        /// </summary>
        public DataTable GetOrderAmt(string sheetNo)
        {
            // Example: a line with quantity 2, price 10 and 18 paid gives tot_amt 20, total_dav 2
            // and total 18.
            return DbHelperSQL.Query("select sum(real_qty * price) as tot_amt, sum(real_qty * price - sub_amt) as total_dav, sum(sub_amt) as total " +
                "from t_order_bill_weixin_detail where sheet_no = @sheet_no group by sheet_no",
                new SqlParameter("@sheet_no", sheetNo ?? ""));
        }

        /// <summary>
        /// 订单明细（分页）：item_no、item_name、unit_no、real_qty、price、sub_amt、memo，按录入顺序；
        /// 条件 sheet_no，及数据权限 DataGrantBranch（订单门店）、ItemClsDataGrant（类别）、ItemBrandDataGrant（品牌）
        /// </summary>
        public PagingBase GetOrderList(PagingBase page, Dictionary<string, string> conditions)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // The inner join to the header lets the branch grant test o.branch_no. The left join
            // keeps lines whose item is missing from the item table, but the class and brand
            // filters drop them because their item columns are null.
            string sql = "select d.flow_id, d.item_no, i.item_name, i.unit_no, d.real_qty, d.price, d.sub_amt, d.memo " +
                "from t_order_bill_weixin_detail d join t_order_bill_weixin o on o.sheet_no = d.sheet_no " +
                "left join t_bd_item_info i on i.item_no = d.item_no where d.sheet_no = @sheet_no";
            // A missing sheet_no is searched as ''.
            parameters.Add(new SqlParameter("@sheet_no", Value(conditions, "sheet_no")));
            List<string> codes = DALCodeList.Parse(Value(conditions, "DataGrantBranch"));
            // The branch grant applies whenever its key is present. When Parse gives null, a
            // single empty code keeps the in list valid, so only orders with branch_no '' pass.
            if (conditions.ContainsKey("DataGrantBranch"))
            {
                sql += " and o.branch_no in (" + DALCodeList.InList(codes ?? new List<string> { "" }, "grant_branch", parameters) + ")";
            }
            codes = DALCodeList.Parse(Value(conditions, "ItemClsDataGrant"));
            // When Parse gives null, items are not limited by class; otherwise each code becomes a
            // prefix pattern, @grant_cls0, @grant_cls1 and so on, joined by or.
            if (codes != null)
            {
                List<string> likes = new List<string>();
                foreach (string code in codes)
                {
                    likes.Add("i.item_clsno like @grant_cls" + likes.Count);
                    // likes.Count - 1 is the index just used on the line above, so the name in the
                    // SQL matches the parameter.
                    parameters.Add(new SqlParameter("@grant_cls" + (likes.Count - 1), code + "%"));
                }
                sql += " and (" + string.Join(" or ", likes) + ")";
            }
            codes = DALCodeList.Parse(Value(conditions, "ItemBrandDataGrant"));
            if (codes != null)
            {
                // Brands must match exactly; when Parse gives null, no brand filter is added.
                sql += " and i.item_brand in (" + DALCodeList.InList(codes, "grant_brand", parameters) + ")";
            }
            // Pages are ordered by flow_id, which is entry order.
            return DbHelperSQL.QueryPaging(sql, "flow_id", page, parameters.ToArray());
        }

        /// <summary>
        /// 订单明细（小票打印）：item_no、item_name、real_qty，按录入顺序
        /// </summary>
        public DataTable GetOrderDetail(string sheetNo)
        {
            // Items not found in the item table print with an empty name instead of null.
            return DbHelperSQL.Query("select d.item_no, isnull(i.item_name, '') as item_name, d.real_qty from t_order_bill_weixin_detail d " +
                "left join t_bd_item_info i on i.item_no = d.item_no where d.sheet_no = @sheet_no order by d.flow_id",
                new SqlParameter("@sheet_no", sheetNo ?? ""));
        }

        private static string Value(Dictionary<string, string> conditions, string key)
        {
            string value;
            // Accepts null conditions; a missing key or a null value reads as "", and other values
            // are trimmed.
            return conditions != null && conditions.TryGetValue(key, out value) && value != null ? value.Trim() : "";
        }
    }
}
