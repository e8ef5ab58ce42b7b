namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 角色（t_sys_role）
    /// </summary>
    public class t_sys_role
    {
        /// <summary>
        /// 编码
        /// </summary>
        public string role_id { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string role_name { get; set; }

        /// <summary>
        /// 机构类型：1 总部 2 区域 3 自营店 4 加盟店 5 商场专柜 6 配送中心 7 加盟商总部
        /// </summary>
        public string branch { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string memo { get; set; }

        /// <summary>
        /// 项目角色：1 是
        /// </summary>
        public int project_role { get; set; }
    }
}
