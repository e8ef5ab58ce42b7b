/*
 * Reads and updates base code data with one parameterized DbHelperSQL call per method.
 * GetItemColors and GetItemSizes derive an item's colors and sizes from its barcode rows and
 * rename them to code_id and code_name, so both results have the same shape. Null inputs become
 * empty strings, and the queries that test for '' treat that as no filter.
 */
using System.Data;
using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 基础代码：颜色（t_bd_color_code）、尺码（t_bd_size_code）等，列名统一为 code_id、code_name
    /// </summary>
    public class BDBaseCodeDAL
    {
        /// <summary>
        /// 商品条码用到的颜色（code_id、code_name），按颜色编码
        /// </summary>
        public DataTable GetItemColors(string itemNo)
        {
            // Grouping by color_id collapses the many barcodes of one color into one row. The left
            // join with isnull falls back to the id as the name when the color has no code row,
            // and max only picks a value inside the group. Rows whose color_id is null or empty
            // are dropped.
            return DbHelperSQL.Query("select b.color_id as code_id, max(isnull(c.color_name, b.color_id)) as code_name " +
                "from t_bd_item_barcode b left join t_bd_color_code c on c.color_id = b.color_id " +
                "where b.item_no = @item_no and isnull(b.color_id, '') <> '' group by b.color_id order by b.color_id",
                new SqlParameter("@item_no", itemNo ?? ""));
        }

        /// <summary>
        /// 商品条码用到的尺码（code_id、code_name），按尺码的排序号、编码
        /// </summary>
        public DataTable GetItemSizes(string itemNo)
        {
            // Sizes without a code row get sort_no 0, so they come before sorted sizes. Sizes with
            // equal sort numbers fall back to size_id order.
            return DbHelperSQL.Query("select b.size_id as code_id, max(isnull(s.size_name, b.size_id)) as code_name " +
                "from t_bd_item_barcode b left join t_bd_size_code s on s.size_id = b.size_id " +
                "where b.item_no = @item_no and isnull(b.size_id, '') <> '' group by b.size_id order by max(isnull(s.sort_no, 0)), b.size_id",
                new SqlParameter("@item_no", itemNo ?? ""));
        }

        /// <summary>
        /// 修改代码类型的使用标志与名称，类型编码不分大小写；返回修改的行数
        /// </summary>
        public int UpdateCodeType(string typeNo, string useFlag, string typeName)
        {
            // Only typeNo is trimmed. Applying upper on both sides makes the type match ignore
            // case.
            return DbHelperSQL.ExecuteSql("update t_bd_base_code_type set use_flag = @use_flag, type_name = @type_name where upper(type_no) = upper(@type_no)",
                new SqlParameter("@use_flag", useFlag ?? ""), new SqlParameter("@type_name", typeName ?? ""),
                new SqlParameter("@type_no", (typeNo ?? "").Trim()));
        }

        /// <summary>
        /// 类型 typeNo 的基础代码，codeId 不为空时只取该代码
        /// </summary>
        public DataTable SelectByTypeNoAndCodeId(string typeNo, string codeId)
        {
            // An empty codeId makes "@code_id = ''" true, so every code of the type is returned.
            return DbHelperSQL.Query("select type_no, code_id, code_name from t_bd_base_code where type_no = @type_no and (@code_id = '' or code_id = @code_id) order by code_id",
                new SqlParameter("@type_no", (typeNo ?? "").Trim()), new SqlParameter("@code_id", (codeId ?? "").Trim()));
        }

        /// <summary>
        /// 代码类型，编码或名称含 query，按编码排序
        /// </summary>
        public DataTable SelectCodeType(string query)
        {
            return DbHelperSQL.Query("select type_no, type_name from t_bd_base_code_type where type_no like @query or type_name like @query order by type_no",
                new SqlParameter("@query", "%" + (query ?? "").Trim() + "%"));
        }

        /// <summary>
        /// 基础代码（type_no、code_id、code_name），typeNo 为空时为全部类型；按类型、代码排序
        /// </summary>
        public DataTable SelectCodes(string typeNo)
        {
            // A null or blank typeNo becomes '', which makes the first test true and returns codes
            // of all types.
            return DbHelperSQL.Query("select type_no, code_id, code_name from t_bd_base_code where (@type_no = '' or type_no = @type_no) order by type_no, code_id",
                new SqlParameter("@type_no", (typeNo ?? "").Trim()));
        }

    }
}
