/*
 * Carries the same class fields as t_bd_supcust_cls but declares no [Key], so no column here is
 * marked as the primary key.
 */
namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 未分类
    /// </summary>
    public class t_bd_supcust_area : BaseEntity
    {
        public string supcust_clsno { get; set; }

        public string supcust_clsname { get; set; }

        public string supcust_flag { get; set; }

        public string supcust_cls_parent { get; set; }

        public string supcust_display_flag { get; set; }
        public decimal? supcust_comp_rate { get; set; }
    }
}
