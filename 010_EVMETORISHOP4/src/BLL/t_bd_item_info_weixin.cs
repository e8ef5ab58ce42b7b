/*
 * Thin business wrapper around one WItemInfoDAL. It reads the mall's big and small pictures for a
 * list of item numbers and saves both pictures for one item, passing arguments through unchanged.
 */
using System.Collections.Generic;
using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 微商城的商品图片
    /// </summary>
    public class t_bd_item_info_weixin
    {
        private readonly WItemInfoDAL _dal = new WItemInfoDAL();

        /// <summary>
        /// 商品的微商城图片：item_no、big_pic、small_pic
        /// </summary>
        public DataTable GetWItemByID(List<string> itemNos)
        {
            return _dal.GetWItemByID(itemNos);
        }

        /// <summary>
        /// 保存商品的大图与小图
        /// </summary>
        public void UploadPic(string itemNo, string bigPic, string smallPic)
        {
            _dal.UploadPic(itemNo, bigPic, smallPic);
        }
    }
}
