namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 在线连接（t_sys_connection）。在线操作员界面建有实例，查询与踢出经由 RptQueryBll，不调用本类的成员
    /// </summary>
    public class SYSConnectionBll
    {
    }
}
