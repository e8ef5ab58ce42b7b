using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 供应商/客户区域
    /// </summary>
    public class BDSupcustClsBll
    {
        private readonly BDSupcustClsDAL _dal = new BDSupcustClsDAL();

        /// <summary>
        /// 类型 flag（S 供应商）的区域：supcust_clsno、supcust_clsname，编码或名称含 query
        /// </summary>
        public DataTable SelectKeys(string flag, string query)
        {
            return _dal.SelectKeys(flag, query);
        }

        /// <summary>
        /// 类型 flag（S 供应商）的全部区域：supcust_clsno、supcust_clsname
        /// </summary>
        public DataTable Select(string flag)
        {
            return _dal.SelectKeys(flag, "");
        }

        /// <summary>
        /// 类型 flag（S 供应商，C 客户）的全部区域（区域下拉框、客户的区域树）：supcust_clsno、supcust_clsname
        /// </summary>
        public DataTable GetLeaguerTypeList(string flag)
        {
            return _dal.SelectKeys(flag, "");
        }
    }
}
