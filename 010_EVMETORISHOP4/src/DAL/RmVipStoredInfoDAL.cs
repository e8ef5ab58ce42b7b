/*
 * Reads and writes rows of t_rm_vip_storedinfo, the count-plan table, where a plan is addressed by
 * server_no together with branch_no. Every read starts from the shared Columns query, which adds
 * the plan type name from base codes of type JC and turns stored_flag and stop_flag into display
 * text. GetPlanList adds optional filters and pages the result, while GetPlan, Delete and Exists
 * work on one key. Insert and Update both take their values from Parameters; Update finds the row
 * by the model's old_branch_no, so it can also move a plan to another branch.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using EVMETOR.Common;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 计次方案（t_rm_vip_storedinfo；计次类型为基础代码 JC）
    /// </summary>
    public class RmVipStoredInfoDAL
    {
        /// <summary>
        /// The left join keeps plans with no matching JC code, and server_type is then null. A
        /// stored_flag of '0' shows as an ordinary card and any other value as an unlimited card. A
        /// stop_flag of '1' shows as disabled and any other value as enabled. The text ends after
        /// the join with a trailing space, so each caller appends its own where clause.
        /// </summary>
        private const string Columns = "select s.server_no, s.server_name, s.server_id, c.code_name as server_type, s.branch_no, s.stored_flag, " +
            "case when s.stored_flag = '0' then '普通卡' else '不限次卡' end as stored_name, s.consum_amt, s.consum_count, s.valid_days, s.stop_flag, " +
            "case when s.stop_flag = '1' then '停用' else '启用' end as stop_name, s.memo " +
            "from t_rm_vip_storedinfo s left join t_bd_base_code c on c.type_no = 'JC' and c.code_id = s.server_id ";

        public PagingBase GetPlanList(string serverId, string keyword, string loginBranchNo, PagingBase pageModel)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // "where 1 = 1" lets each optional filter below be appended as " and ...", whether or
            // not an earlier one was added.
            string sql = Columns + "where 1 = 1";
            if (serverId != "")
            {
                sql += " and s.server_id = @server_id";
                parameters.Add(new SqlParameter("@server_id", serverId));
            }
            if (keyword != "")
            {
                sql += " and (s.server_no like @keyword or s.server_name like @keyword)";
                parameters.Add(new SqlParameter("@keyword", "%" + keyword + "%"));
            }
            // After trimming, with null treated as empty, login branch 0000 sees every plan. Any
            // other branch sees plans marked ALL or plans whose comma-separated branch_no contains
            // its number. Example: login 0102 builds the pattern %,0102,%, and a branch_no of
            // 0101,0102 is wrapped into ,0101,0102,, which matches.
            if ((loginBranchNo ?? "").Trim() != "0000")
            {
                sql += " and (s.branch_no = 'ALL' or ',' + s.branch_no + ',' like @login_branch)";
                parameters.Add(new SqlParameter("@login_branch", "%," + (loginBranchNo ?? "").Trim() + ",%"));
            }
            // Pages are sorted by server_no.
            return DbHelperSQL.QueryPaging(sql, "server_no", pageModel, parameters.ToArray());
        }

        public DataTable GetPlan(string serverNo, string branchNo)
        {
            // Both key parts are trimmed, and null becomes empty.
            return DbHelperSQL.Query(Columns + "where s.server_no = @server_no and s.branch_no = @branch_no",
                new SqlParameter("@server_no", (serverNo ?? "").Trim()), new SqlParameter("@branch_no", (branchNo ?? "").Trim()));
        }

        public int Delete(string serverNo, string branchNo)
        {
            return DbHelperSQL.ExecuteSql("delete from t_rm_vip_storedinfo where server_no = @server_no and branch_no = @branch_no",
                new SqlParameter("@server_no", (serverNo ?? "").Trim()), new SqlParameter("@branch_no", (branchNo ?? "").Trim()));
        }

        public bool Exists(string serverNo, string branchNo)
        {
            string sql = "select count(1) from t_rm_vip_storedinfo where server_no = @server_no";
            // With a null or empty branchNo, the count covers every branch that holds this
            // server_no.
            if (!string.IsNullOrEmpty(branchNo))
            {
                sql += " and branch_no = @branch_no";
            }
            // The scalar count goes through TryInt, and any value above zero means the plan
            // exists.
            return DbHelperSQL.GetSingle(sql, new SqlParameter("@server_no", (serverNo ?? "").Trim()),
                new SqlParameter("@branch_no", (branchNo ?? "").Trim())).TryInt() > 0;
        }

        public int Insert(t_rm_vip_storedinfo model)
        {
            // oper_date is set from the database server clock by getdate(), not from the model.
            return DbHelperSQL.ExecuteSql("insert into t_rm_vip_storedinfo (server_no, server_name, server_id, branch_no, stored_flag, consum_amt, " +
                "consum_count, valid_days, stop_flag, memo, oper_date) values (@server_no, @server_name, @server_id, @branch_no, @stored_flag, " +
                "@consum_amt, @consum_count, @valid_days, @stop_flag, @memo, getdate())", Parameters(model));
        }

        public int Update(t_rm_vip_storedinfo model)
        {
            // The shared parameters are copied into a list so @old_branch_no can be added. The set
            // clause writes the new branch_no, while the where clause matches the old one, so a
            // return of 0 means no row had that old key.
            List<SqlParameter> parameters = new List<SqlParameter>(Parameters(model));
            parameters.Add(new SqlParameter("@old_branch_no", (model.old_branch_no ?? "").Trim()));
            return DbHelperSQL.ExecuteSql("update t_rm_vip_storedinfo set server_name = @server_name, server_id = @server_id, branch_no = @branch_no, " +
                "stored_flag = @stored_flag, consum_amt = @consum_amt, consum_count = @consum_count, valid_days = @valid_days, stop_flag = @stop_flag, " +
                "memo = @memo, oper_date = getdate() where server_no = @server_no and branch_no = @old_branch_no", parameters.ToArray());
        }

        /// <summary>
        /// Only server_no is trimmed. The other strings are passed as given, with null turned into
        /// empty, and the numeric fields are passed as their values.
        /// </summary>
        private static SqlParameter[] Parameters(t_rm_vip_storedinfo model)
        {
            return new[]
            {
                new SqlParameter("@server_no", (model.server_no ?? "").Trim()), new SqlParameter("@server_name", model.server_name ?? ""),
                new SqlParameter("@server_id", model.server_id ?? ""), new SqlParameter("@branch_no", model.branch_no ?? ""),
                new SqlParameter("@stored_flag", model.stored_flag ?? ""), new SqlParameter("@consum_amt", model.consum_amt),
                new SqlParameter("@consum_count", model.consum_count), new SqlParameter("@valid_days", model.valid_days),
                new SqlParameter("@stop_flag", model.stop_flag ?? ""), new SqlParameter("@memo", model.memo ?? "")
            };
        }
    }
}
