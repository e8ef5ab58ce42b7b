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
    }
}
