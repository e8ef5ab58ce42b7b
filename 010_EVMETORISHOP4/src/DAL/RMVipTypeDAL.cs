/*
 * Reads member types from t_rm_vip_type and maintains each type's upgrade threshold, either a
 * count (up_num) or an amount (up_amt). ExistsUpgradeValue and UpdateUpgradeValue take the same
 * byAmount flag to choose the column, so a check against the other types in a branch area pairs
 * with a write to one type.
 */
using System.Data;
using System.Data.SqlClient;
using EVMETOR.Common;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 会员类型（t_rm_vip_type）
    /// </summary>
    public class RMVipTypeDAL
    {
        /// <summary>
        /// 会员类型是否存在
        /// </summary>
        public bool Exists(string typeId)
        {
            object obj = DbHelperSQL.GetSingle("select count(1) from t_rm_vip_type where type_id = @type_id", new SqlParameter("@type_id", (typeId ?? "").Trim()));
            // A null scalar counts as not found.
            return obj != null && System.Convert.ToInt32(obj) > 0;
        }

        public PagingBase GetUpgradeList(PagingBase page)
        {
            // The left join keeps types that have no branch area, whose branch_clsname is then
            // null; type_id is the paging sort key.
            return DbHelperSQL.QueryPaging("select t.type_id, t.type_name, t.branch_clsno, a.branch_clsname, t.up_num, t.up_amt " +
                "from t_rm_vip_type t left join t_bd_branch_area a on a.branch_clsno = t.branch_clsno", "type_id", page);
        }

        /// <summary>
        /// 同区域的其他会员类型是否已用该升级数值（金额）
        /// </summary>
        public bool ExistsUpgradeValue(string typeId, bool byAmount, string value, string branchClsNo)
        {
            // The type itself is excluded, and a null area compares as empty, so types without an
            // area are checked against each other. The column name comes only from byAmount. If
            // type B in area 01 has up_amt 1000, checking type A in area 01 with amount "1000"
            // returns true.
            return DbHelperSQL.GetSingle("select count(1) from t_rm_vip_type where type_id <> @type_id and isnull(branch_clsno, '') = @branch_clsno and " +
                (byAmount ? "up_amt" : "up_num") + " = @value",
                new SqlParameter("@type_id", (typeId ?? "").Trim()), new SqlParameter("@branch_clsno", (branchClsNo ?? "").Trim()),
                new SqlParameter("@value", value.TryDec())).TryInt() > 0;
        }

        public int UpdateUpgradeValue(string typeId, bool byAmount, string value, string operId)
        {
            // The operator and time of the change are recorded with the new value.
            return DbHelperSQL.ExecuteSql("update t_rm_vip_type set " + (byAmount ? "up_amt" : "up_num") + " = @value, modify_oper = @oper_id, " +
                "modify_date = getdate() where type_id = @type_id",
                new SqlParameter("@value", value.TryDec()), new SqlParameter("@oper_id", operId ?? ""), new SqlParameter("@type_id", (typeId ?? "").Trim()));
        }

        /// <summary>
        /// 全部卡类别：type_id、type_name，按编码排序
        /// </summary>
        public DataTable Select()
        {
            return DbHelperSQL.Query("select type_id, type_name from t_rm_vip_type order by type_id");
        }

        /// <summary>
        /// 一个会员类型：type_id、type_name、limit_times（限用次数，0 为不限）；不存在时无行
        /// </summary>
        public DataTable GetVipTypeById(string typeId)
        {
            // The id is trimmed, so trailing spaces in the input still match.
            return DbHelperSQL.Query("select type_id, type_name, limit_times from t_rm_vip_type where type_id = @type_id",
                new SqlParameter("@type_id", (typeId ?? "").Trim()));
        }
    }
}
