namespace EVMETOR.ESHOP5.Domain.Stm.Contract
{
    /// <summary>
    /// PD单据参数（暂无参数项）
    /// </summary>
    public interface IPDSetting
    {
    }
}
