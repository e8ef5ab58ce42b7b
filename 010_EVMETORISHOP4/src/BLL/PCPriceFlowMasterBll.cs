using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 调价单
    /// </summary>
    public class PCPriceFlowMasterBll
    {
        /// <summary>
        /// 区域下的机构（branch_no、branch_name 等），区域编码是机构类别编码的前缀
        /// </summary>
        public DataTable GetBranchList(string areaNo)
        {
            return new BDBranchInfoDAL().GetBranchList(areaNo);
        }
    }
}
