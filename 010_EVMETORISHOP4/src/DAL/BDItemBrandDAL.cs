using System.Data;
using System.Data.SqlClient;
using System;
using System.Collections.Generic;
using EVMETOR.Common;
using System.Collections.Generic;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 商品品牌（t_bd_item_brand）
    /// </summary>
    public class BDItemBrandDAL
    {
        /// <summary>
        /// 编码或名称 like brand 的品牌，按编码排序
        /// </summary>
        public DataTable SelectMoreBrand(string brand)
        {
            return DbHelperSQL.Query("select item_brand, item_brandname, brand_parent, item_flag, display_flag, return_rate, comp_rate " +
                "from t_bd_item_brand where item_brand like @brand or item_brandname like @brand order by item_brand",
                new SqlParameter("@brand", brand ?? ""));
        }

        /// <summary>
        /// 上级为 parentNo 的品牌（parentNo 为空时为顶级品牌：无上级或上级不存在），编码或名称含 query；
        /// 列 item_brand、item_brandname、SubBrandCount（下级个数）。grant 不为 "ALL" 或空时只取权限中的品牌（逗号分隔）及其上下级
        /// </summary>
        public DataTable SelectBrandList(string grant, string parentNo, string query)
        {
            List<SqlParameter> parameters = new List<SqlParameter>
            {
                new SqlParameter("@parent", (parentNo ?? "").Trim()),
                new SqlParameter("@query", "%" + (query ?? "").Trim() + "%")
            };
            string sql = "select b.item_brand, b.item_brandname, (select count(1) from t_bd_item_brand s where s.brand_parent = b.item_brand) as SubBrandCount " +
                "from t_bd_item_brand b where (b.item_brand like @query or b.item_brandname like @query)";
            if ((parentNo ?? "").Trim() == "")
            {
                sql += " and (isnull(b.brand_parent, '') = '' or not exists (select 1 from t_bd_item_brand p where p.item_brand = b.brand_parent))";
            }
            else
            {
                sql += " and b.brand_parent = @parent";
            }
            grant = (grant ?? "").Trim();
            if (grant != "" && grant.ToUpper() != "ALL")
            {
                List<string> likes = new List<string>();
                foreach (string code in grant.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string p = "@grant" + likes.Count;
                    likes.Add("b.item_brand like " + p + " + '%' or " + p + " like b.item_brand + '%'");
                    parameters.Add(new SqlParameter(p, code.Trim().Trim('\'')));
                }
                sql += " and (" + string.Join(" or ", likes) + ")";
            }
            return DbHelperSQL.Query(sql + " order by b.item_brand", parameters.ToArray());
        }

        /// <summary>
        /// 品牌编码是否存在
        /// </summary>
        public bool Exists(string brand)
        {
            return DbHelperSQL.GetSingle("select count(1) from t_bd_item_brand where item_brand = @brand",
                new SqlParameter("@brand", (brand ?? "").Trim())).TryInt() > 0;
        }

        /// <summary>
        /// 上级品牌下的品牌：item_brand、item_brandname
        /// </summary>
        /// <param name="brandDataGrant">允许的品牌，逗号分隔；"ALL" 或空为不限</param>
        /// <param name="parentNo">上级品牌，空为顶级</param>
        /// <param name="srchKey">编码或名称中的文字，空为不限</param>
        public DataTable SelectBrandList(string brandDataGrant, string parentNo, string srchKey)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            string sql = "select item_brand, item_brandname from t_bd_item_brand where isnull(brand_parent, '') = @parent_no";
            parameters.Add(new SqlParameter("@parent_no", (parentNo ?? "").Trim()));
            List<string> grants = DALCodeList.Parse(brandDataGrant);
            if (grants != null)
            {
                sql += " and item_brand in (" + DALCodeList.InList(grants, "grant", parameters) + ")";
            }
            if (!string.IsNullOrEmpty(srchKey))
            {
                sql += " and (item_brand like @key or item_brandname like @key)";
                parameters.Add(new SqlParameter("@key", "%" + srchKey.Trim() + "%"));
            }
            return DbHelperSQL.Query(sql + " order by item_brand", parameters.ToArray());
        }
    }
}
