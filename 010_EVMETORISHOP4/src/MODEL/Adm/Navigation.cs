namespace EVMETOR.ISHOP4.MODEL.Adm
{
    /// <summary>
    /// 业务导航（Xml/navigation.xml 中的一项）
    /// </summary>
    public class Navigation
    {
        /// <summary>
        /// 导航内容（HTML，可 HTML 编码）
        /// </summary>
        public string Content { get; set; }
    }
}
