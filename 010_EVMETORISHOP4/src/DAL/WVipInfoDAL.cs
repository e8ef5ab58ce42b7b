/*
 * Reads and maintains WeChat-registered member records in t_rm_vip_info_weixin, and copies
 * approved ones into the member archive t_rm_vip_info. GetVipInfoList builds a filtered query and
 * hands paging and ordering to DbHelperSQL.QueryPaging. GetApproveModels loads the chosen cards
 * with the same select list, so its rows have exactly the columns UpdateStatus reads (card_id,
 * vip_name, vip_sex, mobile, birthday). ValidStatus and DeleteList act directly on card ids.
 * Filter values reach SQL as SqlParameters and are not joined into the statement text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 微信注册的会员（t_rm_vip_info_weixin，deal_flag：0 未审核，1 已审核）；审核通过的写入会员档案 t_rm_vip_info
    /// </summary>
    public class WVipInfoDAL
    {
        /// <summary>
        /// Shared select list for both queries. deal_name is computed in SQL and treats a NULL
        /// deal_flag like '0', so a NULL row shows 未审核. Every query that uses it must alias the
        /// table as w.
        /// </summary>
        private const string Columns = "w.card_id, w.vip_name, w.vip_sex, w.mobile, w.birthday, w.oper_date, w.deal_flag, " +
            "case isnull(w.deal_flag, '0') when '1' then '已审核' else '未审核' end as deal_name, w.card_type, w.deal_oper, w.deal_date";

        /// <summary>
        /// 注册会员列表（分页）：card_id、vip_name、vip_sex、mobile、birthday、oper_date（注册时间）、deal_flag、deal_name、card_type、
        /// deal_oper、deal_date；条件 card_id、mobile、vip_name（包含）、deal_flag；缺省新注册在前
        /// </summary>
        public PagingBase GetVipInfoList(PagingBase page, Dictionary<string, string> conditions)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // where 1 = 1 lets each optional filter below be appended as " and ..." whether or not
            // an earlier filter was added.
            string sql = "select " + Columns + " from t_rm_vip_info_weixin w where 1 = 1";
            string value;
            // Each of these keys that is present becomes a contains match, and absent keys add
            // nothing, so an empty dictionary lists every row.
            foreach (string column in new[] { "card_id", "mobile", "vip_name" })
            {
                if (conditions.TryGetValue(column, out value))
                {
                    sql += " and w." + column + " like @" + column;
                    // Wildcards wrap both sides: mobile "1380" becomes "%1380%" and matches
                    // "13800001111". Any % or _ the user types keeps its LIKE meaning.
                    parameters.Add(new SqlParameter("@" + column, "%" + value + "%"));
                }
            }
            if (conditions.TryGetValue("deal_flag", out value))
            {
                // isnull maps a NULL flag to '0', so filtering on "0" returns both explicitly
                // unapproved rows and rows that were never flagged, which matches how deal_name
                // labels them.
                sql += " and isnull(w.deal_flag, '0') = @deal_flag";
                parameters.Add(new SqlParameter("@deal_flag", value));
            }
            // The default order shows the newest registration first, with card_id breaking ties.
            // The returned PagingBase comes from QueryPaging.
            return DbHelperSQL.QueryPaging(sql, "oper_date desc, card_id", page, parameters.ToArray());
        }

        /// <summary>
        /// 所选卡号的注册信息（列同列表）
        /// </summary>
        public DataTable GetApproveModels(List<string> cardIds)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // An empty selection is replaced by one empty code so the IN list is never empty,
            // which SQL Server would reject. The query then matches only rows whose card_id is an
            // empty string.
            List<string> codes = cardIds.Count == 0 ? new List<string> { "" } : cardIds;
            return DbHelperSQL.Query("select " + Columns + " from t_rm_vip_info_weixin w where w.card_id in (" +
                DALCodeList.InList(codes, "card_id", parameters) + ") order by w.card_id", parameters.ToArray());
        }

        /// <summary>
        /// 该卡号是否已审核
        /// </summary>
        public bool ValidStatus(string cardId)
        {
            // Only an exact '1' counts as approved, so a NULL deal_flag does not. A null cardId is
            // searched as the empty string.
            object obj = DbHelperSQL.GetSingle("select count(1) from t_rm_vip_info_weixin where card_id = @card_id and deal_flag = '1'",
                new SqlParameter("@card_id", cardId ?? ""));
            // A null result is treated like a count of zero, so the answer is true only when at
            // least one approved row exists.
            return obj != null && Convert.ToInt32(obj) > 0;
        }

        /// <summary>
        /// 审核：在一个事务中把每个注册会员写入会员档案（卡类别 cardType，正常状态，发卡机构 branchNo，限用次数 limitTimes，
        /// 0 为不限），并把注册记录标为已审核（审核人 oper）；卡号已在会员档案中时抛出异常，全部不审核。审核了会员时返回 true
        /// </summary>
        public bool UpdateStatus(string cardType, string oper, DataTable models, int limitTimes, string branchNo)
        {
            // count adds up the rows touched by the status updates inside the transaction. Insert
            // results are not counted.
            int count = 0;
            DbHelperSQL.ExecuteTran(trans =>
            {
                foreach (DataRow row in models.Rows)
                {
                    // card_no gets the same value as card_id, card_status is fixed at '0', and
                    // oper_date is the database server's time.
                    DbHelperSQL.ExecuteSql(trans, "insert into t_rm_vip_info (card_id, card_no, card_type, vip_name, vip_sex, mobile, birthday, " +
                        "card_status, branch_no, oper_date, oper_id, use_num) values (@card_id, @card_id, @card_type, @vip_name, @vip_sex, @mobile, @birthday, " +
                        "'0', @branch_no, getdate(), @oper_id, @use_num)",
                        new SqlParameter("@card_id", row["card_id"]), new SqlParameter("@card_type", cardType),
                        new SqlParameter("@vip_name", row["vip_name"]), new SqlParameter("@vip_sex", row["vip_sex"]),
                        new SqlParameter("@mobile", row["mobile"]), new SqlParameter("@birthday", SqlDbType.DateTime) { Value = row["birthday"] },
                        new SqlParameter("@branch_no", branchNo ?? ""), new SqlParameter("@oper_id", oper ?? ""),
                        new SqlParameter("@use_num", SqlDbType.Decimal) { Value = limitTimes > 0 ? (object)limitTimes : DBNull.Value });
                    // Runs in the same transaction as the insert for the same row, so the archive
                    // record and the approved flag are committed together. The chosen card_type is
                    // also written back onto the registration.
                    count += DbHelperSQL.ExecuteSql(trans, "update t_rm_vip_info_weixin set deal_flag = '1', card_type = @card_type, deal_oper = @deal_oper, " +
                        "deal_date = getdate() where card_id = @card_id",
                        new SqlParameter("@card_type", cardType), new SqlParameter("@deal_oper", oper ?? ""), new SqlParameter("@card_id", row["card_id"]));
                }
            });
            // An empty models table skips the loop and gives false. So do rows whose card_id no
            // longer matches any registration.
            return count > 0;
        }

        /// <summary>
        /// 删除注册记录；cardIds 为带引号的卡号列表（'a','b'，引号内 '' 为 '）。删除了记录时返回 true
        /// </summary>
        public bool DeleteList(string cardIds)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // If Parse gives null, it is replaced by one empty code, which keeps the IN list
            // non-empty as in GetApproveModels.
            List<string> codes = DALCodeList.Parse(cardIds) ?? new List<string> { "" };
            return DbHelperSQL.ExecuteSql("delete from t_rm_vip_info_weixin where card_id in (" + DALCodeList.InList(codes, "card_id", parameters) + ")",
                parameters.ToArray()) > 0;
        }
    }
}
