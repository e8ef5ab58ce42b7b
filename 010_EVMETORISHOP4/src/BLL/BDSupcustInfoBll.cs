using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 往来单位（供应商、客户）
    /// </summary>
    public class BDSupcustInfoBll
    {
        private readonly BDSupcustInfoDAL _dal = new BDSupcustInfoDAL();

        /// <summary>
        /// 往来单位是否存在：编码 supcustNo、类型 supcustFlag（S 供应商 C 客户）
        /// </summary>
        public bool Exists(string supcustNo, string supcustFlag)
        {
            return _dal.Exists(supcustNo, supcustFlag);
        }
    }
}
