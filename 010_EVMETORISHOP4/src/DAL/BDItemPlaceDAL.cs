/*
 * Looks up one storage place by its code in t_bd_item_place and returns its name and the branch it
 * belongs to.
 */
using System.Data;
using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 库位（t_bd_item_place）
    /// </summary>
    public class BDItemPlaceDAL
    {
        /// <summary>
        /// 按编码取库位：place_no、place_name、branch_no（所属仓库），不存在时为空表
        /// </summary>
        public DataTable SelectByPlaceNo(string placeNo)
        {
            // The code is trimmed and a null code becomes empty, so " P1 " matches "P1".
            return DbHelperSQL.Query("select place_no, place_name, branch_no from t_bd_item_place where place_no = @place_no",
                new SqlParameter("@place_no", (placeNo ?? "").Trim()));
        }
    }
}
