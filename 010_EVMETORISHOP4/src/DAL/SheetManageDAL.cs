/*
 * Returns a branch's receipt printing settings (print_type, com_no, cutpaper_order), matched on
 * the trimmed branch number, with every matching row included.
 */
using System.Data;
using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 单据与小票的公用设置
    /// </summary>
    public class SheetManageDAL
    {
        /// <summary>
        /// 机构的小票打印设置（t_pos_print_set）
        /// </summary>
        public DataTable GetPosPrintInfo(string branchNo)
        {
            return DbHelperSQL.Query("select print_type, com_no, cutpaper_order from t_pos_print_set where branch_no = @branch_no",
                new SqlParameter("@branch_no", (branchNo ?? "").Trim()));
        }
    }
}
