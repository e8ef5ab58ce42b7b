using EVMETOR.ESHOP5.Common.Attributes;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 保底计划赠送证书明细表
    /// </summary>
    public class t_vip_bd_plan_cert : BaseEntity
    {

        /// <summary>
        /// 保底方案代码
        /// </summary>
        [Key, Column(Order = 0)]
        public string plan_no { get; set; }

        /// <summary>
        /// 证书代码
        /// </summary>
        [Key, Column(Order = 1)]
        public string cert_code { get; set; }

        /// <summary>
        /// 发证数量
        /// </summary>
        public decimal? send_num { get; set; }

    }
}
