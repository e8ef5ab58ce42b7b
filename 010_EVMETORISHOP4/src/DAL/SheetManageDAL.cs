using System.Data;
using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 单据明细的商品查找与权限检查
    /// </summary>
    public class SheetManageDAL
    {
        /// <summary>
        /// 依次按商品编码、条码（t_bd_item_barcode）、自编码查找商品编码，都没有时为空串
        /// </summary>
        public string GetItemNoByBar(string code)
        {
            object obj = DbHelperSQL.GetSingle("select item_no from (" +
                "select item_no, 0 as ord from t_bd_item_info where item_no = @code union all " +
                "select item_no, 1 as ord from t_bd_item_barcode where item_barcode = @code union all " +
                "select item_no, 2 as ord from t_bd_item_info where item_subno = @code) t order by ord offset 0 rows fetch next 1 rows only",
                new SqlParameter("@code", (code ?? "").Trim()));
            return obj == null ? "" : obj.ToString().Trim();
        }

        /// <summary>
        /// 商品的类别、品牌与在机构的分店经营状态（branch_sale_flag）
        /// </summary>
        public DataTable GetItemClsBrand(string itemNo, string branchNo)
        {
            return DbHelperSQL.Query("select i.item_clsno, i.item_brand, isnull(p.sale_flag, '') as branch_sale_flag from t_bd_item_info i " +
                "left join t_pc_branch_price p on p.item_no = i.item_no and p.branch_no = @branch_no where i.item_no = @item_no",
                new SqlParameter("@item_no", (itemNo ?? "").Trim()), new SqlParameter("@branch_no", (branchNo ?? "").Trim()));
        }
    }
}
