/*
 * Maintains item brands in t_bd_item_brand as a tree: brand_parent holds the parent brand's code,
 * and an empty or null parent marks a top-level brand. Queries filter by code or name text, by
 * parent, by code prefix, or by a granted brand list that DALCodeList turns into an in clause.
 * BrandListSql builds the listing query shared by both SelectBrand overloads; one returns all rows
 * and the other a page. The count methods convert the scalar with Convert.ToInt32 to answer
 * questions such as whether a name is taken or whether a brand still has items or sub-brands.
 */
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
            // brand is used as the pattern exactly as given, with no % added, so callers must
            // supply their own wildcards. A null becomes '', which matches only empty codes or
            // names.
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
            // The correlated subquery counts the direct children of each row. isnull maps a null
            // parent to '', so an empty parentNo lists the top-level brands.
            string sql = "select b.item_brand, b.item_brandname, (select count(1) from t_bd_item_brand s where s.brand_parent = b.item_brand) as SubBrandCount " +
                "from t_bd_item_brand b where isnull(b.brand_parent, '') = @parent_no";
            parameters.Add(new SqlParameter("@parent_no", (parentNo ?? "").Trim()));
            List<string> grants = DALCodeList.Parse(brandDataGrant);
            // When Parse returns a list, InList adds one parameter per granted code, with the
            // prefix "grant", to the same parameter list. It returns their names for the in
            // clause.
            if (grants != null)
            {
                sql += " and item_brand in (" + DALCodeList.InList(grants, "grant", parameters) + ")";
            }
            // A whitespace-only srchKey passes this test, is trimmed, and becomes "%%", which
            // matches any non-null code or name.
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
            // Convert.ToInt32 turns the scalar count into an int; a null scalar converts to 0.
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
            // item_flag is the constant '1' on every row, and parent is always '' because of the
            // where clause.
            return DbHelperSQL.Query("select item_brand as nos, item_brandname as names, '1' as item_flag, isnull(brand_parent, '') as parent from t_bd_item_brand " +
                "where isnull(brand_parent, '') = '' order by item_brand");
        }

        /// <summary>
        /// 上级为一级品牌（无上级品牌）的品牌数
        /// </summary>
        public int CountSubBrandForTopBrand()
        {
            // This is a self join: a brand s is counted when its parent t has no parent, which
            // makes s a second-level brand.
            object count = DbHelperSQL.GetSingle("select count(1) from t_bd_item_brand s inner join t_bd_item_brand t on t.item_brand = s.brand_parent " +
                "where isnull(t.brand_parent, '') = ''");
            return System.Convert.ToInt32(count);
        }

        /// <summary>
        /// 编码长度为 length 的品牌数
        /// </summary>
        public int CountBrandNoOfLength(int length)
        {
            // In SQL Server, len ignores trailing spaces, so "01 " counts as length 2.
            object count = DbHelperSQL.GetSingle("select count(1) from t_bd_item_brand where len(item_brand) = @length", new SqlParameter("@length", length));
            return System.Convert.ToInt32(count);
        }

        /// <summary>
        /// 编码长度不是 length 的一级品牌（无上级品牌）数
        /// </summary>
        public int CountTopBrandNotOfLength(int length)
        {
            object count = DbHelperSQL.GetSingle("select count(1) from t_bd_item_brand where isnull(brand_parent, '') = '' and len(item_brand) <> @length",
                new SqlParameter("@length", length));
            return System.Convert.ToInt32(count);
        }

        /// <summary>
        /// 全部品牌：item_brand、item_brandname、brand_parent（空为顶级），编码或名称含 query，按编码排序
        /// </summary>
        public DataTable SelectAllBrand(string query)
        {
            // An empty query gives "%%", which returns every brand with a non-null code or name.
            return DbHelperSQL.Query("select item_brand, item_brandname, isnull(brand_parent, '') as brand_parent from t_bd_item_brand " +
                "where item_brand like @query or item_brandname like @query order by item_brand",
                new SqlParameter("@query", "%" + (query ?? "").Trim() + "%"));
        }

        /// <summary>
        /// 品牌列表的查询：编码或名称含 query，编码以 brandNo 开头（品牌本身及其下级，空为全部）
        /// </summary>
        private static string BrandListSql(string query, string brandNo, List<SqlParameter> parameters)
        {
            // Parameters are added to the caller's list, so that same list must go with the
            // returned SQL. No order by is included, so each caller adds its own. brandNo "01"
            // becomes "01%", which matches 01, 0101 and any other code starting with 01.
            parameters.Add(new SqlParameter("@query", "%" + (query ?? "").Trim() + "%"));
            parameters.Add(new SqlParameter("@brand_no", (brandNo ?? "").Trim() + "%"));
            return "select b.item_brand, b.item_brandname, isnull(b.brand_parent, '') as brand_parent, isnull(p.item_brandname, '') as parent_name, " +
                "b.comp_rate, b.licence_type from t_bd_item_brand b left join t_bd_item_brand p on p.item_brand = b.brand_parent " +
                "where (b.item_brand like @query or b.item_brandname like @query) and b.item_brand like @brand_no";
        }

        /// <summary>
        /// 品牌列表（全部行），按编码排序
        /// </summary>
        public DataTable SelectBrand(string query, string brandNo)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // Sorting uses the b alias because the query joins the table to itself.
            return DbHelperSQL.Query(BrandListSql(query, brandNo, parameters) + " order by b.item_brand", parameters.ToArray());
        }

        /// <summary>
        /// 品牌列表的一页，缺省按编码排序
        /// </summary>
        public MODEL.PagingBase SelectBrand(string query, string brandNo, MODEL.PagingBase page)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // QueryPaging receives the unordered query, "item_brand" as the sort column name, the
            // page object, and the parameters built by BrandListSql.
            return DbHelperSQL.QueryPaging(BrandListSql(query, brandNo, parameters), "item_brand", page, parameters.ToArray());
        }

        /// <summary>
        /// 除 exceptBrand 外名称为 brandName 的品牌是否存在
        /// </summary>
        public bool ExistsBrandName(string brandName, string exceptBrand)
        {
            // Excluding exceptBrand lets an existing brand keep its own name. With an empty
            // exceptBrand, every brand with a non-empty code is checked.
            object count = DbHelperSQL.GetSingle("select count(1) from t_bd_item_brand where item_brandname = @name and item_brand <> @item_brand",
                new SqlParameter("@name", (brandName ?? "").Trim()), new SqlParameter("@item_brand", (exceptBrand ?? "").Trim()));
            return System.Convert.ToInt32(count) > 0;
        }

        /// <summary>
        /// 新增品牌
        /// </summary>
        public int Insert(MODEL.t_bd_item_brand model)
        {
            // A missing parent is stored as '' rather than NULL, and the isnull(brand_parent, '')
            // tests elsewhere treat both the same way. The name is not trimmed, and comp_rate is
            // passed as the model holds it.
            return DbHelperSQL.ExecuteSql("insert into t_bd_item_brand (item_brand, item_brandname, brand_parent, comp_rate) " +
                "values (@item_brand, @item_brandname, @brand_parent, @comp_rate)",
                new SqlParameter("@item_brand", (model.item_brand ?? "").Trim()), new SqlParameter("@item_brandname", model.item_brandname ?? ""),
                new SqlParameter("@brand_parent", (model.brand_parent ?? "").Trim()), new SqlParameter("@comp_rate", model.comp_rate));
        }

        /// <summary>
        /// 修改品牌的名称、上级与提成比例
        /// </summary>
        public int Update(MODEL.t_bd_item_brand model)
        {
            // item_brand serves only as the key; the brand code itself is never changed.
            return DbHelperSQL.ExecuteSql("update t_bd_item_brand set item_brandname = @item_brandname, brand_parent = @brand_parent, comp_rate = @comp_rate " +
                "where item_brand = @item_brand",
                new SqlParameter("@item_brand", (model.item_brand ?? "").Trim()), new SqlParameter("@item_brandname", model.item_brandname ?? ""),
                new SqlParameter("@brand_parent", (model.brand_parent ?? "").Trim()), new SqlParameter("@comp_rate", model.comp_rate));
        }

        /// <summary>
        /// 删除品牌
        /// </summary>
        public int Delete(string brand)
        {
            return DbHelperSQL.ExecuteSql("delete from t_bd_item_brand where item_brand = @item_brand",
                new SqlParameter("@item_brand", (brand ?? "").Trim()));
        }

        /// <summary>
        /// 是否有商品（t_bd_item_info）属于品牌 brand
        /// </summary>
        public bool ExistsItemOfBrand(string brand)
        {
            // Looks in t_bd_item_info, not in the brand table.
            object count = DbHelperSQL.GetSingle("select count(1) from t_bd_item_info where item_brand = @item_brand",
                new SqlParameter("@item_brand", (brand ?? "").Trim()));
            return System.Convert.ToInt32(count) > 0;
        }

        /// <summary>
        /// 是否有上级为 brand 的品牌
        /// </summary>
        public bool ExistsSubBrand(string brand)
        {
            // Counts direct children only.
            object count = DbHelperSQL.GetSingle("select count(1) from t_bd_item_brand where brand_parent = @item_brand",
                new SqlParameter("@item_brand", (brand ?? "").Trim()));
            return System.Convert.ToInt32(count) > 0;
        }

        /// <summary>
        /// 各级品牌：item_brand、item_brandname，按编码
        /// </summary>
        /// <param name="brandDataGrant">允许的品牌，逗号分隔；"ALL" 或空为不限</param>
        /// <param name="srchKey">编码或名称中的文字，空为不限</param>
        public DataTable SelectBrandForCheck(string brandDataGrant, string srchKey)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // A null or empty srchKey gives "%%", so when there are no grants, every brand with a
            // non-null code or name is returned, from any level.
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
