/*
 * Declares WeChat operations. Every method except GetOperatorById returns a plain object, so
 * callers must cast those results themselves.
 */
using EVMETOR.ESHOP5.Entity;
namespace EVMETOR.ESHOP5.Domain.WeiXin
{
    public interface IWeiXinService
    {
        object SetWeiXinConfiguration(string shopCode);
        object PostWeiXinConfiguration(string url);
        t_sys_operator GetOperatorById(string operid);
        object BindOperWeiXinUser(string operId, string eshopCode);

    }
}
