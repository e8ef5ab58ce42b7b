using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 商品类别
    /// </summary>
    public class BDItemClsBll
    {
        private readonly BDItemClsDAL _dal = new BDItemClsDAL();

        /// <summary>
        /// 编码或名称含 query 的类别：item_clsno、item_clsname
        /// </summary>
        public DataTable SelectTable(string query)
        {
            return _dal.SelectTable(query);
        }

        /// <summary>
        /// 类别 clsNo 及其下级（空为全部）中编码或名称含 query 的类别：item_clsno、item_clsname、cls_parent、isChecked（0）
        /// </summary>
        public DataTable SelectCls(string clsNo, string query)
        {
            return _dal.SelectCls(clsNo, query);
        }

        /// <summary>
        /// 上级类别下的类别（类别树的一层）：Item_clsno、Item_clsname、SubClsCount（下级类别数）
        /// </summary>
        /// <param name="parentNo">上级类别，空为顶级</param>
        /// <param name="clsDataGrant">操作员允许的类别，逗号分隔；"ALL" 或空为不限</param>
        /// <param name="srchKey">编码或名称中的文字，空为不限</param>
        public DataTable SelectByParentNo(string parentNo, string clsDataGrant, string srchKey)
        {
            return _dal.SelectByParentNo(parentNo, clsDataGrant, srchKey);
        }

        /// <summary>
        /// 编码是否存在：itemFlag "0" 商品类别，"1" 品牌
        /// </summary>
        public bool Exists(string code, string itemFlag)
        {
            return _dal.Exists(code, itemFlag);
        }

        /// <summary>
        /// 类别的编码与名称：item_clsno、item_clsname
        /// </summary>
        public DataTable GetClsInfo(string clsNo)
        {
            return _dal.GetClsInfo(clsNo);
        }
    }
}
