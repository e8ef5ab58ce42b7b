namespace EVMETOR.ESHOP5.Domain.Stm.Contract
{
    /// <summary>
    /// 组合拆分单参数（暂无参数项）
    /// </summary>
    public interface ICSSetting
    {
    }
}
