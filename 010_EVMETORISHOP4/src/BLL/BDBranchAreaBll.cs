/*
 * Business layer for branch areas, passing the query for all areas straight to BDBranchAreaDAL.
 */
using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 机构区域
    /// </summary>
    public class BDBranchAreaBll
    {
        private readonly BDBranchAreaDAL _dal = new BDBranchAreaDAL();

        /// <summary>
        /// 全部区域：branch_clsno、branch_clsname
        /// </summary>
        public DataTable Select()
        {
            return _dal.Select();
        }
    }
}
