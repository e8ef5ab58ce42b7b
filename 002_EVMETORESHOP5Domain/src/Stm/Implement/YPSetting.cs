/*
 * Implements IYPSetting without declaring any members of its own.
 */
using EVMETOR.ESHOP5.Domain.Stm.Contract;

namespace EVMETOR.ESHOP5.Domain.Stm.Implement
{
    public class YPSetting:IYPSetting
    {
    }
}
