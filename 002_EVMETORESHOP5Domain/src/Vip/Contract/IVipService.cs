/*
 * Tests whether a member id exists or fetches its t_rm_vip_info entity.
 */
using EVMETOR.ESHOP5.Entity;

namespace EVMETOR.ESHOP5.Domain.Vip.Contract
{
    public interface IVipService
    {
        bool IsExisits(string vipId);

        t_rm_vip_info GetSingleEntity(string vipId);
    }
}
