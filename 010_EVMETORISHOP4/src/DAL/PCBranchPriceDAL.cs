/*
 * Reads and rewrites per-branch prices for an item in t_pc_branch_price. Select looks up one
 * branch and item row using trimmed keys. UpdateAllPrice copies the seventeen price columns of a
 * model onto every branch row with the same item number, binding null values through the helper P.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 分店价格（t_pc_branch_price）
    /// </summary>
    public class PCBranchPriceDAL
    {
        /// <summary>
        /// 商品在机构的价格行
        /// </summary>
        public DataTable Select(string branchNo, string itemNo)
        {
            // Null keys become empty strings before trimming, so both parameters always carry a
            // non-null string.
            return DbHelperSQL.Query("select * from t_pc_branch_price where branch_no = @branch_no and item_no = @item_no",
                new SqlParameter("@branch_no", (branchNo ?? "").Trim()), new SqlParameter("@item_no", (itemNo ?? "").Trim()));
        }

        /// <summary>
        /// 把商品在全部机构的各价格改为 model 的价格，返回修改的行数
        /// </summary>
        public int UpdateAllPrice(t_pc_branch_price model)
        {
            // The only filter is item_no, so one call overwrites this item's prices in all
            // branches at once. The returned count is the number of branch rows matched.
            return DbHelperSQL.ExecuteSql("update t_pc_branch_price set price = @price, base_price = @base_price, sale_price = @sale_price, " +
                "scheme_price = @scheme_price, vip_price = @vip_price, vip_price2 = @vip_price2, vip_price3 = @vip_price3, vip_price4 = @vip_price4, " +
                "vip_price5 = @vip_price5, base_price1 = @base_price1, base_price2 = @base_price2, base_price3 = @base_price3, base_price4 = @base_price4, " +
                "base_price5 = @base_price5, base_price6 = @base_price6, base_price7 = @base_price7, base_price8 = @base_price8 where item_no = @item_no",
                P("@price", model.price), P("@base_price", model.base_price), P("@sale_price", model.sale_price), P("@scheme_price", model.scheme_price),
                P("@vip_price", model.vip_price), P("@vip_price2", model.vip_price2), P("@vip_price3", model.vip_price3), P("@vip_price4", model.vip_price4),
                P("@vip_price5", model.vip_price5), P("@base_price1", model.base_price1), P("@base_price2", model.base_price2), P("@base_price3", model.base_price3),
                P("@base_price4", model.base_price4), P("@base_price5", model.base_price5), P("@base_price6", model.base_price6), P("@base_price7", model.base_price7),
                P("@base_price8", model.base_price8), P("@item_no", (model.item_no ?? "").Trim()));
        }

        /// <summary>
        /// ADO.NET treats a parameter whose Value is null as not supplied rather than as SQL NULL.
        /// Mapping null to DBNull.Value means a price left empty on the model is written as NULL.
        /// </summary>
        private static SqlParameter P(string name, object value)
        {
            return new SqlParameter(name, value ?? DBNull.Value);
        }
    }
}
