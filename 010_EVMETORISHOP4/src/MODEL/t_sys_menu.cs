namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 菜单（t_sys_menu）
    /// </summary>
    public class t_sys_menu
    {
        /// <summary>
        /// 菜单号
        /// </summary>
        public string menu_id { get; set; }

        /// <summary>
        /// 菜单打开的页面（如 ~/ProCode/Pur/PurchaseGuide.aspx）
        /// </summary>
        public string menu_code { get; set; }
    }
}
