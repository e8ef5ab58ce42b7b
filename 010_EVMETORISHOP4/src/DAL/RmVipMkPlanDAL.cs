/*
 * Loads and saves member marketing plans, made of a master row with member, gift-item and
 * certificate child rows. It also serves the pickers these plans need: baby age sections,
 * marketing groups, paged gift-goods lookup and a paged member lookup. The member lookup relies on
 * the nested VipFilter class, which turns a large dictionary of screen fields into one
 * "and"-joined where clause. Each value in that clause gets a sequentially numbered parameter, and
 * the clause and parameter list are filled together inside a single Where call. GetMaster and Save
 * mirror each other: Save deletes and reinserts all three child tables as one command list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using EVMETOR.Common;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.MODEL.Vip;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 会员营销方案（t_vip_mk_plan_master、t_vip_mk_plan_vip、t_vip_mk_plan_item、t_vip_mk_plan_cert），
    /// 宝宝年龄段（t_vip_baby_section），营销群（t_vip_marketing_group_master）；会员筛选用 t_rm_vip_info、
    /// 消费 t_rm_saleflow、会员标签 t_rm_vip_info_tag、会员的宝宝 t_rm_vip_baby
    /// </summary>
    public class RmVipMkPlanDAL
    {
        public t_vip_mk_plan_master GetMaster(string planNo)
        {
            // Local factory that gives each of the four queries below its own @plan_no parameter
            // object.
            SqlParameter[] P() => new[] { new SqlParameter("@plan_no", (planNo ?? "").Trim()) };
            DataTable dt = DbHelperSQL.Query("select m.*, o.oper_name, c.oper_name as confirm_name, s.oper_name as stop_manname from t_vip_mk_plan_master m " +
                "left join t_sys_operator o on o.oper_id = m.oper_man left join t_sys_operator c on c.oper_id = m.confirm_man " +
                "left join t_sys_operator s on s.oper_id = m.stop_man where m.plan_no = @plan_no", P());
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            DataRow row = dt.Rows[0];
            // Turns SQL NULL date columns into null rather than letting Convert fail.
            Func<string, DateTime?> date = column => row[column] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(row[column]);
            t_vip_mk_plan_master master = new t_vip_mk_plan_master
            {
                plan_no = SIString.TryStr(row["plan_no"]).Trim(),
                plan_name = SIString.TryStr(row["plan_name"]),
                plan_memo = SIString.TryStr(row["plan_memo"]),
                Plan_type = SIString.TryStr(row["plan_type"], "1").Trim(),
                find_cond = SIString.TryStr(row["find_cond"]),
                send_type = SIString.TryStr(row["send_type"], "0000").Trim(),
                send_num = row["send_num"] == DBNull.Value ? (int?)null : row["send_num"].TryInt(),
                send_amt = row["send_amt"] == DBNull.Value ? (decimal?)null : row["send_amt"].TryDec(),
                send_content = SIString.TryStr(row["send_content"]),
                Cert_code = SIString.TryStr(row["cert_code"]),
                Send_begin_date = date("send_begin_date"),
                Send_end_date = date("send_end_date"),
                approve_flag = SIString.TryStr(row["approve_flag"], "0").Trim(),
                branch_flag = SIString.TryStr(row["branch_flag"]).Trim(),
                oper_man = SIString.TryStr(row["oper_man"]).Trim(),
                oper_name = SIString.TryStr(row["oper_name"]),
                oper_date = date("oper_date"),
                confirm_man = SIString.TryStr(row["confirm_man"]).Trim(),
                confirm_name = SIString.TryStr(row["confirm_name"]),
                confirm_date = date("confirm_date"),
                stop_manname = SIString.TryStr(row["stop_manname"]),
                stop_date = date("stop_date")
            };
            // The child lists are loaded with separate queries after the master and stamped with
            // the master's plan number. Each is ordered by its own key.
            master.vips = DbHelperSQL.Query("select card_id from t_vip_mk_plan_vip where plan_no = @plan_no order by card_id", P()).Rows.Cast<DataRow>()
                .Select(r => new t_vip_mk_plan_vip { plan_no = master.plan_no, card_id = SIString.TryStr(r["card_id"]).Trim() }).ToList();
            master.items = DbHelperSQL.Query("select item_no, send_num from t_vip_mk_plan_item where plan_no = @plan_no order by item_no", P()).Rows.Cast<DataRow>()
                .Select(r => new t_vip_mk_plan_item { plan_no = master.plan_no, item_no = SIString.TryStr(r["item_no"]).Trim(), send_num = r["send_num"].TryInt() }).ToList();
            master.certs = DbHelperSQL.Query("select cert_code, send_num from t_vip_mk_plan_cert where plan_no = @plan_no order by cert_code", P()).Rows.Cast<DataRow>()
                .Select(r => new t_vip_mk_plan_cert { plan_no = master.plan_no, cert_code = SIString.TryStr(r["cert_code"]).Trim(), send_num = r["send_num"].TryInt() }).ToList();
            return master;
        }

        /// <summary>
        /// 保存方案：exists 为 true 时修改主单，否则新增；会员、赠品、礼券先删后加，在一个事务中完成
        /// </summary>
        public void Save(t_vip_mk_plan_master m, bool exists)
        {
            // P() gives each of the three deletes its own parameter object, as a single
            // SqlParameter cannot be shared between commands.
            SqlParameter[] P() => new[] { new SqlParameter("@plan_no", m.plan_no ?? "") };
            // A SqlParameter whose value is null counts as not supplied in ADO.NET. Mapping null
            // to DBNull.Value makes empty nullable fields store SQL NULL.
            Func<object, object> n = value => value ?? DBNull.Value;
            SqlParameter[] masterParameters =
            {
                new SqlParameter("@plan_no", m.plan_no ?? ""), new SqlParameter("@plan_name", m.plan_name ?? ""),
                new SqlParameter("@plan_memo", m.plan_memo ?? ""), new SqlParameter("@plan_type", m.Plan_type ?? "1"),
                new SqlParameter("@find_cond", m.find_cond ?? ""), new SqlParameter("@send_type", m.send_type ?? "0000"),
                new SqlParameter("@send_num", n(m.send_num)), new SqlParameter("@send_amt", n(m.send_amt)),
                new SqlParameter("@send_content", m.send_content ?? ""), new SqlParameter("@cert_code", m.Cert_code ?? ""),
                new SqlParameter("@send_begin_date", n(m.Send_begin_date)), new SqlParameter("@send_end_date", n(m.Send_end_date)),
                new SqlParameter("@approve_flag", m.approve_flag ?? "0"), new SqlParameter("@branch_flag", m.branch_flag ?? ""),
                new SqlParameter("@oper_man", m.oper_man ?? ""), new SqlParameter("@oper_date", n(m.oper_date))
            };
            List<KeyValuePair<string, SqlParameter[]>> commands = new List<KeyValuePair<string, SqlParameter[]>>();
            commands.Add(new KeyValuePair<string, SqlParameter[]>(exists
                ? "update t_vip_mk_plan_master set plan_name = @plan_name, plan_memo = @plan_memo, plan_type = @plan_type, find_cond = @find_cond, " +
                  "send_type = @send_type, send_num = @send_num, send_amt = @send_amt, send_content = @send_content, cert_code = @cert_code, " +
                  "send_begin_date = @send_begin_date, send_end_date = @send_end_date, approve_flag = @approve_flag, branch_flag = @branch_flag, " +
                  "oper_man = @oper_man, oper_date = @oper_date where plan_no = @plan_no"
                : "insert into t_vip_mk_plan_master (plan_no, plan_name, plan_memo, plan_type, find_cond, send_type, send_num, send_amt, send_content, " +
                  "cert_code, send_begin_date, send_end_date, approve_flag, branch_flag, oper_man, oper_date) values (@plan_no, @plan_name, @plan_memo, " +
                  "@plan_type, @find_cond, @send_type, @send_num, @send_amt, @send_content, @cert_code, @send_begin_date, @send_end_date, @approve_flag, " +
                  "@branch_flag, @oper_man, @oper_date)", masterParameters));
            // The three child tables are cleared first, so the inserts below replace their
            // contents entirely. The update-or-insert choice comes from the caller's exists flag,
            // not from a lookup.
            foreach (string table in new[] { "t_vip_mk_plan_vip", "t_vip_mk_plan_item", "t_vip_mk_plan_cert" })
            {
                commands.Add(new KeyValuePair<string, SqlParameter[]>("delete from " + table + " where plan_no = @plan_no", P()));
            }
            // A null child list is treated as empty, which leaves that table with no rows for the
            // plan.
            foreach (t_vip_mk_plan_vip vip in m.vips ?? new List<t_vip_mk_plan_vip>())
            {
                commands.Add(new KeyValuePair<string, SqlParameter[]>("insert into t_vip_mk_plan_vip (plan_no, card_id) values (@plan_no, @card_id)",
                    new[] { new SqlParameter("@plan_no", m.plan_no ?? ""), new SqlParameter("@card_id", (vip.card_id ?? "").Trim()) }));
            }
            foreach (t_vip_mk_plan_item item in m.items ?? new List<t_vip_mk_plan_item>())
            {
                commands.Add(new KeyValuePair<string, SqlParameter[]>("insert into t_vip_mk_plan_item (plan_no, item_no, send_num) values (@plan_no, @item_no, @send_num)",
                    new[] { new SqlParameter("@plan_no", m.plan_no ?? ""), new SqlParameter("@item_no", (item.item_no ?? "").Trim()), new SqlParameter("@send_num", n(item.send_num)) }));
            }
            foreach (t_vip_mk_plan_cert cert in m.certs ?? new List<t_vip_mk_plan_cert>())
            {
                commands.Add(new KeyValuePair<string, SqlParameter[]>("insert into t_vip_mk_plan_cert (plan_no, cert_code, send_num) values (@plan_no, @cert_code, @send_num)",
                    new[] { new SqlParameter("@plan_no", m.plan_no ?? ""), new SqlParameter("@cert_code", cert.cert_code ?? ""), new SqlParameter("@send_num", n(cert.send_num)) }));
            }
            DbHelperSQL.ExecuteSqlTran(commands);
        }

        public DataTable GetBabySections(string sectionId)
        {
            // An empty sectionId returns every section. The parameter is still supplied even when
            // the where clause does not use it.
            return DbHelperSQL.Query("select section_id, section_name, section_start, section_end, time_type, preg_type from t_vip_baby_section " +
                (sectionId == "" ? "" : "where section_id = @section_id ") + "order by section_id", new SqlParameter("@section_id", sectionId));
        }

        public DataTable GetVipMarketingGroups()
        {
            return DbHelperSQL.Query("select flow_id, group_name, brief_desc from t_vip_marketing_group_master order by flow_id");
        }

        public PagingBase GetGiftVipInfo(PagingBase pb, Dictionary<string, string> conds)
        {
            // Where() must be called before Parameters is read, because it is the call that fills
            // the list. Here it runs inside the sql expression before ToArray on the next
            // statement.
            VipFilter filter = new VipFilter(conds);
            // now_acc_num is the member's balance, computed as accumulated minus deducted points
            // with NULLs counted as 0.
            string sql = "select v.card_id, v.card_no, v.vip_name, v.mobile, t.type_name, v.branch_no, isnull(v.acc_num, 0) - isnull(v.dec_num, 0) as now_acc_num " +
                "from t_rm_vip_info v left join t_rm_vip_type t on t.type_id = v.card_type where " + filter.Where();
            return DbHelperSQL.QueryPaging(sql, "card_id", pb, filter.Parameters.ToArray());
        }

        public PagingBase GetGiftGoodsInfo(PagingBase pb, Dictionary<string, string> conds)
        {
            string Value(string key)
            {
                string value;
                return conds.TryGetValue(key, out value) && value != null ? value.Trim() : "";
            }
            List<SqlParameter> parameters = new List<SqlParameter>();
            // With PlanFlag "1" the result is exactly the plan's gift items. Otherwise items with
            // sale_flag '2' are left out, and the optional text filters are added.
            string sql = "select i.item_no, i.item_subno, i.item_name, i.item_clsno, i.item_brand, i.sale_price from t_bd_item_info i where ";
            if (Value("PlanFlag") == "1")
            {
                sql += "i.item_no in (select item_no from t_vip_mk_plan_item where plan_no = @plan_no)";
                parameters.Add(new SqlParameter("@plan_no", Value("plan_no")));
            }
            else
            {
                sql += "isnull(i.sale_flag, '') <> '2'";
                // Adds one like filter for each non-empty key and names its parameter after the
                // key. The pattern decides the match: "%{0}%" matches the text anywhere, and
                // "{0}%" matches it as a prefix.
                Action<string, string, string> like = (key, column, pattern) =>
                {
                    if (Value(key) != "")
                    {
                        sql += " and " + column + " like @" + key;
                        parameters.Add(new SqlParameter("@" + key, string.Format(pattern, Value(key))));
                    }
                };
                like("strItemNo", "i.item_no", "%{0}%");
                like("txtItemSubNo", "i.item_subno", "%{0}%");
                like("ucGiftItemCls", "i.item_clsno", "{0}%");
                // The brand pattern has no wildcard, so this like behaves as an equality test
                // unless the value itself holds wildcard characters.
                like("ucGiftBrand", "i.item_brand", "{0}");
            }
            return DbHelperSQL.QueryPaging(sql, "item_no", pb, parameters.ToArray());
        }

        /// <summary>
        /// 会员筛选条件（营销方案页面 GetConditions 的键）转为 where 子句与参数
        /// </summary>
        private class VipFilter
        {
            /// <summary>
            /// _conds holds the screen values read through Value. _where collects the condition
            /// texts in the order they are added, and Parameters receives the matching
            /// SqlParameters.
            /// </summary>
            private readonly Dictionary<string, string> _conds;
            private readonly List<string> _where = new List<string>();
            public readonly List<SqlParameter> Parameters = new List<SqlParameter>();

            public VipFilter(Dictionary<string, string> conds)
            {
                _conds = conds;
            }

            /// <summary>
            /// Missing key or null value reads as "", and everything else is trimmed, so "1" tests
            /// and blank tests are straightforward comparisons.
            /// </summary>
            private string Value(string key)
            {
                string value;
                return _conds.TryGetValue(key, out value) && value != null ? value.Trim() : "";
            }

            private bool Checked(string key)
            {
                return Value(key) == "1";
            }

            private string Param(object value)
            {
                string name = "@p" + Parameters.Count;
                Parameters.Add(new SqlParameter(name, value));
                return name;
            }

            private void Add(string condition)
            {
                _where.Add(condition);
            }

            /// <summary>
            /// 日期段：方式为“指定日期”时取 rangeKey（“开始|结束”），否则为最近 numKey 天；返回 [开始, 结束次日)
            /// </summary>
            private Tuple<DateTime, DateTime> Window(string typeKey, string numKey, string rangeKey)
            {
                // With "指定日期" the range text is "begin|end". Otherwise the window is the last
                // numKey days: 30 gives [today-30, tomorrow), 31 calendar days including today.
                DateTime today = DateTime.Today;
                if (Value(typeKey) == "指定日期")
                {
                    string[] range = Value(rangeKey).Split('|');
                    DateTime begin, end;
                    // An unparsable begin falls back to the fixed early date below, and a missing
                    // or unparsable end falls back to today. Either way the end is moved to the
                    // next day so the whole end day is included.
                    if (!DateTime.TryParse(range[0], out begin))
                    {
                        begin = new DateTime(1900, 1, 1);
                    }
                    if (range.Length < 2 || !DateTime.TryParse(range[1], out end))
                    {
                        end = today;
                    }
                    return Tuple.Create(begin.Date, end.Date.AddDays(1));
                }
                return Tuple.Create(today.AddDays(-Value(numKey).TryInt()), today.AddDays(1));
            }

            /// <summary>
            /// Each call binds both window bounds as fresh parameters, joined to the outer member
            /// by card_id. The result expects the saleflow alias s.
            /// </summary>
            private string SaleIn(Tuple<DateTime, DateTime> window)
            {
                return "s.card_id = v.card_id and s.oper_date >= " + Param(window.Item1) + " and s.oper_date < " + Param(window.Item2);
            }

            /// <summary>
            /// 商品、类别（含下级）或品牌的销售条件
            /// </summary>
            private string ItemCond(string classKey, string codeKey)
            {
                // "类别" matches the class and its sub-classes by prefix, "品牌" matches the brand
                // exactly, and any other value matches the item number. The aliases s and i come
                // from the saleflow and item join that callers prefix.
                string code = Value(codeKey);
                switch (Value(classKey))
                {
                    case "类别":
                        return "i.item_clsno like " + Param(code + "%");
                    case "品牌":
                        return "i.item_brand = " + Param(code);
                    default:
                        return "s.item_no = " + Param(code);
                }
            }

            /// <summary>
            /// 月日（MM-dd 或日期）转为 月*100+日，不能识别为 -1
            /// </summary>
            private static int MonthDay(string text)
            {
                DateTime date;
                // If the text does not parse as a date on its own, it is retried with the current
                // year prefixed, so "12-20" gives 1220.
                if (DateTime.TryParse(text, out date) || DateTime.TryParse(DateTime.Today.Year + "-" + text, out date))
                {
                    return date.Month * 100 + date.Day;
                }
                return -1;
            }

            /// <summary>
            /// 日期列的生日式条件：指定年月日为日期范围，指定月日为月日范围（可跨年），指定天数为今天起 N 天内的月日
            /// </summary>
            private string BirthCond(string column, string type, string range, string num)
            {
                // md is the month*100+day of the column, the same encoding MonthDay returns, so
                // the two can be compared directly.
                string[] parts = range.Split('|');
                string md = "month(" + column + ") * 100 + day(" + column + ")";
                if (type == "指定年月日")
                {
                    DateTime begin, end;
                    DateTime.TryParse(parts[0], out begin);
                    if (parts.Length < 2 || !DateTime.TryParse(parts[1], out end))
                    {
                        end = DateTime.Today;
                    }
                    return column + " >= " + Param(begin.Date) + " and " + column + " < " + Param(end.Date.AddDays(1));
                }
                if (type == "指定天数")
                {
                    List<string> days = new List<string>();
                    // Lists each day from today through num days ahead, capped at 366, as a
                    // month*100+day parameter. For example, 2 on December 31 gives 1231, 101 and
                    // 102.
                    for (int i = 0; i <= Math.Min(num.TryInt(), 366); i++)
                    {
                        DateTime day = DateTime.Today.AddDays(i);
                        days.Add(Param(day.Month * 100 + day.Day));
                    }
                    return md + " in (" + string.Join(", ", days) + ")";
                }
                // A single value, with no '|' part, turns into a one-day range.
                int from = MonthDay(parts[0]);
                int to = parts.Length < 2 ? from : MonthDay(parts[1]);
                // When from is greater than to, the range wraps the new year. For example, 1220 to
                // 110 becomes "md >= 1220 or md <= 110", covering late December and early January.
                return from <= to
                    ? md + " between " + Param(from) + " and " + Param(to)
                    : "(" + md + " >= " + Param(from) + " or " + md + " <= " + Param(to) + ")";
            }

            public string Where()
            {
                // A plan-restricted lookup returns only the plan's members and ignores every other
                // filter.
                if (Value("PlanFlag") == "1")
                {
                    Add("v.card_id in (select card_id from t_vip_mk_plan_vip where plan_no = " + Param(Value("plan_no")) + ")");
                    return string.Join(" and ", _where);
                }
                // The default active-status condition always sits at index 0 on this path, which
                // lets card_status replace it further down.
                Add("isnull(v.card_status, '0') = '0'");
                if (Value("cardType") != "")
                {
                    Add("v.card_type = " + Param(Value("cardType")));
                }
                if (_conds.ContainsKey("cardID"))
                {
                    List<string> ids = DALCodeList.Parse(Value("cardID")) ?? new List<string>();
                    // When the key is present but the parsed list is empty or null, "1 = 0" makes
                    // the lookup return no members. A key that is absent adds no condition at all.
                    Add(ids.Count == 0 ? "1 = 0" : "v.card_id in (" + string.Join(", ", ids.Select(id => Param(id))) + ")");
                }
                if (Value("card_status") != "")
                {
                    // An explicit status overwrites the default '0' test in place instead of
                    // adding a second, contradictory condition.
                    _where[0] = "isnull(v.card_status, '0') = " + Param(Value("card_status"));
                }
                if (Value("card_tag") != "")
                {
                    Add("exists (select 1 from t_rm_vip_info_tag g where g.card_id = v.card_id and g.tag_id = " + Param(Value("card_tag")) + ")");
                }
                if (Value("branch_no") != "")
                {
                    Add("v.branch_no = " + Param(Value("branch_no")));
                }
                if (Value("sale_man") != "")
                {
                    Add("v.sale_man = " + Param(Value("sale_man")));
                }
                if (Value("vip_tel") != "")
                {
                    string tel = Param("%" + Value("vip_tel") + "%");
                    Add("(v.vip_tel like " + tel + " or v.mobile like " + tel + ")");
                }
                if (Value("sale_flag") == "1" && Value("sale_id") != "")
                {
                    Add("v.sale_man = " + Param(Value("sale_id")));
                }
                // This uses lower-case keys and a plain login-branch limit, and it exempts "0000".
                if (Value("vipManageByArea") == "1" && Value("loginBranchNo") != "" && Value("loginBranchNo") != "0000")
                {
                    Add("v.branch_no = " + Param(Value("loginBranchNo")));
                }
                // The shared saleflow and item join prefix. ItemCond's i.* conditions depend on
                // it, and SaleIn supplies the rest of its where.
                const string flows = "from t_rm_saleflow s left join t_bd_item_info i on i.item_no = s.item_no where ";
                if (Checked("ckSaleDay"))
                {
                    Tuple<DateTime, DateTime> window = Window("dropSaleDayType", "txtNumSaleDay", "txtBeginAndEnd");
                    // Requires at least one distinct sale in the window even when txtNumSaleCnt is
                    // 0 or blank, because of Math.Max(1, …). The amount and item checks below
                    // reuse the same window and bind their own parameters.
                    Add("(select count(distinct s.flow_no) " + flows + SaleIn(window) + ") >= " + Param(Math.Max(1, Value("txtNumSaleCnt").TryInt())));
                    if (Checked("ckSaleAmtLessOrEqualTo"))
                    {
                        Add("(select isnull(sum(s.sale_money), 0) " + flows + SaleIn(window) + ") <= " + Param(Value("txtSaleAmtLess").TryDec()));
                    }
                    if (Checked("ckSaleAmtGreatOrEqualTo"))
                    {
                        Add("(select isnull(sum(s.sale_money), 0) " + flows + SaleIn(window) + ") >= " + Param(Value("txtSaleAmtGreat").TryDec()));
                    }
                    if (Checked("ckSaleItem") && Value("ucItemInfo") != "")
                    {
                        // The second item applies only when a first item is given. "并未购买" turns it
                        // into a must-not-have-bought test within the same window.
                        Add("exists (select 1 " + flows + SaleIn(window) + " and " + ItemCond("dropItemClass", "ucItemInfo") + ")");
                        if (Value("ucItemInfo_a") != "")
                        {
                            Add((Value("dropNotOrSaleItem") == "并未购买" ? "not " : "") + "exists (select 1 " + flows + SaleIn(window) + " and " +
                                ItemCond("dropItemClass_a", "ucItemInfo_a") + ")");
                        }
                    }
                }
                if (Checked("ckNotSaleDay"))
                {
                    Add("not exists (select 1 " + flows + SaleIn(Window("dropNotSaleDayType", "txtNumNotSaleDay", "ucBeginAndEnd_NotSaleDay")) + ")");
                }
                // Runs once for the first-purchase test and once for the last-purchase test. Each
                // uses its own keys, and the optional branch limit applies to the min/max
                // subquery.
                foreach (string kind in new[] { "First", "Last" })
                {
                    if (!Checked("ck" + kind + "SaleDay"))
                    {
                        continue;
                    }
                    Tuple<DateTime, DateTime> window = Window("drop" + kind + "SaleDayType", "txtNum" + kind + "SaleDay", "ucBeginAndEnd_" + kind + "SaleDay");
                    string branch = Value("ucbranchNo_" + kind + "SaleDay");
                    string select = "(select " + (kind == "First" ? "min" : "max") + "(s.oper_date) from t_rm_saleflow s where s.card_id = v.card_id" +
                        (branch == "" ? "" : " and s.branch_no = " + Param(branch)) + ")";
                    // The subquery appears twice with its parameters bound once. A member with no
                    // sales gets NULL from it, so neither comparison holds and the member is left
                    // out.
                    Add(select + " >= " + Param(window.Item1) + " and " + select + " < " + Param(window.Item2));
                }
                if (Checked("ckRegisterDay"))
                {
                    Tuple<DateTime, DateTime> window = Window("dropRegisterDayType", "txtNumRegisterDay", "ucBeginAndEnd_RegisterDay");
                    // The registration date v.oper_date must fall in the half-open window.
                    Add("v.oper_date >= " + Param(window.Item1) + " and v.oper_date < " + Param(window.Item2));
                }
                if (Checked("ckBirthDay"))
                {
                    Add("v.birthday is not null and " + BirthCond("v.birthday", Value("dropBirthDayType"), Value("ucBeginAndEnd_BirthDay"), Value("txtNumBirthDay")));
                }
                if (Checked("ckBabyBirthDay"))
                {
                    // Builds one exists subquery per member. The optional baby sex filter and the
                    // age or birthday filter are added inside it before it is closed.
                    string baby = "exists (select 1 from t_rm_vip_baby b where b.card_id = v.card_id";
                    if (Value("dropBabySexType") != "" && Value("dropBabySexType") != "全部")
                    {
                        baby += " and b.baby_sex = " + Param(Value("dropBabySexType"));
                    }
                    if (Value("dropSectionOrDay") == "指定区间")
                    {
                        string unit = Value("txtTimerType");
                        // The unit "D" counts days and "M" counts months, and anything else counts
                        // years. before(n) is today minus n units.
                        Func<int, DateTime> before = count => unit == "D" ? DateTime.Today.AddDays(-count)
                            : unit == "M" ? DateTime.Today.AddMonths(-count) : DateTime.Today.AddYears(-count);
                        // The start and end of the age section map to a birth-date window. For
                        // example, unit Y with start 1 and end 3 keeps babies born after today-3y
                        // and on or before today-1y, that is aged at least 1 and under 3.
                        baby += " and b.baby_birthday > " + Param(before(Value("txtSection_end").TryInt())) +
                            " and b.baby_birthday <= " + Param(before(Value("txtSection_start").TryInt()));
                    }
                    else
                    {
                        baby += " and " + BirthCond("b.baby_birthday", Value("dropBabyBirthDayType"), Value("ucBeginAndEnd_BabyBirthDay"), Value("txtNumBabyBirthDay"));
                    }
                    Add(baby + ")");
                    // Excludes members who have any baby at least the given number of years old,
                    // with a minimum of 1 year.
                    if (Checked("ckBabyGreaterThan"))
                    {
                        Add("not exists (select 1 from t_rm_vip_baby b where b.card_id = v.card_id and b.baby_birthday <= " +
                            Param(DateTime.Today.AddYears(-Math.Max(1, Value("txtBabyGreaterThan").TryInt()))) + ")");
                    }
                }
                if (Checked("ckIntegralLess"))
                {
                    Add("isnull(v.acc_num, 0) - isnull(v.dec_num, 0) <= " + Param(Value("txtIntegralLess").TryDec()));
                }
                if (Checked("ckIntegralGreat"))
                {
                    Add("isnull(v.acc_num, 0) - isnull(v.dec_num, 0) >= " + Param(Value("txtIntegralGreat").TryDec()));
                }
                string sumAmt = "(select isnull(sum(s.sale_money), 0) from t_rm_saleflow s where s.card_id = v.card_id)";
                string sumCnt = "(select count(distinct s.flow_no) from t_rm_saleflow s where s.card_id = v.card_id)";
                // Totals are over the card's whole sale history. A bound is applied only when it
                // is above 0, so 0 or blank means no limit on that side.
                if (Value("txtVipSumAmtBegin").TryDec() > 0)
                {
                    Add(sumAmt + " >= " + Param(Value("txtVipSumAmtBegin").TryDec()));
                }
                if (Value("txtVipSumAmtEnd").TryDec() > 0)
                {
                    Add(sumAmt + " <= " + Param(Value("txtVipSumAmtEnd").TryDec()));
                }
                if (Value("txtVipSumCntBegin").TryDec() > 0)
                {
                    Add(sumCnt + " >= " + Param(Value("txtVipSumCntBegin").TryDec()));
                }
                if (Value("txtVipSumCntEnd").TryDec() > 0)
                {
                    Add(sumCnt + " <= " + Param(Value("txtVipSumCntEnd").TryDec()));
                }
                // Joins every collected condition with " and". The clause is never empty on this
                // path because the status condition is always present.
                return string.Join(" and ", _where);
            }
        }
    }
}
