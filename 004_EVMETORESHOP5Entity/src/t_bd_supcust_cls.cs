/*
 * Maps a supplier or customer class row, identified by the pair of class number and flag, with an
 * optional parent class and a nullable rate.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 未分类
    /// </summary>
    public class t_bd_supcust_cls : BaseEntity
    {
        /// <summary>
        /// Because Column Order puts this key part first and supcust_flag second, the same class
        /// number may repeat under different supcust_flag values.
        /// </summary>
        [Key, Column(Order = 0)]
        public string supcust_clsno { get; set; }

        public string supcust_clsname { get; set; }

        [Key, Column(Order = 1)]
        public string supcust_flag { get; set; }

        public string supcust_cls_parent { get; set; }

        public string supcust_display_flag { get; set; }
        public decimal? supcust_comp_rate { get; set; }

    }
}
