/*
 * Describes one SMS log row; send_date and oper_date are non-nullable DateTime, so a row whose
 * dates are never assigned holds DateTime.MinValue.
 */
using System;

namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 短信发送记录（t_ms_mess_flow）：主题 memo、内容 mess（含签名）、手机 mobile、region 1 已发送、0 未发出（待发送队列）
    /// </summary>
    public class t_ms_mess_flow
    {
        public string memo { get; set; }
        public string mess { get; set; }
        public string mobile { get; set; }
        public DateTime send_date { get; set; }
        public DateTime oper_date { get; set; }
        public string oper_id { get; set; }
        public string region { get; set; }
    }
}
