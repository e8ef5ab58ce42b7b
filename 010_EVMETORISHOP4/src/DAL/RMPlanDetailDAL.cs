/*
 * Reads a promotion plan's rule parameters from t_rm_plan_detail, either plain or with brand names
 * joined in. It also lists store branches to pick from when choosing where a plan applies. Each
 * method builds one parameterized query for DbHelperSQL.Query and returns its DataTable unchanged.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 促销方案的规则参数（t_rm_plan_detail：plan_no、row_id 行、rule_para 参数名、rule_val 参数值）
    /// </summary>
    public class RMPlanDetailDAL
    {
        /// <summary>
        /// 方案的规则参数：plan_no、row_id、rule_para、rule_val，按行与保存的顺序；planNo 为空时为只有列的空表
        /// </summary>
        public DataTable GetDetail(string planNo)
        {
            return DbHelperSQL.Query("select plan_no, row_id, rule_para, rule_val from t_rm_plan_detail where plan_no = @plan_no order by row_id, flow_id",
                new SqlParameter("@plan_no", planNo ?? ""));
        }

        /// <summary>
        /// 同 GetDetail，另有 brand_name：BRAND 参数的品牌名称（其余参数为空）
        /// </summary>
        public DataTable GetBrandDetail(string planNo)
        {
            // The left join keeps every parameter row, even when rule_val matches no brand.
            // brand_name is filled only for rule_para values starting with BRAND, and isnull turns
            // a missing brand name into an empty string.
            return DbHelperSQL.Query("select d.plan_no, d.row_id, d.rule_para, d.rule_val, " +
                "case when d.rule_para like 'BRAND%' then isnull(b.item_brandname, '') else '' end as brand_name " +
                "from t_rm_plan_detail d left join t_bd_item_brand b on b.item_brand = d.rule_val where d.plan_no = @plan_no order by d.row_id, d.flow_id",
                new SqlParameter("@plan_no", planNo ?? ""));
        }

        /// <summary>
        /// 门店（业务类型 1、3、8）：branch_no、branch_name，按编码；branchNos 不为 null 时只取其中的门店
        /// </summary>
        public DataTable GetStoreBranches(List<string> branchNos)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            string sql = "select branch_no, branch_name from t_bd_branch_info where trade_type in ('1', '3', '8')";
            if (branchNos != null)
            {
                // A null list means no filter, while an empty list adds 1 = 0 so no branch is
                // returned. This also avoids an "in ()" clause, which SQL Server rejects. The
                // parameters list is passed to InList and is then sent with the query.
                sql += branchNos.Count == 0 ? " and 1 = 0" : " and branch_no in (" + DALCodeList.InList(branchNos, "branch", parameters) + ")";
            }
            return DbHelperSQL.Query(sql + " order by branch_no", parameters.ToArray());
        }
    }
}
