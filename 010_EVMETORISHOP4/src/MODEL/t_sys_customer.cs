namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 公司基础信息（t_sys_customer）：每个机构一行
    /// </summary>
    public class t_sys_customer
    {
        /// <summary>
        /// 机构编码
        /// </summary>
        public string branch_no { get; set; }

        /// <summary>
        /// 公司名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 联系人
        /// </summary>
        public string man { get; set; }

        /// <summary>
        /// 邮编
        /// </summary>
        public string zip { get; set; }

        /// <summary>
        /// 电话
        /// </summary>
        public string tel { get; set; }

        /// <summary>
        /// 传真
        /// </summary>
        public string fax { get; set; }

        /// <summary>
        /// 地址
        /// </summary>
        public string address { get; set; }

        /// <summary>
        /// 电子邮件
        /// </summary>
        public string email { get; set; }

        /// <summary>
        /// 账号
        /// </summary>
        public string acct_no { get; set; }

        /// <summary>
        /// 开户行
        /// </summary>
        public string acct_back { get; set; }

        /// <summary>
        /// 税务登记号
        /// </summary>
        public string tax_no { get; set; }

        /// <summary>
        /// 户名
        /// </summary>
        public string acct_name { get; set; }
    }
}
