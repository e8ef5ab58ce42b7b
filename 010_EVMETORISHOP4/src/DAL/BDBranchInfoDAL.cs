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
        private const string Columns = "select branch_no, branch_name, branch_header, branch_up, branch_clsno, trade_type from t_bd_branch_info ";

        /// <summary>
        /// 区域下的机构：区域编码是机构类别编码 branch_clsno 的前缀
        /// </summary>
        public DataTable GetBranchList(string areaNo)
        {
            return DbHelperSQL.Query(Columns + "where branch_clsno like @area_no order by branch_no",
                new SqlParameter("@area_no", (areaNo ?? "").Trim() + "%"));
        }

        /// <summary>
        /// 机构本身及以它为总部（branch_header）的连锁机构
        /// </summary>
        public DataTable GetChainBranchList(string branchNo)
        {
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
        /// 按编码取机构
        /// </summary>
        public DataTable GetBranchByNo(string branchNo)
        {
            return DbHelperSQL.Query(Columns + "where branch_no = @branch_no", new SqlParameter("@branch_no", (branchNo ?? "").Trim()));
        }
    }
}
