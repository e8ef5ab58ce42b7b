using System.Data.SqlClient;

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
    }
}
