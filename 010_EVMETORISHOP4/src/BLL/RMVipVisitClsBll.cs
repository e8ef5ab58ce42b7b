namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 回访主题的回访项目（t_rm_vip_visit_cls）
    /// </summary>
    public class RMVipVisitClsBll
    {
    }
}
