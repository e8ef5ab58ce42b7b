namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 操作员（t_sys_operator）：操作员详细界面保存的一行
    /// </summary>
    public class t_sys_operator
    {
        /// <summary>
        /// 编码（4 位）
        /// </summary>
        public string oper_id { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string oper_name { get; set; }

        /// <summary>
        /// 登录密码（SIString.Encrypt 后存放）
        /// </summary>
        public string oper_pw { get; set; }

        /// <summary>
        /// 二级密码（同 oper_pw）
        /// </summary>
        public string confirm_pw { get; set; }

        /// <summary>
        /// 状态：正常、停用
        /// </summary>
        public string oper_status { get; set; }

        /// <summary>
        /// 所属机构
        /// </summary>
        public string branch_no { get; set; }

        /// <summary>
        /// 所属区域
        /// </summary>
        public string area_no { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public string oper_type { get; set; }

        /// <summary>
        /// 整单折扣
        /// </summary>
        public decimal discount_rate { get; set; }

        /// <summary>
        /// 单品折让
        /// </summary>
        public decimal cashier_dct_one { get; set; }

        /// <summary>
        /// 整单折让
        /// </summary>
        public decimal cashier_dct_all { get; set; }

        /// <summary>
        /// 输出比例
        /// </summary>
        public decimal output_rate { get; set; }

        /// <summary>
        /// 是否关联营销员：1 是
        /// </summary>
        public string sale_flag { get; set; }

        /// <summary>
        /// 关联的营销员
        /// </summary>
        public string sale_id { get; set; }

        /// <summary>
        /// 决策权限：1 有
        /// </summary>
        public string Decision_Flag { get; set; }

        /// <summary>
        /// 手机
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// 微信 OpenId
        /// </summary>
        public string OpenId { get; set; }

        /// <summary>
        /// 最后修改时间
        /// </summary>
        public System.DateTime last_time { get; set; }

        /// <summary>
        /// 是否收银员：1 是
        /// </summary>
        public string cashier_flag { get; set; }

        /// <summary>
        /// 是否限定计算机登录
        /// </summary>
        public bool approval_mac_flag { get; set; }

        /// <summary>
        /// 收银员护照权限：1 有
        /// </summary>
        public string stock_flag { get; set; }

        /// <summary>
        /// 超权限收银员护照权限：1 有
        /// </summary>
        public string other_stock_flag { get; set; }

        /// <summary>
        /// 审核权限：1 有
        /// </summary>
        public string audit_flag { get; set; }

        /// <summary>
        /// 微信扫码登录：1 允许
        /// </summary>
        public string wxlongin_flag { get; set; }

        /// <summary>
        /// APP 登录：1 允许
        /// </summary>
        public string AppLongin_flag { get; set; }

        /// <summary>
        /// POS 权限，每位一项（1 有）
        /// </summary>
        public string cashier_grant { get; set; }

        /// <summary>
        /// 手机报表权限，每位一项（1 有）
        /// </summary>
        public string mobile_grant { get; set; }

        /// <summary>
        /// 价格权限，每位一项（1 有）
        /// </summary>
        public string price_grant { get; set; }

        /// <summary>
        /// 数据权限：0 按类别或品牌限定，1 不限
        /// </summary>
        public string data_grant { get; set; }

        /// <summary>
        /// 首页数据：1 显示
        /// </summary>
        public string Home_data_flag { get; set; }

        /// <summary>
        /// 可修改会员营业员：1 可以
        /// </summary>
        public string Member_salesperson { get; set; }

        /// <summary>
        /// 列设置来源操作员
        /// </summary>
        public string Columnset_oper { get; set; }

        /// <summary>
        /// 超级用户：1 是
        /// </summary>
        public string SuperGrant_flag { get; set; }
    }
}
