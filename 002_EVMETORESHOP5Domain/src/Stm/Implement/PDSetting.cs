/*
 * Declares an IPDSetting implementation that has no members or state.
 */
using EVMETOR.ESHOP5.Domain.Stm.Contract;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Domain.Core;
namespace EVMETOR.ESHOP5.Domain.Stm.Implement {
    public class PDSetting:IPDSetting {
    }
}
