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
        /// 上级品牌下的品牌（品牌树的一层）：item_brand、item_brandname
        /// </summary>
        /// <param name="brandDataGrant">操作员允许的品牌，逗号分隔；"ALL" 或空为不限</param>
        /// <param name="parentNo">上级品牌，空为顶级</param>
        /// <param name="srchKey">编码或名称中的文字，空为不限</param>
        public DataTable SelectBrandList(string brandDataGrant, string parentNo, string srchKey)
        {
            return _dal.SelectBrandList(brandDataGrant, parentNo, srchKey);
        }

        /// <summary>
        /// 品牌编码是否存在
        /// </summary>
        public bool Exists(string brand)
        {
            return _dal.Exists(brand);
        }

        /// <summary>
        /// 按编码取品牌：item_brand、item_brandname
        /// </summary>
        public DataTable getBrandInfo(string brandNo)
        {
            return _dal.GetBrand(brandNo);
        }

        /// <summary>
        /// 品牌名称，品牌不存在为空串
        /// </summary>
        public string getBrandName(string brandNo)
        {
            DataTable dt = _dal.GetBrand(brandNo);
            return dt.Rows.Count == 0 ? "" : dt.Rows[0]["item_brandname"].ToString().Trim();
        }

        /// <summary>
        /// 一级品牌（数据权限的选择）：nos 编码、names 名称、item_flag 为 "1"（品牌）、parent 上级
        /// </summary>
        public DataTable SelectOneItemBrand()
        {
            return _dal.SelectTopBrand();
        }

        /// <summary>
        /// 盘点可选的品牌（各级）：item_brand、item_brandname，按编码；限于允许的品牌 brandDataGrant（逗号分隔，"ALL" 或空为不限），
        /// 编码或名称含 query（空为不限）
        /// </summary>
        public DataTable SelectBrand(string brandDataGrant, string query)
        {
            return _dal.SelectBrandForCheck(brandDataGrant, query);
        }
    }
}
