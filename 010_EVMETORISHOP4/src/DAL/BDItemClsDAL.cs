/*
 * Reads the item class table t_bd_item_cls, plus the season table in GetSeasonData, for pickers,
 * trees and checks. Each method runs one parameterized query through DbHelperSQL and returns the
 * result directly. The hierarchy lives in the codes: a child class code begins with its parent's
 * code, so "under a class" is tested with a LIKE 'code%' pattern or a charindex(...) = 1 prefix
 * check. SelectByParentNo and SelectClsForCheck build the same grant filter from
 * DALCodeList.Parse. The methods keep no state, so they can be called in any order.
 */
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using EVMETOR.Common;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 商品类别（t_bd_item_cls）
    /// </summary>
    public class BDItemClsDAL
    {
        /// <summary>
        /// 编码或名称含 query 的类别，按编码排序
        /// </summary>
        public DataTable SelectTable(string query)
        {
            // Both LIKE conditions use the one @query parameter; a null or blank query becomes
            // "%%", which matches every class with a non-null code or name.
            return DbHelperSQL.Query("select item_clsno, item_clsname from t_bd_item_cls " +
                "where item_clsno like @query or item_clsname like @query order by item_clsno",
                new SqlParameter("@query", "%" + (query ?? "").Trim() + "%"));
        }

        /// <summary>
        /// 编码以 clsNo 开头（下级类别的编码以上级编码开头）且编码或名称含 query 的类别，isChecked 为 0（未选）
        /// </summary>
        public DataTable SelectCls(string clsNo, string query)
        {
            // The @cls_no pattern has no leading %, so it is a prefix test: clsNo "01" matches
            // "01" and "0103" but not "1001". An empty clsNo gives "%" and keeps every class.
            return DbHelperSQL.Query("select item_clsno, item_clsname, cls_parent, 0 as isChecked from t_bd_item_cls " +
                "where item_clsno like @cls_no and (item_clsno like @query or item_clsname like @query) order by item_clsno",
                new SqlParameter("@cls_no", (clsNo ?? "").Trim() + "%"),
                new SqlParameter("@query", "%" + (query ?? "").Trim() + "%"));
        }

        /// <summary>
        /// 上级类别下的类别：item_clsno、item_clsname、SubClsCount（下级类别数）
        /// </summary>
        /// <param name="parentNo">上级类别，空为顶级</param>
        /// <param name="clsDataGrant">允许的类别，逗号分隔；"ALL" 或空为不限。允许类别的上级与下级类别都显示（类别编码以上级编码开头）</param>
        /// <param name="srchKey">编码或名称中的文字，空为不限</param>
        public DataTable SelectByParentNo(string parentNo, string clsDataGrant, string srchKey)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // SubClsCount is a correlated count of rows whose cls_parent equals this row's code,
            // so a leaf class gets 0 without a second query.
            string sql = "select c.item_clsno, c.item_clsname, " +
                "(select count(1) from t_bd_item_cls s where s.cls_parent = c.item_clsno) as SubClsCount " +
                "from t_bd_item_cls c where isnull(c.cls_parent, '') = @parent_no";
            // Because cls_parent goes through isnull, an empty parentNo matches top-level rows
            // whose parent is stored either as NULL or as ''.
            parameters.Add(new SqlParameter("@parent_no", (parentNo ?? "").Trim()));
            List<string> grants = DALCodeList.Parse(clsDataGrant);
            // A null list from DALCodeList.Parse leaves the level unrestricted. Otherwise each
            // granted code adds one numbered parameter (@grant0, @grant1, ...), so the names never
            // collide.
            if (grants != null)
            {
                List<string> terms = new List<string>();
                for (int i = 0; i < grants.Count; i++)
                {
                    // The two charindex tests keep both ancestors and descendants of a grant. With
                    // grant "0102", class "01" passes the first test because the grant starts with
                    // it, "010203" passes the second, and "0103" passes neither. charindex matches
                    // literally, so % or _ in a code are not wildcards.
                    terms.Add("charindex(c.item_clsno, @grant" + i + ") = 1 or charindex(@grant" + i + ", c.item_clsno) = 1");
                    parameters.Add(new SqlParameter("@grant" + i, grants[i]));
                }
                // The terms are joined with or and wrapped in parentheses, so they act as one
                // condition next to the parent filter.
                sql += " and (" + string.Join(" or ", terms) + ")";
            }
            // A whitespace-only key passes this check and trims to "%%", which does not narrow the
            // result.
            if (!string.IsNullOrEmpty(srchKey))
            {
                sql += " and (c.item_clsno like @key or c.item_clsname like @key)";
                parameters.Add(new SqlParameter("@key", "%" + srchKey.Trim() + "%"));
            }
            return DbHelperSQL.Query(sql + " order by c.item_clsno", parameters.ToArray());
        }

        /// <summary>
        /// 季节 id、name，按编码排序；addAll 时前加一行（空编码，名称 allText）
        /// </summary>
        public DataTable GetSeasonData(bool addAll, string allText)
        {
            DataTable dt = DbHelperSQL.Query("select season_id as id, season_name as name from t_bd_season_code order by season_id");
            if (addAll)
            {
                DataRow row = dt.NewRow();
                row["id"] = "";
                row["name"] = allText ?? "";
                // InsertAt(row, 0) puts the extra row ahead of the rows ordered by season_id. The
                // row comes from dt.NewRow, so it has the same id and name columns.
                dt.Rows.InsertAt(row, 0);
            }
            return dt;
        }

        /// <summary>
        /// 编码为 clsNo、使用标志 item_flag（空按 "0"）为 itemFlag 的类别是否存在
        /// </summary>
        public bool Exists(string clsNo, string itemFlag)
        {
            // count(1) always yields one row, so the conversion below gets a number even when
            // nothing matches. A NULL item_flag is compared as "0".
            object count = DbHelperSQL.GetSingle("select count(1) from t_bd_item_cls where item_clsno = @item_clsno and isnull(item_flag, '0') = @item_flag",
                new SqlParameter("@item_clsno", (clsNo ?? "").Trim()), new SqlParameter("@item_flag", itemFlag ?? "0"));
            return System.Convert.ToInt32(count) > 0;
        }

        /// <summary>
        /// 按编码取类别：item_clsno、item_clsname、item_flag
        /// </summary>
        public DataTable GetCls(string clsNo)
        {
            return DbHelperSQL.Query("select item_clsno, item_clsname, isnull(item_flag, '0') as item_flag from t_bd_item_cls where item_clsno = @cls_no",
                new SqlParameter("@cls_no", (clsNo ?? "").Trim()));
        }

        /// <summary>
        /// 类别及其下级类别（编码以 clsNo 开头）中最长的编码长度，没有时为 0
        /// </summary>
        public int GetMaxClsLength(string clsNo)
        {
            // The pattern is clsNo followed by %, so the class itself and all its descendants
            // count. For codes "01", "0102" and "010203" with clsNo "01", the result is 6.
            return DbHelperSQL.GetSingle("select max(len(item_clsno)) from t_bd_item_cls where item_clsno like @cls_no",
                new SqlParameter("@cls_no", (clsNo ?? "").Trim() + "%")).TryInt();
        }

        /// <summary>
        /// 没有上级的类别：nos、names、item_flag（"0"）、parent，按编码
        /// </summary>
        public DataTable SelectTopCls()
        {
            // Top level means cls_parent is NULL or ''. item_flag is the literal '0' on every row,
            // not the stored flag.
            return DbHelperSQL.Query("select item_clsno as nos, item_clsname as names, '0' as item_flag, isnull(cls_parent, '') as parent from t_bd_item_cls " +
                "where isnull(cls_parent, '') = '' order by item_clsno");
        }

        /// <summary>
        /// 各级类别：item_clsno、item_clsname，按编码
        /// </summary>
        /// <param name="clsDataGrant">允许的类别，逗号分隔；"ALL" 或空为不限。允许类别的上级与下级类别都取（类别编码以上级编码开头）</param>
        /// <param name="srchKey">编码或名称中的文字，空为不限</param>
        public DataTable SelectClsForCheck(string clsDataGrant, string srchKey)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // Unlike SelectByParentNo, this spans all levels, and @key is always added, so an
            // empty srchKey becomes "%%".
            string sql = "select c.item_clsno, c.item_clsname from t_bd_item_cls c where (c.item_clsno like @key or c.item_clsname like @key)";
            parameters.Add(new SqlParameter("@key", "%" + (srchKey ?? "").Trim() + "%"));
            // This is the same grant filter as in SelectByParentNo: a class is kept when it is a
            // prefix of a granted code or begins with one.
            List<string> grants = DALCodeList.Parse(clsDataGrant);
            if (grants != null)
            {
                List<string> terms = new List<string>();
                for (int i = 0; i < grants.Count; i++)
                {
                    terms.Add("charindex(c.item_clsno, @grant" + i + ") = 1 or charindex(@grant" + i + ", c.item_clsno) = 1");
                    parameters.Add(new SqlParameter("@grant" + i, grants[i]));
                }
                sql += " and (" + string.Join(" or ", terms) + ")";
            }
            return DbHelperSQL.Query(sql + " order by c.item_clsno", parameters.ToArray());
        }
    }
}
