/*
 * Implements IIOSetting with an empty body, adding no members, state or behaviour of its own.
 */
#region file start
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Domain.Stm.Contract;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
namespace EVMETOR.ESHOP5.Domain.Stm.Implement
{
    public class IOSetting:IIOSetting
    {
    }
}
#endregion file end
