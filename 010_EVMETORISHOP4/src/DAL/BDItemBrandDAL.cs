using System.Data;
using System.Data.SqlClient;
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
        /// 上级品牌下的品牌：item_brand、item_brandname、SubBrandCount（下级品牌数）
        /// </summary>
        /// <param name="brandDataGrant">允许的品牌，逗号分隔；"ALL" 或空为不限</param>
        /// <param name="parentNo">上级品牌，空为顶级</param>
        /// <param name="srchKey">编码或名称中的文字，空为不限</param>
        public DataTable SelectBrandList(string brandDataGrant, string parentNo, string srchKey)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            string sql = "select b.item_brand, b.item_brandname, (select count(1) from t_bd_item_brand s where s.brand_parent = b.item_brand) as SubBrandCount " +
                "from t_bd_item_brand b where isnull(b.brand_parent, '') = @parent_no";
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

        /// <summary>
        /// 编码为 brand 的品牌是否存在
        /// </summary>
        public bool Exists(string brand)
        {
            object count = DbHelperSQL.GetSingle("select count(1) from t_bd_item_brand where item_brand = @item_brand",
                new SqlParameter("@item_brand", (brand ?? "").Trim()));
            return System.Convert.ToInt32(count) > 0;
        }

        /// <summary>
        /// 按编码取品牌：item_brand、item_brandname
        /// </summary>
        public DataTable GetBrand(string brandNo)
        {
            return DbHelperSQL.Query("select item_brand, item_brandname from t_bd_item_brand where item_brand = @brand_no",
                new SqlParameter("@brand_no", (brandNo ?? "").Trim()));
        }

        /// <summary>
        /// 没有上级的品牌：nos、names、item_flag（"1"）、parent，按编码
        /// </summary>
        public DataTable SelectTopBrand()
        {
            return DbHelperSQL.Query("select item_brand as nos, item_brandname as names, '1' as item_flag, isnull(brand_parent, '') as parent from t_bd_item_brand " +
                "where isnull(brand_parent, '') = '' order by item_brand");
        }

        /// <summary>
        /// 各级品牌：item_brand、item_brandname，按编码
        /// </summary>
        /// <param name="brandDataGrant">允许的品牌，逗号分隔；"ALL" 或空为不限</param>
        /// <param name="srchKey">编码或名称中的文字，空为不限</param>
        public DataTable SelectBrandForCheck(string brandDataGrant, string srchKey)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            string sql = "select item_brand, item_brandname from t_bd_item_brand where (item_brand like @key or item_brandname like @key)";
            parameters.Add(new SqlParameter("@key", "%" + (srchKey ?? "").Trim() + "%"));
            List<string> grants = DALCodeList.Parse(brandDataGrant);
            if (grants != null)
            {
                sql += " and item_brand in (" + DALCodeList.InList(grants, "grant", parameters) + ")";
            }
            return DbHelperSQL.Query(sql + " order by item_brand", parameters.ToArray());
        }
    }
}
