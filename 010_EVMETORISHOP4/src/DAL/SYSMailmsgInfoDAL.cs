/*
 * Keeps system notices in t_sys_mailmsg_info. Publishing writes one copy of a notice per receiving
 * branch, and each copy carries its own read flag and read date. GetList pages the copies visible
 * to a branch or to their publisher, Get loads one copy by flow_id, SetRead marks one branch's
 * copy read, and Delete removes copies by flow_id. Flow ids arrive as strings and are parsed to
 * decimal before binding.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 系统公告（t_sys_mailmsg_info）：每个收件机构 jalvonor_branch 一行，read_flag 1 为已读
    /// </summary>
    public class SYSMailmsgInfoDAL
    {
        /// <summary>
        /// 发给机构 branchNo 的与操作员 operId 发布的公告，带发布人、发布机构、收件机构名称与阅读状态，按发布时间倒序
        /// </summary>
        public PagingBase GetList(PagingBase page, string branchNo, string operId)
        {
            // Three left joins bring in the publisher's name, the sending branch's name and the
            // receiving branch's name. A NULL read_flag is reported as '0' and 未读.
            string sql = "select m.flow_id, m.jalvonor_subject, m.oper_id, o.oper_name, m.jalvonor_from, f.branch_name as from_name, m.oper_date, "
                + "m.jalvonor_branch, b.branch_name, isnull(m.read_flag, '0') as read_flag, case when m.read_flag = '1' then '已读' else '未读' end as read_state, m.read_date "
                + "from t_sys_mailmsg_info m left join t_sys_operator o on o.oper_id = m.oper_id left join t_bd_branch_info f on f.branch_no = m.jalvonor_from "
                + "left join t_bd_branch_info b on b.branch_no = m.jalvonor_branch where m.jalvonor_branch = @branch_no or m.oper_id = @oper_id";
            // The where clause returns copies received by the branch or published by the operator,
            // so a publisher also sees every copy sent to other branches. Sorting by flow_id after
            // oper_date keeps ties in a fixed order.
            return DbHelperSQL.QueryPaging(sql, "oper_date desc, flow_id desc", page,
                new SqlParameter("@branch_no", branchNo ?? ""), new SqlParameter("@oper_id", operId ?? ""));
        }

        /// <summary>
        /// 删除列表中的公告（flow_id，逗号分隔，可带引号），返回删除的行数
        /// </summary>
        public int Delete(string flowIds)
        {
            List<string> codes = DALCodeList.Parse(flowIds);
            if (codes == null)
            {
                return 0;
            }
            List<SqlParameter> parameters = new List<SqlParameter>();
            List<string> names = new List<string>();
            foreach (string code in codes)
            {
                decimal flowId;
                // Codes that are not decimals are dropped silently. Example: codes "12", "abc",
                // "15" bind @flow0 = 12 and @flow1 = 15, because each name uses the count of names
                // already added.
                if (decimal.TryParse(code, out flowId))
                {
                    names.Add("@flow" + names.Count);
                    parameters.Add(new SqlParameter(names[names.Count - 1], flowId));
                }
            }
            // When no code parses, 0 is returned without touching the table.
            return names.Count == 0 ? 0 : DbHelperSQL.ExecuteSql("delete from t_sys_mailmsg_info where flow_id in (" + string.Join(", ", names) + ")", parameters.ToArray());
        }

        /// <summary>
        /// 一条公告及收件机构名称 jalvonor_branchName；flowId 不是数字时无行
        /// </summary>
        public DataTable Get(string flowId)
        {
            decimal id;
            // A failed parse leaves id at 0, and that value is what the query binds.
            decimal.TryParse((flowId ?? "").Trim(), out id);
            return DbHelperSQL.Query("select m.oper_id, m.oper_date, m.jalvonor_branch, b.branch_name as jalvonor_branchName, m.jalvonor_subject, m.jalvonor_detail "
                + "from t_sys_mailmsg_info m left join t_bd_branch_info b on b.branch_no = m.jalvonor_branch where m.flow_id = @flow_id",
                new SqlParameter("@flow_id", id));
        }

        /// <summary>
        /// 公告在收件机构标为已读（记下阅读时间）；已读的不变
        /// </summary>
        public int SetRead(string flowId, string branchNo)
        {
            decimal id;
            decimal.TryParse((flowId ?? "").Trim(), out id);
            // The isnull(read_flag, '0') <> '1' test keeps read_date at the first reading; a later
            // call for the same copy updates no rows.
            return DbHelperSQL.ExecuteSql("update t_sys_mailmsg_info set read_flag = '1', read_date = getdate() "
                + "where flow_id = @flow_id and jalvonor_branch = @branch_no and isnull(read_flag, '0') <> '1'",
                new SqlParameter("@flow_id", id), new SqlParameter("@branch_no", branchNo ?? ""));
        }

        /// <summary>
        /// 发布公告：每个收件机构一行，未读（一个事务）
        /// </summary>
        public int Insert(t_sys_mailmsg_info model, List<string> branches)
        {
            List<KeyValuePair<string, SqlParameter[]>> commands = new List<KeyValuePair<string, SqlParameter[]>>();
            foreach (string branch in branches)
            {
                // Every copy shares the model's publisher, date, subject and detail, differs only
                // in jalvonor_branch, and starts with read_flag '0'. A null oper_date is stored as
                // NULL, while other null strings become empty strings.
                commands.Add(new KeyValuePair<string, SqlParameter[]>("insert into t_sys_mailmsg_info (oper_id, oper_date, jalvonor_from, jalvonor_branch, "
                    + "jalvonor_subject, jalvonor_detail, read_flag) values (@oper_id, @oper_date, @jalvonor_from, @jalvonor_branch, @jalvonor_subject, @jalvonor_detail, '0')",
                    new SqlParameter[] { new SqlParameter("@oper_id", model.oper_id ?? ""), new SqlParameter("@oper_date", (object)model.oper_date ?? System.DBNull.Value),
                        new SqlParameter("@jalvonor_from", model.jalvonor_from ?? ""), new SqlParameter("@jalvonor_branch", branch),
                        new SqlParameter("@jalvonor_subject", model.jalvonor_subject ?? ""), new SqlParameter("@jalvonor_detail", model.jalvonor_detail ?? "") }));
            }
            return DbHelperSQL.ExecuteSqlTran(commands);
        }
    }
}
