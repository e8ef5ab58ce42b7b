/*
 * Stores and reads each operator's grid column layouts in t_sys_columns, keyed by form id, table
 * id and operator id. GetCount, GetList and Delete share that three-part key. A caller can test
 * for a saved layout, load it in col_order, or clear it and write fresh rows one column at a time
 * with Add. Copy works on whole operators rather than one key, cloning every layout of a source
 * operator onto the others.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 列表列设置（t_sys_columns）：每个界面 frm_id、表格 table_id、操作员 oper_id 一组列
    /// </summary>
    public class SYSColumnsDAL
    {
        public int GetCount(string frmId, int tableId, string operId)
        {
            object obj = DbHelperSQL.GetSingle("select count(1) from t_sys_columns where frm_id = @frm_id and table_id = @table_id and oper_id = @oper_id",
                new SqlParameter("@frm_id", frmId), new SqlParameter("@table_id", tableId), new SqlParameter("@oper_id", operId));
            // When GetSingle returns null, the result is treated as 0 rows.
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        public int Add(string frmId, int tableId, string operId, string colName, string colTitle, int colWidth, bool colVisible, int colOrder)
        {
            // col_visible is written as the string "1" or "0", and a null title is stored as an
            // empty string; GetList returns these stored values unchanged.
            return DbHelperSQL.ExecuteSql("insert into t_sys_columns (frm_id, table_id, oper_id, col_name, col_title, col_width, col_visible, col_order) " +
                "values (@frm_id, @table_id, @oper_id, @col_name, @col_title, @col_width, @col_visible, @col_order)",
                new SqlParameter("@frm_id", frmId), new SqlParameter("@table_id", tableId), new SqlParameter("@oper_id", operId),
                new SqlParameter("@col_name", colName), new SqlParameter("@col_title", colTitle ?? ""), new SqlParameter("@col_width", colWidth),
                new SqlParameter("@col_visible", colVisible ? "1" : "0"), new SqlParameter("@col_order", colOrder));
        }

        public DataTable GetList(string frmId, int tableId, string operId)
        {
            // Rows come back sorted by col_order, so the order of the DataTable rows is the
            // display order of the columns.
            return DbHelperSQL.Query("select col_name, col_title, col_width, col_visible, col_order from t_sys_columns " +
                "where frm_id = @frm_id and table_id = @table_id and oper_id = @oper_id order by col_order",
                new SqlParameter("@frm_id", frmId), new SqlParameter("@table_id", tableId), new SqlParameter("@oper_id", operId));
        }

        public int Delete(string frmId, int tableId, string operId)
        {
            return DbHelperSQL.ExecuteSql("delete from t_sys_columns where frm_id = @frm_id and table_id = @table_id and oper_id = @oper_id",
                new SqlParameter("@frm_id", frmId), new SqlParameter("@table_id", tableId), new SqlParameter("@oper_id", operId));
        }

        /// <summary>
        /// 以源操作员的全部列设置替换各目标操作员的列设置（源操作员本身跳过），一个事务
        /// </summary>
        public int Copy(string srcOperId, string[] operIds)
        {
            List<KeyValuePair<string, SqlParameter[]>> commands = new List<KeyValuePair<string, SqlParameter[]>>();
            foreach (string operId in operIds)
            {
                string dst = (operId ?? "").Trim();
                // A target is skipped when it trims to empty or equals srcOperId, and srcOperId
                // itself is not trimmed. Example: with source "1001" and targets {" 1002 ",
                // "1001", null}, commands are queued only for "1002".
                if (dst == "" || dst == srcOperId)
                {
                    continue;
                }
                // The delete clears the target's layouts for every form and table before the
                // insert-select copies all of the source's rows under the target id, so the target
                // ends with exactly the source's layouts.
                commands.Add(new KeyValuePair<string, SqlParameter[]>("delete from t_sys_columns where oper_id = @dst", new SqlParameter[] { new SqlParameter("@dst", dst) }));
                commands.Add(new KeyValuePair<string, SqlParameter[]>("insert into t_sys_columns (frm_id, table_id, oper_id, col_name, col_title, col_width, col_visible, col_order) " +
                    "select frm_id, table_id, @dst, col_name, col_title, col_width, col_visible, col_order from t_sys_columns where oper_id = @src",
                    new SqlParameter[] { new SqlParameter("@dst", dst), new SqlParameter("@src", srcOperId) }));
            }
            // With nothing queued, 0 is returned and no batch is sent.
            return commands.Count == 0 ? 0 : DbHelperSQL.ExecuteSqlTran(commands);
        }
    }
}
