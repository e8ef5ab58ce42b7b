using System.Data.SqlClient;
using System.Collections.Generic;
using System.Data;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.Common;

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
        /// 商品的 sale_flag、combine_sta
        /// </summary>
        public DataTable GetItemStatus(string itemNo)
        {
            return DbHelperSQL.Query("select sale_flag, combine_sta from t_bd_item_info where item_no = @item_no",
                new SqlParameter("@item_no", (itemNo ?? "").Trim()));
        }

        /// <summary>
        /// 编码是否为已有商品的编码（t_bd_item_info）
        /// </summary>
        public bool Exists(string itemNo)
        {
            return DbHelperSQL.GetSingle("select count(1) from t_bd_item_info where item_no = @item_no",
                new SqlParameter("@item_no", (itemNo ?? "").Trim())).TryInt() > 0;
        }

        /// <summary>
        /// 商品是否管库存（item_stock = '1'）
        /// </summary>
        public bool GetItemStock(string itemNo)
        {
            return DbHelperSQL.GetSingle("select count(1) from t_bd_item_info where item_no = @item_no and item_stock = '1'",
                new SqlParameter("@item_no", (itemNo ?? "").Trim())).TryInt() > 0;
        }

        /// <summary>
        /// 商品名称、售价（门店的分店售价优先）与进价
        /// </summary>
        public DataTable GetItemInfoForPromote(string itemNo, string branchNo)
        {
            return DbHelperSQL.Query("select i.item_no, i.item_name, isnull(p.sale_price, i.sale_price) as sale_price, isnull(p.price, i.price) as price " +
                "from t_bd_item_info i left join t_pc_branch_price p on p.item_no = i.item_no and p.branch_no = @branch_no where i.item_no = @item_no",
                new SqlParameter("@item_no", (itemNo ?? "").Trim()), new SqlParameter("@branch_no", (branchNo ?? "").Trim()));
        }

        /// <summary>
        /// 商品停售（sale_flag 1）、淘汰（2），或在门店的分店价格上为淘汰（2）
        /// </summary>
        public bool GetItemStatusByBranch(string itemNo, string branchNo)
        {
            return DbHelperSQL.GetSingle("select count(1) from t_bd_item_info i left join t_pc_branch_price p on p.item_no = i.item_no and p.branch_no = @branch_no " +
                "where i.item_no = @item_no and (i.sale_flag in ('1', '2') or p.sale_flag = '2')",
                new SqlParameter("@item_no", (itemNo ?? "").Trim()), new SqlParameter("@branch_no", (branchNo ?? "").Trim())).TryInt() > 0;
        }
    }
}
