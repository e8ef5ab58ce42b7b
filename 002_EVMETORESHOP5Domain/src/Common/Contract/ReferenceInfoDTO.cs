using EVMETOR.ESHOP5.Entity;
using System.Collections.Generic;

namespace EVMETOR.ESHOP5.Domain.Common.Contract
{
    /// <summary>
    /// 商品参考信息：库存、最新进价、计划售价
    /// </summary>
    public class ReferenceInfoDTO
    {
        /// <summary>
        /// 商品的库存
        /// </summary>
        public List<t_im_branch_stock> stockDTOList { get; set; }

        /// <summary>
        /// 最新进价
        /// </summary>
        public decimal? cost_price { get; set; }

        /// <summary>
        /// 进价仓号（只取当前机构进价售价时为 null）
        /// </summary>
        public string cost_branch_no { get; set; }

        /// <summary>
        /// 配方名
        /// </summary>
        public string exp_name { get; set; }

        /// <summary>
        /// 计划售价
        /// </summary>
        public decimal? plan_price { get; set; }
    }
}
