namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 在线连接（t_sys_connection）的查询条件
    /// </summary>
    public class t_sys_connection
    {
        /// <summary>
        /// 操作员，空为全部
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 计算机（like 模式）
        /// </summary>
        public string IpAddr { get; set; }
    }
}
