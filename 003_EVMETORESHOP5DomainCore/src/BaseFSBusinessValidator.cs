using EVMETOR.ESHOP5.Entity;

namespace EVMETOR.ESHOP5.Domain.Core
{
    /// <summary>
    /// Adds nothing to BaseBusinessValidator; it exists as a separate base type to derive from.
    /// </summary>
    public class BaseFSBusinessValidator<TMaster, TDetail> : BaseBusinessValidator<TMaster, TDetail>
        where TMaster : BaseBusinessMaster
       where TDetail : BaseBusinessDetail
    {
    }
}
