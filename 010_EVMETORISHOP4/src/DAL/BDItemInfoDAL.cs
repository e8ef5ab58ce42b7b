/*
 * Data access for the item master t_bd_item_info and the tables that hang off it: barcodes, branch
 * and barcode stock, branch prices, combination links and lookup codes. Every method runs SQL
 * through DbHelperSQL with values passed as SqlParameters. The item picker path is SelectItemList
 * or SelectItemAll calling ItemListSql. ItemListSql starts from "where 1 = 1" and lets ClsWhere,
 * BrandWhere, SupplierWhere and ClsPrefixWhere append " and ..." text while adding their
 * parameters to one shared list, so parameter names must stay unique within a query. Insert and
 * Update take their columns from ItemColumns, and writes that send the same values to more than
 * one command pass them through Clone first.
 */
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Data;
using EVMETOR.ISHOP4.MODEL;
using System;
using EVMETOR.Common;
using System.Linq;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 商品档案（t_bd_item_info、App 商品 t_bd_appitem_info）
    /// </summary>
    public class BDItemInfoDAL
    {
        /// <summary>
        /// 修改商品图片路径，返回影响行数
        /// </summary>
        public int UpdatePhotoInfo(string itemNo, string pictureUrl)
        {
            // A null pictureUrl is stored as "". itemNo is matched as given, without trimming.
            return DbHelperSQL.ExecuteSql("update t_bd_item_info set item_picture = @item_picture where item_no = @item_no",
                new SqlParameter("@item_picture", pictureUrl ?? ""), new SqlParameter("@item_no", itemNo));
        }

        /// <summary>
        /// 修改 App 商品图片路径，返回影响行数
        /// </summary>
        public int UpdatePhotoInfoApp(string itemNo, string pictureUrl)
        {
            return DbHelperSQL.ExecuteSql("update t_bd_appitem_info set item_picture = @item_picture where item_no = @item_no",
                new SqlParameter("@item_picture", pictureUrl ?? ""), new SqlParameter("@item_no", itemNo));
        }

        /// <summary>
        /// 选择商品的列表：item_no、item_subno、item_name、item_size、unit_no、item_clsno、item_brand、main_supcust、
        /// price（进价）、sale_price（售价）、base_price（批发价）、vip_price、item_barcode、color_name、size_name、
        /// stock_qty（where.BranchNo 的库存）。按款一行时 item_barcode、color_name、size_name 为空
        /// </summary>
        public PagingBase SelectItemList(ItemSelectWhere where, PagingBase page)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            string sql = ItemListSql(where, parameters);
            // With ByBarcode an item yields one row per barcode, so item_barcode is passed to
            // QueryPaging next to item_no.
            return DbHelperSQL.QueryPaging(sql, where.ByBarcode ? "item_no, item_barcode" : "item_no", page, parameters.ToArray());
        }

        /// <summary>
        /// 选择商品的全部行（不分页），列同 SelectItemList，按款号
        /// </summary>
        public DataTable SelectItemAll(ItemSelectWhere where)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            string sql = ItemListSql(where, parameters);
            // The composed text ends in where conditions, so it is wrapped as a derived table
            // before the order by is applied.
            return DbHelperSQL.Query("select * from (" + sql + ") t order by item_no", parameters.ToArray());
        }

        /// <summary>
        /// 商品的条码：item_barcode、color_code、color_name、size_code、size_name、stock_qty（机构的条码库存，branchNo 空为各机构合计），
        /// 按颜色、尺码排序号
        /// </summary>
        public DataTable GetItemBarcodeData(string itemNo, string branchNo)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@item_no", itemNo ?? ""));
            string stockWhere = "";
            // The branch filter goes inside the correlated stock subquery, not the outer where, so
            // every barcode of the item is still listed. With no branchNo the sum runs over all
            // branches, and a barcode with no stock rows gets 0.
            if (!string.IsNullOrEmpty(branchNo))
            {
                stockWhere = " and k.branch_no = @branch_no";
                parameters.Add(new SqlParameter("@branch_no", branchNo.Trim()));
            }
            // Rows are ordered by colour id, then size sort_no (NULL read as 0), then size_id to
            // break ties; within one colour, a size with sort_no 1 comes before one with sort_no
            // 2.
            return DbHelperSQL.Query("select b.item_barcode, b.color_id as color_code, c.color_name, b.size_id as size_code, s.size_name, " +
                "isnull((select sum(k.stock_qty) from t_im_barcode_stock k where k.item_no = b.item_no and k.item_barcode = b.item_barcode" + stockWhere + "), 0) as stock_qty " +
                "from t_bd_item_barcode b left join t_bd_color_code c on c.color_id = b.color_id left join t_bd_size_code s on s.size_id = b.size_id " +
                "where b.item_no = @item_no order by b.color_id, isnull(s.sort_no, 0), b.size_id", parameters.ToArray());
        }

        /// <summary>
        /// Builds the item picker select and appends every filter set in where. It returns the SQL
        /// text and fills parameters, which the caller turns into the command's array. Both select
        /// texts end in where 1 = 1, so each filter can start with " and".
        /// </summary>
        private static string ItemListSql(ItemSelectWhere where, List<SqlParameter> parameters)
        {
            string sql;
            // By barcode, the left join to t_bd_item_barcode gives one row per barcode. An item
            // without barcodes still appears once, with empty barcode, colour and size. Stock is
            // summed from t_im_barcode_stock for that barcode. Otherwise there is one row per
            // item, with stock from t_im_branch_stock.
            if (where.ByBarcode)
            {
                sql = "select i.item_no, i.item_subno, i.item_name, i.item_size, i.unit_no, i.item_clsno, i.item_brand, i.main_supcust, " +
                    "i.price, i.sale_price, i.base_price, i.vip_price, isnull(b.item_barcode, '') as item_barcode, isnull(c.color_name, '') as color_name, isnull(z.size_name, '') as size_name, " +
                    "isnull((select sum(k.stock_qty) from t_im_barcode_stock k where k.branch_no = @branch_no and k.item_no = i.item_no and k.item_barcode = b.item_barcode), 0) as stock_qty " +
                    "from t_bd_item_info i left join t_bd_item_barcode b on b.item_no = i.item_no " +
                    "left join t_bd_color_code c on c.color_id = b.color_id left join t_bd_size_code z on z.size_id = b.size_id where 1 = 1";
            }
            else
            {
                sql = "select i.item_no, i.item_subno, i.item_name, i.item_size, i.unit_no, i.item_clsno, i.item_brand, i.main_supcust, " +
                    "i.price, i.sale_price, i.base_price, i.vip_price, '' as item_barcode, '' as color_name, '' as size_name, " +
                    "isnull((select sum(s.stock_qty) from t_im_branch_stock s where s.branch_no = @branch_no and s.item_no = i.item_no), 0) as stock_qty " +
                    "from t_bd_item_info i where 1 = 1";
            }
            // @branch_no is always added because both select texts reference it. An empty BranchNo
            // is compared as '' literally.
            parameters.Add(new SqlParameter("@branch_no", (where.BranchNo ?? "").Trim()));

            // ClsWhere and BrandWhere return "" for an empty value, so they can be appended
            // without a check.
            sql += ClsWhere(where.ClsNo, parameters);
            sql += BrandWhere(where.BrandNo, parameters);
            if (!string.IsNullOrEmpty(where.SupcustNo))
            {
                // SupcustNo and SupNo get different parameter names, so both conditions can be in
                // one query; an item must then satisfy both.
                sql += SupplierWhere("@supcust_no", where.SupcustNo, parameters);
            }
            if (!string.IsNullOrEmpty(where.SupNo))
            {
                sql += SupplierWhere("@sup_no", where.SupNo, parameters);
            }
            if (!string.IsNullOrEmpty(where.AnyNo))
            {
                // AnyNo is one code tried as a class prefix, a brand or a main supplier: "01"
                // matches class "0105", brand "01" or supplier "01".
                sql += " and (charindex(@any_no, i.item_clsno) = 1 or i.item_brand = @any_no or i.main_supcust = @any_no)";
                parameters.Add(new SqlParameter("@any_no", where.AnyNo.Trim()));
            }
            if (!string.IsNullOrEmpty(where.Query))
            {
                // Barcode text is checked with exists rather than a join, so an item with several
                // matching barcodes is not repeated.
                sql += " and (i.item_no like @query or i.item_subno like @query or i.item_name like @query or i.item_subname like @query " +
                    "or exists (select 1 from t_bd_item_barcode q where q.item_no = i.item_no and q.item_barcode like @query))";
                parameters.Add(new SqlParameter("@query", "%" + where.Query.Trim() + "%"));
            }
            if (!string.IsNullOrEmpty(where.YearNo))
            {
                sql += " and i.year_no = @year_no";
                parameters.Add(new SqlParameter("@year_no", where.YearNo.Trim()));
            }
            if (!string.IsNullOrEmpty(where.SeasonNo))
            {
                sql += " and i.season_no = @season_no";
                parameters.Add(new SqlParameter("@season_no", where.SeasonNo.Trim()));
            }
            // Class-type grants keep items whose class starts with a granted code; brand-type
            // grants keep the listed brands. Any other grant type, or a null list from Parse, adds
            // no condition. The grant_cls and grant_brand prefixes keep these parameter names
            // apart from the cls and brand ones added earlier.
            if (where.DataGrant != null)
            {
                if (where.DataGrant.ItemDataGrantType == DataGrantType.ClassType)
                {
                    List<string> classes = DALCodeList.Parse(where.DataGrant.ItemClsDataGrant);
                    if (classes != null)
                    {
                        sql += ClsPrefixWhere(classes, "grant_cls", parameters);
                    }
                }
                else if (where.DataGrant.ItemDataGrantType == DataGrantType.BrandType)
                {
                    List<string> brands = DALCodeList.Parse(where.DataGrant.ItemBrandDataGrant);
                    if (brands != null)
                    {
                        sql += " and i.item_brand in (" + DALCodeList.InList(brands, "grant_brand", parameters) + ")";
                    }
                }
            }
            return sql;
        }

        /// <summary>
        /// 类别条件：单个类别含其下级（编码以它开头）；带括号的列表为其中任一类别及其下级，列表中没有类别（"('')"）为无商品
        /// </summary>
        private static string ClsWhere(string clsNo, List<SqlParameter> parameters)
        {
            // A value starting with "(" is parsed as a code list, and if Parse gives null the
            // filter becomes 1 = 0 and no item matches. Any other value is a single class code
            // used as a prefix.
            string text = (clsNo ?? "").Trim();
            if (text == "")
            {
                return "";
            }
            List<string> codes = text.StartsWith("(") ? DALCodeList.Parse(text) : new List<string> { text };
            return codes == null ? " and 1 = 0" : ClsPrefixWhere(codes, "cls", parameters);
        }

        /// <summary>
        /// 类别编码以列表中任一编码开头
        /// </summary>
        private static string ClsPrefixWhere(List<string> codes, string prefix, List<SqlParameter> parameters)
        {
            // charindex(@p, i.item_clsno) = 1 is a literal prefix test, so % or _ in a code are
            // not wildcards. Codes ["01", "03"] give (charindex(@cls0, ...) = 1 or
            // charindex(@cls1, ...) = 1). The prefix argument keeps names unique when class and
            // grant filters are both present.
            List<string> terms = new List<string>();
            for (int i = 0; i < codes.Count; i++)
            {
                terms.Add("charindex(@" + prefix + i + ", i.item_clsno) = 1");
                parameters.Add(new SqlParameter("@" + prefix + i, codes[i]));
            }
            return " and (" + string.Join(" or ", terms) + ")";
        }

        /// <summary>
        /// 品牌条件：单个品牌含其下级品牌（brand_parent）；带括号的列表为其中任一品牌，列表中没有品牌（"('')"）为无商品
        /// </summary>
        private static string BrandWhere(string brandNo, List<SqlParameter> parameters)
        {
            string text = (brandNo ?? "").Trim();
            if (text == "")
            {
                return "";
            }
            // A parenthesised list matches the listed brands exactly, without their child brands.
            if (text.StartsWith("("))
            {
                List<string> codes = DALCodeList.Parse(text);
                return codes == null ? " and 1 = 0" : " and i.item_brand in (" + DALCodeList.InList(codes, "brand", parameters) + ")";
            }
            // A single brand matches itself and brands whose brand_parent is that brand. The
            // subquery reaches direct children only, not grandchildren.
            parameters.Add(new SqlParameter("@brand_no", text));
            return " and (i.item_brand = @brand_no or i.item_brand in (select r.item_brand from t_bd_item_brand r where r.brand_parent = @brand_no))";
        }

        /// <summary>
        /// 供应商条件：主供应商，或供应商商品（t_bd_supcust_item）中有此商品
        /// </summary>
        private static string SupplierWhere(string name, string supNo, List<SqlParameter> parameters)
        {
            // The name is both added as a parameter and written into the text, so callers must
            // pass a name not used elsewhere in the query. supNo is non-empty here because both
            // callers check it first.
            parameters.Add(new SqlParameter(name, supNo.Trim()));
            return " and (i.main_supcust = " + name + " or exists (select 1 from t_bd_supcust_item u where u.item_no = i.item_no and u.supcust_no = " + name + " and u.supcust_flag = 'S'))";
        }

        /// <summary>
        /// 促销用的商品信息：item_no、item_name、item_subno、unit_no、item_clsno、item_brand、measure_flag、
        /// price（进价）、sale_price（零售价），分店价格表有该分店的价格时取分店价；商品不存在时没有行
        /// </summary>
        public DataTable GetItemInfoForPromote(string itemNo, string branchNo)
        {
            // The left join keeps the item when the branch has no price row, and coalesce then
            // falls back to the item master. sale_price ends at 0 when both are NULL, while price
            // may stay NULL.
            return DbHelperSQL.Query("select i.item_no, i.item_name, i.item_subno, i.unit_no, i.item_clsno, i.item_brand, i.measure_flag, " +
                "coalesce(p.price, i.price) as price, coalesce(p.sale_price, i.sale_price, 0) as sale_price " +
                "from t_bd_item_info i left join t_pc_branch_price p on p.item_no = i.item_no and p.branch_no = @branch_no where i.item_no = @item_no",
                new SqlParameter("@branch_no", (branchNo ?? "").Trim()), new SqlParameter("@item_no", (itemNo ?? "").Trim()));
        }

        /// <summary>
        /// 条码（子码）对应的商品：item_barcode、item_no、item_name、item_subno、unit_no、color_name、size_name、price、sale_price
        /// （分店价优先），一个条码可对应多个商品
        /// </summary>
        public DataTable GetItemBarcodeForPromote(string barcode, string branchNo)
        {
            // The inner join drops barcodes whose item no longer exists in t_bd_item_info.
            return DbHelperSQL.Query("select b.item_barcode, i.item_no, i.item_name, i.item_subno, i.unit_no, c.color_name, s.size_name, " +
                "coalesce(p.price, i.price) as price, coalesce(p.sale_price, i.sale_price, 0) as sale_price " +
                "from t_bd_item_barcode b join t_bd_item_info i on i.item_no = b.item_no " +
                "left join t_bd_color_code c on c.color_id = b.color_id left join t_bd_size_code s on s.size_id = b.size_id " +
                "left join t_pc_branch_price p on p.item_no = i.item_no and p.branch_no = @branch_no where b.item_barcode = @barcode order by i.item_no",
                new SqlParameter("@branch_no", (branchNo ?? "").Trim()), new SqlParameter("@barcode", (barcode ?? "").Trim()));
        }

        /// <summary>
        /// 商品的经营状态 sale_flag（'1'、'2' 为停售、淘汰）：分店价格表有该分店的行时取分店的，否则取商品档案的；商品不存在时没有行
        /// </summary>
        public DataTable GetItemStatus(string itemNo, string branchNo)
        {
            // The branch flag wins when it is not NULL, then the item flag, then '0'.
            return DbHelperSQL.Query("select i.item_no, coalesce(p.sale_flag, i.sale_flag, '0') as sale_flag " +
                "from t_bd_item_info i left join t_pc_branch_price p on p.item_no = i.item_no and p.branch_no = @branch_no where i.item_no = @item_no",
                new SqlParameter("@branch_no", (branchNo ?? "").Trim()), new SqlParameter("@item_no", (itemNo ?? "").Trim()));
        }

        /// <summary>
        /// 条码所属商品的经营状态 sale_flag（商品档案），条码不存在时没有行
        /// </summary>
        public DataTable GetItemBarcodeStatus(string barcode)
        {
            // A NULL sale_flag reads as '0', and there is one row per matching barcode row.
            return DbHelperSQL.Query("select i.item_no, isnull(i.sale_flag, '0') as sale_flag from t_bd_item_barcode b join t_bd_item_info i on i.item_no = b.item_no " +
                "where b.item_barcode = @barcode", new SqlParameter("@barcode", (barcode ?? "").Trim()));
        }

        /// <summary>
        /// 按款号、自编码或条码找商品：款号、自编码、条码依次精确匹配，返回找到的款号（可能多个）
        /// </summary>
        public List<string> FindItemNos(string key)
        {
            // The key is trimmed once, then tried against item_no, item_subno and barcodes in that
            // order. If key "X1" is the subno of two items, both item numbers are returned and
            // barcodes are never searched.
            string code = (key ?? "").Trim();
            List<string> list = new List<string>();
            foreach (string sql in new[] {
                "select item_no from t_bd_item_info where item_no = @key",
                "select item_no from t_bd_item_info where item_subno = @key order by item_no",
                "select distinct item_no from t_bd_item_barcode where item_barcode = @key order by item_no" })
            {
                foreach (DataRow row in DbHelperSQL.Query(sql, new SqlParameter("@key", code)).Rows)
                {
                    list.Add(row["item_no"].ToString().Trim());
                }
                // Stopping at the first query that returns rows makes the three lookups a priority
                // order rather than a union.
                if (list.Count > 0)
                {
                    break;
                }
            }
            return list;
        }

        /// <summary>
        /// 商品资料界面显示的一个商品：商品档案各列，加类别名称 item_clsname、面料名称 fabric_name、里料名称 lining_name、
        /// 品牌名称 brand_name、主供应商名称 supcust_name、最后修改人 last_modi_name
        /// </summary>
        public DataTable SelectOrderMessage(string itemNo)
        {
            // All joins are left joins, so a missing class, fabric, lining, brand, supplier or
            // operator record gives a NULL name instead of dropping the item. The supplier join
            // only accepts supcust_flag 'S'.
            return DbHelperSQL.Query("select i.*, c.item_clsname, f.fabric_name, l.lining_name, b.item_brandname as brand_name, " +
                "s.sup_name as supcust_name, o.oper_name as last_modi_name from t_bd_item_info i " +
                "left join t_bd_item_cls c on c.item_clsno = i.item_clsno " +
                "left join t_bd_fabric_code f on f.fabric_id = i.fabric_no " +
                "left join t_bd_lining_code l on l.lining_id = i.lining_no " +
                "left join t_bd_item_brand b on b.item_brand = i.item_brand " +
                "left join t_bd_supcust_info s on s.supcust_no = i.main_supcust and s.supcust_flag = 'S' " +
                "left join t_sys_operator o on o.oper_id = i.modify_oper_id " +
                "where i.item_no = @item_no", new SqlParameter("@item_no", (itemNo ?? "").Trim()));
        }

        /// <summary>
        /// 商品档案的一行（按商品编码），加主供应商名称 sup_name
        /// </summary>
        public DataTable GetItemInfoByItem(string itemNo)
        {
            return DbHelperSQL.Query("select i.*, s.sup_name from t_bd_item_info i " +
                "left join t_bd_supcust_info s on s.supcust_no = i.main_supcust and s.supcust_flag = 'S' where i.item_no = @item_no",
                new SqlParameter("@item_no", (itemNo ?? "").Trim()));
        }

        /// <summary>
        /// 全部商品的编码
        /// </summary>
        public DataTable Select()
        {
            return DbHelperSQL.Query("select item_no from t_bd_item_info");
        }

        /// <summary>
        /// 商品在各机构不为零的库存（t_im_branch_stock）：branch_no、item_no、stock_qty
        /// </summary>
        public DataTable GetGoodsStock(string itemNo)
        {
            return DbHelperSQL.Query("select branch_no, item_no, stock_qty from t_im_branch_stock where item_no = @item_no and stock_qty <> 0",
                new SqlParameter("@item_no", (itemNo ?? "").Trim()));
        }

        /// <summary>
        /// 商品的库存合计（branchNo 为空时为全部机构）
        /// </summary>
        public decimal GetStockQty(string itemNo, string branchNo)
        {
            // @branch_no is passed even when the filter is not appended. A sum over no rows yields
            // NULL, which the check below turns into 0.
            string sql = "select sum(stock_qty) from t_im_branch_stock where item_no = @item_no";
            if (!string.IsNullOrEmpty(branchNo))
            {
                sql += " and branch_no = @branch_no";
            }
            object qty = DbHelperSQL.GetSingle(sql, new SqlParameter("@item_no", (itemNo ?? "").Trim()),
                new SqlParameter("@branch_no", (branchNo ?? "").Trim()));
            return qty == null ? 0 : Convert.ToDecimal(qty);
        }

        /// <summary>
        /// 删除商品的库存记录（branchNo 为空时为全部机构），返回删除的行数
        /// </summary>
        public int ClearStock(string itemNo, string branchNo)
        {
            // With branchNo empty, the item's stock rows for every branch are deleted.
            string sql = "delete from t_im_branch_stock where item_no = @item_no";
            if (!string.IsNullOrEmpty(branchNo))
            {
                sql += " and branch_no = @branch_no";
            }
            return DbHelperSQL.ExecuteSql(sql, new SqlParameter("@item_no", (itemNo ?? "").Trim()),
                new SqlParameter("@branch_no", (branchNo ?? "").Trim()));
        }

        /// <summary>
        /// 商品在可见机构的分店价格：branch_no、branch_name、sale_flag（状态文字：正常、停售、淘汰、停购）及各价格。
        /// tradeType "0"（总部）看全部机构，"99"（区域）看编码以区域 branchNo 开头的机构类别下的机构，
        /// "1"（加盟总部）看本机构及其下属机构，其余只看本机构
        /// </summary>
        public DataTable GetBranchPrice(string itemNo, string branchNo, string tradeType)
        {
            // sale_flag is turned into display text, and a NULL flag reads as 正常.
            string sql = "select p.branch_no, b.branch_name, case isnull(p.sale_flag, '0') when '1' then '停售' when '2' then '淘汰' " +
                "when '3' then '停购' else '正常' end as sale_flag, p.price, p.sale_price, p.vip_price, p.base_price, p.scheme_price " +
                "from t_pc_branch_price p left join t_bd_branch_info b on b.branch_no = p.branch_no where p.item_no = @item_no";
            // tradeType "99" keeps branches whose branch_clsno starts with branchNo. "1" keeps the
            // branch itself and branches with it as branch_header. Any other type except "0" keeps
            // only the branch itself, unless branchNo is "0000". So tradeType "0", or branchNo
            // "0000" with a type other than "99" or "1", sees every branch.
            if (tradeType == "99")
            {
                // This condition is on the left-joined branch table, so for this type, price rows
                // without a t_bd_branch_info match drop out.
                sql += " and b.branch_clsno like @area_no";
            }
            else if (tradeType == "1")
            {
                sql += " and (p.branch_no = @branch_no or b.branch_header = @branch_no)";
            }
            else if (tradeType != "0" && (branchNo ?? "").Trim() != "0000")
            {
                sql += " and p.branch_no = @branch_no";
            }
            // All three parameters are sent whichever filter was chosen; @area_no is branchNo
            // followed by %.
            return DbHelperSQL.Query(sql + " order by p.branch_no", new SqlParameter("@item_no", (itemNo ?? "").Trim()),
                new SqlParameter("@branch_no", (branchNo ?? "").Trim()), new SqlParameter("@area_no", (branchNo ?? "").Trim() + "%"));
        }

        /// <summary>
        /// 以 prefix 开头、长度为 totalLength 的商品编码（款号）中最大的流水号（编码去掉前缀后的数字），没有时为 0
        /// </summary>
        public long GetMaxSerial(string column, string prefix, int totalLength)
        {
            // Only item_subno or item_no can reach the SQL text; any other column value falls back
            // to item_no.
            string col = column == "item_subno" ? "item_subno" : "item_no";
            DataTable dt = DbHelperSQL.Query("select " + col + " from t_bd_item_info where " + col + " like @prefix and len(" + col + ") = @total_len",
                new SqlParameter("@prefix", prefix + "%"), new SqlParameter("@total_len", totalLength));
            long max = 0;
            foreach (DataRow row in dt.Rows)
            {
                long serial;
                // Each code matched by prefix and exact length has the prefix cut off and the rest
                // parsed, and non-numeric tails are skipped. With prefix "A2" and length 6, codes
                // "A20012" and "A2X001" give 12.
                if (long.TryParse(row[0].ToString().Substring(prefix.Length), out serial) && serial > max)
                {
                    max = serial;
                }
            }
            return max;
        }

        /// <summary>
        /// 编码是否为已有商品的编码
        /// </summary>
        public bool Exists(string itemNo)
        {
            return DbHelperSQL.GetSingle("select count(1) from t_bd_item_info where item_no = @item_no",
                new SqlParameter("@item_no", (itemNo ?? "").Trim())).TryInt() > 0;
        }

        /// <summary>
        /// 编码是否已用作商品编码或商品条码（t_bd_item_barcode）
        /// </summary>
        public bool ExistsBar(string code)
        {
            // The two counts are added, so a code used as an item number, a barcode, or both,
            // gives true.
            return DbHelperSQL.GetSingle("select (select count(1) from t_bd_item_info where item_no = @code) + " +
                "(select count(1) from t_bd_item_barcode where item_barcode = @code)",
                new SqlParameter("@code", (code ?? "").Trim())).TryInt() > 0;
        }

        /// <summary>
        /// 商品是否有业务流水（库存流水 t_im_flow、销售流水 t_rm_saleflow）
        /// </summary>
        public bool CheckBusiness(string itemNo)
        {
            return DbHelperSQL.GetSingle("select (select count(1) from t_im_flow where item_no = @item_no) + " +
                "(select count(1) from t_rm_saleflow where item_no = @item_no)",
                new SqlParameter("@item_no", (itemNo ?? "").Trim())).TryInt() > 0;
        }

        /// <summary>
        /// 条码是否有业务（销售流水 t_rm_saleflow、单据条码数量 t_im_sheet_barcode_qty）
        /// </summary>
        public bool CheckBusinessForBarCode(string barcode)
        {
            return DbHelperSQL.GetSingle("select (select count(1) from t_rm_saleflow where item_barcode = @barcode) + " +
                "(select count(1) from t_im_sheet_barcode_qty where item_barcode = @barcode)",
                new SqlParameter("@barcode", (barcode ?? "").Trim())).TryInt() > 0;
        }

        /// <summary>
        /// 商品类型 combine_sta，商品不存在时为空串
        /// </summary>
        public string GetItemType(string itemNo)
        {
            object type = DbHelperSQL.GetSingle("select combine_sta from t_bd_item_info where item_no = @item_no",
                new SqlParameter("@item_no", (itemNo ?? "").Trim()));
            // A missing item gives a null scalar, which becomes "".
            return type == null ? "" : type.ToString().Trim();
        }

        /// <summary>
        /// 商品的子码（带花色尺码的条码）：第一列 item_barcode；codes 不为空时只取其中的条码
        /// </summary>
        public DataTable GetSubCodes(string itemNo, IList<string> codes)
        {
            List<SqlParameter> parameters = new List<SqlParameter> { new SqlParameter("@item_no", (itemNo ?? "").Trim()) };
            // Only barcodes with a non-empty color_id count as sub codes, so a plain barcode
            // without colour never appears.
            string sql = "select item_barcode from t_bd_item_barcode where item_no = @item_no and isnull(color_id, '') <> ''";
            if (codes != null && codes.Count > 0)
            {
                // codes narrow the result further; null or empty codes leave all sub codes of the
                // item.
                sql += " and item_barcode in (" + DALCodeList.InList(codes.ToList(), "code", parameters) + ")";
            }
            return DbHelperSQL.Query(sql + " order by item_barcode", parameters.ToArray());
        }

        /// <summary>
        /// 商品的批次条码库存
        /// </summary>
        public List<t_im_barcode_stock> GetItemBarcodes(string itemNo)
        {
            DataTable dt = DbHelperSQL.Query("select branch_no, item_no, item_barcode, stock_qty, valid_date, produce_date from t_im_barcode_stock where item_no = @item_no",
                new SqlParameter("@item_no", (itemNo ?? "").Trim()));
            // DBNull becomes null for the nullable quantity and dates. The string columns use
            // ToString, which gives "" for DBNull.
            return dt.Rows.Cast<DataRow>().Select(r => new t_im_barcode_stock
            {
                branch_no = r["branch_no"].ToString(),
                item_no = r["item_no"].ToString(),
                item_barcode = r["item_barcode"].ToString(),
                stock_qty = r["stock_qty"] == DBNull.Value ? (decimal?)null : Convert.ToDecimal(r["stock_qty"]),
                valid_date = r["valid_date"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(r["valid_date"]),
                produce_date = r["produce_date"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(r["produce_date"])
            }).ToList();
        }

        /// <summary>
        /// 删除批次条码库存，返回删除的行数
        /// </summary>
        public int DeleteItemBarcode(List<t_im_barcode_stock> items)
        {
            int rows = 0;
            // Each entry is deleted by its own command keyed by branch, item and barcode, and the
            // affected counts are summed.
            foreach (t_im_barcode_stock item in items)
            {
                rows += DbHelperSQL.ExecuteSql("delete from t_im_barcode_stock where branch_no = @branch_no and item_no = @item_no and item_barcode = @item_barcode",
                    new SqlParameter("@branch_no", item.branch_no ?? ""), new SqlParameter("@item_no", item.item_no ?? ""),
                    new SqlParameter("@item_barcode", item.item_barcode ?? ""));
            }
            return rows;
        }

        /// <summary>
        /// 类别编码的最大长度（末级类别的长度）
        /// </summary>
        public int GetClslong()
        {
            return DbHelperSQL.GetSingle("select max(len(item_clsno)) from t_bd_item_cls").TryInt();
        }

        /// <summary>
        /// 列 column（item_name、item_subno）等于 value 的商品数；exceptItemNo 不为空时不算该商品
        /// </summary>
        public int CountByColumn(string column, string value, string exceptItemNo)
        {
            // Only item_subno or item_name reaches the SQL; any other value counts by item_name.
            // @item_no is sent even when no exclusion is added.
            string col = column == "item_subno" ? "item_subno" : "item_name";
            string sql = "select count(1) from t_bd_item_info where " + col + " = @value";
            if (!string.IsNullOrEmpty(exceptItemNo))
            {
                sql += " and item_no <> @item_no";
            }
            return DbHelperSQL.GetSingle(sql, new SqlParameter("@value", (value ?? "").Trim()),
                new SqlParameter("@item_no", (exceptItemNo ?? "").Trim())).TryInt();
        }

        /// <summary>
        /// 是否有别的商品的自编码等于 itemNo，或别的商品的款号等于 subNo；exceptItemNo 不为空时不算该商品
        /// </summary>
        public bool ExistsCrossNo(string itemNo, string subNo, string exceptItemNo)
        {
            // The check is crossed: the new item number is tested against other items' subnos, and
            // the new subno against other item numbers. With itemNo "A1" and subNo "B1", an
            // existing item whose subno is "A1", or whose item_no is "B1", makes the result true.
            string sql = "select count(1) from t_bd_item_info where (item_subno = @item_no or item_no = @sub_no)";
            if (!string.IsNullOrEmpty(exceptItemNo))
            {
                sql += " and item_no <> @except_no";
            }
            return DbHelperSQL.GetSingle(sql, new SqlParameter("@item_no", (itemNo ?? "").Trim()),
                new SqlParameter("@sub_no", (subNo ?? "").Trim()), new SqlParameter("@except_no", (exceptItemNo ?? "").Trim())).TryInt() > 0;
        }

        /// <summary>
        /// 商品的主供应商，商品不存在时为空串
        /// </summary>
        public string GetMainSup(string itemNo)
        {
            object sup = DbHelperSQL.GetSingle("select main_supcust from t_bd_item_info where item_no = @item_no",
                new SqlParameter("@item_no", (itemNo ?? "").Trim()));
            return sup == null ? "" : sup.ToString().Trim();
        }

        /// <summary>
        /// 已用作别的商品的编码或条码的条码：barcode、item_no（所属商品）
        /// </summary>
        public DataTable GetUsedBarcodes(IList<string> codes, string itemNo)
        {
            List<SqlParameter> parameters = new List<SqlParameter> { new SqlParameter("@item_no", (itemNo ?? "").Trim()) };
            // The in list is built once and its placeholder text reused in both halves of the
            // union, so both halves share the same parameters. Because of union all, a code used
            // both as another item's barcode and as that item's number appears twice.
            string list = DALCodeList.InList(codes.ToList(), "code", parameters);
            return DbHelperSQL.Query("select item_barcode as barcode, item_no from t_bd_item_barcode where item_barcode in (" + list + ") and item_no <> @item_no " +
                "union all select item_no as barcode, item_no from t_bd_item_info where item_no in (" + list + ") and item_no <> @item_no", parameters.ToArray());
        }

        /// <summary>
        /// 新增商品档案一行
        /// </summary>
        public int Insert(t_bd_item_info model)
        {
            List<KeyValuePair<string, object>> cols = ItemColumns(model);
            // Column names and parameter names come from the same list, so they stay in step. A
            // null value is sent as DBNull.Value because an SqlParameter whose Value is null is
            // treated as not supplied.
            return DbHelperSQL.ExecuteSql("insert into t_bd_item_info (" + string.Join(", ", cols.Select(c => c.Key)) + ") values (" +
                string.Join(", ", cols.Select(c => "@" + c.Key)) + ")", cols.Select(c => new SqlParameter("@" + c.Key, c.Value ?? DBNull.Value)).ToArray());
        }

        /// <summary>
        /// 修改商品档案一行（按 itemNo），返回修改的行数
        /// </summary>
        public int Update(t_bd_item_info model, string itemNo)
        {
            // item_no is left out of the set list so the key column is not rewritten; the key is
            // passed separately as @key_item_no.
            List<KeyValuePair<string, object>> cols = ItemColumns(model).Where(c => c.Key != "item_no").ToList();
            List<SqlParameter> parameters = cols.Select(c => new SqlParameter("@" + c.Key, c.Value ?? DBNull.Value)).ToList();
            parameters.Add(new SqlParameter("@key_item_no", (itemNo ?? "").Trim()));
            return DbHelperSQL.ExecuteSql("update t_bd_item_info set " + string.Join(", ", cols.Select(c => c.Key + " = @" + c.Key)) +
                " where item_no = @key_item_no", parameters.ToArray());
        }

        /// <summary>
        /// 商品的各机构价格：每个机构一行，价格取商品档案，状态为正常（已有的机构不重复）
        /// </summary>
        public int InsertBranchPrice(t_bd_item_info model)
        {
            // The comma join pairs the one item with every branch, and not exists skips branches
            // that already have a row. With five branches, two of them already priced, three rows
            // are inserted with sale_flag '0' and the master prices.
            return DbHelperSQL.ExecuteSql("insert into t_pc_branch_price (branch_no, item_no, supcust_no, sale_flag, price, base_price, sale_price, vip_price, scheme_price, " +
                "vip_price2, vip_price3, vip_price4, vip_price5, base_price1, base_price2, base_price3, base_price4, base_price5, base_price6, base_price7, base_price8) " +
                "select b.branch_no, i.item_no, i.main_supcust, '0', i.price, i.base_price, i.sale_price, i.vip_price, i.scheme_price, " +
                "i.vip_price2, i.vip_price3, i.vip_price4, i.vip_price5, i.base_price1, i.base_price2, i.base_price3, i.base_price4, i.base_price5, i.base_price6, i.base_price7, i.base_price8 " +
                "from t_bd_branch_info b, t_bd_item_info i where i.item_no = @item_no " +
                "and not exists (select 1 from t_pc_branch_price p where p.branch_no = b.branch_no and p.item_no = i.item_no)",
                new SqlParameter("@item_no", (model.item_no ?? "").Trim()));
        }

        /// <summary>
        /// 子码：删除商品的子码（带花色尺码的条码，keepCodes 中的除外），再加入 subcodes 中还没有的条码（已有的改花色尺码）
        /// </summary>
        public void SaveSubCodes(string itemNo, IList<string> keepCodes, IList<t_bd_item_barcode> subcodes)
        {
            List<SqlParameter> parameters = new List<SqlParameter> { new SqlParameter("@item_no", (itemNo ?? "").Trim()) };
            // Step one deletes the item's sub codes (non-empty color_id) except keepCodes. With no
            // keepCodes all sub codes go; barcodes without colour are never touched.
            string sql = "delete from t_bd_item_barcode where item_no = @item_no and isnull(color_id, '') <> ''";
            if (keepCodes != null && keepCodes.Count > 0)
            {
                sql += " and item_barcode not in (" + DALCodeList.InList(keepCodes.ToList(), "keep", parameters) + ")";
            }
            DbHelperSQL.ExecuteSql(sql, parameters.ToArray());
            // A null subcodes list leaves only the delete step.
            foreach (t_bd_item_barcode code in subcodes ?? new List<t_bd_item_barcode>())
            {
                SqlParameter[] values =
                {
                    new SqlParameter("@item_no", (itemNo ?? "").Trim()),
                    new SqlParameter("@item_barcode", (code.item_barcode ?? "").Trim()),
                    new SqlParameter("@color_id", (object)code.color_code ?? DBNull.Value),
                    new SqlParameter("@size_id", (object)code.size_code ?? DBNull.Value),
                    new SqlParameter("@modify_date", (object)code.modify_date ?? DBNull.Value)
                };
                // The update runs first. When it changes no row, the barcode is new for this item
                // and is inserted. The insert gets cloned parameters because the originals are
                // already attached to the update command.
                if (DbHelperSQL.ExecuteSql("update t_bd_item_barcode set color_id = @color_id, size_id = @size_id, modify_date = @modify_date " +
                    "where item_no = @item_no and item_barcode = @item_barcode", values) == 0)
                {
                    DbHelperSQL.ExecuteSql("insert into t_bd_item_barcode (item_no, item_barcode, color_id, size_id, modify_date) " +
                        "values (@item_no, @item_barcode, @color_id, @size_id, @modify_date)", Clone(values));
                }
            }
        }

        /// <summary>
        /// 修改商品及其成分商品（t_bd_item_combsplit）的库存管理方式
        /// </summary>
        public int UpdateStockType(string itemNo, string stockType)
        {
            // The or clause also updates every item listed as a component of itemNo in
            // t_bd_item_combsplit.
            return DbHelperSQL.ExecuteSql("update t_bd_item_info set stock_type = @stock_type where item_no = @item_no " +
                "or item_no in (select item_no from t_bd_item_combsplit where comb_item_no = @item_no)",
                new SqlParameter("@stock_type", stockType ?? ""), new SqlParameter("@item_no", (itemNo ?? "").Trim()));
        }

        /// <summary>
        /// 删除商品：商品档案、条码、供应商、分店价格、面料与里料成分，返回删除的商品档案行数
        /// </summary>
        public int Delete(string itemNo)
        {
            SqlParameter key = new SqlParameter("@item_no", (itemNo ?? "").Trim());
            // Dependent tables are cleared before t_bd_item_info. Each statement is a separate
            // call and gets its own clone of the key parameter.
            foreach (string table in new[] { "t_bd_item_barcode", "t_bd_supcust_item", "t_pc_branch_price", "t_bd_item_fabric", "t_bd_item_lining" })
            {
                DbHelperSQL.ExecuteSql("delete from " + table + " where item_no = @item_no", Clone(new[] { key }));
            }
            return DbHelperSQL.ExecuteSql("delete from t_bd_item_info where item_no = @item_no", Clone(new[] { key }));
        }

        /// <summary>
        /// 商品列表（按条件分页）：商品档案各列，加 item_clsname、brand_name、sup_name、season_name、sale_flag_name（状态文字）、
        /// ml_rate（毛利率 (售价-进价)/售价）；withBarcode 时每个条码一行（item_barcode、color_id、size_id）。
        /// 条件 where 与参数由 BLL 按查询项拼好
        /// </summary>
        public PagingBase SelectItemList(string where, List<SqlParameter> parameters, PagingBase page, bool withBarcode)
        {
            // The where argument is appended after where 1 = 1, so it must start with " and".
            // ml_rate is 0 when the sale price is NULL or 0, which avoids division by zero; sale
            // price 100 and price 60 give 0.4. With withBarcode, the inner join drops items that
            // have no barcode.
            string sql = "select i.*, c.item_clsname, b.item_brandname as brand_name, s.sup_name, se.season_name, " +
                "case isnull(i.sale_flag, '0') when '1' then '停售' when '2' then '淘汰' when '3' then '停购' else '正常' end as sale_flag_name, " +
                "case when isnull(i.sale_price, 0) = 0 then 0 else (i.sale_price - i.price) / i.sale_price end as ml_rate" +
                (withBarcode ? ", bc.item_barcode, bc.color_id, bc.size_id" : "") + " from t_bd_item_info i " +
                (withBarcode ? "join t_bd_item_barcode bc on bc.item_no = i.item_no " : "") +
                "left join t_bd_item_cls c on c.item_clsno = i.item_clsno " +
                "left join t_bd_item_brand b on b.item_brand = i.item_brand " +
                "left join t_bd_supcust_info s on s.supcust_no = i.main_supcust and s.supcust_flag = 'S' " +
                "left join t_bd_season_code se on se.season_id = i.season_no where 1 = 1" + where;
            // The return value is not used; the rows are read from page.ResultDt afterwards.
            DbHelperSQL.QueryPaging(sql, withBarcode ? "item_no, item_barcode" : "item_no", page, parameters.ToArray());
            // rownum：行在全部结果中的序号（从 1 开始），上一条、下一条按它定位
            DataColumn rownum = page.ResultDt.Columns.Add("rownum", typeof(int));
            rownum.SetOrdinal(0);
            // Numbering starts after PageIndex * PageSize for a single page, or after 0 when all
            // rows are returned: PageIndex 2 with PageSize 20 numbers the rows 41, 42 and so on.
            int start = page.GeAllData ? 0 : page.PageIndex * page.PageSize;
            for (int i = 0; i < page.ResultDt.Rows.Count; i++)
            {
                page.ResultDt.Rows[i][rownum] = start + i + 1;
            }
            return page;
        }

        /// <summary>
        /// 季节（t_bd_season_code）、面料（t_bd_fabric_code）、年龄段（t_bd_age_group）、价格特性（t_bd_price_feature_code）：
        /// 编码与名称两列，编码或名称含 query
        /// </summary>
        public DataTable SelectFeatureCode(string table, string query)
        {
            // The switch limits the table and column names that reach the SQL; any other table
            // value reads t_bd_price_feature_code.
            string[] cols;
            switch (table)
            {
                case "t_bd_season_code": cols = new[] { "season_id", "season_name" }; break;
                case "t_bd_fabric_code": cols = new[] { "fabric_id", "fabric_name" }; break;
                case "t_bd_age_group": cols = new[] { "age_id", "age_name" }; break;
                default: table = "t_bd_price_feature_code"; cols = new[] { "price_feature_id", "price_feature_name" }; break;
            }
            return DbHelperSQL.Query("select " + cols[0] + ", " + cols[1] + " from " + table + " where " + cols[0] + " like @query or " + cols[1] +
                " like @query order by " + cols[0], new SqlParameter("@query", "%" + (query ?? "").Trim() + "%"));
        }

        /// <summary>
        /// 商品档案保存的列与值（列 package_ratio 存 packge_ratio；新品日期空为 NULL）
        /// </summary>
        private static List<KeyValuePair<string, object>> ItemColumns(t_bd_item_info m)
        {
            DateTime newprod;
            var cols = new List<KeyValuePair<string, object>>();
            // add appends one column and value pair, and the list order is the column order used
            // by Insert and Update.
            Action<string, object> add = (name, value) => cols.Add(new KeyValuePair<string, object>(name, value));
            add("item_no", m.item_no); add("item_subno", m.item_subno); add("item_name", m.item_name); add("item_englishname", m.item_englishname);
            add("item_subname", m.item_subname); add("item_rem", m.item_rem); add("item_clsno", m.item_clsno); add("item_brand", m.item_brand);
            add("item_sup_flag", m.item_sup_flag); add("sup_rate", m.sup_rate); add("main_supcust", m.main_supcust); add("unit_no", m.unit_no);
            add("combine_sta", m.combine_sta); add("po_cycle", m.po_cycle); add("used_days", m.used_days); add("not_sale_days", m.not_sale_days);
            add("vip_acc_num", m.vip_acc_num); add("sale_flag", m.sale_flag); add("item_supcust", m.item_supcust); add("memo", m.memo);
            add("valid_days", m.valid_days); add("item_size", m.item_size); add("product_area", m.product_area); add("purchase_spec", m.purchase_spec);
            add("build_date", m.build_date);
            // newprod_tiem is a string on the model: a value DateTime.TryParse accepts is stored
            // as a date, and anything else, empty included, as NULL.
            add("newprod_tiem", DateTime.TryParse(m.newprod_tiem, out newprod) ? (object)newprod : null);
            add("new_oper_id", m.new_oper_id); add("modify_date", m.modify_date); add("modify_oper_id", m.modify_oper_id);
            add("item_picture", m.item_picture); add("package_ratio", m.packge_ratio);
            add("pro_code1", m.pro_code1); add("pro_code2", m.pro_code2); add("pro_code3", m.pro_code3); add("pro_code4", m.pro_code4);
            add("pro_code5", m.pro_code5); add("pro_code6", m.pro_code6); add("pro_code7", m.pro_code7); add("pro_code8", m.pro_code8);
            add("pro_code9", m.pro_code9); add("pro_code10", m.pro_code10); add("pro_code11", m.pro_code11); add("pro_code12", m.pro_code12);
            add("pro_code13", m.pro_code13); add("pro_code14", m.pro_code14); add("pro_code15", m.pro_code15);
            add("purchase_tax", m.purchase_tax); add("sale_tax", m.sale_tax); add("price", m.price); add("sale_price", m.sale_price);
            add("base_price", m.base_price); add("base_price1", m.base_price1); add("base_price2", m.base_price2); add("base_price3", m.base_price3);
            add("base_price4", m.base_price4); add("base_price5", m.base_price5); add("base_price6", m.base_price6); add("base_price7", m.base_price7);
            add("base_price8", m.base_price8); add("tags_price", m.tags_price); add("vip_price", m.vip_price); add("vip_price2", m.vip_price2);
            add("vip_price3", m.vip_price3); add("vip_price4", m.vip_price4); add("vip_price5", m.vip_price5); add("scheme_price", m.scheme_price);
            add("sale_min_price", m.sale_min_price); add("branch_price", m.branch_price); add("base_sn_flag", m.base_sn_flag);
            add("change_price", m.change_price); add("en_gift", m.en_gift); add("item_stock", m.item_stock); add("item_day_clear", m.item_day_clear);
            add("status", m.status); add("en_dis", m.en_dis); add("vip_acc_flag", m.vip_acc_flag); add("promote_flag", m.promote_flag);
            add("try_flag", m.try_flag); add("stock_type", m.stock_type); add("dpfm_type", m.dpfm_type); add("return_rate", m.return_rate);
            add("vip_mark_percentage", m.vip_mark_percentage); add("code_order", m.code_order); add("year_no", m.year_no);
            add("season_no", m.season_no); add("fabric_no", m.fabric_no); add("lining_no", m.lining_no); add("item_level", m.item_level);
            add("model", m.model); add("safe_standard", m.safe_standard); add("exec_standard", m.exec_standard);
            add("price_property", m.price_property); add("age_id", m.age_id); add("size_group_id", m.size_group_id);
            add("color_group_id", m.color_group_id);
            return cols;
        }

        private static SqlParameter[] Clone(SqlParameter[] parameters)
        {
            // SqlParameter implements ICloneable explicitly, hence the cast. The copies let the
            // same values go to another command, since one SqlParameter can belong to only one
            // SqlParameterCollection.
            return parameters.Select(p => (SqlParameter)((ICloneable)p).Clone()).ToArray();
        }

        /// <summary>
        /// 商品的 sale_flag、combine_sta
        /// </summary>
        public DataTable GetItemStatus(string itemNo)
        {
            return DbHelperSQL.Query("select sale_flag, combine_sta from t_bd_item_info where item_no = @item_no",
                new SqlParameter("@item_no", (itemNo ?? "").Trim()));
        }

        /// <summary>
        /// 商品是否管库存（item_stock = '1'）
        /// </summary>
        public bool GetItemStock(string itemNo)
        {
            // Only a stored '1' counts, so a NULL item_stock gives false here.
            return DbHelperSQL.GetSingle("select count(1) from t_bd_item_info where item_no = @item_no and item_stock = '1'",
                new SqlParameter("@item_no", (itemNo ?? "").Trim())).TryInt() > 0;
        }

        /// <summary>
        /// 编码在 itemNos 中的商品，按编码排序
        /// </summary>
        public DataTable GetItemListByNos(string[] itemNos)
        {
            List<string> codes = new List<string>();
            // Blank entries are skipped and trimmed duplicates collapsed, so [" A1", "A1", ""]
            // queries A1 once.
            foreach (string itemNo in itemNos ?? new string[0])
            {
                if (!string.IsNullOrWhiteSpace(itemNo) && !codes.Contains(itemNo.Trim()))
                {
                    codes.Add(itemNo.Trim());
                }
            }
            // An empty list would make in () invalid, so a where 1 = 0 query returns the same
            // columns with no rows.
            if (codes.Count == 0)
            {
                return DbHelperSQL.Query("select item_no, item_name, price, item_clsno from t_bd_item_info where 1 = 0");
            }
            List<SqlParameter> parameters = new List<SqlParameter>();
            return DbHelperSQL.Query("select item_no, item_name, price, item_clsno from t_bd_item_info where item_no in (" +
                DALCodeList.InList(codes, "item", parameters) + ") order by item_no", parameters.ToArray());
        }

        /// <summary>
        /// 把各表（dbo 下的表）中文字列 column 及以别名存同一编码的列（款号：组合商品的 comb_item_no；往来单位：主供应商 main_supcust、
        /// 结算单的 sup_no）的值 oldValue 改为 newValue，在一个事务中完成，返回改动的行数；column 只能是 item_no、item_barcode 或 supcust_no
        /// </summary>
        public int UpdateRefTableData(string column, string oldValue, string newValue)
        {
            // Maps the requested column to every column name that holds the same code; an unknown
            // column returns 0 without touching the database.
            Dictionary<string, string[]> names = new Dictionary<string, string[]>
            {
                { "item_no", new[] { "item_no", "comb_item_no" } }, { "item_barcode", new[] { "item_barcode" } },
                { "supcust_no", new[] { "supcust_no", "main_supcust", "sup_no" } }
            };
            if (!names.ContainsKey(column))
            {
                return 0;
            }
            List<SqlParameter> parameters = new List<SqlParameter>();
            // information_schema lists every dbo base table, views excluded, that has one of those
            // columns with a character type, ordered by table and column.
            DataTable tables = DbHelperSQL.Query("select c.table_name, c.column_name from information_schema.columns c join information_schema.tables t " +
                "on t.table_schema = c.table_schema and t.table_name = c.table_name where c.table_schema = 'dbo' and c.column_name in (" +
                DALCodeList.InList(names[column].ToList(), "column", parameters) + ") " +
                "and t.table_type = 'BASE TABLE' and c.data_type in ('character varying', 'text', 'character', 'varchar', 'nvarchar', 'char', 'nchar') " +
                "order by c.table_name, c.column_name", parameters.ToArray());
            List<KeyValuePair<string, SqlParameter[]>> commands = new List<KeyValuePair<string, SqlParameter[]>>();
            foreach (DataRow row in tables.Rows)
            {
                string name = row["column_name"].ToString().Trim();
                // There is one update per table and column pair, each with its own new parameter
                // objects. All run in one transaction through ExecuteSqlTran, whose result is
                // returned.
                commands.Add(new KeyValuePair<string, SqlParameter[]>("update " + row["table_name"].ToString().Trim() + " set " + name + " = @new_value where " +
                    name + " = @old_value", new[] { new SqlParameter("@new_value", (newValue ?? "").Trim()), new SqlParameter("@old_value", (oldValue ?? "").Trim()) }));
            }
            // With no matching columns, nothing is sent and 0 is returned.
            return commands.Count == 0 ? 0 : DbHelperSQL.ExecuteSqlTran(commands);
        }

        /// <summary>
        /// 商品的是否管理库存 item_stock 与经营方式 item_sup_flag，商品不存在时没有行
        /// </summary>
        public DataTable GetStockFlags(string itemNo)
        {
            // A NULL item_stock is reported as '1' here, while GetItemStock counts only a stored
            // '1'.
            return DbHelperSQL.Query("select item_no, isnull(item_stock, '1') as item_stock, isnull(item_sup_flag, '') as item_sup_flag from t_bd_item_info " +
                "where item_no = @item_no", new SqlParameter("@item_no", (itemNo ?? "").Trim()));
        }

        /// <summary>
        /// 款号、自编码、品名或条码中含 value 的商品个数
        /// </summary>
        public int CountLike(string value)
        {
            // An empty value becomes "%%", which matches every item with a non-null item_no.
            object count = DbHelperSQL.GetSingle("select count(1) from t_bd_item_info i where i.item_no like @value or i.item_subno like @value " +
                "or i.item_name like @value or exists (select 1 from t_bd_item_barcode b where b.item_no = i.item_no and b.item_barcode like @value)",
                new SqlParameter("@value", "%" + (value ?? "").Trim() + "%"));
            return count.TryInt();
        }

        /// <summary>
        /// 条码列表中的条码（t_bd_item_barcode）及其商品、颜色、尺码、主供应商：item_no、item_name、item_barcode、color_id、color_name、
        /// size_id、size_name、unit_no、item_size、main_supcusts、main_supcust（供应商名称）、purchase_spec（为 0 时 1）、valid_price（进价）、sale_price
        /// </summary>
        public DataTable SelectItemBarcodes(List<string> barcodes)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // A null or empty list is replaced by one empty code so the in list stays valid; it
            // then only finds barcodes equal to ''.
            List<string> codes = barcodes == null || barcodes.Count == 0 ? new List<string> { "" } : barcodes;
            // A NULL or 0 purchase_spec becomes 1. The inner join drops barcodes without an item,
            // and the supplier join only accepts supcust_flag 'S'.
            return DbHelperSQL.Query("select i.item_no, i.item_name, b.item_barcode, b.color_id, c.color_name, b.size_id, z.size_name, i.unit_no, i.item_size, " +
                "isnull(i.main_supcust, '') as main_supcusts, isnull(s.sup_name, '') as main_supcust, " +
                "case when isnull(i.purchase_spec, 0) = 0 then 1 else i.purchase_spec end as purchase_spec, isnull(i.price, 0) as valid_price, " +
                "isnull(i.sale_price, 0) as sale_price from t_bd_item_barcode b inner join t_bd_item_info i on i.item_no = b.item_no " +
                "left join t_bd_supcust_info s on s.supcust_no = i.main_supcust and s.supcust_flag = 'S' left join t_bd_color_code c on c.color_id = b.color_id " +
                "left join t_bd_size_code z on z.size_id = b.size_id where b.item_barcode in (" + DALCodeList.InList(codes, "barcode", parameters) + ") " +
                "order by b.item_no, b.item_barcode", parameters.ToArray());
        }
    }
}
