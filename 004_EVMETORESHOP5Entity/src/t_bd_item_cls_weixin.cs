namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Carries only the class code and name, with no parent or status flags.
    /// </summary>
    public class t_bd_item_cls_weixin : BaseEntity
    {
        /// <summary>
        /// 类别编码
        /// </summary>
        public string item_clsno { get; set; }
        /// <summary>
        /// 类别名称
        /// </summary>
        public string item_clsname { get; set; }
    }
}
