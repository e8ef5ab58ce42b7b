/*
 * Reads and writes recharge-bonus rules in t_rm_vip_saveset. Every read starts from the shared
 * Select text, which joins the branch, gift certificate and cert-bag tables so each row already
 * carries display names and amounts. GetList, GetModel and Match only append a where clause, and
 * Match also appends an order by. Insert and Update bind the parameter set built by Parameters,
 * and Update adds @flow_id, so both statements' column lists must stay in step with that helper.
 * Exists reports whether a rule with the same branch, amount range and date range is already
 * stored.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 充值赠送规则（t_rm_vip_saveset）
    /// </summary>
    public class RMVipSaveSetDAL
    {
        /// <summary>
        /// 规则的列，带出机构名称 branch_name（ALL 为全部机构）、券类别的说明与面额 send_cert_name、send_cert_amt、
        /// 券包的名称与售价 certbags_name、certbags_price，券包所含券的面额合计 certbags_amt
        /// </summary>
        private const string Select = "select s.flow_id, s.branch_no, case when s.branch_no = 'ALL' then '全部机构' else b.branch_name end as branch_name, " +
            "s.start_amt, s.end_amt, s.begin_date, s.end_date, s.send_amt, s.send_acc, s.send_cnt, s.card_type, s.memo, s.cert_type, s.send_cert_code, " +
            "g.memo as send_cert_name, g.cert_amt as send_cert_amt, s.send_cert_perqty, s.send_cert_cnt, s.certbags_id, c.certbags_name, c.certbags_price, " +
            "(select isnull(sum(d.cert_num * x.cert_amt), 0) from t_vip_certbags_set_detail d inner join t_rm_giftcert_baseinfo x on x.cert_code = d.cert_code " +
            "where d.certbags_id = s.certbags_id) as certbags_amt, s.certbags_sale_num from t_rm_vip_saveset s " +
            "left join t_bd_branch_info b on b.branch_no = s.branch_no left join t_rm_giftcert_baseinfo g on g.cert_code = s.send_cert_code " +
            "left join t_vip_certbags_set c on c.certbags_id = s.certbags_id ";

        /// <summary>
        /// 规则分页查询：branchNo 为 null 时全部，否则为该机构与全部机构（ALL）的
        /// </summary>
        public PagingBase GetList(PagingBase page, string branchNo)
        {
            // With a null branchNo no where clause is added, so rules of every branch are paged.
            // Select ends with a space so that appended text joins cleanly.
            if (branchNo == null)
            {
                return DbHelperSQL.QueryPaging(Select, "flow_id", page);
            }
            // A given branch also matches rules stored under ALL, so a branch's list includes the
            // company-wide rules; flow_id is passed as the paging sort key.
            return DbHelperSQL.QueryPaging(Select + "where s.branch_no in (@branch_no, 'ALL')", "flow_id", page, new SqlParameter("@branch_no", branchNo));
        }

        /// <summary>
        /// 按流水号取规则
        /// </summary>
        public DataTable GetModel(int flowId)
        {
            // Returns the rows whose flow_id equals flowId, with the same joined columns that
            // GetList gives.
            return DbHelperSQL.Query(Select + "where s.flow_id = @flow_id", new SqlParameter("@flow_id", flowId));
        }

        /// <summary>
        /// 今天适用于充值金额 amt（sendAmt 非 null 时还要赠送额相同）的规则，按本机构优先、起始金额高、流水号大排序
        /// </summary>
        public DataTable Match(decimal amt, decimal? sendAmt, string branchNo, bool isVipOnly)
        {
            // @branch_no is bound in every case, because both the branch filter and the order by
            // refer to it.
            List<SqlParameter> parameters = new List<SqlParameter>
            {
                new SqlParameter("@amt", amt), new SqlParameter("@today", DateTime.Today), new SqlParameter("@branch_no", branchNo)
            };
            // An end_amt of 0 means no upper limit: a rule with start_amt 100 and end_amt 0
            // matches a 5000 recharge, while one with end_amt 500 does not. Both date limits are
            // inclusive of today. With isVipOnly set, only the branch's own rules qualify;
            // otherwise ALL rules qualify too.
            string sql = Select + "where s.start_amt <= @amt and (s.end_amt >= @amt or s.end_amt = 0) and s.begin_date <= @today and s.end_date >= @today" +
                (isVipOnly ? " and s.branch_no = @branch_no" : " and s.branch_no in (@branch_no, 'ALL')");
            // A non-null sendAmt keeps only rules that give exactly that bonus; null leaves the
            // bonus amount unfiltered.
            if (sendAmt != null)
            {
                sql += " and s.send_amt = @send_amt";
                parameters.Add(new SqlParameter("@send_amt", sendAmt.Value));
            }
            // Rules of the caller's branch sort before ALL rules, then higher start_amt, then
            // newer flow_id. For a 1000 recharge at branch 01 with rules (ALL, start 500) and (01,
            // start 200), the branch 01 rule comes first despite its lower start_amt.
            return DbHelperSQL.Query(sql + " order by case when s.branch_no = @branch_no then 0 else 1 end, s.start_amt desc, s.flow_id desc",
                parameters.ToArray());
        }

        /// <summary>
        /// 新增规则
        /// </summary>
        public int Insert(t_rm_vip_saveset model)
        {
            // Values are bound by name from Parameters, so null strings in the model are stored as
            // empty strings.
            return DbHelperSQL.ExecuteSql("insert into t_rm_vip_saveset (branch_no, start_amt, end_amt, begin_date, end_date, send_amt, send_acc, send_cnt, " +
                "card_type, memo, cert_type, send_cert_code, send_cert_perqty, send_cert_cnt, certbags_id, certbags_sale_num) values (@branch_no, @start_amt, " +
                "@end_amt, @begin_date, @end_date, @send_amt, @send_acc, @send_cnt, @card_type, @memo, @cert_type, @send_cert_code, @send_cert_perqty, " +
                "@send_cert_cnt, @certbags_id, @certbags_sale_num)", Parameters(model));
        }

        /// <summary>
        /// 修改规则
        /// </summary>
        public int Update(t_rm_vip_saveset model)
        {
            // The helper's array is copied into a list so @flow_id can be added. Every column is
            // overwritten, so fields the caller left null become empty strings.
            List<SqlParameter> parameters = new List<SqlParameter>(Parameters(model));
            parameters.Add(new SqlParameter("@flow_id", model.flow_id));
            return DbHelperSQL.ExecuteSql("update t_rm_vip_saveset set branch_no = @branch_no, start_amt = @start_amt, end_amt = @end_amt, " +
                "begin_date = @begin_date, end_date = @end_date, send_amt = @send_amt, send_acc = @send_acc, send_cnt = @send_cnt, card_type = @card_type, " +
                "memo = @memo, cert_type = @cert_type, send_cert_code = @send_cert_code, send_cert_perqty = @send_cert_perqty, send_cert_cnt = @send_cert_cnt, " +
                "certbags_id = @certbags_id, certbags_sale_num = @certbags_sale_num where flow_id = @flow_id", parameters.ToArray());
        }

        /// <summary>
        /// 删除规则
        /// </summary>
        public int Delete(int flowId)
        {
            // Removes the rule by flow_id alone and returns ExecuteSql's result.
            return DbHelperSQL.ExecuteSql("delete from t_rm_vip_saveset where flow_id = @flow_id", new SqlParameter("@flow_id", flowId));
        }

        /// <summary>
        /// 是否已有机构、起止金额与起止日期都相同的规则
        /// </summary>
        public bool Exists(t_rm_vip_saveset model)
        {
            // All five values must be equal, so overlapping but different ranges are not found: an
            // existing 100–500 rule does not block a new 200–600 one. A null branch_no is compared
            // as an empty string, the same value Parameters stores for it.
            object obj = DbHelperSQL.GetSingle("select count(1) from t_rm_vip_saveset where branch_no = @branch_no and start_amt = @start_amt " +
                "and end_amt = @end_amt and begin_date = @begin_date and end_date = @end_date",
                new SqlParameter("@branch_no", model.branch_no ?? ""), new SqlParameter("@start_amt", model.start_amt), new SqlParameter("@end_amt", model.end_amt),
                new SqlParameter("@begin_date", model.begin_date), new SqlParameter("@end_date", model.end_date));
            // A null scalar counts as no match.
            return obj != null && Convert.ToInt32(obj) > 0;
        }

        /// <summary>
        /// Shared by Insert and Update. String fields fall back to empty strings; numeric and date
        /// fields are passed as they are.
        /// </summary>
        private static SqlParameter[] Parameters(t_rm_vip_saveset model)
        {
            return new[]
            {
                new SqlParameter("@branch_no", model.branch_no ?? ""), new SqlParameter("@start_amt", model.start_amt),
                new SqlParameter("@end_amt", model.end_amt), new SqlParameter("@begin_date", model.begin_date),
                new SqlParameter("@end_date", model.end_date), new SqlParameter("@send_amt", model.send_amt),
                new SqlParameter("@send_acc", model.send_acc), new SqlParameter("@send_cnt", model.send_cnt),
                new SqlParameter("@card_type", model.card_type ?? ""), new SqlParameter("@memo", model.memo ?? ""),
                new SqlParameter("@cert_type", model.cert_type ?? ""), new SqlParameter("@send_cert_code", model.Send_Cert_code ?? ""),
                new SqlParameter("@send_cert_perqty", model.Send_cert_perqty), new SqlParameter("@send_cert_cnt", model.Send_cert_cnt),
                new SqlParameter("@certbags_id", model.certbags_id ?? ""), new SqlParameter("@certbags_sale_num", model.certbags_sale_num)
            };
        }
    }
}
