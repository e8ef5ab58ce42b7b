using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 商品淘汰：废弃商品（t_bd_item_out）与组合商品在机构的状态（t_pc_branch_price.sale_flag）
    /// </summary>
    public class ItemOutDal
    {
        /// <summary>
        /// 废弃商品表中编码为 itemNo 的商品（item_no、item_name），没有时为空表
        /// </summary>
        public DataTable CheckItemNOUique(string itemNo)
        {
            return DbHelperSQL.Query("select item_no, item_name from t_bd_item_out where item_no = @item_no",
                new SqlParameter("@item_no", (itemNo ?? "").Trim()));
        }

        /// <summary>
        /// 修改组合商品关联商品在机构的状态：type "1" 时 itemNos 为组合商品、改其成分商品，其余时 itemNos 为成分商品、改包含它们的组合商品；
        /// itemNos 逗号分隔，返回修改的行数
        /// </summary>
        public int UpdateCombineItemSaleFlag(string branchNo, string itemNos, string saleFlag, string type)
        {
            List<SqlParameter> parameters = new List<SqlParameter>
            {
                new SqlParameter("@branch_no", (branchNo ?? "").Trim()),
                new SqlParameter("@sale_flag", saleFlag ?? "")
            };
            List<string> names = new List<string>();
            foreach (string itemNo in (itemNos ?? "").Split(','))
            {
                if (itemNo.Trim() == "")
                {
                    continue;
                }
                string name = "@item_no" + names.Count;
                names.Add(name);
                parameters.Add(new SqlParameter(name, itemNo.Trim()));
            }
            if (names.Count == 0)
            {
                return 0;
            }
            string related = type == "1"
                ? "select item_no from t_bd_item_combsplit where comb_item_no in (" + string.Join(", ", names) + ")"
                : "select comb_item_no from t_bd_item_combsplit where item_no in (" + string.Join(", ", names) + ")";
            return DbHelperSQL.ExecuteSql("update t_pc_branch_price set sale_flag = @sale_flag where branch_no = @branch_no and item_no in (" + related + ")",
                parameters.ToArray());
        }
    }
}
