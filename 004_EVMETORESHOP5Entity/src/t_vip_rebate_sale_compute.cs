using System;
using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 促销折扣销售临时流水
    /// </summary>
    public class t_vip_rebate_sale_compute : BaseEntity
    {
        /// <summary>
        /// 自动编号
        /// </summary>
        [Key]
        public string flow_id { get; set; }

        
        /// <summary>
        /// 促销计划代码
        /// </summary>
        public string plan_no { get; set; }

        
        /// <summary>
        /// 促销序号
        /// </summary>
        public decimal com_no { get; set; }

        
        /// <summary>
        /// 销售小票号
        /// </summary>
        public string flow_no { get; set; }
        /// <summary>
        /// 折扣金额
        /// </summary>
        public decimal rebate_amt { get; set; }

        
        /// <summary>
        /// 实收金额
        /// </summary>
        public decimal sale_amt { get; set; }

        
        /// <summary>
        /// 商品代码
        /// </summary>
        public string item_no { get; set; }

        
        /// <summary>
        /// 小类
        /// </summary>
        public string cls_no { get; set; }

        
        /// <summary>
        /// 品牌
        /// </summary>
        public string brand_no { get; set; }

        
        /// <summary>
        /// 处理标志.N为未生效,Y规则已幅度,D冲正流水
        /// </summary>
        public string rebate_status { get; set; }

        
        /// <summary>
        /// 操作日期
        /// </summary>
        public DateTime oper_date { get; set; }

        
        /// <summary>
        /// 业务日期
        /// </summary>
        public DateTime sale_date { get; set; }
    }
}
