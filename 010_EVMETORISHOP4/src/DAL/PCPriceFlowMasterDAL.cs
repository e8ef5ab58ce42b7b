using System;
using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 调价单用到的库存查询（t_im_branch_stock）
    /// </summary>
    public class PCPriceFlowMasterDAL
    {
        /// <summary>
        /// 商品在任一机构的库存（stock_qty）是否不为 0
        /// </summary>
        public bool ExistStockQty(string itemNo)
        {
            object obj = DbHelperSQL.GetSingle("select count(1) from t_im_branch_stock where item_no = @item_no and isnull(stock_qty, 0) <> 0",
                new SqlParameter("@item_no", (itemNo ?? "").Trim()));
            return obj != null && Convert.ToInt32(obj) > 0;
        }
    }
}
