/*
 * Lists seasons through the generic feature-code lookup of BDItemInfoDAL, naming the
 * t_bd_season_code table and passing an empty filter string.
 */
using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 商品季节（t_bd_season_code）
    /// </summary>
    public class BDItemSeasonBll
    {
        private readonly BDItemInfoDAL _dal = new BDItemInfoDAL();

        /// <summary>
        /// 全部季节：season_id、season_name，按编码
        /// </summary>
        public DataTable Select()
        {
            return _dal.SelectFeatureCode("t_bd_season_code", "");
        }
    }
}
