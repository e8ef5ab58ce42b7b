namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 款台状态（机构选择界面持有本对象，未调用其成员）
    /// </summary>
    public class SYSPosStatusBll
    {
    }
}
