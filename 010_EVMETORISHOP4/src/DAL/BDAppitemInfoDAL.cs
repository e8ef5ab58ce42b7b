/*
 * Stores new-item applications and turns an approved one into an item record. Insert and Update
 * build their SQL from the AppColumns list and read each value by reflection from the model
 * property with the same name; both replace the application's subcodes. Approve copies the
 * application into the item table through the ItemColumns mapping. Only when that insert writes a
 * row does it copy subcodes, record the main supplier, create branch prices through other DAL
 * classes and mark the application approved. SelectAppList pages applications, optionally joined
 * by union with items that have no application, and uses ListWhere to build the same filters for
 * both halves.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 新品申请（t_bd_appitem_info，申请的子码在 t_bd_item_barcode_request）：审核时转为商品档案（t_bd_item_info、t_bd_item_barcode）
    /// </summary>
    public class BDAppitemInfoDAL
    {
        /// <summary>
        /// 申请单可写的列（与 t_bd_appitem_info 的模型属性同名；子码另存）
        /// </summary>
        private static readonly string[] AppColumns =
        {
            "item_subno", "item_name", "item_subname", "item_rem", "item_clsno", "item_brand", "item_sup_flag", "sup_ly_rate",
            "main_supcust", "unit_no", "item_picture", "combine_sta", "po_cycle", "vip_acc_num", "measure_flag", "sale_flag",
            "item_supcust", "memo", "valid_days", "item_size", "product_area", "purchase_spec", "build_date", "newprod_tiem",
            "oper_id", "modify_date", "modify_oper_id", "code_order", "year_no", "season_no", "fabric_no", "lining_no",
            "item_level", "model", "safe_standard", "exec_standard", "price_property", "age_id", "size_group_id", "color_group_id",
            "purchase_tax", "sale_tax", "price", "sale_price", "base_price", "base_price1", "base_price2", "base_price3",
            "base_price4", "base_price5", "base_price6", "base_price7", "base_price8", "vip_price", "vip_price2", "vip_price3",
            "vip_price4", "vip_price5", "scheme_price", "sale_min_price", "branch_price", "change_price", "en_gift", "item_stock",
            "status", "en_dis", "vip_acc_flag", "promote_flag", "dpfm_type", "return_rate", "pro_code1", "pro_code2", "pro_code3",
            "pro_code4", "pro_code5", "pro_code6", "pro_code7", "pro_code8", "pro_code9", "pro_code10", "pro_code11", "pro_code12",
            "pro_code13", "pro_code14", "pro_code15", "app_branch_no"
        };

        /// <summary>
        /// 审核时申请单各列写入商品档案的列（商品列 = 申请单列的表达式，a 为申请单，b 为品牌）
        /// </summary>
        private static readonly string[,] ItemColumns =
        {
            { "item_no", "a.item_no" }, { "item_subno", "a.item_subno" }, { "item_name", "a.item_name" },
            { "item_subname", "a.item_subname" }, { "item_clsno", "a.item_clsno" }, { "item_brand", "a.item_brand" },
            { "item_brandname", "b.item_brandname" }, { "unit_no", "a.unit_no" }, { "item_size", "a.item_size" },
            { "price", "isnull(a.price, 0)" }, { "base_price", "isnull(a.base_price, 0)" }, { "sale_price", "a.sale_price" },
            { "vip_price", "a.vip_price" }, { "combine_sta", "a.combine_sta" }, { "measure_flag", "a.measure_flag" },
            { "status", "a.status" }, { "sale_flag", "a.sale_flag" }, { "po_cycle", "a.po_cycle" }, { "en_gift", "a.en_gift" },
            { "change_price", "a.change_price" }, { "en_dis", "a.en_dis" }, { "branch_price", "a.branch_price" },
            { "purchase_tax", "a.purchase_tax" }, { "sale_tax", "a.sale_tax" }, { "purchase_spec", "a.purchase_spec" },
            { "item_supcust", "a.item_supcust" }, { "main_supcust", "a.main_supcust" }, { "item_sup_flag", "a.item_sup_flag" },
            { "sup_rate", "a.sup_ly_rate" }, { "item_stock", "a.item_stock" }, { "build_date", "a.build_date" },
            { "modify_date", "a.modify_date" }, { "item_rem", "a.item_rem" }, { "sale_min_price", "a.sale_min_price" },
            { "vip_acc_flag", "a.vip_acc_flag" }, { "vip_acc_num", "a.vip_acc_num" }, { "dpfm_type", "a.dpfm_type" },
            { "return_rate", "a.return_rate" }, { "pro_code1", "a.pro_code1" }, { "pro_code2", "a.pro_code2" },
            { "pro_code3", "a.pro_code3" }, { "pro_code4", "a.pro_code4" }, { "pro_code5", "a.pro_code5" },
            { "pro_code6", "a.pro_code6" }, { "pro_code7", "a.pro_code7" }, { "pro_code8", "a.pro_code8" },
            { "pro_code9", "a.pro_code9" }, { "pro_code10", "a.pro_code10" }, { "pro_code11", "a.pro_code11" },
            { "pro_code12", "a.pro_code12" }, { "pro_code13", "a.pro_code13" }, { "pro_code14", "a.pro_code14" },
            { "pro_code15", "a.pro_code15" }, { "scheme_price", "a.scheme_price" }, { "vip_price2", "a.vip_price2" },
            { "vip_price3", "a.vip_price3" }, { "vip_price4", "a.vip_price4" }, { "vip_price5", "a.vip_price5" },
            { "valid_days", "a.valid_days" }, { "product_area", "a.product_area" }, { "memo", "a.memo" },
            { "item_picture", "a.item_picture" }, { "base_price1", "a.base_price1" }, { "base_price2", "a.base_price2" },
            { "base_price3", "a.base_price3" }, { "base_price4", "a.base_price4" }, { "base_price5", "a.base_price5" },
            { "base_price6", "a.base_price6" }, { "base_price7", "a.base_price7" }, { "base_price8", "a.base_price8" },
            { "new_oper_id", "a.oper_id" }, { "modify_oper_id", "a.modify_oper_id" }, { "fabric_no", "a.fabric_no" },
            { "lining_no", "a.lining_no" }, { "newprod_tiem", "a.newprod_tiem" }, { "season_no", "a.season_no" },
            { "year_no", "a.year_no" }, { "price_property", "a.price_property" }, { "code_order", "a.code_order" },
            { "safe_standard", "a.safe_standard" }, { "exec_standard", "a.exec_standard" }, { "model", "a.model" },
            { "item_level", "a.item_level" }, { "size_group_id", "a.size_group_id" }, { "color_group_id", "a.color_group_id" },
            { "promote_flag", "a.promote_flag" }, { "age_id", "a.age_id" }
        };

        /// <summary>
        /// 一张申请单：申请单各列，加类别名 item_clsname、品牌名 brand_name、供应商名 supcust_name、面料名 fabric_name、里料名 lining_name
        /// </summary>
        public DataTable SelectOrderMessage(string itemNo)
        {
            // Left joins keep the application even when its class, brand, supplier, fabric or
            // lining code has no match; that name is then null. The supplier join matches only
            // rows with supcust_flag 'S'. A null item number is searched as an empty string.
            return DbHelperSQL.Query("select a.*, c.item_clsname, b.item_brandname as brand_name, s.sup_name as supcust_name, " +
                "f.fabric_name, l.lining_name from t_bd_appitem_info a " +
                "left join t_bd_item_cls c on c.item_clsno = a.item_clsno " +
                "left join t_bd_item_brand b on b.item_brand = a.item_brand " +
                "left join t_bd_supcust_info s on s.supcust_no = a.main_supcust and s.supcust_flag = 'S' " +
                "left join t_bd_fabric_code f on f.fabric_id = a.fabric_no " +
                "left join t_bd_lining_code l on l.lining_id = a.lining_no " +
                "where a.item_no = @item_no", new SqlParameter("@item_no", (itemNo ?? "").Trim()));
        }

        /// <summary>
        /// 新增申请单（未审核）及其子码，返回申请单的影响行数
        /// </summary>
        public int Insert(t_bd_appitem_info model, string itemNo)
        {
            // Parameters makes one parameter per AppColumns entry. @item_no is added here because
            // item_no is not in that list. itemNo must not be null, since it is trimmed without a
            // null check.
            List<SqlParameter> parameters = Parameters(model);
            parameters.Add(new SqlParameter("@item_no", itemNo.Trim()));
            // The column list and the value list come from AppColumns in the same order, so each
            // column lines up with its parameter. The start reads "(item_no, approve_flag,
            // item_subno, ..." against "values (@item_no, '0', @item_subno, ...". New applications
            // start with approve_flag '0'.
            int rows = DbHelperSQL.ExecuteSql("insert into t_bd_appitem_info (item_no, approve_flag, " + string.Join(", ", AppColumns) +
                ") values (@item_no, '0', @" + string.Join(", @", AppColumns) + ")", parameters.ToArray());
            // SaveSubcodes first deletes any request rows for this item number, so the model's
            // subcodes become the whole set.
            SaveSubcodes(model, itemNo);
            return rows;
        }

        /// <summary>
        /// 修改申请单；有子码时以之替换原子码。返回申请单的影响行数
        /// </summary>
        public int Update(t_bd_appitem_info model, string itemNo)
        {
            List<SqlParameter> parameters = Parameters(model);
            parameters.Add(new SqlParameter("@item_no", itemNo.Trim()));
            // Builds "column = @column" for every AppColumns entry, so every column is
            // overwritten, and properties the model leaves null are written as NULL.
            List<string> sets = new List<string>();
            foreach (string column in AppColumns)
            {
                sets.Add(column + " = @" + column);
            }
            int rows = DbHelperSQL.ExecuteSql("update t_bd_appitem_info set " + string.Join(", ", sets) + " where item_no = @item_no", parameters.ToArray());
            // An empty subcode list keeps the existing request rows instead of deleting them.
            // Insert, by contrast, calls SaveSubcodes in every case.
            if (model.subcodes.Count > 0)
            {
                SaveSubcodes(model, itemNo);
            }
            return rows;
        }

        /// <summary>
        /// 款号或条码是否已有申请单（款号相同，或申请的子码相同）
        /// </summary>
        public bool ExistsBar(string itemNo)
        {
            // The application table is checked by item number first. The requested subcodes are
            // searched, with the same input compared to item_barcode, only when no application
            // matched.
            object obj = DbHelperSQL.GetSingle("select count(1) from t_bd_appitem_info where item_no = @item_no", new SqlParameter("@item_no", (itemNo ?? "").Trim()));
            // A null scalar counts as no match.
            if (obj != null && Convert.ToInt32(obj) > 0)
            {
                return true;
            }
            obj = DbHelperSQL.GetSingle("select count(1) from t_bd_item_barcode_request where item_barcode = @item_no", new SqlParameter("@item_no", (itemNo ?? "").Trim()));
            return obj != null && Convert.ToInt32(obj) > 0;
        }

        /// <summary>
        /// 申请单的审核状态（approve_flag），没有申请单时为 null
        /// </summary>
        public string GetApproveFlag(string itemNo)
        {
            // isnull turns a missing flag into '0', so an application with no flag reads as
            // unapproved. null is returned only when there is no row at all.
            DataTable dt = DbHelperSQL.Query("select isnull(approve_flag, '0') as approve_flag from t_bd_appitem_info where item_no = @item_no",
                new SqlParameter("@item_no", (itemNo ?? "").Trim()));
            return dt.Rows.Count == 0 ? null : dt.Rows[0]["approve_flag"].ToString().Trim();
        }

        /// <summary>
        /// 删除申请单及其子码，返回申请单的影响行数
        /// </summary>
        public int Delete(string itemNo)
        {
            SqlParameter parameter = new SqlParameter("@item_no", (itemNo ?? "").Trim());
            // Subcodes are deleted first. The returned count is from the application delete alone,
            // so it is 0 when no application existed even if request rows were removed.
            DbHelperSQL.ExecuteSql("delete from t_bd_item_barcode_request where item_no = @item_no", parameter);
            return DbHelperSQL.ExecuteSql("delete from t_bd_appitem_info where item_no = @item_no", new SqlParameter("@item_no", (itemNo ?? "").Trim()));
        }

        /// <summary>
        /// 审核一张未审核的申请单：写入商品档案（品牌名取品牌表），申请的子码写入商品条码，主供应商写入商品的供应商，
        /// 各机构的分店价格同新增商品，申请单置为已审核。
        /// 返回写入商品档案的行数（申请单不存在、已审核或款号已是商品时为 0，什么也不写）
        /// </summary>
        public int Approve(string itemNo)
        {
            // Splits ItemColumns into item-table column names and source expressions in the same
            // order, so position i in both lists belongs to the same pair. For example, the pair
            // {"sup_rate", "a.sup_ly_rate"} puts sup_rate in the column list and a.sup_ly_rate at
            // the same place in the select list.
            List<string> columns = new List<string>();
            List<string> values = new List<string>();
            for (int i = 0; i < ItemColumns.GetLength(0); i++)
            {
                columns.Add(ItemColumns[i, 0]);
                values.Add(ItemColumns[i, 1]);
            }
            // One insert-select does both the copy and the guards. The application must exist, its
            // approve_flag must not be '1' (a null flag counts as '0'), and the item number must
            // not already be in t_bd_item_info. If any guard fails, rows is 0. The brand join
            // supplies item_brandname, which is null when the brand has no match.
            int rows = DbHelperSQL.ExecuteSql("insert into t_bd_item_info (" + string.Join(", ", columns) + ") select " + string.Join(", ", values) +
                " from t_bd_appitem_info a left join t_bd_item_brand b on b.item_brand = a.item_brand " +
                "where a.item_no = @item_no and isnull(a.approve_flag, '0') <> '1' " +
                "and not exists (select 1 from t_bd_item_info i where i.item_no = a.item_no)", new SqlParameter("@item_no", itemNo.Trim()));
            // Every later step depends on the insert. When it wrote no row, nothing else is
            // written and the application keeps its flag.
            if (rows > 0)
            {
                // Copies the requested subcodes, skipping any barcode the item already has in
                // t_bd_item_barcode.
                DbHelperSQL.ExecuteSql("insert into t_bd_item_barcode (item_no, item_barcode, color_id, size_id, modify_date) " +
                    "select r.item_no, r.item_barcode, r.color_id, r.size_id, r.modify_date from t_bd_item_barcode_request r " +
                    "where r.item_no = @item_no and not exists (select 1 from t_bd_item_barcode x where x.item_no = r.item_no and x.item_barcode = r.item_barcode)",
                    new SqlParameter("@item_no", itemNo.Trim()));
                // The main supplier is read back from the item row that was just written; a
                // missing row is passed to SaveItemSups as null.
                object mainSup = DbHelperSQL.GetSingle("select main_supcust from t_bd_item_info where item_no = @item_no", new SqlParameter("@item_no", itemNo.Trim()));
                new BDSupcustItemDAL().SaveItemSups(itemNo.Trim(), mainSup == null ? null : mainSup.ToString(), null);
                // The model passed for branch prices has only item_no set.
                new BDItemInfoDAL().InsertBranchPrice(new t_bd_item_info { item_no = itemNo.Trim() });
                // The approved flag is set last, after the item, subcodes, supplier and prices
                // have been written.
                DbHelperSQL.ExecuteSql("update t_bd_appitem_info set approve_flag = '1' where item_no = @item_no", new SqlParameter("@item_no", itemNo.Trim()));
            }
            return rows;
        }

        /// <summary>
        /// 新品申请列表（分页）：item_no、item_subno、item_name、item_clsno、item_clsname、item_brand、item_brandname、main_supcust、
        /// sup_name、unit_no、price、sale_price、app_branch_no、approve_flag、oper_id、build_date，
        /// isnews（"1" 未审核的申请，可打开修改；"0" 已审核的申请或商品档案的商品）。withItems 时并上没有申请单的商品档案
        /// </summary>
        /// <param name="query">关键字：款号、自编码、品名、助记码或子码；preciseMatch 为等于，否则为含有</param>
        /// <param name="supNo">主供应商，空为不限</param>
        /// <param name="clsNo">类别（含下级类别），空为不限</param>
        /// <param name="brandNo">品牌（含下级品牌），空为不限</param>
        /// <param name="dataGrantType">数据权限类型："0" 按类别（clsDataGrant），"1" 按品牌（brandDataGrant），其他不限</param>
        /// <param name="loginBranchNo">登录机构：总部（0000）看全部申请，其他机构只看本机构的申请</param>
        public PagingBase SelectAppList(string query, string supNo, string clsNo, string brandNo, string dataGrantType, string clsDataGrant,
            string brandDataGrant, string loginBranchNo, PagingBase page, bool preciseMatch, bool withItems)
        {
            // The application half and the item half of the union share one parameter list, so
            // their parameter names must differ.
            List<SqlParameter> parameters = new List<SqlParameter>();
            // Application half: alias a, subcodes from the request table, and no suffix on
            // parameter names.
            string where = ListWhere("a", "t_bd_item_barcode_request", "", query, supNo, clsNo, brandNo, dataGrantType, clsDataGrant, brandDataGrant, preciseMatch, parameters);
            // An empty login branch or branch "0000" sees applications from every branch; any
            // other branch sees only its own app_branch_no. This restriction is added to the
            // application half only, not to the item half.
            if (!string.IsNullOrEmpty(loginBranchNo) && loginBranchNo.Trim() != "0000")
            {
                where += " and a.app_branch_no = @login_branch";
                parameters.Add(new SqlParameter("@login_branch", loginBranchNo.Trim()));
            }
            // isnews is '1' only for unapproved applications, and a null approve_flag is shown as
            // '0'. "where 1 = 1" lets every filter from ListWhere begin with " and ".
            string sql = "select a.item_no, a.item_subno, a.item_name, a.item_clsno, c.item_clsname, a.item_brand, b.item_brandname, a.main_supcust, " +
                "s.sup_name, a.unit_no, a.price, a.sale_price, a.app_branch_no, isnull(a.approve_flag, '0') as approve_flag, a.oper_id, a.build_date, " +
                "case when isnull(a.approve_flag, '0') = '1' then '0' else '1' end as isnews from t_bd_appitem_info a " +
                "left join t_bd_item_cls c on c.item_clsno = a.item_clsno left join t_bd_item_brand b on b.item_brand = a.item_brand " +
                "left join t_bd_supcust_info s on s.supcust_no = a.main_supcust and s.supcust_flag = 'S' where 1 = 1" + where;
            if (withItems)
            {
                // Item half: alias i, the live barcode table and suffix _i, so its parameters (for
                // example @query_i) do not clash with the application half's @query.
                string itemWhere = ListWhere("i", "t_bd_item_barcode", "_i", query, supNo, clsNo, brandNo, dataGrantType, clsDataGrant, brandDataGrant, preciseMatch, parameters);
                // This select must match the first one in number and order of columns for union
                // all. Columns that exist only on applications are filled with empty strings, and
                // isnews is '0'. Items that already have an application are left out, so no item
                // number appears in both halves.
                sql += " union all select i.item_no, i.item_subno, i.item_name, i.item_clsno, c.item_clsname, i.item_brand, b.item_brandname, i.main_supcust, " +
                    "s.sup_name, i.unit_no, i.price, i.sale_price, '' as app_branch_no, '' as approve_flag, i.new_oper_id as oper_id, i.build_date, " +
                    "'0' as isnews from t_bd_item_info i " +
                    "left join t_bd_item_cls c on c.item_clsno = i.item_clsno left join t_bd_item_brand b on b.item_brand = i.item_brand " +
                    "left join t_bd_supcust_info s on s.supcust_no = i.main_supcust and s.supcust_flag = 'S' " +
                    "where not exists (select 1 from t_bd_appitem_info x where x.item_no = i.item_no)" + itemWhere;
            }
            return DbHelperSQL.QueryPaging(sql, "item_no", page, parameters.ToArray());
        }

        /// <summary>
        /// 列表的查询条件（alias 为申请单或商品表的别名，barcodeTable 为其子码表，参数名都加上 suffix）
        /// </summary>
        private static string ListWhere(string alias, string barcodeTable, string suffix, string query, string supNo, string clsNo, string brandNo, string dataGrantType,
            string clsDataGrant, string brandDataGrant, bool preciseMatch, List<SqlParameter> parameters)
        {
            // Each filter is added only when its input is non-empty, and each begins with " and ".
            // An empty result therefore leaves the caller's where clause as it was.
            string where = "";
            if (!string.IsNullOrEmpty(query))
            {
                // preciseMatch picks "=" with the trimmed query. Otherwise "like" is used with the
                // query wrapped in %, so "abc" becomes "%abc%". The query is matched against item
                // number, subcode, name, item_rem and any barcode of the item in barcodeTable.
                string op = preciseMatch ? " = " : " like ";
                where += " and (" + alias + ".item_no" + op + "@query" + suffix + " or " + alias + ".item_subno" + op + "@query" + suffix + " or " + alias + ".item_name" + op + "@query" + suffix + " or " +
                    alias + ".item_rem" + op + "@query" + suffix + " or exists (select 1 from " + barcodeTable + " q where q.item_no = " + alias + ".item_no and q.item_barcode" + op + "@query" + suffix + "))";
                parameters.Add(new SqlParameter("@query" + suffix, preciseMatch ? query.Trim() : "%" + query.Trim() + "%"));
            }
            if (!string.IsNullOrEmpty(supNo))
            {
                where += " and " + alias + ".main_supcust = @sup_no" + suffix;
                parameters.Add(new SqlParameter("@sup_no" + suffix, supNo.Trim()));
            }
            // charindex(...) = 1 means the item class starts with clsNo, so lower classes are
            // included: clsNo "01" matches "0102".
            if (!string.IsNullOrEmpty(clsNo))
            {
                where += " and charindex(@cls_no" + suffix + ", " + alias + ".item_clsno) = 1";
                parameters.Add(new SqlParameter("@cls_no" + suffix, clsNo.Trim()));
            }
            // Matches the brand itself or a brand whose brand_parent is that brand; only one level
            // below is included.
            if (!string.IsNullOrEmpty(brandNo))
            {
                where += " and (" + alias + ".item_brand = @brand_no" + suffix + " or " + alias + ".item_brand in (select r.item_brand from t_bd_item_brand r where r.brand_parent = @brand_no" + suffix + "))";
                parameters.Add(new SqlParameter("@brand_no" + suffix, brandNo.Trim()));
            }
            // Class grants become one prefix test per granted code, joined with "or" and using
            // numbered parameters. Grants "01,03" give "(charindex(@grant_cls0, a.item_clsno) = 1
            // or charindex(@grant_cls1, a.item_clsno) = 1)". A null list from DALCodeList.Parse
            // adds no condition.
            if (dataGrantType == "0")
            {
                List<string> classes = DALCodeList.Parse(clsDataGrant);
                if (classes != null)
                {
                    List<string> terms = new List<string>();
                    for (int i = 0; i < classes.Count; i++)
                    {
                        terms.Add("charindex(@grant_cls" + i + suffix + ", " + alias + ".item_clsno) = 1");
                        parameters.Add(new SqlParameter("@grant_cls" + i + suffix, classes[i]));
                    }
                    where += " and (" + string.Join(" or ", terms) + ")";
                }
            }
            else if (dataGrantType == "1")
            {
                // Brand grants are an exact in-list. DALCodeList.InList makes the placeholders and
                // adds their parameters to the shared list under the prefix grant_brand plus the
                // suffix. A null list adds no condition.
                List<string> brands = DALCodeList.Parse(brandDataGrant);
                if (brands != null)
                {
                    where += " and " + alias + ".item_brand in (" + DALCodeList.InList(brands, "grant_brand" + suffix, parameters) + ")";
                }
            }
            return where;
        }

        /// <summary>
        /// 以模型的子码替换申请单的子码（t_bd_item_barcode_request）
        /// </summary>
        private static void SaveSubcodes(t_bd_appitem_info model, string itemNo)
        {
            // All request rows for the item are deleted first, so the model's list replaces them
            // entirely.
            DbHelperSQL.ExecuteSql("delete from t_bd_item_barcode_request where item_no = @item_no", new SqlParameter("@item_no", itemNo.Trim()));
            foreach (t_bd_item_barcode code in model.subcodes)
            {
                // One insert per subcode. The model's color_code and size_code fill color_id and
                // size_id. A null color, size or date is stored as NULL, while a null barcode is
                // stored as an empty string.
                DbHelperSQL.ExecuteSql("insert into t_bd_item_barcode_request (item_no, item_barcode, color_id, size_id, modify_date) " +
                    "values (@item_no, @item_barcode, @color_id, @size_id, @modify_date)",
                    new SqlParameter("@item_no", itemNo.Trim()),
                    new SqlParameter("@item_barcode", (code.item_barcode ?? "").Trim()),
                    new SqlParameter("@color_id", (object)code.color_code ?? DBNull.Value),
                    new SqlParameter("@size_id", (object)code.size_code ?? DBNull.Value),
                    new SqlParameter("@modify_date", (object)code.modify_date ?? DBNull.Value));
            }
        }

        /// <summary>
        /// 申请单各列的参数（@列名）；新品日期为空串时存 null
        /// </summary>
        private static List<SqlParameter> Parameters(t_bd_appitem_info model)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            foreach (string column in AppColumns)
            {
                // Reads the property named exactly like the column. Every AppColumns entry
                // therefore needs a matching public property on t_bd_appitem_info; otherwise
                // GetProperty returns null and this call throws.
                object value = typeof(t_bd_appitem_info).GetProperty(column).GetValue(model, null);
                // newprod_tiem is held on the model as a string, as the cast requires, and is
                // parsed into a date. A value that does not parse, including an empty string or
                // null, is stored as NULL.
                if (column == "newprod_tiem")
                {
                    DateTime date;
                    value = DateTime.TryParse((string)value, out date) ? (object)date : null;
                }
                // Null property values become DBNull.Value, so the parameter sends SQL NULL
                // instead of being left without a value.
                parameters.Add(new SqlParameter("@" + column, value ?? DBNull.Value));
            }
            return parameters;
        }
    }
}
