namespace EVMETOR.ESHOP5.Domain.Stm.Contract
{
    /// <summary>
    /// DC单据参数（暂无参数项）
    /// </summary>
    public interface IDCSetting
    {
    }
}
