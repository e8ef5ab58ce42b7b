/*
 * Empty base class from which every entity class shown here derives.
 */
namespace EVMETOR.ESHOP5.Entity
{
    public class BaseEntity
    {
    }
}
