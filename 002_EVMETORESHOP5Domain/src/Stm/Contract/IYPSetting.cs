namespace EVMETOR.ESHOP5.Domain.Stm.Contract
{
    /// <summary>
    /// 预盘单参数（暂无参数项）
    /// </summary>
    public interface IYPSetting
    {
    }
}
