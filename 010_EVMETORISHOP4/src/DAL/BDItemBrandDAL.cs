using System.Data;
using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 商品品牌（t_bd_item_brand）
    /// </summary>
    public class BDItemBrandDAL
    {
        /// <summary>
        /// 编码或名称 like brand 的品牌，按编码排序
        /// </summary>
        public DataTable SelectMoreBrand(string brand)
        {
            return DbHelperSQL.Query("select item_brand, item_brandname, brand_parent, item_flag, display_flag, return_rate, comp_rate " +
                "from t_bd_item_brand where item_brand like @brand or item_brandname like @brand order by item_brand",
                new SqlParameter("@brand", brand ?? ""));
        }

        /// <summary>
        /// 编码为 brand 的品牌是否存在
        /// </summary>
        public bool Exists(string brand)
        {
            object count = DbHelperSQL.GetSingle("select count(1) from t_bd_item_brand where item_brand = @item_brand",
                new SqlParameter("@item_brand", (brand ?? "").Trim()));
            return System.Convert.ToInt32(count) > 0;
        }
    }
}
