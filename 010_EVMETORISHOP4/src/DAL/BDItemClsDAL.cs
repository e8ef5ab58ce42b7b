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
            return DbHelperSQL.Query("select item_clsno, item_clsname from t_bd_item_cls " +
                "where item_clsno like @query or item_clsname like @query order by item_clsno",
                new SqlParameter("@query", "%" + (query ?? "").Trim() + "%"));
        }

        /// <summary>
        /// 编码以 clsNo 开头（下级类别的编码以上级编码开头）且编码或名称含 query 的类别，isChecked 为 0（未选）
        /// </summary>
        public DataTable SelectCls(string clsNo, string query)
        {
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
            string sql = "select c.item_clsno, c.item_clsname, " +
                "(select count(1) from t_bd_item_cls s where s.cls_parent = c.item_clsno) as SubClsCount " +
                "from t_bd_item_cls c where isnull(c.cls_parent, '') = @parent_no";
            parameters.Add(new SqlParameter("@parent_no", (parentNo ?? "").Trim()));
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
            if (!string.IsNullOrEmpty(srchKey))
            {
                sql += " and (c.item_clsno like @key or c.item_clsname like @key)";
                parameters.Add(new SqlParameter("@key", "%" + srchKey.Trim() + "%"));
            }
            return DbHelperSQL.Query(sql + " order by c.item_clsno", parameters.ToArray());
        }

        public bool Exists(string code, string itemFlag)
        {
            string sql = itemFlag == "1" ? "select count(1) from t_bd_item_brand where item_brand = @code"
                : "select count(1) from t_bd_item_cls where item_clsno = @code";
            return DbHelperSQL.GetSingle(sql, new SqlParameter("@code", (code ?? "").Trim())).TryInt() > 0;
        }

        /// <summary>
        /// 类别的 item_clsno、item_clsname
        /// </summary>
        public DataTable GetClsInfo(string clsNo)
        {
            return DbHelperSQL.Query("select item_clsno, item_clsname from t_bd_item_cls where item_clsno = @cls_no",
                new SqlParameter("@cls_no", (clsNo ?? "").Trim()));
        }
    }
}
