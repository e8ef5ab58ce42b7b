namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 模块下的菜单分组（t_sys_menu_sub）：分组的菜单是菜单号以 sub_id 开头的菜单
    /// </summary>
    public class t_sys_menu_sub
    {
        /// <summary>
        /// 分组号
        /// </summary>
        public string sub_id { get; set; }
    }
}
