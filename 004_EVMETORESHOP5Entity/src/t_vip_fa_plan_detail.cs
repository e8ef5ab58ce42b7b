using System.ComponentModel.DataAnnotations;
using EVMETOR.ESHOP5.Common.Attributes;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 积分奖励推送明细表
    /// </summary>
    public class t_vip_fa_plan_detail : BaseEntity
    {
        /// <summary>
        /// 推送计划号
        /// </summary>
        [Key, Column(Order = 0)]
        public string plan_no { get; set; }

        /// <summary>
        /// 品牌,小类,商品代码
        /// </summary>
        [Key, Column(Order = 1)]
        public string code_no { get; set; }

        /// <summary>
        /// 每次推送金额
        /// </summary>
        [Precision(16, 4)]
        public decimal? push_amt { get; set; }
    }
}
