/*
 * Reports member settings. UseProp returns a bool and may change the caller's propName through its
 * ref argument.
 */
namespace EVMETOR.ESHOP5.Domain.Vip.Contract
{
    public interface IVipSettingService
    {
        /// <summary>
        /// 区域下多门店来判断开关是否打开
        /// </summary>
        string IsVipManageByAreaActive(string currentOperId, string currentBranchNo, bool isAreaLogin, string currentAreaNo);

        bool UseProp(int annex_property, ref string propName);
    }
}
