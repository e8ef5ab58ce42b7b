namespace EVMETOR.ESHOP5.Domain.Stm.Contract
{
    /// <summary>
    /// JO单据参数（暂无参数项）
    /// </summary>
    public interface IJOSetting
    {
    }
}
