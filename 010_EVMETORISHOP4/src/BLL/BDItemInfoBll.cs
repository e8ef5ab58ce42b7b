using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 商品档案
    /// </summary>
    public class BDItemInfoBll
    {
        private readonly BDItemInfoDAL _dal = new BDItemInfoDAL();

        /// <summary>
        /// 保存商品图片路径（t_bd_item_info.item_picture）
        /// </summary>
        public bool UpdatePhotoInfo(string itemNo, string pictureUrl)
        {
            return _dal.UpdatePhotoInfo(itemNo, pictureUrl) > 0;
        }

        /// <summary>
        /// 保存 App 商品图片路径（t_bd_appitem_info.item_picture）
        /// </summary>
        public bool UpdatePhotoInfoApp(string itemNo, string pictureUrl)
        {
            return _dal.UpdatePhotoInfoApp(itemNo, pictureUrl) > 0;
        }
    }
}
