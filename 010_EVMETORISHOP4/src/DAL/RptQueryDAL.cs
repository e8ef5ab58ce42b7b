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
