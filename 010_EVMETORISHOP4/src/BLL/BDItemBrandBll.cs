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
        /// 是否有一级品牌（无上级品牌）带下级品牌
        /// </summary>
        public bool IsHaveSubBrandForTopBrand()
        {
            return _dal.CountSubBrandForTopBrand() > 0;
        }

        /// <summary>
        /// 是否有6位编码的品牌
        /// </summary>
        public bool IsHave6bitBrandNo()
        {
            return _dal.CountBrandNoOfLength(6) > 0;
        }

        /// <summary>
        /// 一级品牌编码是否全为2位（这时才可以恢复多级品牌）
        /// </summary>
        public bool IsOnlyHave2bitBrandNo()
        {
            return _dal.CountTopBrandNotOfLength(2) == 0;
        }

        /// <summary>
        /// 全部品牌（品牌树）：item_brand、item_brandname、brand_parent（顶级为空串）；query 为编码或名称中的文字，空为不限
        /// </summary>
        public DataTable SelectAllBrand(string query)
        {
            return _dal.SelectAllBrand(query);
        }

        /// <summary>
        /// 编码或名称含 query 的品牌（品牌列表的各列）
        /// </summary>
        public DataTable SelectBrand1(string query)
        {
            return _dal.SelectBrand(query, "");
        }

        /// <summary>
        /// 品牌列表的一页：编码或名称含 query、在品牌 brandNo 下（其本身及下级，空为全部）；
        /// 列 item_brand、item_brandname、brand_parent、parent_name（上级名称）、comp_rate、licence_type
        /// </summary>
        public MODEL.PagingBase SelectBrand(string query, MODEL.PagingBase pageModel, string brandNo)
        {
            return _dal.SelectBrand(query, brandNo, pageModel);
        }

        /// <summary>
        /// 除品牌 exceptBrand 外是否已有名称为 brandName 的品牌
        /// </summary>
        public bool ExistsBrandName(string brandName, string exceptBrand)
        {
            return _dal.ExistsBrandName(brandName, exceptBrand);
        }

        /// <summary>
        /// 新增品牌，返回影响行数
        /// </summary>
        public int Insert(MODEL.t_bd_item_brand model)
        {
            return _dal.Insert(model);
        }

        /// <summary>
        /// 修改品牌的名称、上级与提成比例，返回影响行数
        /// </summary>
        public int Update(MODEL.t_bd_item_brand model)
        {
            return _dal.Update(model);
        }

        /// <summary>
        /// 删除品牌，返回影响行数
        /// </summary>
        public int Delete(string brand)
        {
            return _dal.Delete(brand);
        }

        /// <summary>
        /// 品牌是否已被商品档案引用
        /// </summary>
        public bool ExistsBrand(string brand)
        {
            return _dal.ExistsItemOfBrand(brand);
        }

        /// <summary>
        /// 品牌下是否有子品牌
        /// </summary>
        public bool IsHaveSubBrand(string brand)
        {
            return _dal.ExistsSubBrand(brand);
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
