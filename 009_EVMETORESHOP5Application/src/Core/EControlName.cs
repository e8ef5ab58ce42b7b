namespace EVMETOR.ESHOP5.Application.Core
{
    /// <summary>
    /// 按控制器类名识别的单据：值名即控制器类名（GetItems 对这两种单据拒绝组合商品）。
    /// 未加 Description，GetDescription() 返回值名本身。
    /// </summary>
    public enum EControlName
    {
        btFS,
        fsDB
    }
}
