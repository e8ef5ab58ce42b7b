namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 机构（t_bd_branch_info）：界面由机构表的行转成的对象
    /// </summary>
    public class t_bd_branch_info
    {
        /// <summary>机构编码</summary>
        public string branch_no { get; set; }

        /// <summary>机构名称</summary>
        public string branch_name { get; set; }

        /// <summary>经营类型：0 总部，1 加盟…</summary>
        public string trade_type { get; set; }

        /// <summary>所属总部（总部直属机构为 "0000"）</summary>
        public string branch_header { get; set; }
    }
}
