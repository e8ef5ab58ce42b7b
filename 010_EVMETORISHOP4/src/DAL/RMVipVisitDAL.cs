/*
 * Manages member return visits. Insert creates pending visits with status '0' for a set of cards,
 * and Update records the outcome together with seven satisfaction scores. The read methods return
 * one visit's details, the question lines for a subject and the visited card's sales. Exists and
 * Insert both reduce visit_date to its date part, so they compare the same day value. GetVisitSale
 * finds the card by looking up the visit's card_id inside its own query.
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
    /// 回访记录（t_rm_vip_visit：visit_id、card_id、visit_subject、visit_date、branch_no、visit_status 0 未回访 1～3 回访结果、
    /// satisfaction_degree_1～7、visit_content），回访项目（t_rm_vip_visit_cls：sub_no、row_id、detail_content）
    /// </summary>
    public class RMVipVisitDAL
    {
        public bool Exists(string visitDate, string visitSubject, string cardId)
        {
            // An unparseable visitDate throws from Convert.ToDateTime before any query runs.
            return DbHelperSQL.GetSingle("select count(1) from t_rm_vip_visit where visit_date = @visit_date and visit_subject = @visit_subject and card_id = @card_id",
                new SqlParameter("@visit_date", Convert.ToDateTime(visitDate).Date), new SqlParameter("@visit_subject", (visitSubject ?? "").Trim()),
                new SqlParameter("@card_id", (cardId ?? "").Trim())).TryInt() > 0;
        }

        public int Insert(string[] cardIds, string visitSubject, string visitDate, string branchNo)
        {
            List<KeyValuePair<string, SqlParameter[]>> commands = new List<KeyValuePair<string, SqlParameter[]>>();
            foreach (string cardId in cardIds)
            {
                // Null, empty and whitespace-only card ids are skipped.
                if (string.IsNullOrEmpty(cardId) || cardId.Trim() == "")
                {
                    continue;
                }
                // Every card gets the same subject, date and branch, with status '0'.
                commands.Add(new KeyValuePair<string, SqlParameter[]>("insert into t_rm_vip_visit (card_id, visit_subject, visit_date, branch_no, visit_status, oper_date) " +
                    "values (@card_id, @visit_subject, @visit_date, @branch_no, '0', getdate())", new[]
                    {
                        new SqlParameter("@card_id", cardId.Trim()), new SqlParameter("@visit_subject", (visitSubject ?? "").Trim()),
                        new SqlParameter("@visit_date", Convert.ToDateTime(visitDate).Date), new SqlParameter("@branch_no", branchNo ?? "")
                    }));
            }
            // All inserts are sent as one list to ExecuteSqlTran. When no usable card remains, it
            // returns 0 without touching the database.
            return commands.Count == 0 ? 0 : DbHelperSQL.ExecuteSqlTran(commands);
        }

        public int Update(decimal visitId, string visitContent, string satisfactionDegree, string visitStatus)
        {
            List<SqlParameter> parameters = new List<SqlParameter>
            {
                new SqlParameter("@visit_id", visitId), new SqlParameter("@visit_content", visitContent ?? ""),
                new SqlParameter("@visit_status", visitStatus ?? "")
            };
            string degrees = "";
            for (int i = 1; i <= 7; i++)
            {
                // Character i-1 of satisfactionDegree is the score for question i, and missing
                // positions become "0". With "53", degree1 is 5, degree2 is 3 and degrees 3 to 7
                // are 0.
                string degree = satisfactionDegree != null && satisfactionDegree.Length >= i ? satisfactionDegree.Substring(i - 1, 1) : "0";
                degrees += ", satisfaction_degree_" + i + " = @degree" + i;
                parameters.Add(new SqlParameter("@degree" + i, degree.TryInt()));
            }
            // finish_date is stamped with the server time of the update.
            return DbHelperSQL.ExecuteSql("update t_rm_vip_visit set visit_content = @visit_content, visit_status = @visit_status" + degrees +
                ", finish_date = getdate() where visit_id = @visit_id", parameters.ToArray());
        }

        public DataTable GetAllDetail(string visitSubject)
        {
            // visitSubject is matched against sub_no, and the lines come back in row_id order.
            return DbHelperSQL.Query("select detail_content from t_rm_vip_visit_cls where sub_no = @sub_no order by row_id",
                new SqlParameter("@sub_no", (visitSubject ?? "").Trim()));
        }

        public DataTable GetVisitInfos(decimal visitId)
        {
            // Unset status and scores read as '0' and 0. The left join still returns the visit
            // when the card has no vip_info row, with vip_name null.
            return DbHelperSQL.Query("select isnull(r.visit_status, '0') as visit_status, isnull(r.satisfaction_degree_1, 0) as satisfaction_degree_1, " +
                "isnull(r.satisfaction_degree_2, 0) as satisfaction_degree_2, isnull(r.satisfaction_degree_3, 0) as satisfaction_degree_3, " +
                "isnull(r.satisfaction_degree_4, 0) as satisfaction_degree_4, isnull(r.satisfaction_degree_5, 0) as satisfaction_degree_5, " +
                "isnull(r.satisfaction_degree_6, 0) as satisfaction_degree_6, isnull(r.satisfaction_degree_7, 0) as satisfaction_degree_7, " +
                "r.visit_content, v.vip_name, r.card_id from t_rm_vip_visit r left join t_rm_vip_info v on v.card_id = r.card_id where r.visit_id = @visit_id",
                new SqlParameter("@visit_id", visitId));
        }

        public PagingBase GetVisitSale(PagingBase pb, Dictionary<string, string> conditions)
        {
            // A missing key or a null value gives an empty string; any other value is trimmed.
            string Value(string key)
            {
                string value;
                return conditions.TryGetValue(key, out value) && value != null ? value.Trim() : "";
            }
            List<SqlParameter> parameters = new List<SqlParameter> { new SqlParameter("@visit_id", Value("visit_id").TryDec()) };
            // The card is found by a subquery on visit_id. When no visit matches, the subquery
            // yields null and no sales rows match.
            string sql = "select s.flow_no, s.oper_date, s.branch_no, b.branch_name, s.item_no, i.item_name, s.sale_qnty, s.sale_price, s.sale_money " +
                "from t_rm_saleflow s left join t_bd_item_info i on i.item_no = s.item_no left join t_bd_branch_info b on b.branch_no = s.branch_no " +
                "where s.card_id = (select card_id from t_rm_vip_visit where visit_id = @visit_id)";
            DateTime date;
            // The begin date counts from midnight and is inclusive.
            if (DateTime.TryParse(Value("begindate"), out date))
            {
                sql += " and s.oper_date >= @begindate";
                parameters.Add(new SqlParameter("@begindate", date.Date));
            }
            if (DateTime.TryParse(Value("enddate"), out date))
            {
                // The end date is made inclusive by comparing below the next midnight, so every
                // sale during that day is included.
                sql += " and s.oper_date < @enddate";
                parameters.Add(new SqlParameter("@enddate", date.Date.AddDays(1)));
            }
            string login = Value("LoginBranchNo");
            // Sales are limited to the login branch only when vip_otherbranch_qty is "0" and the
            // login branch is neither empty nor "0000".
            if (Value("vip_otherbranch_qty") == "0" && login != "" && login != "0000")
            {
                sql += " and s.branch_no = @login_branch";
                parameters.Add(new SqlParameter("@login_branch", login));
            }
            // "oper_date desc" is passed as the paging sort, so the newest sales come first.
            return DbHelperSQL.QueryPaging(sql, "oper_date desc", pb, parameters.ToArray());
        }
    }
}
