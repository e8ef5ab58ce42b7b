namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 未分类
    /// </summary>
    public class t_bd_supcust_cls : BaseEntity
    {
        public string supcust_clsno { get; set; }

        public string supcust_clsname { get; set; }

        public string supcust_flag { get; set; }

        public string supcust_cls_parent { get; set; }

        public string supcust_display_flag { get; set; }
        /// <summary>
        /// supcust_comp_rate is nullable, so callers must handle a missing rate rather than treat
        /// it as zero.
        /// </summary>
        public decimal? supcust_comp_rate { get; set; }

    }
}
