using System.Data.SqlClient;
using System.Collections.Generic;
using System.Data;
using EVMETOR.ISHOP4.MODEL;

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
            return DbHelperSQL.QueryPaging(sql, where.ByBarcode ? "item_no, item_barcode" : "item_no", page, parameters.ToArray());
        }

        /// <summary>
        /// 选择商品的全部行（不分页），列同 SelectItemList，按款号
        /// </summary>
        public DataTable SelectItemAll(ItemSelectWhere where)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            string sql = ItemListSql(where, parameters);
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
            if (!string.IsNullOrEmpty(branchNo))
            {
                stockWhere = " and k.branch_no = @branch_no";
                parameters.Add(new SqlParameter("@branch_no", branchNo.Trim()));
            }
            return DbHelperSQL.Query("select b.item_barcode, b.color_id as color_code, c.color_name, b.size_id as size_code, s.size_name, " +
                "isnull((select sum(k.stock_qty) from t_im_barcode_stock k where k.item_no = b.item_no and k.item_barcode = b.item_barcode" + stockWhere + "), 0) as stock_qty " +
                "from t_bd_item_barcode b left join t_bd_color_code c on c.color_id = b.color_id left join t_bd_size_code s on s.size_id = b.size_id " +
                "where b.item_no = @item_no order by b.color_id, isnull(s.sort_no, 0), b.size_id", parameters.ToArray());
        }

        private static string ItemListSql(ItemSelectWhere where, List<SqlParameter> parameters)
        {
            string sql;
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
            parameters.Add(new SqlParameter("@branch_no", (where.BranchNo ?? "").Trim()));

            sql += ClsWhere(where.ClsNo, parameters);
            sql += BrandWhere(where.BrandNo, parameters);
            if (!string.IsNullOrEmpty(where.SupcustNo))
            {
                sql += SupplierWhere("@supcust_no", where.SupcustNo, parameters);
            }
            if (!string.IsNullOrEmpty(where.SupNo))
            {
                sql += SupplierWhere("@sup_no", where.SupNo, parameters);
            }
            if (!string.IsNullOrEmpty(where.AnyNo))
            {
                sql += " and (charindex(@any_no, i.item_clsno) = 1 or i.item_brand = @any_no or i.main_supcust = @any_no)";
                parameters.Add(new SqlParameter("@any_no", where.AnyNo.Trim()));
            }
            if (!string.IsNullOrEmpty(where.Query))
            {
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
            if (text.StartsWith("("))
            {
                List<string> codes = DALCodeList.Parse(text);
                return codes == null ? " and 1 = 0" : " and i.item_brand in (" + DALCodeList.InList(codes, "brand", parameters) + ")";
            }
            parameters.Add(new SqlParameter("@brand_no", text));
            return " and (i.item_brand = @brand_no or i.item_brand in (select r.item_brand from t_bd_item_brand r where r.brand_parent = @brand_no))";
        }

        /// <summary>
        /// 供应商条件：主供应商，或供应商商品（t_bd_supcust_item）中有此商品
        /// </summary>
        private static string SupplierWhere(string name, string supNo, List<SqlParameter> parameters)
        {
            parameters.Add(new SqlParameter(name, supNo.Trim()));
            return " and (i.main_supcust = " + name + " or exists (select 1 from t_bd_supcust_item u where u.item_no = i.item_no and u.supcust_no = " + name + " and u.supcust_flag = 'S'))";
        }

        /// <summary>
        /// 全部商品档案，按款号
        /// </summary>
        public DataTable Select()
        {
            return DbHelperSQL.Query("select * from t_bd_item_info order by item_no");
        }

        /// <summary>
        /// 款号或条码是否已是商品（款号相同，或商品条码相同）
        /// </summary>
        public bool ExistsBar(string itemNo)
        {
            object obj = DbHelperSQL.GetSingle("select count(1) from t_bd_item_info where item_no = @item_no", new SqlParameter("@item_no", (itemNo ?? "").Trim()));
            if (obj != null && System.Convert.ToInt32(obj) > 0)
            {
                return true;
            }
            obj = DbHelperSQL.GetSingle("select count(1) from t_bd_item_barcode where item_barcode = @item_no", new SqlParameter("@item_no", (itemNo ?? "").Trim()));
            return obj != null && System.Convert.ToInt32(obj) > 0;
        }

        /// <summary>
        /// 品名（column 为 item_name）或自编码（item_subno）为 value 的商品是否存在，款号为 exceptItemNo 的商品除外（空为不除外）
        /// </summary>
        public bool ItemColumnExists(string column, string value, string exceptItemNo)
        {
            string name = column == "item_name" ? "item_name" : "item_subno";
            object obj = DbHelperSQL.GetSingle("select count(1) from t_bd_item_info where " + name + " = @value and item_no <> @except_no",
                new SqlParameter("@value", (value ?? "").Trim()), new SqlParameter("@except_no", (exceptItemNo ?? "").Trim()));
            return obj != null && System.Convert.ToInt32(obj) > 0;
        }

        /// <summary>
        /// 一个商品：商品档案各列，加主供应商名 sup_name；没有时为空表
        /// </summary>
        public DataTable GetItemInfoByItem(string itemNo)
        {
            return DbHelperSQL.Query("select i.*, s.sup_name from t_bd_item_info i " +
                "left join t_bd_supcust_info s on s.supcust_no = i.main_supcust and s.supcust_flag = 'S' where i.item_no = @item_no",
                new SqlParameter("@item_no", (itemNo ?? "").Trim()));
        }

        /// <summary>
        /// 类别 clsNo 及其下级类别（编码以它开头）中最长的编码长度，没有时为 0
        /// </summary>
        public int GetClslong(string clsNo)
        {
            object obj = DbHelperSQL.GetSingle("select max(len(item_clsno)) from t_bd_item_cls where charindex(@cls_no, item_clsno) = 1",
                new SqlParameter("@cls_no", (clsNo ?? "").Trim()));
            return obj == null ? 0 : System.Convert.ToInt32(obj);
        }

        /// <summary>
        /// 商品类型（combine_sta），商品不存在时为空串
        /// </summary>
        public string GetItemType(string itemNo)
        {
            object obj = DbHelperSQL.GetSingle("select combine_sta from t_bd_item_info where item_no = @item_no", new SqlParameter("@item_no", (itemNo ?? "").Trim()));
            return obj == null ? "" : obj.ToString().Trim();
        }

        /// <summary>
        /// 以 prefix 开头、长度为 length 的款号（column 为 item_no，含新品申请的款号）或自编码（item_subno）
        /// </summary>
        public DataTable SelectCodes(string column, string prefix, int length)
        {
            SqlParameter[] parameters = { new SqlParameter("@prefix", prefix ?? ""), new SqlParameter("@length", length) };
            if (column == "item_no")
            {
                return DbHelperSQL.Query("select item_no as code from t_bd_item_info where charindex(@prefix, item_no) = 1 and len(item_no) = @length " +
                    "union select item_no from t_bd_appitem_info where charindex(@prefix, item_no) = 1 and len(item_no) = @length", parameters);
            }
            return DbHelperSQL.Query("select item_subno as code from t_bd_item_info where charindex(@prefix, item_subno) = 1 and len(item_subno) = @length", parameters);
        }

        /// <summary>
        /// 促销用的商品信息：item_no、item_name、item_subno、unit_no、item_clsno、item_brand、measure_flag、
        /// price（进价）、sale_price（零售价），分店价格表有该分店的价格时取分店价；商品不存在时没有行
        /// </summary>
        public DataTable GetItemInfoForPromote(string itemNo, string branchNo)
        {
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
            return DbHelperSQL.Query("select i.item_no, coalesce(p.sale_flag, i.sale_flag, '0') as sale_flag " +
                "from t_bd_item_info i left join t_pc_branch_price p on p.item_no = i.item_no and p.branch_no = @branch_no where i.item_no = @item_no",
                new SqlParameter("@branch_no", (branchNo ?? "").Trim()), new SqlParameter("@item_no", (itemNo ?? "").Trim()));
        }

        /// <summary>
        /// 条码所属商品的经营状态 sale_flag（商品档案），条码不存在时没有行
        /// </summary>
        public DataTable GetItemBarcodeStatus(string barcode)
        {
            return DbHelperSQL.Query("select i.item_no, isnull(i.sale_flag, '0') as sale_flag from t_bd_item_barcode b join t_bd_item_info i on i.item_no = b.item_no " +
                "where b.item_barcode = @barcode", new SqlParameter("@barcode", (barcode ?? "").Trim()));
        }

        /// <summary>
        /// 按款号、自编码或条码找商品：款号、自编码、条码依次精确匹配，返回找到的款号（可能多个）
        /// </summary>
        public List<string> FindItemNos(string key)
        {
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
                if (list.Count > 0)
                {
                    break;
                }
            }
            return list;
        }
    }
}
