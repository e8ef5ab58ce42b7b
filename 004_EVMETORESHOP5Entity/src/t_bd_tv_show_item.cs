using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 屏显组明细
    /// </summary>
    public class t_bd_tv_show_item : BaseEntity
    {


        /// <summary>
        /// 流水号
        /// </summary>
        [Key]      
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public decimal? com_no { get; set; }

        /// <summary>
        /// 屏显组代码
        /// </summary>
        public decimal group_id { get; set; }

        /// <summary>
        /// 商品代码
        /// </summary>
        public string item_no { get; set; }

    }

}
