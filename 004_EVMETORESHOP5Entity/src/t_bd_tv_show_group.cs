using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 屏显组设置
    /// </summary>
    public class t_bd_tv_show_group : BaseEntity
    {
        /// <summary>
        /// 屏显组序号
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key]
        public decimal group_id { get; set; }

        /// <summary>
        /// 屏显组名称
        /// </summary>
        public string group_name { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string memo { get; set; }

        /// <summary>
        /// 屏显组介绍图片路径
        /// </summary>
        public string group_picture { get; set; }

    
    }

   
}
