/*
 * Implements IDCSetting with only an empty parameterless constructor and holds no state.
 */
using EVMETOR.ESHOP5.Domain.Stm.Contract;
using EVMETOR.ESHOP5.Infrastructure;
using EVMETOR.ESHOP5.Infrastructure.Repositories;

namespace EVMETOR.ESHOP5.Domain.Stm.Implement
{
    public class DCSetting : IDCSetting
    {
        public DCSetting()
        {

        }
    }
}
