/*
 * Lists every branch area code and name from t_bd_branch_area in code order through one
 * DbHelperSQL query.
 */
using System.Data;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 机构区域（t_bd_branch_area）
    /// </summary>
    public class BDBranchAreaDAL
    {
        /// <summary>
        /// 全部区域，按区域编码排序
        /// </summary>
        public DataTable Select()
        {
            return DbHelperSQL.Query("select branch_clsno, branch_clsname from t_bd_branch_area order by branch_clsno");
        }
    }
}
