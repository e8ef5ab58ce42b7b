/*
 * Queries branch records in t_bd_branch_info and updates their branch_zno column, passing every
 * value as a DbHelperSQL parameter. Area filtering is a prefix match on branch_clsno. Branch
 * numbers are matched either exactly or as a prefix to find subordinate branches. A
 * comma-separated trade type list is split into one parameter per item. SelectBranch21 further
 * narrows its results by the operator id and the login branch's trade type. Most text inputs are
 * trimmed and null becomes empty.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 机构（t_bd_branch_info）
    /// </summary>
    public class BDBranchInfoDAL
    {
        /// <summary>
        /// Shared select list for the single-table queries. The trailing space lets callers append
        /// a where clause directly.
        /// </summary>
        private const string Columns = "select branch_no, branch_name, branch_header, branch_up, branch_clsno, trade_type from t_bd_branch_info ";

        /// <summary>
        /// 区域下的机构：区域编码是机构类别编码 branch_clsno 的前缀
        /// </summary>
        public DataTable GetBranchList(string areaNo)
        {
            // Area matching is by prefix: areaNo "01" becomes "01%", which matches branch_clsno
            // "01" and "0102". An empty areaNo gives "%", which matches every branch whose
            // branch_clsno is not null.
            return DbHelperSQL.Query(Columns + "where branch_clsno like @area_no order by branch_no",
                new SqlParameter("@area_no", (areaNo ?? "").Trim() + "%"));
        }

        /// <summary>
        /// 机构本身及以它为总部（branch_header）的连锁机构
        /// </summary>
        public DataTable GetChainBranchList(string branchNo)
        {
            // One parameter serves both tests, so the result is the branch itself plus every
            // branch whose branch_header equals it.
            return DbHelperSQL.Query(Columns + "where branch_no = @branch_no or branch_header = @branch_no order by branch_no",
                new SqlParameter("@branch_no", (branchNo ?? "").Trim()));
        }

        /// <summary>
        /// 按编码或名称模糊查询，限定业务类型 trade_type
        /// </summary>
        /// <param name="query">编码或名称中的文字，空为不限</param>
        /// <param name="tradeTypes">业务类型列表，写法如 "'1','3','8'"，空为不限</param>
        public DataTable SelectBranch(string query, string tradeTypes)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            string sql = Columns + "where (branch_no like @query or branch_name like @query)";
            parameters.Add(new SqlParameter("@query", "%" + (query ?? "").Trim() + "%"));
            // Each list item becomes its own parameter, named by position. For example,
            // "'1','3','8'" yields @trade_type0, @trade_type1 and @trade_type2 with values 1, 3
            // and 8 once spaces and single quotes are trimmed. The names are then joined into the
            // in list.
            if (!string.IsNullOrEmpty(tradeTypes))
            {
                List<string> names = new List<string>();
                foreach (string type in tradeTypes.Split(','))
                {
                    string name = "@trade_type" + names.Count;
                    names.Add(name);
                    parameters.Add(new SqlParameter(name, type.Trim().Trim('\'')));
                }
                sql += " and trade_type in (" + string.Join(",", names) + ")";
            }
            return DbHelperSQL.Query(sql + " order by branch_no", parameters.ToArray());
        }

        /// <summary>
        /// 机构选择：按编码或名称、区域（branch_clsno 前缀）、业务类型查询，并限于登录机构可见的范围（见 BDBranchInfoBll.SelectBranch21）；
        /// 列 branch_no、branch_name、branch_clsno、branch_clsname（区域名称）、trade_type
        /// </summary>
        public DataTable SelectBranch21(string query, string areaNo, string tradeTypes, string loginBranchNo, string loginTradeType, string operId)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            string sql = "select b.branch_no, b.branch_name, b.branch_clsno, a.branch_clsname, b.trade_type from t_bd_branch_info b " +
                "left join t_bd_branch_area a on a.branch_clsno = b.branch_clsno where (b.branch_no like @query or b.branch_name like @query)";
            parameters.Add(new SqlParameter("@query", "%" + (query ?? "").Trim() + "%"));
            // The area filter is added only when areaNo is non-empty. A whitespace-only areaNo is
            // trimmed to '' and becomes "%".
            if (!string.IsNullOrEmpty(areaNo))
            {
                sql += " and b.branch_clsno like @area_no";
                parameters.Add(new SqlParameter("@area_no", areaNo.Trim() + "%"));
            }
            if (!string.IsNullOrEmpty(tradeTypes))
            {
                List<string> names = new List<string>();
                foreach (string type in tradeTypes.Split(','))
                {
                    string name = "@trade_type" + names.Count;
                    names.Add(name);
                    parameters.Add(new SqlParameter(name, type.Trim().Trim('\'')));
                }
                sql += " and b.trade_type in (" + string.Join(",", names) + ")";
            }
            // Visibility limit: operator id "1001" or login trade type "0" adds no limit. For
            // "99", the login branch number is used as a branch_clsno prefix. For "1", the login
            // branch and the branches headed by it are shown. Any other value, including null,
            // shows only the login branch itself. loginTradeType is compared as given, without
            // trimming.
            if ((operId ?? "").Trim() != "1001" && loginTradeType != "0")
            {
                if (loginTradeType == "99")
                {
                    sql += " and b.branch_clsno like @login_area";
                    parameters.Add(new SqlParameter("@login_area", (loginBranchNo ?? "").Trim() + "%"));
                }
                else if (loginTradeType == "1")
                {
                    sql += " and (b.branch_no = @login_branch or b.branch_header = @login_branch)";
                    parameters.Add(new SqlParameter("@login_branch", (loginBranchNo ?? "").Trim()));
                }
                else
                {
                    sql += " and b.branch_no = @login_branch";
                    parameters.Add(new SqlParameter("@login_branch", (loginBranchNo ?? "").Trim()));
                }
            }
            return DbHelperSQL.Query(sql + " order by b.branch_no", parameters.ToArray());
        }

        /// <summary>
        /// 按编码取机构
        /// </summary>
        public DataTable GetBranchByNo(string branchNo)
        {
            return DbHelperSQL.Query(Columns + "where branch_no = @branch_no", new SqlParameter("@branch_no", (branchNo ?? "").Trim()));
        }

        /// <summary>
        /// 一个机构及其区域名称：branch_no、branch_name、branch_clsno、branch_clsname、trade_type
        /// </summary>
        public DataTable GetBranchWithArea(string branchNo)
        {
            return DbHelperSQL.Query("select b.branch_no, b.branch_name, b.branch_clsno, a.branch_clsname, b.trade_type from t_bd_branch_info b " +
                "left join t_bd_branch_area a on a.branch_clsno = b.branch_clsno where b.branch_no = @branch_no", new SqlParameter("@branch_no", (branchNo ?? "").Trim()));
        }

        /// <summary>
        /// 机构是否在区域（机构类别编码前缀 areaNo）内
        /// </summary>
        public bool BranchInArea(string branchNo, string areaNo)
        {
            object obj = DbHelperSQL.GetSingle("select count(1) from t_bd_branch_info where branch_no = @branch_no and branch_clsno like @area_no",
                new SqlParameter("@branch_no", branchNo), new SqlParameter("@area_no", (areaNo ?? "").Trim() + "%"));
            // A null result and a count of zero both give false.
            return obj != null && System.Convert.ToInt32(obj) > 0;
        }

        /// <summary>
        /// 全部机构的支付宝账号：branch_no、branch_name、branch_zno，按编码
        /// </summary>
        public DataTable GetBranchZnoList()
        {
            return DbHelperSQL.Query("select branch_no, branch_name, branch_zno from t_bd_branch_info order by branch_no");
        }

        /// <summary>
        /// 在一个事务中按行修改机构的支付宝账号（branch_no 为空的行跳过）
        /// </summary>
        public void UpdateBranchZno(DataTable dt)
        {
            // All updates are collected first and passed to ExecuteSqlTran in one call. Rows with
            // a null or blank branch_no are skipped, and a null branch_zno is written as an empty
            // string.
            var commands = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, SqlParameter[]>>();
            foreach (DataRow row in dt.Rows)
            {
                string branchNo = row["branch_no"] == System.DBNull.Value ? "" : row["branch_no"].ToString().Trim();
                if (branchNo == "")
                {
                    continue;
                }
                commands.Add(new System.Collections.Generic.KeyValuePair<string, SqlParameter[]>(
                    "update t_bd_branch_info set branch_zno = @branch_zno where branch_no = @branch_no",
                    new[] { new SqlParameter("@branch_zno", row["branch_zno"] == System.DBNull.Value ? "" : row["branch_zno"].ToString().Trim()),
                            new SqlParameter("@branch_no", branchNo) }));
            }
            DbHelperSQL.ExecuteSqlTran(commands);
        }

        /// <summary>
        /// 编码以 branchNo 开头（不含它本身）、业务类型为 5（仓库）的机构中编码最小的一个，没有时为空串
        /// </summary>
        public string GetStoreByBranch(string branchNo)
        {
            // With branchNo "01", both "0103" and "0105" of trade type 5 qualify while "01" itself
            // is excluded, so "0103" is returned. Over no rows, min yields NULL, and the
            // null/DBNull check turns that into "".
            object store = DbHelperSQL.GetSingle("select min(branch_no) from t_bd_branch_info where branch_no like @prefix and branch_no <> @branch_no and trade_type = '5'",
                new SqlParameter("@prefix", (branchNo ?? "").Trim() + "%"), new SqlParameter("@branch_no", (branchNo ?? "").Trim()));
            return store == null || store is System.DBNull ? "" : store.ToString().Trim();
        }

        /// <summary>
        /// 可盘点的仓库（业务类型 5、6）：编码以 branchNo 开头、机构类别以 areaNo 开头（空为不限）；branch_no、branch_name、branch_header，按编码
        /// </summary>
        public DataTable GetCheckWarehouses(string branchNo, string areaNo)
        {
            // isnull keeps branches with a null branch_clsno in the result when areaNo is empty,
            // since '' like '%' is true. branchNo and areaNo are both matched as prefixes.
            return DbHelperSQL.Query("select branch_no, branch_name, branch_header from t_bd_branch_info where trade_type in ('5', '6') " +
                "and branch_no like @branch_no and isnull(branch_clsno, '') like @area_no order by branch_no",
                new SqlParameter("@branch_no", (branchNo ?? "").Trim() + "%"), new SqlParameter("@area_no", (areaNo ?? "").Trim() + "%"));
        }
    }
}
