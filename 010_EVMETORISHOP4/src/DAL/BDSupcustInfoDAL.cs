using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using EVMETOR.Common;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 供应商、客户（t_bd_supcust_info，supcust_flag S 供应商）
    /// </summary>
    public class BDSupcustInfoDAL
    {
        /// <summary>
        /// 编码 supcustNo、类型 flag 的供应商/客户是否存在且登录机构可见（见 BranchWhere）
        /// </summary>
        public bool ExistsByBranch(string supcustNo, string flag, Dictionary<string, string> conditions)
        {
            List<SqlParameter> parameters = new List<SqlParameter>
            {
                new SqlParameter("@supcust_no", (supcustNo ?? "").Trim()),
                new SqlParameter("@flag", (flag ?? "").Trim())
            };
            string sql = "select count(1) from t_bd_supcust_info where supcust_no = @supcust_no and supcust_flag = @flag" + BranchWhere(conditions, parameters);
            return DbHelperSQL.GetSingle(sql, parameters.ToArray()).TryInt() > 0;
        }

        /// <summary>
        /// 供应商名称，不存在时为空串
        /// </summary>
        public string GetSupName(string supcustNo)
        {
            object name = DbHelperSQL.GetSingle("select sup_name from t_bd_supcust_info where supcust_no = @supcust_no and supcust_flag = 'S'",
                new SqlParameter("@supcust_no", (supcustNo ?? "").Trim()));
            return name == null ? "" : name.ToString().Trim();
        }

        /// <summary>
        /// 供应商的经营方式 sale_way（A 购销 B 代销 C 联营 D 租赁 F 扣率代销）与扣率 discount；不存在时为空表
        /// </summary>
        public DataTable GetSaleWay(string supcustNo)
        {
            return DbHelperSQL.Query("select sale_way, discount from t_bd_supcust_info where supcust_no = @supcust_no and supcust_flag = 'S'",
                new SqlParameter("@supcust_no", (supcustNo ?? "").Trim()));
        }

        /// <summary>
        /// 登录机构可见的供应商：supcust_no、sup_name、supcust_clsno、item_cls_no；supcustNo 不为空时只取该供应商，
        /// conditions["supcust_clsno"] 为区域，query 为编码或名称中的文字
        /// </summary>
        public DataTable SelectSupByBranch(string supcustNo, Dictionary<string, string> conditions, string query)
        {
            List<SqlParameter> parameters = new List<SqlParameter>
            {
                new SqlParameter("@query", "%" + (query ?? "").Trim() + "%")
            };
            string sql = "select supcust_no, sup_name, supcust_clsno, item_cls_no from t_bd_supcust_info where supcust_flag = 'S' " +
                "and (supcust_no like @query or sup_name like @query)";
            if (!string.IsNullOrEmpty((supcustNo ?? "").Trim()))
            {
                sql += " and supcust_no = @supcust_no";
                parameters.Add(new SqlParameter("@supcust_no", supcustNo.Trim()));
            }
            if (conditions != null && conditions.ContainsKey("supcust_clsno"))
            {
                sql += " and supcust_clsno = @supcust_clsno";
                parameters.Add(new SqlParameter("@supcust_clsno", (conditions["supcust_clsno"] ?? "").Trim()));
            }
            return DbHelperSQL.Query(sql + BranchWhere(conditions, parameters) + " order by supcust_no", parameters.ToArray());
        }

        /// <summary>
        /// 机构数据权限：conditions["DataGrantBranch"]（机构列表，写法如 "'0001','0002'"）存在时，只取结算机构为空、
        /// 总部 0000 或在列表中的供应商
        /// </summary>
        private static string BranchWhere(Dictionary<string, string> conditions, List<SqlParameter> parameters)
        {
            if (conditions == null || !conditions.ContainsKey("DataGrantBranch"))
            {
                return "";
            }
            List<string> names = new List<string>();
            foreach (string branch in (conditions["DataGrantBranch"] ?? "").Split(','))
            {
                if (branch.Trim().Trim('\'') == "")
                {
                    continue;
                }
                string name = "@grant_branch" + names.Count;
                names.Add(name);
                parameters.Add(new SqlParameter(name, branch.Trim().Trim('\'')));
            }
            return " and (isnull(settle_branch, '') in ('', '0000')" + (names.Count > 0 ? " or settle_branch in (" + string.Join(", ", names) + ")" : "") + ")";
        }
    }
}
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 供应商、客户（t_bd_supcust_info）：supcust_flag 'S' 为供应商
    /// </summary>
    public class BDSupcustInfoDAL
    {
        /// <summary>
        /// 机构可用的供应商：supcust_no、sup_name
        /// </summary>
        /// <param name="supNo">只取此供应商，空为不限</param>
        /// <param name="branchNos">可用机构，空为不限；限定时取未指定机构（branch_grant 为空）或 branch_grant 中有其一的供应商</param>
        /// <param name="srchKey">编码或名称中的文字，空为不限</param>
        public DataTable SelectSupByBranch(string supNo, List<string> branchNos, string srchKey)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            string sql = "select supcust_no, sup_name from t_bd_supcust_info where supcust_flag = 'S'";
            if (!string.IsNullOrEmpty(supNo))
            {
                sql += " and supcust_no = @sup_no";
                parameters.Add(new SqlParameter("@sup_no", supNo.Trim()));
            }
            if (branchNos != null)
            {
                List<string> terms = new List<string>();
                terms.Add("isnull(branch_grant, '') = ''");
                for (int i = 0; i < branchNos.Count; i++)
                {
                    terms.Add("charindex(@branch" + i + ", branch_grant) > 0");
                    parameters.Add(new SqlParameter("@branch" + i, branchNos[i]));
                }
                sql += " and (" + string.Join(" or ", terms) + ")";
            }
            if (!string.IsNullOrEmpty(srchKey))
            {
                sql += " and (supcust_no like @key or sup_name like @key)";
                parameters.Add(new SqlParameter("@key", "%" + srchKey.Trim() + "%"));
            }
            return DbHelperSQL.Query(sql + " order by supcust_no", parameters.ToArray());
        }
    }
}
