/*
 * Business layer for member types and their upgrade thresholds, forwarding to RMVipTypeDAL. Both
 * upgrade methods share one rule: methods "1" and "3" use the amount argument, and any other
 * method uses the numeric argument. UpdateVipUpgradeExit checks whether another type in the same
 * area already uses the value; UpdateVipUpgrade does not check this itself. After a successful
 * save, the upgrade method and, for methods 2 and 3, the downgrade state are written as system
 * values through PubClass.
 */
using System.Data;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 会员类型
    /// </summary>
    public class RMVipTypeBll
    {
        private readonly RMVipTypeDAL _dal = new RMVipTypeDAL();

        /// <summary>
        /// 会员类型是否存在
        /// </summary>
        public bool Exists(string typeId)
        {
            return _dal.Exists(typeId);
        }

        /// <summary>
        /// 全部会员类型：type_id、type_name，按编码
        /// </summary>
        public DataTable Select()
        {
            return _dal.Select();
        }

        /// <summary>
        /// 升级规则列表（分页），列同 GetUpgradeList
        /// </summary>
        public void GetUpgradeAll(PagingBase pageModel)
        {
            // The data layer fills pageModel in place; its return value is discarded here.
            _dal.GetUpgradeList(pageModel);
        }

        /// <summary>
        /// 升级规则列表：type_id、type_name、branch_clsno、branch_clsname、up_num（按积分、单次或累计充值升级的数值）、
        /// up_amt（按消费额、剩余金额升级的金额）
        /// </summary>
        public DataTable GetUpgradeList()
        {
            // A fresh page with GeAllData set asks for every row at once. Only ResultDt is
            // returned, so the paging counts are dropped.
            PagingBase page = new PagingBase();
            page.GeAllData = true;
            return _dal.GetUpgradeList(page).ResultDt;
        }

        /// <summary>
        /// 升级数值能否用于该会员类型：同一区域（branchClsNo）的其他类型已用相同的数值（升级方式 1、3 比较金额 amt，
        /// 其余比较数值 num）时返回 false
        /// </summary>
        public bool UpdateVipUpgradeExit(string typeId, string methodType, string num, string amt, string branchClsNo)
        {
            // Exact string comparison: "1" and "3" select the amount. Anything else, including
            // null or " 1", selects num.
            bool byAmount = methodType == "1" || methodType == "3";
            // Negated because the data layer reports whether the value is already taken, so true
            // here means the value is free.
            return !_dal.ExistsUpgradeValue(typeId, byAmount, byAmount ? amt : num, branchClsNo);
        }

        /// <summary>
        /// 保存会员类型的升级数值（升级方式 1、3 存金额 amt，其余存数值 num），并把升级方式与自动降级（方式 2、3）存为系统参数；
        /// 返回修改的会员类型行数
        /// </summary>
        public int UpdateVipUpgrade(string typeId, string num, string amt, string operId, string methodType, string downState)
        {
            bool byAmount = methodType == "1" || methodType == "3";
            int rows = _dal.UpdateUpgradeValue(typeId, byAmount, byAmount ? amt : num, operId);
            // System values are written only when at least one type row changed, so an unknown
            // typeId leaves the settings untouched.
            if (rows > 0)
            {
                PubClass.SetSystemValue("pos_vip_uptype", methodType);
                // Methods 2 and 3 each keep their own downgrade setting; any other method records
                // only the upgrade method.
                if (methodType == "2")
                {
                    PubClass.SetSystemValue("pos_vip_downtype", downState);
                }
                else if (methodType == "3")
                {
                    PubClass.SetSystemValue("pos_vip_downtype3", downState);
                }
            }
            return rows;
        }

        /// <summary>
        /// 会员等级树的卡类别：type_id、type_name。卡类别为全部机构共用，登录机构、会员管理方式与区域不限制所列类别
        /// </summary>
        public DataTable Select(string loginBranchNo, string vipManageByArea, bool isAreaLogin, string areaNo)
        {
            return _dal.Select();
        }

        /// <summary>
        /// 一个会员类型：type_id、type_name、limit_times（限用次数，0 为不限）；不存在时无行
        /// </summary>
        public DataTable GetVipTypeById(string typeId)
        {
            return _dal.GetVipTypeById(typeId);
        }
    }
}
