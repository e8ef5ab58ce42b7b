using System.Data;
using EVMETOR.ISHOP4.DAL;
namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 基础代码（t_bd_base_code）
    /// </summary>
    public class BDBaseCodeBll
    {

        private readonly BDBaseCodeDAL _dal = new BDBaseCodeDAL();

        /// <summary>
        /// 商品的尺码：code_id、code_name
        /// </summary>
        public DataTable SizeList(string itemNo)
        {
            return _dal.GetItemSizes(itemNo);
        }

        /// <summary>
        /// 商品的颜色：code_id、code_name
        /// </summary>
        public DataTable ColorList(string itemNo)
        {
            return _dal.GetItemColors(itemNo);
        }

        /// <summary>
        /// 修改代码类型（t_bd_base_code_type）的使用标志与名称，如会员附加属性 V1…V9、V0 与特殊日期 d1…d3；返回修改的行数
        /// </summary>
        /// <param name="typeNo">代码类型，不分大小写</param>
        /// <param name="useFlag">使用标志：1 启用 0 不启用</param>
        /// <param name="typeName">类型名称</param>
        public int UpdateCodeType(string typeNo, string useFlag, string typeName)
        {
            return _dal.UpdateCodeType(typeNo, useFlag, typeName);
        }

        /// <summary>
        /// 某类型的基础代码（code_id、code_name 等）；codeId 为空时取该类型全部代码，按编码排序
        /// </summary>
        public DataTable SelectByTypeNoAndCodeId(string typeNo, string codeId)
        {
            return _dal.SelectByTypeNoAndCodeId(typeNo, codeId);
        }

        /// <summary>
        /// 类型 typeNo 下是否有代码 codeId
        /// </summary>
        public bool Exists(string typeNo, string codeId)
        {
            return !string.IsNullOrEmpty((codeId ?? "").Trim()) && _dal.SelectByTypeNoAndCodeId(typeNo, codeId).Rows.Count > 0;
        }

        /// <summary>
        /// 代码类型（t_bd_base_code_type：type_no、type_name），编码或名称含 query
        /// </summary>
        public DataTable SelectAllCode(string query)
        {
            return _dal.SelectCodeType(query);
        }

        /// <summary>
        /// 代码（type_no、code_id、code_name），typeNo 为空时为全部类型
        /// </summary>
        public DataTable GetAllProcode(string typeNo)
        {
            return _dal.SelectCodes(typeNo);
        }

        /// <summary>
        /// 一种类型的基础代码（如经营方式 SW）：type_no、code_id、code_name，按编码
        /// </summary>
        public DataTable Select(string typeNo)
        {
            return _dal.SelectByTypeNoAndCodeId(typeNo, "");
        }

        /// <summary>
        /// 类型 typeNo 下编码为 codeId 的基础代码：type_no、code_id、code_name
        /// </summary>
        public DataTable SelectInfo(string typeNo, string codeId)
        {
            return _dal.SelectByTypeNoAndCodeId(typeNo, codeId);
        }
    }
}
