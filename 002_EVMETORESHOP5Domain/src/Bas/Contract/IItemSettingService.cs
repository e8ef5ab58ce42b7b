/*
 * Six switches for optional item properties.
 */
namespace EVMETOR.ESHOP5.Domain.Bas.Contract
{
    /// <summary>
    /// 商品扩展属性定义
    /// </summary>
    public interface IItemSettingService
    {
        /// <summary>
        /// Returns whether property 1 is in use; propName is passed by ref so the name can be
        /// handed back.
        /// </summary>
        bool UseProp1(ref string propName);
        bool UseProp2(ref string propName);
        bool UseProp3(ref string propName);
        bool UseProp4(ref string propName);
        bool UseProp5(ref string propName);
        bool UseProp6(ref string propName);
    }
}
