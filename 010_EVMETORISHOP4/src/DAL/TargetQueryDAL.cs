/*
 * Reads, checks and saves sales targets, each keyed by year_month, code_id, plan_type and
 * time_type. It also checks that a target object exists: a branch, warehouse, salesperson,
 * operator, class or brand. KeyWhere and KeyParameters carry the four-part key, so read, exists,
 * insert and update all match on the same trimmed values. The branch-bound checks add a visibility
 * clause from BranchScope, which puts @login_branch into the same parameter list unless the scope
 * is unrestricted. Every count goes through Count, which turns a null scalar into 0.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 销售目标（t_da_sale_target）与目标对象（分店、类别、品牌、营业员、业务员、仓库）的校验
    /// </summary>
    public class TargetQueryDAL
    {
        /// <summary>
        /// Starts with a space so it can follow a table name directly. Its four names match those
        /// created by KeyParameters.
        /// </summary>
        private const string KeyWhere = " where year_month = @year_month and code_id = @code_id and plan_type = @plan_type and time_type = @time_type";

        /// <summary>
        /// 某对象某期间的销售目标，没有时为 null
        /// </summary>
        public t_da_sale_target GetSaleTarget(string yearMonth, string codeId, string planType, string timeType)
        {
            // Only the first row is used if more than one matches.
            DataTable dt = DbHelperSQL.Query("select year_month, code_id, code_name, plan_type, time_type, sale_amt, profit_amt, memo from t_da_sale_target"
                + KeyWhere, KeyParameters(yearMonth, codeId, planType, timeType));
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            DataRow dr = dt.Rows[0];
            t_da_sale_target model = new t_da_sale_target();
            // Text fields are trimmed except memo. A database null reads as "", because DBNull
            // converts to an empty string.
            model.Year_month = dr["year_month"].ToString().Trim();
            model.Code_id = dr["code_id"].ToString().Trim();
            model.Code_name = dr["code_name"].ToString().Trim();
            model.Plan_type = dr["plan_type"].ToString().Trim();
            model.Time_type = dr["time_type"].ToString().Trim();
            // A null amount reads as 0.
            model.Sale_amt = dr["sale_amt"] == DBNull.Value ? 0m : Convert.ToDecimal(dr["sale_amt"]);
            model.Profit_amt = dr["profit_amt"] == DBNull.Value ? 0m : Convert.ToDecimal(dr["profit_amt"]);
            model.Memo = dr["memo"].ToString();
            return model;
        }

        /// <summary>
        /// 是否已有该对象该期间的销售目标
        /// </summary>
        public bool ExistsSaleTarget(string yearMonth, string codeId, string planType, string timeType)
        {
            return Count("select count(1) from t_da_sale_target" + KeyWhere, KeyParameters(yearMonth, codeId, planType, timeType)) > 0;
        }

        /// <summary>
        /// 新增销售目标
        /// </summary>
        public int InsertSaleTarget(t_da_sale_target model)
        {
            // The key comes from KeyParameters, already trimmed, and the other values from
            // ValueParameters. Both use the same names as the placeholders in the insert.
            List<SqlParameter> parameters = new List<SqlParameter>(KeyParameters(model.Year_month, model.Code_id, model.Plan_type, model.Time_type));
            parameters.AddRange(ValueParameters(model));
            return DbHelperSQL.ExecuteSql("insert into t_da_sale_target (year_month, code_id, code_name, plan_type, time_type, sale_amt, profit_amt, memo) "
                + "values (@year_month, @code_id, @code_name, @plan_type, @time_type, @sale_amt, @profit_amt, @memo)", parameters.ToArray());
        }

        /// <summary>
        /// 修改销售目标的名称、金额与备注（对象与期间不变）
        /// </summary>
        public int UpdateSaleTarget(t_da_sale_target model)
        {
            List<SqlParameter> parameters = new List<SqlParameter>(KeyParameters(model.Year_month, model.Code_id, model.Plan_type, model.Time_type));
            parameters.AddRange(ValueParameters(model));
            // Matches on the same trimmed key. If no row matches, nothing is inserted and 0 is
            // returned.
            return DbHelperSQL.ExecuteSql("update t_da_sale_target set code_name = @code_name, sale_amt = @sale_amt, profit_amt = @profit_amt, memo = @memo"
                + KeyWhere, parameters.ToArray());
        }

        /// <summary>
        /// 分店（非仓库的机构）是否存在且在登录机构可见的范围内（见 BranchScope）
        /// </summary>
        public bool ExistsBranchNo(string branchNo, string loginBranchNo, string tradeType, bool isAreaOper, string operId)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // BranchScope may add @login_branch to this same list, and the combined list is then
            // sent with the query.
            parameters.Add(new SqlParameter("@code", (branchNo ?? "").Trim()));
            // A null trade_type counts as a non-warehouse branch, because isnull turns it into ''.
            return Count("select count(1) from t_bd_branch_info b where b.branch_no = @code and isnull(b.trade_type, '') not in ('5', '6')"
                + BranchScope("b.branch_no", loginBranchNo, tradeType, isAreaOper, operId, parameters), parameters.ToArray()) > 0;
        }

        /// <summary>
        /// 仓库（业务类型 5 仓库、6 试用品仓库）是否存在且在登录机构可见的范围内
        /// </summary>
        public bool ExistsWarehouse(string branchNo, string loginBranchNo, string tradeType, bool isAreaOper, string operId)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@code", (branchNo ?? "").Trim()));
            // A null trade_type fails the in test, so such branches are never counted as
            // warehouses.
            return Count("select count(1) from t_bd_branch_info b where b.branch_no = @code and b.trade_type in ('5', '6')"
                + BranchScope("b.branch_no", loginBranchNo, tradeType, isAreaOper, operId, parameters), parameters.ToArray()) > 0;
        }

        /// <summary>
        /// 营业员是否存在且属于登录机构可见范围内的机构
        /// </summary>
        public bool ExistsSaleID(string saleId, string loginBranchNo, string tradeType, bool isAreaOper, string operId)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@code", (saleId ?? "").Trim()));
            // Visibility is judged by the salesperson's own branch_no.
            return Count("select count(1) from t_rm_saleman s where s.sale_id = @code"
                + BranchScope("s.branch_no", loginBranchNo, tradeType, isAreaOper, operId, parameters), parameters.ToArray()) > 0;
        }

        /// <summary>
        /// 业务员（操作员）是否存在且属于登录机构可见范围内的机构
        /// </summary>
        public bool ExistsOperator(string operatorId, string loginBranchNo, string tradeType, bool isAreaOper, string operId)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@code", (operatorId ?? "").Trim()));
            return Count("select count(1) from t_sys_operator o where o.oper_id = @code"
                + BranchScope("o.branch_no", loginBranchNo, tradeType, isAreaOper, operId, parameters), parameters.ToArray()) > 0;
        }

        /// <summary>
        /// 类别是否存在
        /// </summary>
        public bool ExistsCLS(string clsNo)
        {
            // Classes and brands are checked without any branch scope.
            return Count("select count(1) from t_bd_item_cls where item_clsno = @code", new SqlParameter("@code", (clsNo ?? "").Trim())) > 0;
        }

        /// <summary>
        /// 品牌是否存在
        /// </summary>
        public bool ExistsBrand(string brandNo)
        {
            return Count("select count(1) from t_bd_item_brand where item_brand = @code", new SqlParameter("@code", (brandNo ?? "").Trim())) > 0;
        }

        /// <summary>
        /// 登录机构可见的机构：系统操作员 1001 与总部（0000）登录不限；加盟总部（业务类型 1）为本店及以它为总部的连锁机构；
        /// 其余（含区域操作员在门店登录）为本店
        /// </summary>
        private static string BranchScope(string column, string loginBranchNo, string tradeType, bool isAreaOper, string operId, List<SqlParameter> parameters)
        {
            string login = (loginBranchNo ?? "").Trim();
            // Operator "1001" or login branch "0000" returns an empty clause and adds no
            // parameter.
            if ((operId ?? "").Trim() == "1001" || login == "0000")
            {
                return "";
            }
            parameters.Add(new SqlParameter("@login_branch", login));
            // Example: logged in at "0102" with tradeType "1" and not an area operator, the
            // visible branches are 0102 and any branch whose branch_header is 0102. An area
            // operator, or any other trade type, sees only 0102.
            if (!isAreaOper && tradeType == "1")
            {
                return " and " + column + " in (select c.branch_no from t_bd_branch_info c where c.branch_no = @login_branch or c.branch_header = @login_branch)";
            }
            return " and " + column + " = @login_branch";
        }

        private static SqlParameter[] KeyParameters(string yearMonth, string codeId, string planType, string timeType)
        {
            return new[] {
                new SqlParameter("@year_month", (yearMonth ?? "").Trim()),
                new SqlParameter("@code_id", (codeId ?? "").Trim()),
                new SqlParameter("@plan_type", (planType ?? "").Trim()),
                new SqlParameter("@time_type", (timeType ?? "").Trim())
            };
        }

        /// <summary>
        /// A null name or memo becomes "", and the amounts are passed as the model holds them.
        /// </summary>
        private static SqlParameter[] ValueParameters(t_da_sale_target model)
        {
            return new[] {
                new SqlParameter("@code_name", (object)model.Code_name ?? ""),
                new SqlParameter("@sale_amt", model.Sale_amt),
                new SqlParameter("@profit_amt", model.Profit_amt),
                new SqlParameter("@memo", (object)model.Memo ?? "")
            };
        }

        private static int Count(string sql, params SqlParameter[] parameters)
        {
            object obj = DbHelperSQL.GetSingle(sql, parameters);
            // A null scalar counts as 0, so a missing result reads as "does not exist" to the
            // callers.
            return obj == null ? 0 : Convert.ToInt32(obj);
        }
    }
}
