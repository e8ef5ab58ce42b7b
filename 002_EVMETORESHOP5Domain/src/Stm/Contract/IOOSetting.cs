namespace EVMETOR.ESHOP5.Domain.Stm.Contract
{
    /// <summary>
    /// 出库单参数（暂无参数项）
    /// </summary>
    public interface IOOSetting
    {
    }
}
