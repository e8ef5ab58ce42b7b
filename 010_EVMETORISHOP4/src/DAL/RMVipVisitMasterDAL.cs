/*
 * Builds one paged member search over t_rm_vip_info for the visit screens. GetVipCardType supplies
 * the member types, and GetVipInfo turns a string dictionary of filters plus a kind selector into
 * parameterised SQL. GetVipInfo first appends the common filters (type name, sex, card number,
 * area visibility), then at most one kind-specific clause, and passes the text and parameters to
 * DbHelperSQL.QueryPaging with the caller's page object. The sale-branch fragment is built once
 * before the switch and is reused by the sales subqueries, so one @sale_branch parameter serves
 * all of them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using EVMETOR.Common;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 回访会员的查询（t_rm_vip_info，消费取 t_rm_saleflow）
    /// </summary>
    public class RMVipVisitMasterDAL
    {
        /// <summary>
        /// Rows are ordered by type_id, but GetVipInfo filters by type_name, so the caller passes
        /// the name, not the id.
        /// </summary>
        public DataTable GetVipCardType()
        {
            return DbHelperSQL.Query("select type_id, type_name from t_rm_vip_type order by type_id");
        }

        /// <summary>
        /// 会员查询：公共条件（类型名称、性别、卡号、可见范围）加 kind 的条件（sale、birth、saleDay、saleMoney、saleScore、new）
        /// </summary>
        public void GetVipInfo(PagingBase page, Dictionary<string, string> conditions, string kind)
        {
            // Treats a missing key and a null value alike as "", and trims the rest, so every
            // emptiness test below only compares against "".
            string Value(string key)
            {
                string value;
                return conditions.TryGetValue(key, out value) && value != null ? value.Trim() : "";
            }
            List<SqlParameter> parameters = new List<SqlParameter>();
            // The "where 1 = 1" lets each optional filter start with " and" whatever came before
            // it.
            string sql = "select v.card_id, v.card_no, v.vip_name, v.vip_sex, v.vip_tel, v.mobile from t_rm_vip_info v " +
                "left join t_rm_vip_type t on t.type_id = v.card_type where 1 = 1";
            if (Value("card_type") != "")
            {
                sql += " and t.type_name = @card_type";
                parameters.Add(new SqlParameter("@card_type", Value("card_type")));
            }
            if (Value("vip_sex") != "")
            {
                sql += " and v.vip_sex = @vip_sex";
                parameters.Add(new SqlParameter("@vip_sex", Value("vip_sex")));
            }
            if (Value("card_no") != "")
            {
                // One @card_no parameter is referenced twice, so a fragment such as "123" matches
                // it anywhere in either the card number or the card id.
                sql += " and (v.card_no like @card_no or v.card_id like @card_no)";
                parameters.Add(new SqlParameter("@card_no", "%" + Value("card_no") + "%"));
            }
            string login = Value("LoginBranchNo");
            // Area limits apply only when VipManageByArea is "1" and the login branch is not
            // "0000". An area operator sees members of branches whose class number starts with
            // CBranchAearNo; any other operator sees only members of the login branch.
            if (Value("VipManageByArea") == "1" && login != "0000")
            {
                if (Value("IsAreaOper") == "1")
                {
                    sql += " and v.branch_no in (select branch_no from t_bd_branch_info where branch_clsno like @area_no)";
                    parameters.Add(new SqlParameter("@area_no", Value("CBranchAearNo") + "%"));
                }
                else
                {
                    sql += " and v.branch_no = @login_branch";
                    parameters.Add(new SqlParameter("@login_branch", login));
                }
            }
            string saleBranch = "";
            // When vip_otherbranch_qty is "0" and a real branch is logged in, purchase checks
            // count only sales made at that branch. The fragment stays "" otherwise.
            if (Value("vip_otherbranch_qty") == "0" && login != "" && login != "0000")
            {
                saleBranch = " and s.branch_no = @sale_branch";
                parameters.Add(new SqlParameter("@sale_branch", login));
            }
            DateTime today = DateTime.Today;
            switch (kind)
            {
                case "sale":
                    string saleWhere = saleBranch;
                    DateTime date;
                    if (DateTime.TryParse(Value("begindate"), out date))
                    {
                        saleWhere += " and s.oper_date >= @begindate";
                        parameters.Add(new SqlParameter("@begindate", date.Date));
                    }
                    if (DateTime.TryParse(Value("enddate"), out date))
                    {
                        saleWhere += " and s.oper_date < @enddate";
                        // The end bound is exclusive and moved to the next day, so an end date of
                        // the 5th becomes "< the 6th" and still takes in sales at any time on the
                        // 5th.
                        parameters.Add(new SqlParameter("@enddate", date.Date.AddDays(1)));
                    }
                    if (Value("item_no") != "")
                    {
                        saleWhere += " and s.item_no = @item_no";
                        parameters.Add(new SqlParameter("@item_no", Value("item_no")));
                    }
                    if (Value("item_cls") != "")
                    {
                        saleWhere += " and i.item_clsno like @item_cls";
                        parameters.Add(new SqlParameter("@item_cls", Value("item_cls") + "%"));
                    }
                    if (Value("item_brand") != "")
                    {
                        saleWhere += " and i.item_brand = @item_brand";
                        parameters.Add(new SqlParameter("@item_brand", Value("item_brand")));
                    }
                    sql += " and exists (select 1 from t_rm_saleflow s left join t_bd_item_info i on i.item_no = s.item_no where s.card_id = v.card_id" + saleWhere + ")";
                    break;
                case "birth":
                    List<string> days = new List<string>();
                    // Builds one month*100+day parameter per day from today through birth_day days
                    // ahead, capped at 366. For example, birth_day 3 on December 30 gives 1230,
                    // 1231, 101 and 102, so the list wraps across the new year without any extra
                    // range logic.
                    for (int i = 0; i <= Math.Min(Value("birth_day").TryInt(), 366); i++)
                    {
                        string name = "@md" + i;
                        days.Add(name);
                        DateTime day = today.AddDays(i);
                        parameters.Add(new SqlParameter(name, day.Month * 100 + day.Day));
                    }
                    sql += " and v.birthday is not null and month(v.birthday) * 100 + day(v.birthday) in (" + string.Join(", ", days) + ")";
                    break;
                case "saleDay":
                    // Keeps members with no sale at all since sale_day days ago, which makes this
                    // the lapsed-customer case.
                    sql += " and not exists (select 1 from t_rm_saleflow s where s.card_id = v.card_id and s.oper_date >= @since" + saleBranch + ")";
                    parameters.Add(new SqlParameter("@since", today.AddDays(-Value("sale_day").TryInt())));
                    break;
                case "saleMoney":
                    // The sum covers every sale of the card, limited only by the optional branch
                    // fragment, and isnull makes a member with no sales count as 0.
                    sql += " and (select isnull(sum(s.sale_money), 0) from t_rm_saleflow s where s.card_id = v.card_id" + saleBranch + ") >= @sale_money";
                    parameters.Add(new SqlParameter("@sale_money", Value("sale_money").TryDec()));
                    break;
                case "saleScore":
                    sql += " and isnull(v.acc_num, 0) - isnull(v.dec_num, 0) >= @sale_score";
                    parameters.Add(new SqlParameter("@sale_score", Value("sale_score").TryDec()));
                    break;
                case "new":
                    sql += " and v.oper_date >= @new_since";
                    parameters.Add(new SqlParameter("@new_since", today.AddDays(-Value("new_day").TryInt())));
                    // New members can be further narrowed to those who have not bought in the last
                    // last_day days. The check is skipped when last_day is blank.
                    if (Value("last_day") != "")
                    {
                        sql += " and not exists (select 1 from t_rm_saleflow s where s.card_id = v.card_id and s.oper_date >= @last_since" + saleBranch + ")";
                        parameters.Add(new SqlParameter("@last_since", today.AddDays(-Value("last_day").TryInt())));
                    }
                    break;
            }
            // Results are paged on card_id through the page argument. Any kind value not handled
            // by the switch leaves only the common filters in place.
            DbHelperSQL.QueryPaging(sql, "card_id", page, parameters.ToArray());
        }
    }
}
