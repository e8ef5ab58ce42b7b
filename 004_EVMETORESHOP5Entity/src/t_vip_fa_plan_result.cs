using EVMETOR.ESHOP5.Common.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 积分奖励推送结果数据
    /// </summary>
    public class t_vip_fa_plan_result : BaseEntity
    {
        /// <summary>
        /// 流水号
        /// </summary>
        [Key]
        public decimal flow_id { get; set; }

        /// <summary>
        /// 推荐人
        /// </summary>
        public string referer_id { get; set; }

        /// <summary>
        /// 购买人卡号
        /// </summary>
        public string card_id { get; set; }

        /// <summary>
        /// 小票号
        /// </summary>
        public string flow_no { get; set; }

        /// <summary>
        /// 门店代码
        /// </summary>
        public string branch_no { get; set; }

        /// <summary>
        /// 操作日期
        /// </summary>
        public DateTime? oper_date { get; set; }

        /// <summary>
        /// 商品代码
        /// </summary>
        public string item_no { get; set; }

        /// <summary>
        /// 销售数量
        /// </summary>
        public decimal? sale_qty { get; set; }

        /// <summary>
        /// 销售金额
        /// </summary>
        public decimal? sale_amt { get; set; }

        /// <summary>
        /// 扣率
        /// </summary>
        public decimal? deduct_rate { get; set; }
        /// <summary>
        /// 推送金额
        /// </summary>
        public decimal? deduct_amt { get; set; }

        /// <summary>
        /// 方案代码
        /// </summary>
        public string plan_no { get; set; }

        /// <summary>
        /// 计算日期
        /// </summary>
        public DateTime? cal_date { get; set; }

        /// <summary>
        /// 处理状态
        /// </summary>
        public string Fa_status { get; set; }

        /// <summary>
        /// 推送日期
        /// </summary>
        public DateTime? fa_date { get; set; }

        /// <summary>
        /// 积分余额结转销售流水，领导规则生成推送方案
        /// </summary>
        public string fa_flow_no { get; set; }

    }
}
