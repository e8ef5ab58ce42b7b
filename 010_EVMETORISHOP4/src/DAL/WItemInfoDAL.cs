/*
 * Reads and saves each item's mall picture paths in t_bd_item_info_weixin, passing every value as
 * a SqlParameter.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 微商城的商品图片（t_bd_item_info_weixin：item_no、big_pic 大图、small_pic 小图，为网站内的图片地址）
    /// </summary>
    public class WItemInfoDAL
    {
        /// <summary>
        /// 商品的微商城图片：item_no、big_pic、small_pic
        /// </summary>
        public DataTable GetWItemByID(List<string> itemNos)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // An empty item list is replaced by one empty code because SQL Server rejects an empty
            // in () list; the query then returns only rows for item_no ''.
            List<string> codes = itemNos.Count == 0 ? new List<string> { "" } : itemNos;
            return DbHelperSQL.Query("select item_no, big_pic, small_pic from t_bd_item_info_weixin where item_no in (" +
                DALCodeList.InList(codes, "item_no", parameters) + ")", parameters.ToArray());
        }

        /// <summary>
        /// 保存商品的大图与小图：有则修改，无则新增
        /// </summary>
        public void UploadPic(string itemNo, string bigPic, string smallPic)
        {
            int rows = DbHelperSQL.ExecuteSql("update t_bd_item_info_weixin set big_pic = @big_pic, small_pic = @small_pic, modify_date = getdate() where item_no = @item_no",
                new SqlParameter("@big_pic", bigPic ?? ""), new SqlParameter("@small_pic", smallPic ?? ""), new SqlParameter("@item_no", itemNo));
            // The update runs first; zero rows affected means the item has no row yet, so one is
            // inserted with the same values. Null picture paths are stored as empty strings.
            if (rows == 0)
            {
                DbHelperSQL.ExecuteSql("insert into t_bd_item_info_weixin (item_no, big_pic, small_pic, modify_date) values (@item_no, @big_pic, @small_pic, getdate())",
                    new SqlParameter("@item_no", itemNo), new SqlParameter("@big_pic", bigPic ?? ""), new SqlParameter("@small_pic", smallPic ?? ""));
            }
        }
    }
}
