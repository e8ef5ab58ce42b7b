/*
 * Carries login input as public fields with no validation; branch number, branch name and trade
 * type start with preset values, and the rest start null.
 */
namespace EVMETOR.ESHOP5.Domain.Admin.Contract {
    /// <summary>
    /// 管理系统登录参数
    /// </summary>
    public class LoginOperator {
        public string InputOperId; //操作员编号
        public string InputOperpwd;
        public string BranchNo = "0000";
        public string BranchName = "总部";
        public string BranchArea; //区域供应链机构
        public string BranchAreaName; //区域供应链机构
        public string ItemClsDataGrant;
        public string ItemBrandDataGrant;
        public string DataGrantType; //数据授权类型
        public string TradeType = "0"; //营业模式
        public string IsVipOnly; //是否进入会员市场
    }
}
