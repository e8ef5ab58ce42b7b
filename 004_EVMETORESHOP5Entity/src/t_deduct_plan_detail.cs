using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common.Attributes;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 扣点促销规则明细数据库持久化类
    /// </summary>
    public class t_deduct_plan_detail : BaseEntity
    {
        /// <summary>
        /// 流水号
        /// </summary>
        [Precision(16, 4)]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key]
        public decimal flow_id { get; set; }

        /// <summary>
        /// 行序号
        /// </summary>
        public int row_id { get; set; }
        
        /// <summary>
        /// 扣点促销方案代码
        /// </summary>
        public string plan_no { get; set; }

        /// <summary>
        /// 促销规则参数
        /// </summary>
        public string rule_para { get; set; }

        /// <summary>
        /// 商品代码
        /// </summary>
        public string item_no { get; set; }

        /// <summary>
        /// 类码
        /// </summary>
        public string item_clsno { get; set; }

        /// <summary>
        /// 品牌
        /// </summary>
        public string item_brand { get; set; }

        /// <summary>
        /// 下限
        /// </summary>
        public decimal num_begin { get; set; }

        /// <summary>
        /// 上限
        /// </summary>
        public decimal num_end { get; set; }



        /// <summary>
        /// 扣点方式
        /// </summary>
        public string dpfm_type { get; set; }

        /// <summary>
        /// 扣点金额
        /// </summary>
        [Precision(16,4)]
        public decimal dpfm_num { get; set; }
    }
}
