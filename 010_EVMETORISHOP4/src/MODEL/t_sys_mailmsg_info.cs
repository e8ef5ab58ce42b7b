namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 系统公告（t_sys_mailmsg_info）
    /// </summary>
    public class t_sys_mailmsg_info
    {
        /// <summary>
        /// 发布人
        /// </summary>
        public string oper_id { get; set; }

        /// <summary>
        /// 发布时间
        /// </summary>
        public System.DateTime? oper_date { get; set; }

        /// <summary>
        /// 发布机构
        /// </summary>
        public string jalvonor_from { get; set; }

        /// <summary>
        /// 收件机构
        /// </summary>
        public string jalvonor_branch { get; set; }

        /// <summary>
        /// 收件机构（界面输入的原文）
        /// </summary>
        public string toBranch { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string jalvonor_subject { get; set; }

        /// <summary>
        /// 内容
        /// </summary>
        public string jalvonor_detail { get; set; }
    }
}
