using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 查询界面的分页查询
    /// </summary>
    public class RptQueryDAL
    {
        /// <summary>
        /// 操作日志（t_sys_operator_log，带操作员与机构名称），按操作时间倒序。
        /// 操作员、机构、关键字为 like 模式（关键字匹配操作对象 oper_value），ModifyValue 为内容中含有的文字；
        /// SheetNo 为登录机构，不是总部（0000）时只取该机构的日志
        /// </summary>
        public PagingBase GetOperLog(RptQuery query, PagingBase pageModel)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            string sql = "select l.flow_id, l.oper_id, o.oper_name, l.branch_no, b.branch_name, l.oper_date, l.oper_module, l.oper_type, l.oper_value, l.oper_memo, l.table_name "
                + "from t_sys_operator_log l left join t_sys_operator o on o.oper_id = l.oper_id left join t_bd_branch_info b on b.branch_no = l.branch_no "
                + "where isnull(l.oper_id, '') like @oper_id and isnull(l.branch_no, '') like @branch_no and isnull(l.oper_value, '') like @tran_no";
            parameters.Add(new SqlParameter("@oper_id", string.IsNullOrEmpty(query.OperId) ? "%" : query.OperId));
            parameters.Add(new SqlParameter("@branch_no", string.IsNullOrEmpty(query.BranchNo) ? "%" : query.BranchNo));
            parameters.Add(new SqlParameter("@tran_no", string.IsNullOrEmpty(query.TranNo) ? "%" : query.TranNo));
            if (!string.IsNullOrEmpty(query.ModifyValue))
            {
                sql += " and l.oper_memo like @memo";
                parameters.Add(new SqlParameter("@memo", "%" + query.ModifyValue + "%"));
            }
            if (query.BeginDate.HasValue)
            {
                sql += " and l.oper_date >= @begin_date";
                parameters.Add(new SqlParameter("@begin_date", query.BeginDate.Value));
            }
            if (query.EndDate.HasValue)
            {
                sql += " and l.oper_date <= @end_date";
                parameters.Add(new SqlParameter("@end_date", query.EndDate.Value));
            }
            if (!string.IsNullOrEmpty(query.SheetNo) && query.SheetNo.Trim() != "0000")
            {
                sql += " and l.branch_no = @login_branch";
                parameters.Add(new SqlParameter("@login_branch", query.SheetNo.Trim()));
            }
            return DbHelperSQL.QueryPaging(sql, "oper_date desc, flow_id desc", pageModel, parameters.ToArray());
        }
    

        /// <summary>
        /// 礼券（t_rm_gift_certificate，带券套说明、会员、发券人与门店名称）：发券时间 oper_date_start 起、oper_date_end 当天止，
        /// 状态 status（0 未使用、1 已使用、2 作废），发券人 oper_id，券号含 giftcert_no，发券门店限于 DataGrantBranch；按发券时间倒序
        /// </summary>
        public PagingBase GetGiftSum(PagingBase pageModel, Dictionary<string, string> conditions)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            string sql = "select g.giftcert_no, g.cert_code, c.memo as cert_memo, g.gift_money, g.card_id, v.vip_name, g.status, "
                + "case g.status when '0' then '未使用' when '1' then '已使用' when '2' then '作废' else g.status end as status_name, "
                + "g.begin_date, g.end_date, g.send_branch, b.branch_name as send_branch_name, g.oper_id, o.oper_name, g.oper_date, "
                + "g.use_branch, g.pay_date, g.flow_no "
                + "from t_rm_gift_certificate g left join t_rm_giftcert_baseinfo c on c.cert_code = g.cert_code "
                + "left join t_rm_vip_info v on v.card_id = g.card_id left join t_bd_branch_info b on b.branch_no = g.send_branch "
                + "left join t_sys_operator o on o.oper_id = g.oper_id where 1 = 1";
            DateTime date;
            string value;
            if (conditions.TryGetValue("oper_date_start", out value) && DateTime.TryParse(value, out date))
            {
                sql += " and g.oper_date >= @oper_date_start";
                parameters.Add(new SqlParameter("@oper_date_start", date.Date));
            }
            if (conditions.TryGetValue("oper_date_end", out value) && DateTime.TryParse(value, out date))
            {
                sql += " and g.oper_date < @oper_date_end";
                parameters.Add(new SqlParameter("@oper_date_end", date.Date.AddDays(1)));
            }
            if (conditions.TryGetValue("status", out value) && !string.IsNullOrEmpty(value))
            {
                sql += " and g.status = @status";
                parameters.Add(new SqlParameter("@status", value.Trim()));
            }
            if (conditions.TryGetValue("oper_id", out value) && !string.IsNullOrEmpty(value))
            {
                sql += " and g.oper_id = @oper_id";
                parameters.Add(new SqlParameter("@oper_id", value.Trim()));
            }
            if (conditions.TryGetValue("giftcert_no", out value) && !string.IsNullOrEmpty(value))
            {
                sql += " and g.giftcert_no like @giftcert_no";
                parameters.Add(new SqlParameter("@giftcert_no", "%" + value.Trim() + "%"));
            }
            if (conditions.TryGetValue("DataGrantBranch", out value))
            {
                List<string> branches = DALCodeList.Parse(value) ?? new List<string> { "" };
                sql += " and g.send_branch in (" + DALCodeList.InList(branches, "grant_branch", parameters) + ")";
            }
            return DbHelperSQL.QueryPaging(sql, "oper_date desc, giftcert_no", pageModel, parameters.ToArray());
        }

        /// <summary>
        /// 在线连接（t_sys_connection，带操作员与机构名称），按登录时间倒序：operId 为空时不限操作员，IpAddr 为 like 模式
        /// </summary>
        public PagingBase GetOperOnLine(t_sys_connection query, PagingBase pageModel)
        {
            string sql = "select c.oper_guid, c.oper_id, o.oper_name, c.branch_no, b.branch_name, c.ip_addr, c.login_time "
                + "from t_sys_connection c left join t_sys_operator o on o.oper_id = c.oper_id left join t_bd_branch_info b on b.branch_no = c.branch_no "
                + "where (@oper_id = '' or c.oper_id = @oper_id) and isnull(c.ip_addr, '') like @ip_addr";
            return DbHelperSQL.QueryPaging(sql, "login_time desc", pageModel,
                new SqlParameter("@oper_id", query.OperId ?? ""), new SqlParameter("@ip_addr", string.IsNullOrEmpty(query.IpAddr) ? "%" : query.IpAddr));
        }

        /// <summary>
        /// 删除会话 operGuid 的在线连接
        /// </summary>
        public int DeleteConnection(string operGuid)
        {
            return DbHelperSQL.ExecuteSql("delete from t_sys_connection where oper_guid = @oper_guid", new SqlParameter("@oper_guid", operGuid));
        }
    }
}
