/*
 * Reads and upserts a store's POS print settings in t_sys_posprint_info, keyed by print_id holding
 * the trimmed branch code. SavePrintSetInfo first probes for a row, then either updates it or
 * inserts one. Either way it writes the branch code to both print_id and branch_no and stamps
 * oper_date with the server time.
 */
using System.Data;
using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 门店 POS 打印设置（t_sys_posprint_info，print_id 为门店编码）
    /// </summary>
    public class PosPrintSetDAL
    {
        /// <summary>
        /// 门店的打印设置
        /// </summary>
        public DataTable GetPrintSetInfo(string branchNo)
        {
            // The lookup filters on print_id rather than branch_no; SavePrintSetInfo keeps the two
            // equal.
            return DbHelperSQL.Query("select branch_no, print_type, com_no, remote_printer, cutpaper_order from t_sys_posprint_info where print_id = @branch",
                new SqlParameter("@branch", (branchNo ?? "").Trim()));
        }

        /// <summary>
        /// 保存门店的打印设置：已有则修改，没有则新增
        /// </summary>
        public bool SavePrintSetInfo(string branchNo, string printType, string comPort, string remotePrinter, string cutpaperOrder)
        {
            // One trimmed value feeds both the existence probe and the write, so both target the
            // same row.
            string branch = (branchNo ?? "").Trim();
            SqlParameter[] ps =
            {
                new SqlParameter("@branch", branch),
                new SqlParameter("@type", printType ?? ""),
                new SqlParameter("@com", comPort ?? ""),
                new SqlParameter("@remote", remotePrinter ?? ""),
                new SqlParameter("@cut", cutpaperOrder ?? "")
            };
            // A non-null GetSingle result means a row already exists. The method returns true when
            // the update or insert changes at least one row. @branch is bound once but used twice
            // in the insert.
            if (DbHelperSQL.GetSingle("select 1 from t_sys_posprint_info where print_id = @branch", new SqlParameter("@branch", branch)) != null)
                return DbHelperSQL.ExecuteSql("update t_sys_posprint_info set branch_no = @branch, print_type = @type, com_no = @com, remote_printer = @remote, " +
                    "cutpaper_order = @cut, oper_date = getdate() where print_id = @branch", ps) > 0;
            return DbHelperSQL.ExecuteSql("insert into t_sys_posprint_info (print_id, branch_no, print_type, com_no, remote_printer, cutpaper_order, oper_date) " +
                "values (@branch, @branch, @type, @com, @remote, @cut, getdate())", ps) > 0;
        }
    }
}
