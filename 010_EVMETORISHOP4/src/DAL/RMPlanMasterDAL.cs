/*
 * Manages promotion plans across three tables: the master row, the branches it applies to, and its
 * rule parameters. A plan's approve_flag moves from '0' to '1' through Approve and from '1' to '2'
 * through Stop, and Delete removes only plans still at '0'. GetMaster and Save share one shape:
 * branch_list is a '|'-joined string read from t_rm_plan_branch, and Save splits it back.
 * Multi-statement writes are collected as SQL and parameter pairs by Command and run together
 * through DbHelperSQL.ExecuteSqlTran. The Count, Param and Text helpers turn null or DBNull into
 * 0, DBNull or an empty string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 促销方案主档（t_rm_plan_master）、适用门店（t_rm_plan_branch）与规则参数（t_rm_plan_detail）
    /// </summary>
    public class RMPlanMasterDAL
    {
        /// <summary>
        /// 有效的方案：已审核且尚未结束
        /// </summary>
        private const string ValidPlan = "m.approve_flag = '1' and m.end_date >= getdate()";

        /// <summary>
        /// 方案列表（分页）：plan_no、plan_name、rule_no、range_flag、begin_date、end_date、week、vip_type、approve_flag、
        /// approve_name（状态名称）、branch_count（适用门店数）、oper_man、oper_name、oper_branch、oper_date、
        /// confirm_man、confirm_date、stop_man、stop_date、plan_memo；缺省按方案编号倒序
        /// </summary>
        public PagingBase GetList(PagingBase page, Dictionary<string, string> conditions)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // oper_name prefers the current name in t_sys_operator and falls back to the name
            // stored on the plan. "where 1 = 1" lets each optional filter below append its own "
            // and ..." clause.
            string sql = "select m.plan_no, m.plan_name, m.rule_no, m.range_flag, m.begin_date, m.end_date, m.week, m.vip_type, m.approve_flag, " +
                "case m.approve_flag when '1' then '已审核' when '2' then '已终止' else '未审核' end as approve_name, " +
                "(select count(1) from t_rm_plan_branch b where b.plan_no = m.plan_no) as branch_count, " +
                "m.oper_man, isnull(o.oper_name, m.oper_name) as oper_name, m.oper_branch, m.oper_date, m.confirm_man, m.confirm_date, " +
                "m.stop_man, m.stop_date, m.plan_memo " +
                "from t_rm_plan_master m left join t_sys_operator o on o.oper_id = m.oper_man where 1 = 1";
            string value;
            // Only the presence of the query_date_end key is checked, never its value. When it is
            // present, both date bounds below filter on end_date instead of oper_date.
            string dateColumn = conditions.ContainsKey("query_date_end") ? "m.end_date" : "m.oper_date";
            if (conditions.TryGetValue("oper_date_start", out value))
            {
                sql += " and " + dateColumn + " >= @date_start";
                // Convert.ToDateTime throws FormatException on text it cannot parse. .Date drops
                // the time, so the start bound covers the whole first day.
                parameters.Add(new SqlParameter("@date_start", Convert.ToDateTime(value).Date));
            }
            if (conditions.TryGetValue("oper_date_end", out value))
            {
                sql += " and " + dateColumn + " < @date_end";
                // The end bound is exclusive at midnight after the given day. For example, an end
                // of day D at 15:00 becomes "< D+1 00:00", which includes all of day D.
                parameters.Add(new SqlParameter("@date_end", Convert.ToDateTime(value).Date.AddDays(1)));
            }
            if (conditions.TryGetValue("plan_no", out value))
            {
                // The value is used as the LIKE pattern exactly as given, with no % added. Unlike
                // plan_name, it matches exactly unless the caller adds wildcards.
                sql += " and m.plan_no like @plan_no";
                parameters.Add(new SqlParameter("@plan_no", value));
            }
            if (conditions.TryGetValue("oper_man", out value))
            {
                sql += " and m.oper_man = @oper_man";
                parameters.Add(new SqlParameter("@oper_man", value));
            }
            if (conditions.TryGetValue("branch_no", out value))
            {
                sql += " and exists (select 1 from t_rm_plan_branch b where b.plan_no = m.plan_no and b.branch_no = @branch_no)";
                parameters.Add(new SqlParameter("@branch_no", value));
            }
            if (conditions.TryGetValue("approve_flag", out value))
            {
                sql += " and m.approve_flag = @approve_flag";
                parameters.Add(new SqlParameter("@approve_flag", value));
            }
            if (conditions.TryGetValue("vip_type", out value))
            {
                sql += " and m.vip_type = @vip_type";
                parameters.Add(new SqlParameter("@vip_type", value));
            }
            if (conditions.TryGetValue("plan_name", out value))
            {
                sql += " and m.plan_name like @plan_name";
                // The value is wrapped in % on both sides, so it matches plan names that contain
                // it.
                parameters.Add(new SqlParameter("@plan_name", "%" + value + "%"));
            }
            if (conditions.TryGetValue("valid_period", out value) && value == "Y")
            {
                // Keeps only plans whose period contains the current moment. Any value other than
                // "Y" leaves this filter off.
                sql += " and m.begin_date <= getdate() and m.end_date >= getdate()";
            }
            if (conditions.TryGetValue("DataGrantBranch", out value))
            {
                // When Parse returns null, a one-item list is used so the IN list is never empty
                // and the grant filter is still applied.
                List<string> branches = DALCodeList.Parse(value) ?? new List<string> { "" };
                sql += " and exists (select 1 from t_rm_plan_branch b where b.plan_no = m.plan_no and b.branch_no in (" +
                    DALCodeList.InList(branches, "grant_branch", parameters) + "))";
            }
            // plan_no desc is the default order passed to the paging helper, along with every
            // parameter collected above.
            return DbHelperSQL.QueryPaging(sql, "plan_no desc", page, parameters.ToArray());
        }

        /// <summary>
        /// 方案主档，方案不存在时为 null；branch_list 为 t_rm_plan_branch 中的门店，以 '|' 分隔
        /// </summary>
        public t_rm_plan_master GetMaster(string planNo)
        {
            // select * means every column read below must exist in the table, or row[...] throws
            // ArgumentException.
            DataTable dt = DbHelperSQL.Query("select * from t_rm_plan_master where plan_no = @plan_no", new SqlParameter("@plan_no", planNo));
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            DataRow row = dt.Rows[0];
            t_rm_plan_master master = new t_rm_plan_master();
            master.plan_no = Text(row["plan_no"]);
            master.plan_name = Text(row["plan_name"]);
            master.plan_memo = Text(row["plan_memo"]);
            master.rule_no = Text(row["rule_no"]);
            master.range_flag = Text(row["range_flag"]);
            master.begin_date = Convert.ToDateTime(row["begin_date"]);
            master.end_date = Convert.ToDateTime(row["end_date"]);
            master.week = Text(row["week"]);
            master.vip_type = Text(row["vip_type"]);
            master.year_no = Text(row["year_no"]);
            master.season_id = Text(row["season_id"]);
            // A null price_option reads as 0 and a null is_subcode_special_price reads as false.
            master.price_option = row["price_option"] == DBNull.Value ? 0 : Convert.ToInt32(row["price_option"]);
            master.is_subcode_special_price = row["is_subcode_special_price"] != DBNull.Value && Convert.ToBoolean(row["is_subcode_special_price"]);
            master.approve_flag = Text(row["approve_flag"]);
            // A null oper_date becomes the current time. If this object is saved back, that time
            // is written to the row.
            master.oper_date = row["oper_date"] == DBNull.Value ? DateTime.Now : Convert.ToDateTime(row["oper_date"]);
            master.oper_man = Text(row["oper_man"]);
            master.oper_name = Text(row["oper_name"]);
            master.oper_branch = Text(row["oper_branch"]);
            master.confirm_man = Text(row["confirm_man"]);
            master.confirm_date = row["confirm_date"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(row["confirm_date"]);
            master.stop_man = Text(row["stop_man"]);
            master.stop_date = row["stop_date"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(row["stop_date"]);
            master.SUM_DAY = Text(row["sum_day"]);
            // Runs a second query; the '|'-joined form is the one Save splits when it rewrites
            // t_rm_plan_branch.
            master.branch_list = string.Join("|", GetBranchNos(planNo));
            return master;
        }

        /// <summary>
        /// 方案的适用门店，按门店编码
        /// </summary>
        public List<string> GetBranchNos(string planNo)
        {
            List<string> list = new List<string>();
            foreach (DataRow row in DbHelperSQL.Query("select branch_no from t_rm_plan_branch where plan_no = @plan_no order by branch_no",
                new SqlParameter("@plan_no", planNo)).Rows)
            {
                list.Add(Text(row["branch_no"]));
            }
            return list;
        }

        /// <summary>
        /// 方案是否存在
        /// </summary>
        public bool Exists(string planNo)
        {
            return Count("select count(1) from t_rm_plan_master where plan_no = @plan_no", new SqlParameter("@plan_no", planNo)) > 0;
        }

        /// <summary>
        /// 方案状态 approve_flag（0 未审核、1 已审核、2 已终止），方案不存在时为空串
        /// </summary>
        public string GetApproveFlag(string planNo)
        {
            object obj = DbHelperSQL.GetSingle("select approve_flag from t_rm_plan_master where plan_no = @plan_no", new SqlParameter("@plan_no", planNo));
            // The flag is trimmed; a missing plan and a null flag both give an empty string.
            return obj == null || obj == DBNull.Value ? "" : obj.ToString().Trim();
        }

        /// <summary>
        /// 方案的适用门店中不在区域 areaNo（机构类别编码 branch_clsno 的前缀）内的门店数
        /// </summary>
        public int GetBranchCountOutOfArea(string planNo, string areaNo)
        {
            // A branch with no row in t_bd_branch_info also counts as outside the area. A null
            // areaNo becomes "%", which matches every non-null branch_clsno. For example, areaNo
            // "01" becomes the pattern "01%".
            return Count("select count(1) from t_rm_plan_branch p where p.plan_no = @plan_no and not exists " +
                "(select 1 from t_bd_branch_info b where b.branch_no = p.branch_no and b.branch_clsno like @area_no)",
                new SqlParameter("@plan_no", planNo), new SqlParameter("@area_no", (areaNo ?? "").Trim() + "%"));
        }

        /// <summary>
        /// 方案是否由机构 branchNo 建立
        /// </summary>
        public bool IsOperBranch(string planNo, string branchNo)
        {
            return Count("select count(1) from t_rm_plan_master where plan_no = @plan_no and oper_branch = @branch_no",
                new SqlParameter("@plan_no", planNo), new SqlParameter("@branch_no", branchNo)) > 0;
        }

        /// <summary>
        /// 方案是否由加盟总部 branchNo 或其所属机构（branch_header 为 branchNo）建立；
        /// allBranches 时还要求方案的适用门店全部是该加盟总部或其所属机构
        /// </summary>
        public bool IsOperBranchOfHeader(string planNo, string branchNo, bool allBranches)
        {
            // The plan passes when it was created by the header itself or by a branch whose
            // branch_header is the header.
            string sql = "select count(1) from t_rm_plan_master m where m.plan_no = @plan_no and (m.oper_branch = @branch_no or exists " +
                "(select 1 from t_bd_branch_info b where b.branch_no = m.oper_branch and b.branch_header = @branch_no))";
            if (allBranches)
            {
                // Rejects the plan if any of its branches is neither the header nor one of its
                // branches. A plan with no branches still passes this check.
                sql += " and not exists (select 1 from t_rm_plan_branch p where p.plan_no = m.plan_no and p.branch_no <> @branch_no and not exists " +
                    "(select 1 from t_bd_branch_info b where b.branch_no = p.branch_no and b.branch_header = @branch_no))";
            }
            return Count(sql, new SqlParameter("@plan_no", planNo), new SqlParameter("@branch_no", branchNo)) > 0;
        }

        /// <summary>
        /// 方案的适用门店数
        /// </summary>
        public int GetBranchCount(string planNo)
        {
            return Count("select count(1) from t_rm_plan_branch where plan_no = @plan_no", new SqlParameter("@plan_no", planNo));
        }

        /// <summary>
        /// 删除未审核的方案（主档、门店、规则参数），删到主档返回 true
        /// </summary>
        public bool Delete(string planNo)
        {
            // The child deletes carry this condition so detail and branch rows go only while the
            // master is still unapproved. The master is deleted last, because deleting it first
            // would make this exists check fail and leave the child rows behind.
            string unapproved = " and exists (select 1 from t_rm_plan_master m where m.plan_no = @plan_no and m.approve_flag = '0')";
            var commands = new List<KeyValuePair<string, SqlParameter[]>>
            {
                Command("delete from t_rm_plan_detail where plan_no = @plan_no" + unapproved, new SqlParameter("@plan_no", planNo)),
                Command("delete from t_rm_plan_branch where plan_no = @plan_no" + unapproved, new SqlParameter("@plan_no", planNo)),
                Command("delete from t_rm_plan_master where plan_no = @plan_no and approve_flag = '0'", new SqlParameter("@plan_no", planNo))
            };
            // A missing plan returns false without running the transaction.
            if (!Exists(planNo))
            {
                return false;
            }
            DbHelperSQL.ExecuteSqlTran(commands);
            // True only if the master row is gone. For an approved or stopped plan, every delete
            // matches nothing and the result is false.
            return !Exists(planNo);
        }

        /// <summary>
        /// 审核未审核的方案，审核到返回 true
        /// </summary>
        public bool Approve(string planNo, string operId)
        {
            // The approve_flag = '0' condition makes this a one-way step. Approving a plan twice,
            // or a stopped plan, changes no row and returns false.
            return DbHelperSQL.ExecuteSql("update t_rm_plan_master set approve_flag = '1', confirm_man = @oper_id, confirm_date = getdate() " +
                "where plan_no = @plan_no and approve_flag = '0'", new SqlParameter("@oper_id", operId), new SqlParameter("@plan_no", planNo)) > 0;
        }

        /// <summary>
        /// 终止已审核的方案，终止到返回 true
        /// </summary>
        public bool Stop(string planNo, string operId)
        {
            // Only an approved plan can be stopped. Unapproved or already stopped plans give
            // false.
            return DbHelperSQL.ExecuteSql("update t_rm_plan_master set approve_flag = '2', stop_man = @oper_id, stop_date = getdate() " +
                "where plan_no = @plan_no and approve_flag = '1'", new SqlParameter("@oper_id", operId), new SqlParameter("@plan_no", planNo)) > 0;
        }

        /// <summary>
        /// 累计天数 sum_day，未记录时为 "0"
        /// </summary>
        public string GetSumDay(string planNo)
        {
            object obj = DbHelperSQL.GetSingle("select sum_day from t_rm_plan_master where plan_no = @plan_no", new SqlParameter("@plan_no", planNo));
            string value = obj == null || obj == DBNull.Value ? "" : obj.ToString().Trim();
            // A null, blank or missing sum_day all read as "0".
            return value == "" ? "0" : value;
        }

        /// <summary>
        /// 在一个事务中保存方案：主档（已有则修改，否则新增）、适用门店（branch_list 以 '|' 分隔）与规则参数
        /// （detail 的 row_id、rule_para、rule_val，按行的顺序），原有门店与参数先删除
        /// </summary>
        public void Save(t_rm_plan_master master, DataTable detail)
        {
            // The existence check runs outside the transaction and decides whether the master
            // statement is an update or an insert. Either way, plan_no is the key.
            bool exists = Exists(master.plan_no);
            var commands = new List<KeyValuePair<string, SqlParameter[]>>();
            string sql = exists
                ? "update t_rm_plan_master set plan_name = @plan_name, plan_memo = @plan_memo, rule_no = @rule_no, range_flag = @range_flag, " +
                  "begin_date = @begin_date, end_date = @end_date, week = @week, vip_type = @vip_type, year_no = @year_no, season_id = @season_id, " +
                  "price_option = @price_option, is_subcode_special_price = @is_subcode_special_price, approve_flag = @approve_flag, " +
                  "oper_date = @oper_date, oper_man = @oper_man, oper_name = @oper_name, oper_branch = @oper_branch, confirm_man = @confirm_man, " +
                  "confirm_date = @confirm_date, stop_man = @stop_man, stop_date = @stop_date, sum_day = @sum_day where plan_no = @plan_no"
                : "insert into t_rm_plan_master (plan_no, plan_name, plan_memo, rule_no, range_flag, begin_date, end_date, week, vip_type, year_no, " +
                  "season_id, price_option, is_subcode_special_price, approve_flag, oper_date, oper_man, oper_name, oper_branch, confirm_man, " +
                  "confirm_date, stop_man, stop_date, sum_day) values (@plan_no, @plan_name, @plan_memo, @rule_no, @range_flag, @begin_date, " +
                  "@end_date, @week, @vip_type, @year_no, @season_id, @price_option, @is_subcode_special_price, @approve_flag, @oper_date, " +
                  "@oper_man, @oper_name, @oper_branch, @confirm_man, @confirm_date, @stop_man, @stop_date, @sum_day)";
            // Param sends a null string as DBNull, because an SqlParameter whose Value is null is
            // not sent at all and the command fails with a missing-parameter error.
            commands.Add(Command(sql,
                new SqlParameter("@plan_no", master.plan_no),
                Param("@plan_name", master.plan_name),
                Param("@plan_memo", master.plan_memo),
                Param("@rule_no", master.rule_no),
                Param("@range_flag", master.range_flag),
                new SqlParameter("@begin_date", master.begin_date),
                new SqlParameter("@end_date", master.end_date),
                Param("@week", master.week),
                Param("@vip_type", master.vip_type),
                Param("@year_no", master.year_no),
                Param("@season_id", master.season_id),
                new SqlParameter("@price_option", master.price_option),
                new SqlParameter("@is_subcode_special_price", master.is_subcode_special_price),
                Param("@approve_flag", string.IsNullOrEmpty(master.approve_flag) ? "0" : master.approve_flag),
                new SqlParameter("@oper_date", master.oper_date),
                Param("@oper_man", master.oper_man),
                Param("@oper_name", master.oper_name),
                Param("@oper_branch", master.oper_branch),
                Param("@confirm_man", master.confirm_man),
                new SqlParameter("@confirm_date", (object)master.confirm_date ?? DBNull.Value),
                Param("@stop_man", master.stop_man),
                new SqlParameter("@stop_date", (object)master.stop_date ?? DBNull.Value),
                Param("@sum_day", master.SUM_DAY)));
            // These deletes run after the master statement but before the inserts, so the plan's
            // branches and parameters are replaced as a whole rather than merged.
            commands.Add(Command("delete from t_rm_plan_branch where plan_no = @plan_no", new SqlParameter("@plan_no", master.plan_no)));
            commands.Add(Command("delete from t_rm_plan_detail where plan_no = @plan_no", new SqlParameter("@plan_no", master.plan_no)));
            List<string> branches = new List<string>();
            // Codes are trimmed, and blanks and repeats are skipped. For example, "A| B|A||"
            // inserts A and B once each.
            foreach (string branch in (master.branch_list ?? "").Split('|'))
            {
                if (branch.Trim() != "" && !branches.Contains(branch.Trim()))
                {
                    branches.Add(branch.Trim());
                    commands.Add(Command("insert into t_rm_plan_branch (plan_no, branch_no) values (@plan_no, @branch_no)",
                        new SqlParameter("@plan_no", master.plan_no), new SqlParameter("@branch_no", branch.Trim())));
                }
            }
            foreach (DataRow row in detail.Rows)
            {
                // A row marked Deleted in the DataTable is skipped. Reading its values would throw
                // DeletedRowInaccessibleException.
                if (row.RowState == DataRowState.Deleted)
                {
                    continue;
                }
                // Rows are inserted in the DataTable's row order. A null row_id is stored as 0,
                // and flow_id is not written here.
                commands.Add(Command("insert into t_rm_plan_detail (plan_no, row_id, rule_para, rule_val) values (@plan_no, @row_id, @rule_para, @rule_val)",
                    new SqlParameter("@plan_no", master.plan_no),
                    new SqlParameter("@row_id", row["row_id"] == DBNull.Value ? 0 : Convert.ToInt32(row["row_id"])),
                    Param("@rule_para", Text(row["rule_para"])),
                    Param("@rule_val", Text(row["rule_val"]))));
            }
            // All statements run in one call to ExecuteSqlTran: the master write, both deletes and
            // every insert.
            DbHelperSQL.ExecuteSqlTran(commands);
        }

        /// <summary>
        /// 有效方案（已审核且尚未结束）适用的门店
        /// </summary>
        public List<string> GetValidPlanBranches()
        {
            List<string> list = new List<string>();
            // distinct is needed because one branch can belong to several valid plans.
            foreach (DataRow row in DbHelperSQL.Query("select distinct p.branch_no from t_rm_plan_branch p join t_rm_plan_master m on m.plan_no = p.plan_no where " +
                ValidPlan + " order by p.branch_no").Rows)
            {
                list.Add(Text(row["branch_no"]));
            }
            return list;
        }

        /// <summary>
        /// 门店 branchNo 适用的有效方案的编号
        /// </summary>
        public List<string> GetValidPlanNos(string branchNo)
        {
            List<string> list = new List<string>();
            // Lists only plans that are approved, not yet ended and linked to this branch, ordered
            // by plan number.
            foreach (DataRow row in DbHelperSQL.Query("select m.plan_no from t_rm_plan_master m where " + ValidPlan +
                " and exists (select 1 from t_rm_plan_branch p where p.plan_no = m.plan_no and p.branch_no = @branch_no) order by m.plan_no",
                new SqlParameter("@branch_no", branchNo)).Rows)
            {
                list.Add(Text(row["plan_no"]));
            }
            return list;
        }

        /// <summary>
        /// 在一个事务中把门店 branchNos 加入方案 planNos 的适用门店（方案已有的门店不重复加入），返回加入的行数
        /// </summary>
        public int AddBranches(List<string> planNos, List<string> branchNos)
        {
            var commands = new List<KeyValuePair<string, SqlParameter[]>>();
            foreach (string planNo in planNos)
            {
                foreach (string branchNo in branchNos)
                {
                    // Adds one command for each plan and branch pair; for example, 2 plans and 3
                    // branches give 6 commands. The not exists guard skips pairs already in
                    // t_rm_plan_branch.
                    commands.Add(Command("insert into t_rm_plan_branch (plan_no, branch_no) select @plan_no, @branch_no " +
                        "where not exists (select 1 from t_rm_plan_branch where plan_no = @plan_no and branch_no = @branch_no)",
                        new SqlParameter("@plan_no", planNo), new SqlParameter("@branch_no", branchNo)));
                }
            }
            // When either list is empty, no commands exist and the transaction is not run, so 0 is
            // returned.
            return commands.Count == 0 ? 0 : DbHelperSQL.ExecuteSqlTran(commands);
        }

        /// <summary>
        /// Treats a null or DBNull scalar as 0. The callers compare the result with 0 or return it
        /// as a count.
        /// </summary>
        private static int Count(string sql, params SqlParameter[] parameters)
        {
            object obj = DbHelperSQL.GetSingle(sql, parameters);
            return obj == null || obj == DBNull.Value ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// Pairs the SQL text with its parameters in the shape that ExecuteSqlTran takes.
        /// </summary>
        private static KeyValuePair<string, SqlParameter[]> Command(string sql, params SqlParameter[] parameters)
        {
            return new KeyValuePair<string, SqlParameter[]>(sql, parameters);
        }

        private static SqlParameter Param(string name, string value)
        {
            return new SqlParameter(name, (object)value ?? DBNull.Value);
        }

        private static string Text(object value)
        {
            // Trims the value; null and DBNull both read as an empty string. Codes read through
            // this helper therefore never carry padding from fixed-width columns.
            return value == null || value == DBNull.Value ? "" : value.ToString().Trim();
        }
    }
}
