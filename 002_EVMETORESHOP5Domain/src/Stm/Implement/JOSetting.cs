/*
 * Declares JOSetting as an implementation of IJOSetting, with no members of its own.
 */
using EVMETOR.ESHOP5.Domain.Stm.Contract;
using EVMETOR.ESHOP5.PublicComponent.Http;
using EVMETOR.ESHOP5.Common;
using Newtonsoft.Json.Linq;

namespace EVMETOR.ESHOP5.Domain.Stm.Implement
{
    public class JOSetting:IJOSetting
    {
        
    }
}
