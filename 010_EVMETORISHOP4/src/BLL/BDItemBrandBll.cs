using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 商品品牌
    /// </summary>
    public class BDItemBrandBll
    {
        private readonly BDItemBrandDAL _dal = new BDItemBrandDAL();

        /// <summary>
        /// 编码或名称匹配 brand（like 模式，可带 %）的品牌：item_brand、item_brandname、brand_parent、comp_rate 等
        /// </summary>
        public DataTable SelectMoreBrand(string brand)
        {
            return _dal.SelectMoreBrand(brand);
        }

        /// <summary>
        /// 品牌编码是否存在
        /// </summary>
        public bool Exists(string brand)
        {
            return _dal.Exists(brand);
        }
    }
}
