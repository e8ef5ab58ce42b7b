/*
 * Writes and removes rows of the operator log table through DbHelperSQL. Each call runs one
 * parameterized statement and returns the affected-row count. Add stores one action together with
 * its operator, branch, time and target. Delete removes a single row by its flow number.
 */
using System;
using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 操作日志（t_sys_operator_log）
    /// </summary>
    public class SYSOperatorLogDAL
    {
        /// <summary>
        /// 写一行操作日志：操作员、登录机构、时间，以及模块、内容、操作类型（A 新增 U 修改 D 删除…）、
        /// 操作对象（编码、单号或设定值）和所改的表
        /// </summary>
        public static int Add(string operId, string branchNo, DateTime operDate, string operModule, string operMemo,
            string operType, string operValue, string tableName)
        {
            // Each text argument that is null is stored as an empty string, so these columns never
            // receive a database null from this insert. operDate is passed as given, with no
            // default applied.
            return DbHelperSQL.ExecuteSql("insert into t_sys_operator_log (oper_id, branch_no, oper_date, oper_module, oper_memo, oper_type, oper_value, table_name) " +
                "values (@oper_id, @branch_no, @oper_date, @oper_module, @oper_memo, @oper_type, @oper_value, @table_name)",
                new SqlParameter("@oper_id", operId ?? ""),
                new SqlParameter("@branch_no", branchNo ?? ""),
                new SqlParameter("@oper_date", operDate),
                new SqlParameter("@oper_module", operModule ?? ""),
                new SqlParameter("@oper_memo", operMemo ?? ""),
                new SqlParameter("@oper_type", operType ?? ""),
                new SqlParameter("@oper_value", operValue ?? ""),
                new SqlParameter("@table_name", tableName ?? ""));
        }

        /// <summary>
        /// 按流水号删除一行操作日志，返回删除的行数
        /// </summary>
        public static int Delete(decimal flowId)
        {
            return DbHelperSQL.ExecuteSql("delete from t_sys_operator_log where flow_id = @flow_id", new SqlParameter("@flow_id", flowId));
        }
}
}
