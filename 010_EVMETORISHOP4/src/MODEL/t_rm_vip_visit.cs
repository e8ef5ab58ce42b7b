/*
 * Minimal shape of a member follow-up visit: only its status and satisfaction.
 */
namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 会员回访记录（t_rm_vip_visit）：回访状态与各项满意度
    /// </summary>
    public class t_rm_vip_visit
    {
        public string visit_status { get; set; }
        public string satisfaction_degree { get; set; }
    }
}
