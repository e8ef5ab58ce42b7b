/*
 * Stores default item settings in t_bd_item_setup, one row per item_no. Insert and Update send the
 * same parameter array built by Parameters, so both statements use the same set of placeholders.
 * Insert does not check for an existing row, and Update changes nothing when the row is missing,
 * so a caller can use Exists to choose between them before writing. No state is kept between
 * calls.
 */
using System.Data;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 商品缺省值设置（t_bd_item_setup）
    /// </summary>
    public class BDItemSetupDAL
    {
        /// <summary>
        /// 货号为 itemNo 的设置行是否存在
        /// </summary>
        public bool Exists(string itemNo)
        {
            // Unlike the licence type lookups, the key is not trimmed, so "A001 " and "A001" count
            // as different items. A null key is sent as an empty string.
            object count = DbHelperSQL.GetSingle("select count(1) from t_bd_item_setup where item_no = @item_no", new SqlParameter("@item_no", itemNo ?? ""));
            // A null count converts to 0 and so to false.
            return System.Convert.ToInt32(count) > 0;
        }

        /// <summary>
        /// 全部设置行
        /// </summary>
        public DataTable Select()
        {
            // Returns every column of every row, sorted by item_no. The column set follows the
            // table's schema, not the model.
            return DbHelperSQL.Query("select * from t_bd_item_setup order by item_no");
        }

        /// <summary>
        /// 新增一行，返回影响的行数
        /// </summary>
        public int Insert(t_bd_item_setup model)
        {
            // The column list, the values list and Parameters must stay in step: each of the 38
            // placeholders needs a matching entry in Parameters. A table column left out of this
            // list gets whatever the database supplies for an unlisted column on insert.
            return DbHelperSQL.ExecuteSql("insert into t_bd_item_setup (item_no, item_subno, item_name, item_subname, item_clsno, item_brand, " +
                "item_brandname, combine_sta, season_no, year_no, item_rem, code_order, unit_no, item_size, " +
                "main_supcust, purchase_tax, sale_tax, price, sale_price, base_price, vip_price, po_cycle, " +
                "sale_min_price, trans_price, item_stock, branch_price, change_price, vip_acc_flag, promote_flag, " +
                "en_dis, status, en_gift, safe_standard, exec_standard, item_level, model, dpfm_type, return_rate) " +
                "values (@item_no, @item_subno, @item_name, @item_subname, @item_clsno, @item_brand, @item_brandname, " +
                "@combine_sta, @season_no, @year_no, @item_rem, @code_order, @unit_no, @item_size, @main_supcust, " +
                "@purchase_tax, @sale_tax, @price, @sale_price, @base_price, @vip_price, @po_cycle, @sale_min_price, " +
                "@trans_price, @item_stock, @branch_price, @change_price, @vip_acc_flag, @promote_flag, @en_dis, " +
                "@status, @en_gift, @safe_standard, @exec_standard, @item_level, @model, @dpfm_type, @return_rate)",
                Parameters(model));
        }

        /// <summary>
        /// 按货号修改一行，返回影响的行数
        /// </summary>
        public int Update(t_bd_item_setup model)
        {
            // All 37 non-key columns are overwritten from the model. A caller that wants to change
            // one field must load the others first, or they are replaced by the model's values or
            // by empty strings. item_no only locates the row and is not changed, and the result is
            // 0 when it matches nothing.
            return DbHelperSQL.ExecuteSql("update t_bd_item_setup set item_subno = @item_subno, item_name = @item_name, item_subname = " +
                "@item_subname, item_clsno = @item_clsno, item_brand = @item_brand, item_brandname = @item_brandname, " +
                "combine_sta = @combine_sta, season_no = @season_no, year_no = @year_no, item_rem = @item_rem, " +
                "code_order = @code_order, unit_no = @unit_no, item_size = @item_size, main_supcust = @main_supcust, " +
                "purchase_tax = @purchase_tax, sale_tax = @sale_tax, price = @price, sale_price = @sale_price, " +
                "base_price = @base_price, vip_price = @vip_price, po_cycle = @po_cycle, sale_min_price = " +
                "@sale_min_price, trans_price = @trans_price, item_stock = @item_stock, branch_price = @branch_price, " +
                "change_price = @change_price, vip_acc_flag = @vip_acc_flag, promote_flag = @promote_flag, en_dis = " +
                "@en_dis, status = @status, en_gift = @en_gift, safe_standard = @safe_standard, exec_standard = " +
                "@exec_standard, item_level = @item_level, model = @model, dpfm_type = @dpfm_type, return_rate = " +
                "@return_rate where item_no = @item_no",
                Parameters(model));
        }

        /// <summary>
        /// Builds the named parameters shared by Insert and Update. Parameters are matched by name,
        /// so their order here need not follow the SQL.
        /// </summary>
        private static SqlParameter[] Parameters(t_bd_item_setup model)
        {
            // Most fields are cast to object before ?? so that a null becomes an empty string
            // instead of a database NULL; for example, a missing item_rem is written as "". The
            // tax and price values, po_cycle and return_rate are passed as they are, with no
            // fallback.
            return new[]
            {
                new SqlParameter("@item_no", (object)model.item_no ?? ""),
                new SqlParameter("@item_subno", (object)model.item_subno ?? ""),
                new SqlParameter("@item_name", (object)model.item_name ?? ""),
                new SqlParameter("@item_subname", (object)model.item_subname ?? ""),
                new SqlParameter("@item_clsno", (object)model.item_clsno ?? ""),
                new SqlParameter("@item_brand", (object)model.item_brand ?? ""),
                new SqlParameter("@item_brandname", (object)model.item_brandname ?? ""),
                new SqlParameter("@combine_sta", (object)model.combine_sta ?? ""),
                new SqlParameter("@season_no", (object)model.season_no ?? ""),
                new SqlParameter("@year_no", (object)model.year_no ?? ""),
                new SqlParameter("@item_rem", (object)model.item_rem ?? ""),
                new SqlParameter("@code_order", (object)model.code_order ?? ""),
                new SqlParameter("@unit_no", (object)model.unit_no ?? ""),
                new SqlParameter("@item_size", (object)model.item_size ?? ""),
                new SqlParameter("@main_supcust", (object)model.main_supcust ?? ""),
                new SqlParameter("@purchase_tax", model.purchase_tax),
                new SqlParameter("@sale_tax", model.sale_tax),
                new SqlParameter("@price", model.price),
                new SqlParameter("@sale_price", model.sale_price),
                new SqlParameter("@base_price", model.base_price),
                new SqlParameter("@vip_price", model.vip_price),
                new SqlParameter("@po_cycle", model.po_cycle),
                new SqlParameter("@sale_min_price", model.sale_min_price),
                new SqlParameter("@trans_price", model.trans_price),
                new SqlParameter("@item_stock", (object)model.item_stock ?? ""),
                new SqlParameter("@branch_price", (object)model.branch_price ?? ""),
                new SqlParameter("@change_price", (object)model.change_price ?? ""),
                new SqlParameter("@vip_acc_flag", (object)model.vip_acc_flag ?? ""),
                new SqlParameter("@promote_flag", (object)model.promote_flag ?? ""),
                new SqlParameter("@en_dis", (object)model.en_dis ?? ""),
                new SqlParameter("@status", (object)model.status ?? ""),
                new SqlParameter("@en_gift", (object)model.en_gift ?? ""),
                new SqlParameter("@safe_standard", (object)model.safe_standard ?? ""),
                new SqlParameter("@exec_standard", (object)model.exec_standard ?? ""),
                new SqlParameter("@item_level", (object)model.item_level ?? ""),
                new SqlParameter("@model", (object)model.model ?? ""),
                new SqlParameter("@dpfm_type", (object)model.dpfm_type ?? ""),
                new SqlParameter("@return_rate", model.return_rate)
            };
        }
    }
}
