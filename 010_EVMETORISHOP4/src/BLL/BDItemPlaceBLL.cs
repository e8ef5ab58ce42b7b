/*
 * Forwards a place-number lookup to BDItemPlaceDAL and returns the table unchanged, with no checks
 * of its own.
 */
using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 库位
    /// </summary>
    public class BDItemPlaceBLL
    {
        private readonly BDItemPlaceDAL _dal = new BDItemPlaceDAL();

        /// <summary>
        /// 按编码取库位：place_no、place_name、branch_no（所属仓库），不存在时为空表
        /// </summary>
        public DataTable SelectByPlaceNo(string placeNo)
        {
            return _dal.SelectByPlaceNo(placeNo);
        }
    }
}
